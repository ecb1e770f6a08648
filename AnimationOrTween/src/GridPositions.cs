/*
 * Keeps the world position of each board cell, indexed [column,row]; SetPosition fills it and
 * GetGridPosition maps a world point back to a cell.
 */
using UnityEngine;

public static class GridPositions {
	static Vector2[,] positions;

	static GridPositions () {
		positions = new Vector2[10,10];
		initAll ();


	}

	public static Vector2 GetVector (int x, int y) {
		return positions[x,y];
	}

	public static void Init () {
		initAll ();
	}

	/// <summary>
	/// Scans row by row and returns the first cell whose gdesc is not -1 and whose centre lies
	/// within halfStep on both axes, or (-1,-1) when none does.
	/// </summary>
	public static GridPoint GetGridPosition (Vector2 worldCoords) {
		GridPoint Gp = new GridPoint ();
		Gp.x = -1;
		Gp.y = -1;
		for (int i = 0; i < Board.rows; i++) {
			for (int j = 0; j < Board.columns; j++) {
				if(Board.gdesc[j,i] !=-1)
				{
					if ((Mathf.Abs (worldCoords.x - positions [j,i].x) <= Board.halfStep) && (Mathf.Abs (worldCoords.y - positions [j,i].y) <= Board.halfStep)) {
						Gp.x = j;
						Gp.y = i;
						return Gp;
					}
				}
			}
		}		
		return Gp;

	}

	public static void SetPosition (int x, int y, float xp, float yp) 
	{
		positions [x,y] = new Vector2 (xp, yp);

	}

	/// <summary>
	/// Rebuilds at the current Board size and zeroes every position, so Init must run again after
	/// the board dimensions change.
	/// </summary>
	private static void initAll () 
	{
		positions = new Vector2[Board.columns, Board.rows];
		
		for (int i = 0; i < Board.rows; i++) {
			for (int j = 0; j < Board.columns; j++) {
				positions[j,i] = new Vector2 (0, 0);
			}
		}
	}
}
