/*
 * Fills one leaderboard row's rank, ID and score labels and, once createIcon has placed an icon
 * under the row, shows or hides that icon depending on whether the row lies inside the panel's
 * clip area. Call addItem first, because it finds the UIPanel whose clip range Update reads;
 * Update does nothing until both the panel and the icon exist.
 */
using UnityEngine;

public class ItemHandler : MonoBehaviour {

    public GameObject rankObj;
    public GameObject IDObj;
    public GameObject scoreObj;
    public GameObject bg;
    public Transform targetPos;
    public GameObject iconPrefab;
    public Texture2D defalutIcon; 

    private UILabel _rank;
    private UILabel _id;
    private UILabel _score;
    private UISprite _bg;
    private GameObject itemPanel;
    private Material mat;
    private GameObject target;
    private UIPanel uiPanel;
    private UIGrid uiGrid;
    private float y;
    private float w;
    private bool hasGet;
	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (target != null && uiPanel != null && uiPanel != null)
        {
            y = uiPanel.clipRange.y;
            w = uiPanel.clipRange.w;

            // Example: with clipRange y 0 and w 200, the icon stays visible while the row's local
            // y is between -85 and 115, which is the clip area shifted up by 15.
            if (transform.localPosition.y > y + w / 2 + 15 || transform.localPosition.y < y - w / 2 + 15)
            {
                target.SetActive(false);
            }
            else
            {
                target.SetActive(true);
            }
        }
	}

    public void addItem(int rank,string id,long score,UnityEngine.SocialPlatforms.IUserProfile playerProfile = null,bool hasCollider = true)
    {
        _rank = rankObj.GetComponent<UILabel>();
        _rank.text = rank + "";

        // Ranks 1 to 3, and any rank of zero or below, get the highlight color; all other ranks
        // get the second color.
        if (rank <= 3)
        {
            _rank.color = new Color(1f,0,5/255f,1f);
        }
        else
        {
            _rank.color = new Color(0,212/255f,1f, 1f);
        }

        _id = IDObj.GetComponent<UILabel>();
        _id.text = id;

        _score = scoreObj.GetComponent<UILabel>();
        _score.text = score + "";

        // The panel is looked up by name on every call; if no object called ItemPanel exists,
        // uiPanel keeps its earlier value, and the icon toggle stays off while it is null.
        itemPanel = GameObject.Find("ItemPanel");

        if (itemPanel != null)
        {
            uiPanel = itemPanel.GetComponent<UIPanel>();
            uiGrid = itemPanel.GetComponent<UIGrid>();
        }

        gameObject.GetComponent<Collider>().enabled = hasCollider;
    }


    private void createIcon(Texture2D icon)
    {
        mat = new Material(Shader.Find("Unlit/Texture"));
        mat.SetTexture("_MainTex", icon);

        // Each call builds a new material and icon, and target points to the newest one.
        target = Instantiate(iconPrefab) as GameObject;
        target.transform.parent = transform;
        target.transform.localPosition = targetPos.transform.localPosition;
        target.transform.localRotation = targetPos.transform.localRotation;

        target.GetComponent<Renderer>().material = mat;
    }
}
