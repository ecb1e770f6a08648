/*
 * Holds an x, y grid pair plus a count that starts at one.
 */
using UnityEngine;
public class V2point
{

    public int x;
    public int y;
    public int count;

    internal V2point(int _x, int _y)
    {
        x = _x;
        y = _y;
        count = 1;
    }
}
