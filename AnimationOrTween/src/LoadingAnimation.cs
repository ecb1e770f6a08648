/*
 * Spins its object about the Z axis at 350 degrees per second while active, scaled by frame time.
 */
using UnityEngine;

public class LoadingAnimation : MonoBehaviour
{
    private Transform selfTransform;
    // Use this for initialization
    void Start()
    {
        selfTransform = gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeSelf)
        {
            selfTransform.localEulerAngles += new Vector3(0, 0, Time.deltaTime * 350);
        }
    }
}
