/*
 * Tab group. OnSelectThis stores the index, passes it to view, and updates the sprite of every
 * child button.
 */
using UnityEngine;

public class OnUIButtons : MonoBehaviour {

    public UIView2 view;


    private OnUIButton[] buttons;

    int index = 1;
	// Use this for initialization
	void Start () {
        buttons = GetComponentsInChildren<OnUIButton>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnSelectThis(int _index)
    {
        index = _index;
        view.OnSelectThis(_index);
        foreach (OnUIButton button in buttons)
        {
            button.OnSelectThis(index);
        }
    }

    /// <summary>
    /// Selects tab 3 first, then calls view.CanalBuy.
    /// </summary>
    void BuyCoin()
    {
        OnSelectThis(3);
        view.CanalBuy();
    }
}
