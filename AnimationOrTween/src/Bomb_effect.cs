/*
 * Destroys its game object five seconds after Start.
 */
using UnityEngine;

public class Bomb_effect : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

        Invoke("effectOver", 5.0f);
    }

    void effectOver()
    {
        Destroy(gameObject);
    }
}
