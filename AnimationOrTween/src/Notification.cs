using UnityEngine;

/// <summary>
/// Empty MonoBehaviour with an empty public constructor. It adds no behaviour.
/// </summary>
public class Notification : MonoBehaviour
{
	public Notification()
	{
	}
}
