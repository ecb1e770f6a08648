/*
 * Collects the grid cells of one scored group and tracks how far the group reaches. Callers add
 * cells with addpoint, pass each cell to countNum to widen its bounds, and add to score and count;
 * reset empties the cell list, the cross cell, the bounds and the counters so the object can be reused.
 */
using UnityEngine;
using System.Collections.Generic;
public class scorePoint {
    public List<GridPoint> lgp;
    public GridPoint gp;
    public GridPoint crossgp;
    public int xNum;
    public int yNum;
    public int scoreType;
    public int score;
    public int count;
    public GridPoint gpminx;
    public GridPoint gpminy;
    public GridPoint gpmaxx;
    public GridPoint gpmaxy;
    public scorePoint() {
        this.lgp = new List<GridPoint>();
        this.gp = new GridPoint();
        // GridPoint is a struct, so these fields need no construction. The 1000 and 0 starting
        // values make the first countNum call replace every bound.
        this.gpminx.x = 1000;
        this.gpminy.y = 1000;
        this.gpmaxx.x = 0;
        this.gpmaxy.y = 0;
        this.gp.x = -1;
        this.gp.y = -1;
        this.crossgp.x = -1;
        this.crossgp.y = -1;
        this.xNum = 0;
        this.yNum = 0;
        this.scoreType = 0;
        this.score = 0;
        this.count = 0;
    }

    public void reset() {
        this.lgp.Clear();
        this.gp.x = -1;
        this.gp.y = -1;
        this.crossgp.x = -1;
        this.crossgp.y = -1;
        this.gpminx.x = 1000;
        this.gpminy.y = 1000;
        this.gpmaxx.x = 0;
        this.gpmaxy.y = 0;
        this.xNum = 0;
        this.yNum = 0;
        this.scoreType = 0;
        this.score = 0;
        this.count = 0;
    }

    public void addscore(int addscore) {
        this.score += addscore;
    }

    public void addcount(int addcount) {
        this.count += addcount;
    }
    public void addpoint(int x, int y) {
        GridPoint cell = new GridPoint();
        cell.x = x;
        cell.y = y;
        // Contains uses GridPoint.Equals, which compares x and y, so a cell already in the group
        // is not added twice.
        if (this.lgp.Contains(cell)) {
            return;
        }
        this.lgp.Add(cell);
    }

    public void clear() {
        this.lgp.Clear();
    }

    public void setcrossgp(int x, int y) {
        this.crossgp.x = x;
        this.crossgp.y = y;
    }

    public void countNum(int x, int y) {
        if (x < this.gpminx.x) {
            this.gpminx.x = x;
            this.gpminx.y = y;
        }
        if (y < this.gpminy.y) {
            this.gpminy.x = x;
            this.gpminy.y = y;
        }

        if (x > this.gpmaxx.x) {
            this.gpmaxx.x = x;
            this.gpmaxx.y = y;
        }
        if (y > this.gpmaxy.y) {
            this.gpmaxy.x = x;
            this.gpmaxy.y = y;
        }

        // Spans are inclusive. Cells (2,5) and (4,5) give gpminx.x 2 and gpmaxx.x 4, so xNum is 3;
        // gpminy.y and gpmaxy.y are both 5, so yNum is 1.
        this.xNum = this.gpmaxx.x - this.gpminx.x + 1;
        this.yNum = this.gpmaxy.y - this.gpminy.y + 1;
    }
}
