/*
 * Waits for the first mouse press after the controller reports BarShowOver, calls outData once,
 * then ignores any later press.
 */
using UnityEngine;

public class BarButton : MonoBehaviour {
	public UIControllerGame UIController_game;
	float _time;
	bool waitingForClick = true;
	
	void Update(){
		if(waitingForClick == true && UIController_game.BarShowOver == true){
			if (Input.GetMouseButtonDown(0)) {
				UIController_game.outData();
				waitingForClick = false;
			}
		}
	}
}
