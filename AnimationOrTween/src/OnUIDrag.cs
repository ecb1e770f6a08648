/*
 * Snaps a paged panel to whole cells. OnPress picks a target page from the swipe and clamps it to
 * the range 1..lastPage. Update eases the clip-range x toward index*cellWidth and the panel toward
 * -index*cellWidth, and stops once they are within 3 units. isDown pauses the easing while pressed
 * and after arrival, and index 0 disables it. Presses are ignored while Stata is nonzero.
 */
using UnityEngine;

public class OnUIDrag : MonoBehaviour {

    public int index;

    public UIPanel panel;

    int lastPage = 3;

    float cellWidth;

    Vector3 mousePoint;

    public float speed = 10f;

    bool isDown;
	// Use this for initialization
	void Start () {
        // The cell width is scaled by the local x scale. For example, a 200 cell at scale 0.5
        // gives 100.
        cellWidth = GetComponent<UIGrid>().cellWidth * transform.localScale.x;
        lastPage = transform.childCount - 2;
	}
	
	// Update is called once per frame
	void Update () {
        if (!isDown && index != 0)
        {
            if (Vector3.Distance(panel.transform.localPosition, new Vector3(-index * cellWidth, 0, 0)) < 3f)
            {
                isDown = true;
                return;
            }

            panel.clipRange = Vector4.Lerp(panel.clipRange, new Vector4(index * cellWidth, 0, panel.clipRange.z, panel.clipRange.w), speed * Time.deltaTime);
            panel.transform.localPosition = Vector3.Lerp(panel.transform.localPosition, new Vector3(-index * cellWidth, 0, 0), speed * Time.deltaTime);
        }
	}

    void OnPress(bool isPressed)
    {
        if (StoreKitEventListener.Stata != 0)
            return;
        if (!isPressed)
        {
            
            isDown = false;
            if (mousePoint.x < Input.mousePosition.x - 10f)
            {
                index--;
            }
            else if (mousePoint.x > Input.mousePosition.x + 10f)
            {
                index++;
            }
            else
            {
                // Rounds to the nearest page. For example, clip x 250 with cellWidth 100 gives
                // (250+50)/100 = 3.
                index = (int)((panel.clipRange.x + cellWidth / 2f) / cellWidth);
            }

            if (index > lastPage)
            {
                index = lastPage;
            }
            else if (index < 1)
            {
                index = 1;
            }
        }
        else
        {
            isDown = true;
            // On press, index follows the current clip position so that the release step counts
            // from the page being shown.
            index = (int)((panel.clipRange.x + cellWidth / 2f) / cellWidth);
        }
        
        mousePoint = Input.mousePosition;
    }
}
