using UnityEngine;

/// <summary>
/// Destroys its object once des_time seconds have passed since the first Update.
/// </summary>
public class particle_retrieve : MonoBehaviour {
	
	float _time=0;
	float des_time = 1;	//最底层显示时间1秒
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		_time+=Time.deltaTime;
		if(_time>=des_time){
			Destroy(this.gameObject);
		}
	}
}
