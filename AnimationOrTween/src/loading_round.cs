/*
 * Rotates the object by -60° about z every 15th frame, wrapping from -360 back to 0.
 */
using UnityEngine;

public class loading_round : MonoBehaviour {
	int _z = 0;
	void Start () {
	
	}
	
	void Update () {
		if(Time.frameCount % 15 == 0)
		{
	
			_z -= 60;
			if(_z == -360)
				_z = 0;
			this.gameObject.transform.eulerAngles = new Vector3(0,0,_z);
		}
	}
	internal static bool rotation_bool = false;
}
