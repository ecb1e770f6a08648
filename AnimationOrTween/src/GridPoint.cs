/*
 * Grid cell coordinate compared by value. The operators and Equals match on x and y, and
 * List.Contains relies on that.
 */
using UnityEngine;

public struct GridPoint
{
    public int x;
    public int y;

    public static bool operator ==(GridPoint a, GridPoint b)
    {
        if (a.x == b.x && a.y == b.y)
        {
            return true;
        }
        return false;
    }

    public static bool operator !=(GridPoint a, GridPoint b)
    {
        if (a.x != b.x || a.y != b.y)
        {
            return true;
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        GridPoint gp = (GridPoint)obj;
        if (this == gp)
        {
            return true;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Gives the signed distance along a shared row or column, and 100 for any other pair. For
    /// example, (3,2) - (3,7) is -5, and (1,1) - (2,2) is 100.
    /// </summary>
    public static int operator - (GridPoint a, GridPoint b)
    {
        if (a.x == b.x)
        {
            return a.y - b.y;
        }
        if (a.y == b.y)
        {
            return a.x - b.x;
        }
        return 100;
    }
}
