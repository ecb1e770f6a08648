/*
 * Holds board data. PlayingPiece pairs a colour with its game object and a cached PieceScript,
 * which reports whether the piece is moving and controls selection. BoardTile pairs a tile object
 * with its decoration type.
 */
using UnityEngine;

//Class to contain data for individual pieces
class PlayingPiece {
	internal bool Active = false; //Not Being destroyed
	internal PieceColour Type = PieceColour.Yellow; //Colour of the piece

    internal bool SpecialPiece = false;

	private bool selected = false; //If it is selected or not

	private GameObject piece = null; //The game object related to this piece

	private PieceScript ps; //A very fast version of the object's main script
	
	//Constructor
	internal PlayingPiece(GameObject obj, PieceColour colour) {
		// Assigning through the property rather than the field means the PieceScript is cached
		// too.
		Piece = obj; //Set the object
        Type = colour; //Set the colour
	}
	
	//Set and get the object, nothing special here
	internal GameObject Piece {
		get {
			return piece;
		}
		set {
			piece = value;
			// Caching the component here lets Moving and Selected read it without calling
			// GetComponent each time.
			if (piece != null) { //If the object isn't null, set the fast script
				ps = piece.GetComponent<PieceScript>();
			}
		}
	}

	//Simple bool to get if the piece is moving or not
	internal bool Moving {
		get {
			if (ps != null) {
				return ps.Moving;
			} else {
				return false;
			}
		}
	}

    /// <summary>
    /// 因为在GameObject类中不再包含PieceScript这些新的脚本类，我们需要手动获得一个成员变量
    /// </summary>
    public PieceScript pieceScript
    { 
        get {
            return ps;
        }
    }

	//If the piece is selected or not
	internal bool Selected {
		get { //Just a simple getter and setter
			return selected;
		}
		set {
			// A piece with no object ignores the assignment and keeps its previous state. A moving
			// piece is always deselected, so selection cannot begin during a move.
			if (piece != null) { //If the object is null, we can't set it to selected/deselected
				if (ps.Moving) { //If the object is moving, we don't allow it to be selected
					selected = false;
				} else {
					selected = value; //Set it to the value
				}
			}
		}
	}
}


/// <summary>
/// 棋盘装饰物
/// </summary>
class BoardTile {
	internal GameObject Tile; //GameObject used for data
    internal TileType Type = TileType.TodoNormal; //The type of Tile -> Use this to create the tile
    internal StoType _stoType = StoType.TodoNormal; //The type of Sto -> If the Tile Type is WOOD or WoodNoReset, use this to

    /// <summary>
    /// 棋盘上瓦片装饰物基类的构造函数
    /// </summary>
    public BoardTile(GameObject tile, TileType type,StoType stotype) {
        Tile = tile;
        Type = type;
		_stoType = stotype;
    }
}
