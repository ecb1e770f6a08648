/*
 * Slides the store panel into view on Start with a pulsing close button. The static outStore
 * slides it away and destroys it, and it acts through the static field, so only the most recently
 * started panel is moved.
 */
using UnityEngine;

public class storePanel : MonoBehaviour {
	Transform outStoreButton;
	static GameObject storePanels;
		
	void Start () {
		outStoreButton = FindChild("outStore");
		storePanels = this.gameObject;
		GSTweenExtends.MoveTo(storePanels,"position",new Vector3(79.6123f,9f,0f),"time",0.5f,"EaseType",iTween.EaseType.easeOutBack);
		GSTweenExtends.ScaleTo(outStoreButton.gameObject,"scale",new Vector3(0.95f,1.05f,1.0f),"time",1f,"LoopType","pingPong","EaseType",iTween.EaseType.linear);
	}
	public static void outStore(){
		GSTweenExtends.MoveTo(storePanels,"position",new Vector3(79.6123f,787.9578f,0f),"time",0.5f,"EaseType",iTween.EaseType.easeInBack,"oncomplete","des","oncompletetarget",storePanels);
	}
	void des(){
		Destroy(this.gameObject);
	}
	/// <summary>
	/// Searches this object and its active descendants and returns the first one with that exact
	/// name, or null.
	/// </summary>
	Transform FindChild(string childName)
	{
		Transform[] objs=this.gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform obj in objs)
		{
			if(obj.gameObject.name == childName)
				return obj;
		}
		return null;
	}
}
