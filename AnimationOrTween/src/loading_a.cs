/*
 * Plays a loading animation in which six candies hop in turn, red, orange, yellow, green, blue and
 * purple, and calls loadingController.loading once the purple one has landed. Each hop rises
 * Move_y over MoveTime, and iTween's oncomplete passes the candy to Back to drop it again.
 */
using UnityEngine;
using System.Collections;

public class loading_a : MonoBehaviour {
	public GameObject Blue;
	public GameObject Green;
	public GameObject Orange;
	public GameObject Red;
	public GameObject Purple;
	public GameObject Yellow;
	public Transform Center;
	public Map_loading loadingController;
	float _time = 0;
	float ChangeTime = 0;
	public float Move_y = 30f;
	public float MoveTime = 0.2f;
	int status = 0;
	void Start () {
		// A new hop starts every 1.25 × MoveTime (0.25 s when MoveTime is 0.2 s), so each candy
		// has finished rising before the next one starts.
		ChangeTime = MoveTime / 4f * 5;
		Begin(Red);
		status = 0;
		transform.localPosition = new Vector3(Center.localPosition.x, transform.localPosition.y, transform.localPosition.z);
	}
	
	void Update () {
		// Keeps the row centred on Center's x every frame.
		transform.localPosition = new Vector3(Center.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		_time += Time.deltaTime;
		if(_time > ChangeTime)
		{
			status += 1;
			// After purple, status stays at 6, which matches no case, so no more hops start.
			status = status > 5 ? 6 : status;
			bounceCandy();
			_time = 0;
		}
	}
	void bounceCandy()
	{
		switch(status)
		{
		case 0:
			Begin(Red);
			break;
		case 1:
			Begin(Orange);
			break;
		case 2:
			Begin(Yellow);
			break;
		case 3:
			Begin(Green);
			break;
		case 4:
			Begin(Blue);
			break;
		case 5:
			Begin(Purple);
			break;
		}
	}
	void Begin(GameObject obj)
	{
		iTween.MoveTo(obj, iTween.Hash("position", obj.transform.localPosition + new Vector3(0,Move_y,0), "time", MoveTime, "EaseType", iTween.EaseType.linear, "islocal",true,"oncomplete","Back","oncompleteparams",obj, "oncompletetarget", gameObject));
	}
	void Back(GameObject obj)
	{
		iTween.MoveTo(obj, iTween.Hash("position", obj.transform.localPosition + new Vector3(0,-Move_y,0), "time", MoveTime, "EaseType", iTween.EaseType.linear, "islocal",true));
		if(obj.name == Purple.name)
		{
			StartCoroutine("wait");
		}
	}
	IEnumerator wait()
	{
		yield return new WaitForSeconds(MoveTime);
		loadingController.loading();
	}
}
