/*
 * Shows a short-lived coloured label. Start shrinks it to 60% of Board.candyScale, moves it
 * linearly to (1, 16, -10) over one second and destroys it on arrival, while color_set tints its
 * UILabel to match a piece colour.
 */
using UnityEngine;

public class addTimeLabel : MonoBehaviour {
	
	void Start () {
		this.gameObject.transform.localScale = Board.candyScale * 0.6f;
		this.gameObject.MoveTo("position", new Vector3(1f,16f,-10f), "time", 1f, "EaseType", iTween.EaseType.linear, "oncomplete", "des_this", "oncompletetarget", this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void des_this()
	{
		Destroy(this.gameObject);
	}
	/// <summary>
	/// Each listed PieceColour maps to a fixed RGB, so Blue is 45, 118, 255 out of 255, and any
	/// other value falls through to a pink of about 249, 99, 135.
	/// </summary>
	public void color_set(PieceColour _color)
	{
		if(_color == PieceColour.Blue)
		{
			this.gameObject.GetComponent<UILabel>().color = new Color(0.1764706f, 0.4627451f, 1f);
		}
		else if(_color == PieceColour.Red)
		{
			this.gameObject.GetComponent<UILabel>().color = new Color(0.7921569f, 0.003921569f, 0.003921569f);
		}
		else if(_color == PieceColour.Purple)
		{
			this.gameObject.GetComponent<UILabel>().color = new Color(0.8f, 0.14901961f, 1f);
		}
		else if(_color == PieceColour.Green)
		{
			this.gameObject.GetComponent<UILabel>().color = new Color(0.40392157f, 0.83137256f, 0.18039216f);
		}
		else if(_color == PieceColour.Yellow)
		{
			this.gameObject.GetComponent<UILabel>().color = new Color(1f, 0.8f, 0.17254902f);
		}
		else if(_color == PieceColour.Orange)
		{
			this.gameObject.GetComponent<UILabel>().color = new Color(0.99607843f, 0.47843137f, 0.015686275f);
		}
		else
		{
			this.gameObject.GetComponent<UILabel>().color = new Color(0.9764706f, 0.3882353f, 0.5294118f);
		}
	}
}
