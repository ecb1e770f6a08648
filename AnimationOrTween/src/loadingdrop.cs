/*
 * Cycles the label through ".", "..", "..." and empty, stepping each time the timer passes 0.25 s
 * and then restarting it, so a full cycle takes just over one second.
 */
using UnityEngine;

public class loadingdrop : MonoBehaviour {
	float _time = 0;
	int stat = 0;
	UILabel loadingLabel;
	void Start () {
		loadingLabel = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		_time += Time.deltaTime;
		if(_time > 0.25f)
		{
			switch(stat)
			{
				case 0:
					loadingLabel.text = ".";
					stat += 1;
				break;
				case 1:
					loadingLabel.text = "..";
					stat += 1;
				break;
				case 2:
					loadingLabel.text = "...";
					stat += 1;
				break;
				case 3:
					loadingLabel.text = string.Empty;
					stat = 0;
				break;
			}
			_time = 0;
		}
	}
}
