using UnityEngine;

/// <summary>
/// Floating pickup sprite: it grows to 10/8 size, rises by up_y, fades, then destroys itself.
/// </summary>
public class sweet : MonoBehaviour {

	private float _time;
	private UISprite sweet_Spr;
	public float _y = 166F;
	public float up_y = 10f;
	
    // Use this for initialization
    void Start () {
		sweet_Spr = this.gameObject.GetComponent<UISprite>();
		// x/8*10 is a 1.25 scale-up, so 8 becomes 10.
		iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(this.gameObject.transform.localScale.x/8*10,this.gameObject.transform.localScale.y/8*10,1),
            "time",0.4f,"EaseType",iTween.EaseType.easeOutBack,"oncomplete","_up","oncompletetarget",this.gameObject));
	}
	void _up(){
		GSTweenExtends.MoveTo(gameObject,"position",new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y+up_y,gameObject.transform.localPosition.z),
			"time",1f,"oncomplete","moveOver","oncompletetarget",this.gameObject);
	}
	// Update is called once per frame
	void Update () {
		if(sweet_Spr != null)
			_time += Time.deltaTime;
		// After 0.8 s alpha drops by time, not by frame, to reach zero as the rise ends at 1.4 s.
		if(_time >= 0.8f){
			sweet_Spr.alpha -= Time.deltaTime / 0.6f;
		}
	}
	void moveOver(){
		Destroy(this.gameObject);
	}
}
