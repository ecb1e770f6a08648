/*
 * Plays a timed bomb animation that ends by removing its object. Start grows the object and moves
 * it to a fixed point over two seconds. Then shrink scales it down, rotates it and moves it to
 * (_x, _y), so those must be set before Start runs. Finally shrinkOver starts a fast ping-pong
 * rotation and destroys the object 1.5 seconds later.
 */
using UnityEngine;

public class BombAnimation : MonoBehaviour {
	public float _x;
	public float _y;
	// Use this for initialization
	void Start () {
		GSTweenExtends.ScaleTo(gameObject,new object[]{"scale",new Vector3(11.5f,11.5f,1.0f),"time",2.0f});
		GSTweenExtends.MoveTo(gameObject,new object[]{"position",new Vector3(-0.5f,2.4f,-0.4f),"time",2.0f});
		Invoke("shrink",2.3f);
	}
	
	private void shrink(){
		GSTweenExtends.ScaleTo(gameObject,new object[]{"scale",new Vector3(3.0f,3.0f,1.0f),"time",1.5f});
		GSTweenExtends.MoveTo(gameObject,new object[]{"position",new Vector3(_x,_y,-0.4f),"time",1.5f});
		GSTweenExtends.RotateTo(gameObject,new object[]{"rotation",new Vector3(0.0f,0.0f,-6.0f),"time",1.5f});
		Invoke("shrinkOver",1.5f);
	}
	
	private void shrinkOver(){
		GSTweenExtends.RotateTo (gameObject, new object[] {"rotation", new Vector3(gameObject.transform.localRotation.x,gameObject.transform.localRotation.y,6)  , "time", 0.05f, "LoopType", "pingPong","EaseType",iTween.EaseType.linear});
		GSTweenExtends.ScaleTo (gameObject, new object[] {"scale", new Vector3(3.5f , 3.5f , 1.0f) , "time", 3.5f});
		Invoke ("ShowOver", 1.5f);
	}
	
	private void ShowOver(){
		Destroy (gameObject);
	}
}
