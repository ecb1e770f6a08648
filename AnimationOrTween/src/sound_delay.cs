using UnityEngine;

/// <summary>
/// Replays its clip after delay_time seconds of silence following each play.
/// </summary>
public class sound_delay : MonoBehaviour {
	
	float _time;
	public float delay_time;
	public bool stop;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// While stop is set, time stops accumulating but is not reset, so the wait resumes where
		// it left off.
		if(!this.GetComponent<AudioSource>().isPlaying&&!stop){
			_time+=Time.deltaTime;
			if(_time>=delay_time){
				_time = 0;
				this.GetComponent<AudioSource>().Play();
			}
		}
	}
}
