/*
 * Returns the active descendants named "one" to "four" as GameObjects, searching by name on every
 * call. The named child must exist and be active, because FindChild returns null otherwise and
 * reading .gameObject would then throw.
 */
using UnityEngine;

public class explainPanel : MonoBehaviour {
	private Transform one;
	private Transform two;
	private Transform three;
	
	public GameObject Childone()
	{
		one = FindChild("one");
		return one.gameObject;
	}
	public GameObject Childtwo()
	{
		two = FindChild("two");
		return two.gameObject;
	}
	public GameObject Childthree()
	{
		three = FindChild("three");
		return three.gameObject;
	}
	public GameObject Childfour()
	{
		three = FindChild("four");
		return three.gameObject;
	}
	private Transform FindChild( string childName){
          Transform[] childs = this.gameObject.GetComponentsInChildren<Transform>();
          foreach( Transform child in childs)
          {
             if( child.gameObject.name == childName)
               return child;
          }
         
          return null;
     }
}
