/*
 * Shop item tile holding an id, price and score. At start it writes the price into its first child
 * UILabel, or the purchased text when money is -1. It also writes the score into scoreLable when
 * that is set.
 */
using UnityEngine;

public class OnDownItem : MonoBehaviour {
	//商品ID
	public string id;
	//价格
	public int money;
    //分数
    public int score;

    public UILabel scoreLable;

	//商品样式
	public Texture commodityTexture;

	UILabel moneyLabel ;
	private int num;
	// Use this for initialization
	void Start () {
		moneyLabel = GetComponentInChildren<UILabel>();
		if(money == -1)
		{
			setMoneyLabel();				
		}else
		{
			moneyLabel.text = money.ToString();
		}

        if (scoreLable != null)
        {
            scoreLable.text = score.ToString();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick()
	{
	}

	public void setMoneyLabel()
	{
		//已经购买
		if(moneyLabel == null)
			return;
		moneyLabel.text = "已经购买";
	}
}
