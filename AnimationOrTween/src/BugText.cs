/*
 * Shows the purchase result popup. Show turns on the backdrop, replays the scale tween and picks
 * one of four sprites from the result code and the shared StoreKitEventListener.isReBuy flag. It
 * then clears that flag. Hide sets the shared Stata back to 0 and hides both the backdrop and the
 * popup.
 */
using UnityEngine;

/// <summary>
///显示购买道具成功与否 
/// </summary>
public class BugText : MonoBehaviour {

    public UISprite succeed;
    public UISprite lose;
    public UISprite reBuy;
    public UISprite reBuy2;
    public TweenScale tweenScale;
    public GameObject back;

    // Use this for initialization
    void Start () {
	}
    
	// Update is called once per frame
	void Update () {

	}
    /// <summary>
    /// 显示
    /// </summary>
	/// <param name="id">3,成功，2,失败</param>
	public void Show(int id){
        back.SetActive(true);
        tweenScale.Reset();
        tweenScale.enabled = true;

        // Code 3 shows succeed, or reBuy when isReBuy is set, and plays a coin sound. Code 2 shows
        // lose, or reBuy2 when isReBuy is set. Any other code changes no sprite.
        if (id == 3) 
        {
            if(!StoreKitEventListener.isReBuy)
            {
                succeed.gameObject.SetActive(true);
                reBuy.gameObject.SetActive(false);
            }
            else
            {
                succeed.gameObject.SetActive(false);
                reBuy.gameObject.SetActive(true);
            }

            lose.gameObject.SetActive(false);
            reBuy2.gameObject.SetActive(false);

            // An AudioSource is added on first use so that PlayOneShot always has a source to play
            // through.
            if (this.GetComponent<AudioSource>() == null)
            {
                this.gameObject.AddComponent<AudioSource>();
            }
            this.GetComponent<AudioSource>().PlayOneShot(Resources.Load("LootCoinSmall") as AudioClip, 1.0f);
        }
        else if(id == 2)
        {
            if(!StoreKitEventListener.isReBuy)
            {
                reBuy2.gameObject.SetActive(false);
                lose.gameObject.SetActive(true);
            }
            else
            {
                reBuy2.gameObject.SetActive(true);
                lose.gameObject.SetActive(false);
            }

            reBuy.gameObject.SetActive(false);
            succeed.gameObject.SetActive(false);
        }
        // The flag is cleared on every call, so it affects only the next result shown.
        StoreKitEventListener.isReBuy = false;
	}

    void Hide()
    {
        // Stata 0 lets tab clicks and page swipes respond again, because both ignore input while
        // Stata is nonzero.
        StoreKitEventListener.Stata = 0;
        back.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
