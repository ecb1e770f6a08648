/*
 * Pops a sprite out and back, then removes it. When the first scale finishes, oncomplete calls
 * MoveTwo on this object, which shrinks it and destroys it 0.9 seconds later.
 */
using UnityEngine;

public class Bomb_Sprite : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        GSTweenExtends.ScaleTo(gameObject, new object[] { "scale", new Vector3(4, 4.53f, 1), "time", 0.5f , "oncomplete" , "MoveTwo" , "oncompletetarget" , gameObject});
    }

    private void MoveTwo()
    {
        GSTweenExtends.ScaleTo(gameObject, new object[] { "scale", new Vector3(2.3f, 2.58f, 1), "time", 0.5f });
        Invoke("MoveOver", 0.9f);
    }

    private void MoveOver() {
        Destroy(gameObject);
    }
}
