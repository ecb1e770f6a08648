/*
 * Confirmation dialog that works through static state in StoreKitEventListener. ShowLabel fills in
 * the prompt. When propTag is not "Untagged" and the device has no network, it shows the
 * connection message and hides the buy button. Otherwise ShowProp builds the item name from ID.
 * Buy turns propTag into a Stata code and closes the dialog. Hide puts Stata back to 0.
 */
using UnityEngine;
using System.Collections.Generic;
public class Buying : MonoBehaviour {

    public Transform buyButton;
    public Transform backButton;

    public UILabel lable;

    private static Dictionary<string, int> da;
	
	// Update is called once per frame
	void Update () {
	}

    public void Hide()
    {
        StoreKitEventListener.Stata = 0;
        this.gameObject.SetActive(false);
    }

    public void Buy()
    {
        // "Untagged" sets Stata to 3, and "coin" or "bugCoin" sets it to 6. Any other tag leaves
        // Stata unchanged, but the dialog still closes.
        if (StoreKitEventListener.propTag == "Untagged")
        {
            StoreKitEventListener.Stata = 3;
        }
        else if (StoreKitEventListener.propTag == "coin" || StoreKitEventListener.propTag == "bugCoin")
        {
            StoreKitEventListener.Stata = 6;
        }
        this.gameObject.SetActive(false);
    }

    public void ShowLabel()
    {
        // Only tagged purchases check the network. Untagged ones go straight to the prompt.
        if (StoreKitEventListener.propTag != "Untagged")
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                lable.text = "请连接网络再试!";
                buyButton.gameObject.SetActive(false);
                // With the buy button hidden, the back button is centred at x = 0.
                backButton.localPosition = new Vector3(0f, backButton.localPosition.y, backButton.localPosition.z);
            }
            else
            {
                ShowProp();
            }
        }
        else
        {
            ShowProp();
        }
    }

    private void ShowProp()
    {
        buyButton.gameObject.SetActive(true);
        // The back button mirrors the buy button across the centre. For example, a buy button at x
        // = 120 puts the back button at x = -120.
        backButton.localPosition = new Vector3(-buyButton.localPosition.x, backButton.localPosition.y, backButton.localPosition.z);
        // The text is built as the question, an opening quote, the name and a closing quote. An ID
        // the switch does not match leaves the quotes empty.
        lable.text = "是否购买 \"";
        switch (StoreKitEventListener.ID)
	    {
            case "Life":
                lable.text += "生命礼包";
                break;
            case "Color_num":
                lable.text += "彩色糖果礼包";
                break;
            case "zhadantang":
                lable.text += "炸弹糖礼包";
                break;
            case "Brush_num1":
                lable.text += "彩色魔术刷";
                break;
            case "Exchange_num":
                lable.text += "糖果交换工具礼包";
                break;
            case "addMove_num":
                lable.text += "太空步礼包";
                break;
            case "King_num":
                lable.text += "王子归来";
                break;
            case "Bottled_num":
                lable.text += "组合糖礼包";
                break;
            case "coinNum6":
                lable.text += "12000金币";
                break;
            case "coinNum12":
                lable.text += "25000金币";
                break;
            case "coinNum25":
                lable.text += "54000金币";
                break;
            case "coinNum50":
                lable.text += "110000金币";
                break;
        }
        lable.text += "\"";
    }
}
