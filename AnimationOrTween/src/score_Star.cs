/*
 * Each frame compares ScoresManager.CurrentPoints with the three Board.targetScore thresholds. The
 * first time each is reached, it activates the matching star, shakes it and plays the sound_tool
 * audio if that object was found.
 */
using UnityEngine;

public class score_Star : MonoBehaviour {
	
	public GameObject copper,silver,gold;
	bool isCopper,isSilver,isGold;
	GameObject _sound;
	// Use this for initialization
	void Start () {
		_sound = GameObject.Find("sound_tool");
	}
	
	// Update is called once per frame
	void Update () {
		// Indices 0, 1 and 2 map to copper, silver and gold, and a large score jump can unlock all
		// three in one frame.
		if(ScoresManager.CurrentPoints>=Board.targetScore[0]&&!isCopper){
			isCopper=true;
			copper.SetActive(true);
			copper.GetComponent<LabelShake>()._Shake();
			if(_sound!=null){
				_sound.GetComponent<AudioSource>().Play();
			}
		}
		if(ScoresManager.CurrentPoints>=Board.targetScore[1]&&!isSilver){
			isSilver=true;
			silver.SetActive(true);
			silver.GetComponent<LabelShake>()._Shake();
			if(_sound!=null){
				_sound.GetComponent<AudioSource>().Play();
			}
		}
		if(ScoresManager.CurrentPoints>=Board.targetScore[2]&&!isGold){
			isGold=true;
			gold.SetActive(true);
			gold.GetComponent<LabelShake>()._Shake();
			if(_sound!=null){
				_sound.GetComponent<AudioSource>().Play();
			}
		}
	}
}
