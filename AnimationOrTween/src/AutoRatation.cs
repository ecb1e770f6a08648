/*
 * Spins its object about its local forward axis at speed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class AutoRatation : MonoBehaviour
{
    public float speed = 10f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.forward * speed * Time.deltaTime);
    }
}
