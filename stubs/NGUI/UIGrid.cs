// Replacement for NGUI 2.x's UIGrid: lays its active children out in a row, one cell apart, sorted
// by name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>Active children by name: the first at (0, 0), the next one cell right, and so on; z is kept.</summary>
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf) children.Add(child);
        }
        int i = 0;
        foreach (Transform child in children.OrderBy(t => t.name, StringComparer.Ordinal))
        {
            float z = child.localPosition.z;
            child.localPosition = new Vector3(cellWidth * i, 0f, z);
            i++;
        }
    }
}
