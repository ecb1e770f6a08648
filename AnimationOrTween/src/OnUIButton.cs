/*
 * Tab button. When clicked while Stata is 0, it asks its OnUIButtons group to select its index.
 * The group then calls OnSelectThis on every button, which shows onDownTexture only on the button
 * whose index matches.
 */
using UnityEngine;

public class OnUIButton : MonoBehaviour {
    public string onDownTexture;
    public string onUpTexture;

    public OnUIButtons buttons;

    private UISprite sprite;

    public int index = 1;
	// Use this for initialization
	void Start () {
        sprite = GetComponentInChildren<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        if (StoreKitEventListener.Stata != 0)
            return;
        buttons.OnSelectThis(index);
    }

    public void OnSelectThis(int _index)
    {
        if (index == _index)
        {
            sprite.spriteName = onDownTexture;
        }
        else
        {
            sprite.spriteName = onUpTexture;
        }
    }
}
