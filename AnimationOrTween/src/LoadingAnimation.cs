/*
 * Spins its object about the Z axis at 350 degrees per second while active, scaled by frame time.
 */
using UnityEngine;

public class LoadingAnimation : MonoBehaviour
{
    private Transform selfGo;
    // Use this for initialization
    void Start()
    {
        selfGo = gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeSelf)
        {
            selfGo.localEulerAngles += new Vector3(0, 0, Time.deltaTime * 350);
        }
    }
}
