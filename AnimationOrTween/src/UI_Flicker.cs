/*
 * Blinks the object by switching its MeshRenderer off and on every change_time seconds, and plays
 * the scene's sound_Time clip each time it comes back on.
 */
using UnityEngine;

public class UI_Flicker : MonoBehaviour {
	private float _time;
	public float change_time = 0.01f;
	private bool shown = true;
	void Start () {
		
	}
	void Update () {
		_time += Time.deltaTime;
		if(_time >= change_time)
		{
			if(shown)
			{
				GetComponent<MeshRenderer>().enabled = false;
				shown = false;
				_time = 0;
			}
			else
			{
				GetComponent<MeshRenderer>().enabled = true;
				
				GameObject _sound = GameObject.Find("sound_Time");
				_sound.GetComponent<AudioSource>().Play();

				shown = true;
				_time = 0;
			}
			
		}
	}
}
