/*
 * Shakes the camera object's rotation about z. Shake only starts the tween. Update stops it only
 * while ShakeOpen is set: after 0.9 seconds it stops this object's tweens, zeroes the rotation and
 * clears the flag.
 */
using UnityEngine;

public class CameraContrillers : MonoBehaviour
{

    private float ShakeTime;
    public bool ShakeOpen;

    // Use this for initialization
    void Start()
    {

    }

    public void Shake()
    {
        iTween.ShakeRotation(gameObject, iTween.Hash("z", 3, "time", 0.3f, "LoopType", "pingPong")); 
    }

    void Update()
    {
        if (ShakeOpen)
        {
            ShakeTime += Time.deltaTime;
        }
        if (ShakeTime >= 0.9f)
        {
            iTween.Stop(gameObject,false);
            gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            ShakeTime = 0;
            ShakeOpen = false;
        }
    }
}
