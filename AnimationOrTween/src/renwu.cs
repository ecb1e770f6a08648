using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cycles the textures in facesList, moving to the next one every 120 ms. An empty list throws on
/// the modulo.
/// </summary>
public class renwu : MonoBehaviour {
	
	public List<Texture2D> facesList;	//人物动作列表
	int face;	//人物动作
	int lastFace;
	bool face_bool = false;
	float _time = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// _time is counted in milliseconds. For example, at 250 ms face is 2, so with four
		// textures the one at index 2 is shown.
		_time+=Time.deltaTime*1000;
		face = (int)(_time/120);
		// The texture is only set when face is the same as on the previous frame, so the first
		// frame of each step is skipped.
		if(face==lastFace){
			this.gameObject.GetComponent<Renderer>().material.mainTexture = facesList[face%facesList.Count];
		}
		lastFace = face;
	}
}
