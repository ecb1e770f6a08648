/*
 * Drives one candy piece on a match-three board: it glides the piece toward a grid cell each
 * frame, turns a drag into a swap with one neighbour, and previews and applies the brush, bomb and
 * exchange tools as the pointer passes over pieces. Move starts two iTween tweens and tags only
 * the partner's tween with swapInfo, so finish runs on the partner when it lands. finish checks
 * the shared Board.PlayingPieces array for a special combination or a match, then either commits
 * the swap and spends a move, or tweens both pieces back and lets finish2 on the dragged piece
 * release input. While a swap is pending, board_true raises dragflag on pieces across the board
 * and OnTouchPiece.isMoveIng is set, so further drags are ignored until board_false clears them.
 * The mouse handlers cache the piece's cell in _Gp, and the tool code reads that cached cell.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

/// <summary>
/// One instance sits on each piece GameObject. It reaches the rest of the game through static Board
/// state and GameObject.Find lookups by scene name, so renaming those scene objects breaks the
/// lookups.
/// </summary>
public class PieceScript : MonoBehaviour {
    private Vector3 yAxis = new Vector3 (0.0f, 1.0f, 0.0f);
    /// <summary>
    /// Target world position for the per-frame glide in Update. Move and finish also reuse it as
    /// scratch space for tween targets, so a tween call overwrites any pending MoveTo target.
    /// </summary>
    private Vector3 destination = Vector3.zero;
    private Vector3 velocity = Vector3.zero;
    public Vector3 movefrom;
    /// <summary>
    /// Read-only view of moving: true from a MoveTo call until Update snaps the piece onto its
    /// destination.
    /// </summary>
    internal bool Moving { get { return moving; } }
    private Vector3 prevPoint = Vector3.zero;
    private Vector3 currentPoint = Vector3.zero;
    /// <summary>
    /// Move lets a piece take part in a swap only when this flag is ok. Which piece's flag is
    /// checked depends on the drag direction.
    /// </summary>
    public BackFlag backflag;
    public float slidestartTime;
    public float slidelastTime;
    public List<Vector3> movepath = new List<Vector3>();
    /// <summary>
    /// Cell under this piece, cached by Clicked, OnMouseEnter and OnMouseExit. OnMouseUp and
    /// BombAnimationOver read this cached value rather than looking the cell up again.
    /// </summary>
    private GridPoint _Gp, _Gp1;
    public int scoreType;
    /// <summary>
    /// finish sets spStaswapped on both pieces of a swap accepted by the match test.
    /// </summary>
    public spclSta state;
    /// <summary>
    /// Special kind of the piece. finish treats spTypenull as a plain piece and lets spTypecolor
    /// combine with any other piece that is not a hexapod or Vines.
    /// </summary>
    public spclType spcl_type;
    public bool isAddTime;
    /// <summary>
    /// Smallest drag component, in the units of Move's dir vector, that counts as a drag. Start
    /// replaces the inspector value with Board.halfStep.
    /// </summary>
    public float FLOAT_DragDetection = 0.1f;
    private int rows;
    private int columns;
    /// <summary>
    /// Tile strength recorded on this piece. Move refuses to drag a piece, or to swap into a
    /// neighbour, whose value is blocked or one of the strong kinds.
    /// </summary>
    internal TileType currentStrenght = TileType.TodoNormal;

    public Material downMaterial;
    public Material upMaterial;

    private bool mouseUp = true;
    private bool moving;
    private bool mouseEnterAnimation;
    public int isWrapped_range = 3;
    /// <summary>
    /// Countdown shown on the BombLabel child. Start writes the initial text, and cutBombMove
    /// lowers the count by one and rewrites the text.
    /// </summary>
    public int BombMove = 9;
    private float counter;
    /// <summary>
    /// Triple handed to the partner's finish callback: dragged column, dragged row, direction code.
    /// </summary>
    private int[] swapInfo;
    /// <summary>
    /// OnMouseDown raises mouseDown, and OnMouseUp turns it into a one-shot mouseClick. Update
    /// consumes mouseClick only once the piece has stopped gliding.
    /// </summary>
    public bool mouseDown;
    private bool mouseClick;
    public bool addScore = false;
    public bool isBombPiece = false;
    /// <summary>
    /// Caged pieces cannot be dragged, swapped into, exchanged, brushed or reset by istool_piece.
    /// The bomb preview still accepts them.
    /// </summary>
    public bool isCage = false;
    public bool isWenhao = false;
    public bool isKing = false;
    public bool hascollect = false;
    public bool isWrapped = false;
    public bool isColor = false;
    private bool isEnter;
    /// <summary>
    /// Pulse counter for the hint animation. hinEffect resets it to 1, and am_u stops pulsing once
    /// it reaches 5.
    /// </summary>
    public int _num = 1;
    private Transform BombLabel, AddTimeLabel;
    public PieceColour _color;
    /// <summary>
    /// Pieces with ExChange set keep their enlarged scale when Clicked, OnMouseUp and OnMouseExit
    /// shrink the others back to Board.candyScale.
    /// </summary>
    public bool ExChange = false;
    public BoxCollider boxCollider;
    /// <summary>
    /// Board component found in Start. Its instance members hold the clear bookkeeping and dellife,
    /// while most board state is static on Board.
    /// </summary>
    public Board board;
    public bool isCollect = false;
    public bool isChangeEffectColor = false;
    public bool isReDestroy = false;
    /// <summary>
    /// Raised on both pieces when Move starts a swap tween. finish lowers it on both pieces
    /// whichever way the swap resolves.
    /// </summary>
    public bool _PiecesMoveing = false;
    private int _sx, _sy;
    private float dragDelay;
    /// <summary>
    /// Raised board-wide by board_true while a swap is being attempted. Move returns at once for
    /// any piece whose flag is up.
    /// </summary>
    public bool dragflag = false;
    private GameObject Camera_shake, FX_Comic_Explosion_2_Medium_KABOOM;
    private float Enter_time;
    /// <summary>
    /// Prefab loaded in Awake and instantiated as the spark effect for each tool preview in
    /// OnMouseEnter.
    /// </summary>
    public GameObject fXFireworks2;

    /// <summary>
    /// Loads both effect prefabs from a Resources folder by name. Resources.Load returns null for a
    /// missing name, and the later Instantiate calls on that prefab then throw.
    /// </summary>
    void Awake() {
        fXFireworks2 = (GameObject) Resources.Load("FX Fireworks 2");
        FX_Comic_Explosion_2_Medium_KABOOM = (GameObject) Resources.Load("FX Comic Explosion 2 Medium KABOOM");
    }
    // Use this for initialization
    void Start () {
        // The drag threshold becomes Board.halfStep, so a drag component must exceed it before
        // Move treats the drag as a swap in that direction.
        FLOAT_DragDetection = Board.halfStep;
        // Uses the full scene path to the board. Find returns null if the hierarchy differs, and
        // calling GetComponent on that null throws.
        board = GameObject.Find ("Game/GameObject/board01").GetComponent<Board> ();
        boxCollider = GetComponent<BoxCollider> ();
        // Board dimensions are copied once. Everywhere below, columns bounds x and rows bounds y,
        // matching the PlayingPieces[x, y] indexing.
        rows = Board.rows;
        columns = Board.columns;
        addScore = false;
        // Both labels are optional children looked up by name. A piece without them skips the
        // label setup, but cutBombMove still needs BombLabel.
        BombLabel = FindChild ("BombLabel");
        AddTimeLabel = FindChild ("Label");
        if (BombLabel != null) {
            BombLabel.GetComponent<UILabel> ().text = BombMove.ToString ();
            changeColor (BombLabel);
        }
        if (AddTimeLabel != null) {
            changeColor (AddTimeLabel);
        }
    }

    /// <summary>
    /// Tints a UILabel to match this piece's _color. Any colour without a case here, including the
    /// obstacle types, leaves the label's existing colour unchanged.
    /// </summary>
    private void changeColor(Transform label) {
        switch(_color) {
            case PieceColour.Blue:
                label.GetComponent<UILabel>().color = new Color(0f, 0.5019608f, 1);
                break;
            case PieceColour.Green:
                label.GetComponent<UILabel>().color = new Color(0.2588235f, 0.8392157f, 0.03137255f);
                break;
            case PieceColour.Red:
                label.GetComponent<UILabel>().color = new Color(1, 0, 0);
                break;
            case PieceColour.Orange:
                label.GetComponent<UILabel>().color = new Color(1f, 0.5019608f, 0f);
                break;
            case PieceColour.Purple:
                label.GetComponent<UILabel>().color = new Color(0.6980392f, 0f, 1f);
                break;
            case PieceColour.Yellow:
                label.GetComponent<UILabel>().color = new Color(1f, 0.8980392f, 0f);
                break;
        }
    }

    /// <summary>
    /// Starts the Update glide toward the centre of cell (x, y) and keeps the current z, so the
    /// piece's depth does not change.
    /// </summary>
    public void MoveTo(int x, int y) {
        moving = true;
        destination = new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, transform.position.z);
    }
    /// <summary>
    /// Same as the overload above, but the piece also ends at depth z.
    /// </summary>
    public void MoveTo(int x, int y, float z) {
        moving = true;
        destination = new Vector3(GridPositions.GetVector(x, y).x, GridPositions.GetVector(x, y).y, z);
    }
    /// <summary>
    /// Restores Board.candyScale on the 3x3 block of cells centred on this piece, clipped at the
    /// board edges, which undoes any hover enlargement. Hexapod, Chomper, Vines and Shale pieces
    /// and pieces marked ExChange keep their scale. For a piece at (0, 0), only (0,0), (0,1), (1,0)
    /// and (1,1) pass the bounds check.
    /// </summary>
    public void Clicked() {
        _Gp = GridPositions.GetGridPosition (new Vector2 (transform.position.x, transform.position.y));
        if (_Gp.y >= 0 && _Gp.y < rows && _Gp.x >= 0 && _Gp.x < columns) {
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < 3; j++) {
                    // i and j run from 0 to 2, so the offsets are -1, 0 and +1 on each axis.
                    int _x = _Gp.x + i - 1;
                    int _y = _Gp.y + j - 1;
                    if (_x >= 0 && _y >= 0 && _x < columns && _y < rows) {
                        if (Board.PlayingPieces[_x, _y] != null && Board.PlayingPieces[_x, _y].Type != PieceColour.hexapodPiece && Board.PlayingPieces[_x, _y].Type != PieceColour.Chomper && Board.PlayingPieces[_x, _y].Type != PieceColour.Vines && Board.PlayingPieces[_x, _y].Type != PieceColour.Shale && !Board.PlayingPieces[_x, _y].pieceScript.ExChange) {
                            Board.PlayingPieces[_x, _y].pieceScript.gameObject.transform.localScale = Board.candyScale;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// iTween calls this on the neighbour piece, not on the dragged one, when the neighbour's move
    /// tween completes. swapInfo holds the dragged piece's column, its row, and a direction code: 1
    /// = left (x-1), 2 = right (x+1), 3 = y-1, 4 = y+1. The board array has not been swapped yet at
    /// this point; each branch swaps it only when the move is accepted.
    /// </summary>
    public void finish(int[] swapInfo){
        // Direction 1: the partner, which is this piece, sits in column x-1.
        if (swapInfo[2] == 1) {
            // Special combination: both pieces carry a special type, or at least one is a colour
            // special, and neither is a hexapod or Vines. Because && binds tighter than ||, the
            // hexapod and Vines tests are repeated inside each alternative. The x-1 >= 0 test
            // comes first, so it short-circuits before any array access.
            if (swapInfo[0] - 1 >= 0 && Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]] != null && Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null && (((Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type != spclType.spTypenull) && (Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].pieceScript.spcl_type != spclType.spTypenull)) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.Vines) && (Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].Type != PieceColour.Vines) || (Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type == spclType.spTypecolor || Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].pieceScript.spcl_type == spclType.spTypecolor) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.Vines) && (Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].Type != PieceColour.Vines))) {
                // setEffect receives both special types as ints, dragged piece first.
                specialEffect.setEffect ((int)(Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type), (int)(Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].pieceScript.spcl_type));
                // Commits the swap in the board array, so each array slot now matches where the
                // tweens left the pieces.
                PlayingPiece tmp = Board.PlayingPieces [swapInfo [0], swapInfo [1]];
                Board.PlayingPieces [swapInfo [0], swapInfo [1]] = Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]];
                Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]] = tmp;
                // effect_one is the cell the dragged piece moved into. effect_two is its starting
                // cell, which now holds the partner.
                Board.effect_one_x = swapInfo [0] - 1;
                Board.effect_one_y = swapInfo [1];
                Board.effect_two_x = swapInfo [0];
                Board.effect_two_y = swapInfo [1];
                // Spends one move. UnEnterAddMove then runs the board's dellife and disables the
                // add-move button when no moves remain.
                Board.MoveNum--;
                UnEnterAddMove ();
                // These are instance fields on the board found in Start. The static fields above
                // go through the Board class directly.
                board.clearCnt = 0;
                board.CanSetclear_Bool = true;
                // In collectpass levels, each committed swap advances the hexapod round counter.
                if (Board.levelStyle == LevelType.collectpass) {
                    Board.addHexapodRound++;
                }
                // Runs after the array swap, so it sees the new layout.
                Board.FindBomb ();
                // Both slots are read again and null-checked after FindBomb before their moving
                // flags are cleared.
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                // Levels other than timepass shake the MoveNum label when a move is spent.
                if (Board.levelStyle != LevelType.timepass) {
                    var go = GameObject.Find ("MoveNum");
                    go.GetComponent<LabelShake> ()._Shake ();
                }
                // Returning here skips the match test and the swap-back below.
                return;
            } else if (Board.Instance.isMatch4 == false && (Board.Instance.CheckTileMatchX (swapInfo [0], swapInfo [1], swapInfo [0] - 1, swapInfo [1], 1) || Board.Instance.CheckTileMatchX (swapInfo [0] - 1, swapInfo [1], swapInfo [0], swapInfo [1], 1) || Board.Instance.CheckTileMatchY (swapInfo [0], swapInfo [1], swapInfo [0] - 1, swapInfo [1], 1) || Board.Instance.CheckTileMatchY (swapInfo [0] - 1, swapInfo [1], swapInfo [0], swapInfo [1], 1)) || Board.Instance.isMatch4 == true && (Board.Instance.CheckTileMatchX4 (swapInfo [0], swapInfo [1], swapInfo [0] - 1, swapInfo [1], 1) || Board.Instance.CheckTileMatchX4 (swapInfo [0] - 1, swapInfo [1], swapInfo [0], swapInfo [1], 1) || Board.Instance.CheckTileMatchY4 (swapInfo [0], swapInfo [1], swapInfo [0] - 1, swapInfo [1], 1) || Board.Instance.CheckTileMatchY4 (swapInfo [0] - 1, swapInfo [1], swapInfo [0], swapInfo [1], 1))) {
                // Both pieces are marked swapped before the array swap. The state is stored on the
                // piece objects, so it moves with them.
                Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.state = spclSta.spStaswapped;
                Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].pieceScript.state = spclSta.spStaswapped;
                PlayingPiece tmp = Board.PlayingPieces [swapInfo [0], swapInfo [1]];
                Board.PlayingPieces [swapInfo [0], swapInfo [1]] = Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]];
                Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]] = tmp;
                // Clears the active selection. PlayerCanMove going false makes Move refuse all
                // drags until other code sets it again.
                Board.ActivePiece.x = -1;
                Board.PlayerCanMove = false;
                // These clear the input flags on this partner piece, not on the dragged one.
                mouseClick = false;
                mouseDown = false;
                dragDelay = 0;
                Board.MoveNum--;
                UnEnterAddMove ();
                board.clearCnt = 0;
                board.CanSetclear_Bool = true;
                if (Board.levelStyle == LevelType.collectpass) {
                    Board.addHexapodRound++;
                }
                Board.FindBomb ();
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0] - 1, swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.levelStyle != LevelType.timepass) {
                    var go = GameObject.Find ("MoveNum");
                    go.GetComponent<LabelShake> ()._Shake ();
                }
                return;
            }
            // Rejected: neither test passed. Both pieces tween back, and the array is left
            // untouched.
            _PiecesMoveing = false;
            // This piece returns to column x-1, which is its own cell.
            destination = new Vector3(GridPositions.GetVector(swapInfo[0] - 1, swapInfo[1]).x, GridPositions.GetVector(swapInfo[0] - 1, swapInfo[1]).y, transform.position.z);
            Hashtable args = new Hashtable();
            args.Add("position", destination);
            args.Add("time", 0.18f);
            args.Add("EaseType", iTween.EaseType.linear);
            iTween.MoveTo(gameObject, args);
            // The array was never swapped, so the dragged piece is still found in its starting
            // slot.
            PlayingPiece dragged = Board.PlayingPieces[swapInfo[0], swapInfo[1]];
            if (dragged != null) {
                dragged.pieceScript._PiecesMoveing = false;
                destination = new Vector3(GridPositions.GetVector(swapInfo[0], swapInfo[1]).x, GridPositions.GetVector(swapInfo[0], swapInfo[1]).y, transform.position.z);
                Hashtable args1 = new Hashtable();
                args1.Add("position", destination);
                args1.Add("time", 0.18f);
                args1.Add("EaseType", iTween.EaseType.linear);
                // finish2 runs on the dragged piece when its return tween ends, and that is where
                // the drag lock is released.
                args1.Add("oncomplete", "finish2");
                args1.Add("oncompleteparams", dragged);
                iTween.MoveTo(dragged.pieceScript.gameObject, args1);
                // Plays the swap-back sound from a scene object looked up by name. Find returning
                // null would make the next line throw.
                GameObject go = GameObject.Find ("sound_back");
                go.GetComponent<AudioSource> ().Play ();
            }
        }

        // Direction 2 mirrors direction 1 with the partner in column x+1, and its bounds test uses
        // columns.
        if (swapInfo[2] == 2) {
            if (swapInfo[0] + 1 < columns && Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]] != null && Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null && (((Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type != spclType.spTypenull) && (Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].pieceScript.spcl_type != spclType.spTypenull)) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.Vines) && (Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].Type != PieceColour.Vines) || (Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type == spclType.spTypecolor || Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].pieceScript.spcl_type == spclType.spTypecolor) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.Vines) && (Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].Type != PieceColour.Vines))) {
                specialEffect.setEffect ((int)(Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type), (int)(Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].pieceScript.spcl_type));
                PlayingPiece tmp = Board.PlayingPieces [swapInfo [0], swapInfo [1]];
                Board.PlayingPieces [swapInfo [0], swapInfo [1]] = Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]];
                Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]] = tmp;
                Board.effect_one_x = swapInfo [0] + 1;
                Board.effect_one_y = swapInfo [1];
                Board.effect_two_x = swapInfo [0];
                Board.effect_two_y = swapInfo [1];
                Board.MoveNum--;
                UnEnterAddMove ();
                board.clearCnt = 0;
                board.CanSetclear_Bool = true;
                if (Board.levelStyle == LevelType.collectpass) {
                    Board.addHexapodRound++;
                }
                Board.FindBomb ();
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.levelStyle != LevelType.timepass) {
                    var go = GameObject.Find ("MoveNum");
                    go.GetComponent<LabelShake> ()._Shake ();
                }
                return;
            } else if (Board.Instance.isMatch4 == false && (Board.Instance.CheckTileMatchX (swapInfo [0], swapInfo [1], swapInfo [0] + 1, swapInfo [1], 1) || Board.Instance.CheckTileMatchX (swapInfo [0] + 1, swapInfo [1], swapInfo [0], swapInfo [1], 1) || Board.Instance.CheckTileMatchY (swapInfo [0], swapInfo [1], swapInfo [0] + 1, swapInfo [1], 1) || Board.Instance.CheckTileMatchY (swapInfo [0] + 1, swapInfo [1], swapInfo [0], swapInfo [1], 1)) || Board.Instance.isMatch4 == true && (Board.Instance.CheckTileMatchX4 (swapInfo [0], swapInfo [1], swapInfo [0] + 1, swapInfo [1], 1) || Board.Instance.CheckTileMatchX4 (swapInfo [0] + 1, swapInfo [1], swapInfo [0], swapInfo [1], 1) || Board.Instance.CheckTileMatchY4 (swapInfo [0], swapInfo [1], swapInfo [0] + 1, swapInfo [1], 1) || Board.Instance.CheckTileMatchY4 (swapInfo [0] + 1, swapInfo [1], swapInfo [0], swapInfo [1], 1))) {
                Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.state = spclSta.spStaswapped;
                Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].pieceScript.state = spclSta.spStaswapped;
                PlayingPiece tmp = Board.PlayingPieces [swapInfo [0], swapInfo [1]];
                Board.PlayingPieces [swapInfo [0], swapInfo [1]] = Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]];
                Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]] = tmp;
                Board.ActivePiece.x = -1;
                Board.PlayerCanMove = false;
                dragDelay = 0;
                mouseClick = false;
                mouseDown = false;
                Board.MoveNum--;
                UnEnterAddMove ();
                board.clearCnt = 0;
                board.CanSetclear_Bool = true;
                if (Board.levelStyle == LevelType.collectpass) {
                    Board.addHexapodRound++;
                }
                Board.FindBomb ();
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0] + 1, swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.levelStyle != LevelType.timepass) {
                    var go = GameObject.Find ("MoveNum");
                    go.GetComponent<LabelShake> ()._Shake ();
                }
                return;
            }
            // Swap-back for direction 2: this piece returns to column x+1, and the dragged piece
            // returns to its own cell.
            _PiecesMoveing = false;
            destination = new Vector3(GridPositions.GetVector(swapInfo[0] + 1, swapInfo[1]).x, GridPositions.GetVector(swapInfo[0] + 1, swapInfo[1]).y, transform.position.z);
            Hashtable args = new Hashtable();
            args.Add("position", destination);
            args.Add("time", 0.18f);
            args.Add("EaseType", iTween.EaseType.linear);
            iTween.MoveTo(gameObject, args);
            PlayingPiece dragged = Board.PlayingPieces[swapInfo[0], swapInfo[1]];
            if (dragged != null) {
                dragged.pieceScript._PiecesMoveing = false;
                destination = new Vector3(GridPositions.GetVector(swapInfo[0], swapInfo[1]).x, GridPositions.GetVector(swapInfo[0], swapInfo[1]).y, transform.position.z);
                Hashtable args1 = new Hashtable();
                args1.Add("position", destination);
                args1.Add("time", 0.18f);
                args1.Add("EaseType", iTween.EaseType.linear);
                args1.Add("oncomplete", "finish2");
                args1.Add("oncompleteparams", dragged);
                iTween.MoveTo(dragged.pieceScript.gameObject, args1);
                GameObject go = GameObject.Find ("sound_back");
                go.GetComponent<AudioSource> ().Play ();
            }
        }

        // Direction 3 puts the partner in row y-1. Otherwise the steps match direction 1, with
        // rows in place of columns.
        if (swapInfo[2] == 3) {
            if (swapInfo[1] - 1 >= 0 && Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1] != null && Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null && (((Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type != spclType.spTypenull) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].pieceScript.spcl_type != spclType.spTypenull)) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.Vines) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].Type != PieceColour.Vines) || (Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type == spclType.spTypecolor || Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].pieceScript.spcl_type == spclType.spTypecolor) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.Vines) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].Type != PieceColour.Vines))) {
                specialEffect.setEffect ((int)(Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type), (int)(Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].pieceScript.spcl_type));
                PlayingPiece tmp = Board.PlayingPieces [swapInfo [0], swapInfo [1]];
                Board.PlayingPieces [swapInfo [0], swapInfo [1]] = Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1];
                Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1] = tmp;
                Board.effect_one_x = swapInfo [0];
                Board.effect_one_y = swapInfo [1] - 1;
                Board.effect_two_x = swapInfo [0];
                Board.effect_two_y = swapInfo [1];
                Board.MoveNum--;
                UnEnterAddMove ();
                board.clearCnt = 0;
                board.CanSetclear_Bool = true;
                if (Board.levelStyle == LevelType.collectpass) {
                    Board.addHexapodRound++;
                }
                Board.FindBomb ();
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].pieceScript._PiecesMoveing = false;
                }
                if (Board.levelStyle != LevelType.timepass) {
                    var go = GameObject.Find ("MoveNum");
                    go.GetComponent<LabelShake> ()._Shake ();
                }
                return;
            } else if (Board.Instance.isMatch4 == false && (Board.Instance.CheckTileMatchX (swapInfo [0], swapInfo [1], swapInfo [0], swapInfo [1] - 1, 1) || Board.Instance.CheckTileMatchX (swapInfo [0], swapInfo [1] - 1, swapInfo [0], swapInfo [1], 1) || Board.Instance.CheckTileMatchY (swapInfo [0], swapInfo [1], swapInfo [0], swapInfo [1] - 1, 1) || Board.Instance.CheckTileMatchY (swapInfo [0], swapInfo [1] - 1, swapInfo [0], swapInfo [1], 1)) || Board.Instance.isMatch4 == true && (Board.Instance.CheckTileMatchX4 (swapInfo [0], swapInfo [1], swapInfo [0], swapInfo [1] - 1, 1) || Board.Instance.CheckTileMatchX4 (swapInfo [0], swapInfo [1] - 1, swapInfo [0], swapInfo [1], 1) || Board.Instance.CheckTileMatchY4 (swapInfo [0], swapInfo [1], swapInfo [0], swapInfo [1] - 1, 1) || Board.Instance.CheckTileMatchY4 (swapInfo [0], swapInfo [1] - 1, swapInfo [0], swapInfo [1], 1))) {
                Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.state = spclSta.spStaswapped;
                Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].pieceScript.state = spclSta.spStaswapped;
                PlayingPiece tmp = Board.PlayingPieces [swapInfo [0], swapInfo [1]];
                Board.PlayingPieces [swapInfo [0], swapInfo [1]] = Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1];
                Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1] = tmp;
                Board.ActivePiece.x = -1;
                Board.PlayerCanMove = false;
                dragDelay = 0;
                mouseClick = false;
                mouseDown = false;
                Board.MoveNum--;
                UnEnterAddMove ();
                board.clearCnt = 0;
                board.CanSetclear_Bool = true;
                if (Board.levelStyle == LevelType.collectpass) {
                    Board.addHexapodRound++;
                }
                Board.FindBomb ();
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1] - 1].pieceScript._PiecesMoveing = false;
                }
                if (Board.levelStyle != LevelType.timepass) {
                    var go = GameObject.Find ("MoveNum");
                    go.GetComponent<LabelShake> ()._Shake ();
                }
                return;
            }
            // Swap-back for direction 3: this piece returns to row y-1.
            _PiecesMoveing = false;
            destination = new Vector3(GridPositions.GetVector(swapInfo[0], swapInfo[1] - 1).x, GridPositions.GetVector(swapInfo[0], swapInfo[1] - 1).y, transform.position.z);
            Hashtable args = new Hashtable();
            args.Add("position", destination);
            args.Add("time", 0.18f);
            args.Add("EaseType", iTween.EaseType.linear);
            iTween.MoveTo(gameObject, args);
            PlayingPiece dragged = Board.PlayingPieces[swapInfo[0], swapInfo[1]];
            if (dragged != null) {
                dragged.pieceScript._PiecesMoveing = false;
                destination = new Vector3(GridPositions.GetVector(swapInfo[0], swapInfo[1]).x, GridPositions.GetVector(swapInfo[0], swapInfo[1]).y, transform.position.z);
                Hashtable args1 = new Hashtable();
                args1.Add("position", destination);
                args1.Add("time", 0.18f);
                args1.Add("EaseType", iTween.EaseType.linear);
                args1.Add("oncomplete", "finish2");
                args1.Add("oncompleteparams", dragged);
                iTween.MoveTo(dragged.pieceScript.gameObject, args1);
                GameObject go = GameObject.Find ("sound_back");
                go.GetComponent<AudioSource> ().Play ();
            }
        }

        // Direction 4 puts the partner in row y+1, and its bounds test uses rows.
        if (swapInfo[2] == 4) {
            if (swapInfo[1] + 1 < rows && Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1] != null && Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null && (((Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type != spclType.spTypenull) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].pieceScript.spcl_type != spclType.spTypenull)) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.Vines) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].Type != PieceColour.Vines) || (Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type == spclType.spTypecolor || Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].pieceScript.spcl_type == spclType.spTypecolor) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].Type != PieceColour.hexapodPiece) && (Board.PlayingPieces [swapInfo [0], swapInfo [1]].Type != PieceColour.Vines) && (Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].Type != PieceColour.Vines))) {
                specialEffect.setEffect ((int)(Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.spcl_type), (int)(Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].pieceScript.spcl_type));
                PlayingPiece tmp = Board.PlayingPieces [swapInfo [0], swapInfo [1]];
                Board.PlayingPieces [swapInfo [0], swapInfo [1]] = Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1];
                Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1] = tmp;
                Board.effect_one_x = swapInfo [0];
                Board.effect_one_y = swapInfo [1] + 1;
                Board.effect_two_x = swapInfo [0];
                Board.effect_two_y = swapInfo [1];
                Board.MoveNum--;
                UnEnterAddMove ();
                board.clearCnt = 0;
                board.CanSetclear_Bool = true;
                if (Board.levelStyle == LevelType.collectpass) {
                    Board.addHexapodRound++;
                }
                Board.FindBomb ();
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].pieceScript._PiecesMoveing = false;
                }
                if (Board.levelStyle != LevelType.timepass) {
                    var go = GameObject.Find ("MoveNum");
                    go.GetComponent<LabelShake> ()._Shake ();
                }
                return;
            } else if (Board.Instance.isMatch4 == false && (Board.Instance.CheckTileMatchX (swapInfo [0], swapInfo [1], swapInfo [0], swapInfo [1] + 1, 1) || Board.Instance.CheckTileMatchX (swapInfo [0], swapInfo [1] + 1, swapInfo [0], swapInfo [1], 1) || Board.Instance.CheckTileMatchY (swapInfo [0], swapInfo [1], swapInfo [0], swapInfo [1] + 1, 1) || Board.Instance.CheckTileMatchY (swapInfo [0], swapInfo [1] + 1, swapInfo [0], swapInfo [1], 1)) || Board.Instance.isMatch4 == true && (Board.Instance.CheckTileMatchX4 (swapInfo [0], swapInfo [1], swapInfo [0], swapInfo [1] + 1, 1) || Board.Instance.CheckTileMatchX4 (swapInfo [0], swapInfo [1] + 1, swapInfo [0], swapInfo [1], 1) || Board.Instance.CheckTileMatchY4 (swapInfo [0], swapInfo [1], swapInfo [0], swapInfo [1] + 1, 1) || Board.Instance.CheckTileMatchY4 (swapInfo [0], swapInfo [1] + 1, swapInfo [0], swapInfo [1], 1))) {
                Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript.state = spclSta.spStaswapped;
                Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].pieceScript.state = spclSta.spStaswapped;
                PlayingPiece tmp = Board.PlayingPieces [swapInfo [0], swapInfo [1]];
                Board.PlayingPieces [swapInfo [0], swapInfo [1]] = Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1];
                Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1] = tmp;
                Board.ActivePiece.x = -1;
                Board.PlayerCanMove = false;
                dragDelay = 0;
                mouseClick = false;
                mouseDown = false;
                Board.MoveNum--;
                UnEnterAddMove ();
                board.clearCnt = 0;
                board.CanSetclear_Bool = true;
                if (Board.levelStyle == LevelType.collectpass) {
                    Board.addHexapodRound++;
                }
                Board.FindBomb ();
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1]] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1]].pieceScript._PiecesMoveing = false;
                }
                if (Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1] != null) {
                    Board.PlayingPieces [swapInfo [0], swapInfo [1] + 1].pieceScript._PiecesMoveing = false;
                }
                if (Board.levelStyle != LevelType.timepass) {
                    var go = GameObject.Find ("MoveNum");
                    go.GetComponent<LabelShake> ()._Shake ();
                }
                return;
            }
            // Swap-back for direction 4: this piece returns to row y+1.
            _PiecesMoveing = false;
            destination = new Vector3(GridPositions.GetVector(swapInfo[0], swapInfo[1] + 1).x, GridPositions.GetVector(swapInfo[0], swapInfo[1] + 1).y, transform.position.z);
            Hashtable args = new Hashtable();
            args.Add("position", destination);
            args.Add("time", 0.18f);
            args.Add("EaseType", iTween.EaseType.linear);
            iTween.MoveTo(gameObject, args);
            PlayingPiece dragged = Board.PlayingPieces[swapInfo[0], swapInfo[1]];
            if (dragged != null) {
                dragged.pieceScript._PiecesMoveing = false;
                destination = new Vector3(GridPositions.GetVector(swapInfo[0], swapInfo[1]).x, GridPositions.GetVector(swapInfo[0], swapInfo[1]).y, transform.position.z);
                Hashtable args1 = new Hashtable();
                args1.Add("position", destination);
                args1.Add("time", 0.18f);
                args1.Add("EaseType", iTween.EaseType.linear);
                args1.Add("oncomplete", "finish2");
                args1.Add("oncompleteparams", dragged);
                iTween.MoveTo(dragged.pieceScript.gameObject, args1);
                GameObject go = GameObject.Find ("sound_back");
                go.GetComponent<AudioSource> ().Play ();
            }
        }
    }
    /// <summary>
    /// Runs on the dragged piece when its swap-back tween completes. It lowers dragflag board-wide
    /// and resets the shared touch state, so a new drag can start.
    /// </summary>
    private void finish2(PlayingPiece dragged){
        board_false ();
        OnTouchPiece.mouseState = 0;
        OnTouchPiece.isMoveIng = false;
    }

    /// <summary>
    /// Unity calls this when the pointer presses on this piece's collider. The down material is
    /// applied only on the first press, and mouseDown stays raised until OnMouseUp or a hover
    /// handler clears it.
    /// </summary>
    public void OnMouseDown() {
        if (!mouseDown) {
            if (downMaterial != null && gameObject.GetComponent<Renderer> ().material != downMaterial) {
                gameObject.GetComponent<Renderer> ().material = downMaterial;
            }
        }
        mouseDown = true;
    }

    /// <summary>
    /// Restores the up material and converts a pending press into a one-shot click for Update.
    /// Then, when exchange mode is open, it applies the exchange tool to the cached cell.
    /// </summary>
    public void OnMouseUp() {
        if (upMaterial != null && gameObject.GetComponent<Renderer> ().material != upMaterial) {
            gameObject.GetComponent<Renderer> ().material = upMaterial;
        }
        if (mouseDown) {
            mouseClick = true;
            mouseDown = false;
        }
        // _Gp is the cell stored by the last Clicked, OnMouseEnter or OnMouseExit, not a fresh
        // lookup. The exchange tool refuses a cell off the board, caged pieces, Shale, Chomper and
        // Null pieces.
        if (GameController1.openExchange && _Gp.y >= 0 && _Gp.y < rows && _Gp.x >= 0 && _Gp.x < columns && Board.PlayingPieces [_Gp.x, _Gp.y] != null && !Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isCage && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Shale && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Chomper && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Null) {
            // Pieces already picked for exchange keep their enlarged scale, and the others drop
            // back from hover size.
            if (!Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.ExChange) {
                Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localScale = Board.candyScale;
            }
            board.GetComponent<Board> ().ExchangeTool (_Gp.x, _Gp.y);
        }
    }
    /// <summary>
    /// Spawns the explosion effect, plays the bomb sound, shakes the camera and vibrates. It then
    /// asks the board to apply the bomb at the cell last cached in _Gp. Board.count_bool is cleared
    /// first.
    /// </summary>
    private void BombAnimationOver(){
        Board.count_bool = false;
        var explosion = Instantiate(FX_Comic_Explosion_2_Medium_KABOOM);
        // The effect is placed from this piece's localPosition before it has a parent. Assigning
        // Transform.parent below keeps the world position it was given here.
        explosion.transform.localPosition = gameObject.transform.localPosition;
        // Layer 8 is the same layer the hover previews give their fireworks.
        explosion.layer = 8;
        GameObject go = GameObject.Find ("sound_Bomb");
        go.GetComponent<AudioSource> ().Play ();
        // Enables shaking on the camera controller before triggering it.
        Camera_shake = GameObject.Find ("Main Camera");
        Camera_shake.GetComponent<CameraContrillers>().ShakeOpen = true;
        Camera_shake.GetComponent<CameraContrillers>().Shake();
        // Handheld.Vibrate has an effect only on handheld devices.
        Handheld.Vibrate ();
        GameObject.Find ("board01").GetComponent<Board> ().BombTool (_Gp.x, _Gp.y);
        explosion.transform.parent = GameObject.Find("Game").transform;
    }
    /// <summary>
    /// Hover handler: clears the input flags, caches the cell under the piece, and shows a preview
    /// for each open tool mode. A preview enlarges the hovered piece to 1.5 times candyScale in x
    /// and y, slides the tool sprite onto it over 0.15 s, and spawns fireworks. The three checks
    /// are independent, so several previews can run at once.
    /// </summary>
    private void OnMouseEnter(){
        GameObject go = GameObject.Find ("Game");
        // istool_piece is a one-shot request. The first hover after it is set restores candyScale
        // on every uncaged coloured or hexapod piece, then clears the flag.
        if (go.GetComponent<GameController1> ().istool_piece) {
            for (int i = 0; i < Board.columns; i++) {
                for (int j = 0; j < Board.rows; j++) {
                    // Only the six coloured types and hexapods are reset here. Obstacle types keep
                    // whatever scale they have.
                    if (Board.PlayingPieces [i, j] != null && !Board.PlayingPieces [i, j].pieceScript.isCage && (Board.PlayingPieces [i, j].Type == PieceColour.Blue || Board.PlayingPieces [i, j].Type == PieceColour.Green || Board.PlayingPieces [i, j].Type == PieceColour.Red || Board.PlayingPieces [i, j].Type == PieceColour.Purple || Board.PlayingPieces [i, j].Type == PieceColour.Orange || Board.PlayingPieces [i, j].Type == PieceColour.Yellow || Board.PlayingPieces [i, j].Type == PieceColour.hexapodPiece)) {
                        Board.PlayingPieces [i, j].pieceScript.gameObject.transform.localScale = Board.candyScale;
                    }
                }
            }
            go.GetComponent<GameController1> ().istool_piece = false;
        }
        mouseDown = false;
        mouseClick = false;
        // OnMouseUp and BombAnimationOver later read this cached cell.
        _Gp = GridPositions.GetGridPosition (new Vector2 (transform.position.x, transform.position.y));
        if (_Gp.y >= 0 && _Gp.y < rows && _Gp.x >= 0 && _Gp.x < columns) {
            GameObject boardObject = GameObject.Find ("board01");
            // The brush previews only when the saved Brush_num is non-zero and the board is not
            // already using a brush. The target must be an uncaged piece with no special type and
            // no bomb, king or add-time marker, and it must not be a hexapod, Shale, Vines,
            // Chomper or Null.
            if (GameController1.openBrush && PlayerPrefs.GetInt ("Brush_num") != 0 && boardObject.GetComponent<Board> ().useBrush == false && spcl_type == spclType.spTypenull && Board.PlayingPieces [_Gp.x, _Gp.y] != null && Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isBombPiece == false && Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isCage == false && Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isKing == false && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.hexapodPiece && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Shale && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Vines && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Chomper && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Null && Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isAddTime == false) {
                // Only x and y grow by 1.5. z stays at candyScale.
                Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localScale = new Vector3 (Board.candyScale.x * 1.5f, Board.candyScale.y * 1.5f, Board.candyScale.z);
                GameObject brushSprite = GameObject.Find ("Brush_spr(Clone)");
                // The brush sprite goes 2 units below the piece's centre at depth -17. Find
                // returns null if no brush sprite clone exists.
                brushSprite.MoveTo (new object[]{ "position", new Vector3 (Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localPosition.x, Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localPosition.y - 2f, -17), "time", 0.15f, "EaseType", iTween.EaseType.linear });
                var fireworks = Instantiate (fXFireworks2);
                fireworks.transform.localPosition = Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localPosition;
                fireworks.transform.localScale = Board.generalScale;
                fireworks.layer = 8;
            }

            // The bomb preview accepts any non-hexapod piece and centres the bomb sprite on it.
            if (GameController1.BombOpen && Board.PlayingPieces [_Gp.x, _Gp.y] != null && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.hexapodPiece) {
                Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localScale = new Vector3 (Board.candyScale.x * 1.5f, Board.candyScale.y * 1.5f, Board.candyScale.z);
                GameObject bombSprite = GameObject.Find ("BombSprite(Clone)");
                bombSprite.MoveTo (new object[]{ "position", new Vector3 (Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localPosition.x, Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localPosition.y, -17), "time", 0.15f, "EaseType", iTween.EaseType.linear });
                var fireworks = Instantiate (fXFireworks2);
                fireworks.transform.localPosition = Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localPosition;
                fireworks.transform.localScale = Board.generalScale;
                fireworks.layer = 8;
            }

            // The exchange preview uses the same exclusions as OnMouseUp, plus the board's
            // useExchange flag. Light_frame is optional, and its tween is skipped when it is
            // absent.
            if (GameController1.openExchange && boardObject.GetComponent<Board> ().useExchange == false && Board.PlayingPieces [_Gp.x, _Gp.y] != null && Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isCage == false && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Shale && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Chomper && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Null) {
                Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localScale = new Vector3 (Board.candyScale.x * 1.5f, Board.candyScale.y * 1.5f, Board.candyScale.z);
                GameObject lightFrame = GameObject.Find ("Light_frame");
                if(lightFrame != null){
                    lightFrame.MoveTo (new object[]{ "position", new Vector3 (Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localPosition.x, Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localPosition.y, -17), "time", 0.15f, "EaseType", iTween.EaseType.linear });
                }
                var fireworks = Instantiate (fXFireworks2);
                fireworks.transform.localPosition = Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localPosition;
                fireworks.transform.localScale = Board.generalScale;
                fireworks.layer = 8;
            }
        }

    }

    /// <summary>
    /// Leaving a piece is where the brush and bomb are actually applied. The hovered piece shrinks
    /// back unless it is marked ExChange, and GameController1._tool receives the cell and the tool
    /// name. In exchange mode only the scale is restored.
    /// </summary>
    private void OnMouseExit(){
        if (upMaterial != null && gameObject.GetComponent<Renderer> ().material != upMaterial) {
            gameObject.GetComponent<Renderer> ().material = upMaterial;
        }
        mouseDown = false;
        mouseClick = false;
        isEnter = false;
        _Gp = GridPositions.GetGridPosition (new Vector2 (transform.position.x, transform.position.y));
        if (_Gp.y >= 0 && _Gp.y < rows && _Gp.x >= 0 && _Gp.x < columns) {
            // Same brush conditions as OnMouseEnter, except that the board's useBrush flag is not
            // checked here.
            if (GameController1.openBrush && PlayerPrefs.GetInt ("Brush_num") != 0 && spcl_type == spclType.spTypenull && Board.PlayingPieces [_Gp.x, _Gp.y] != null && Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isBombPiece == false && Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isCage == false && Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isKing == false && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.hexapodPiece && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Shale && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Vines && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Chomper && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Null && Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isAddTime == false) {
                if (!Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.ExChange) {
                    Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localScale = Board.candyScale;
                }
                GameObject go = GameObject.Find ("Game");
                go.GetComponent<GameController1> ()._tool (_Gp.x, _Gp.y, "Brush");
            }
            if (GameController1.BombOpen && Board.PlayingPieces [_Gp.x, _Gp.y] != null && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.hexapodPiece) {
                if (!Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.ExChange) {
                    Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localScale = Board.candyScale;
                }
                GameObject go = GameObject.Find ("Game");
                go.GetComponent<GameController1> ()._tool (_Gp.x, _Gp.y, "Bomb");
            }
            if (GameController1.openExchange && Board.PlayingPieces [_Gp.x, _Gp.y] != null && !Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.isCage && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Shale && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Chomper && Board.PlayingPieces [_Gp.x, _Gp.y].Type != PieceColour.Null) {
                if (!Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.ExChange) {
                    Board.PlayingPieces [_Gp.x, _Gp.y].pieceScript.gameObject.transform.localScale = Board.candyScale;
                }
            }
        }
    }
    
    // Update is called once per frame
    void Update () {
        // A click is handled only once the glide has finished. Until then, mouseClick stays
        // pending across frames.
        if (mouseClick && !moving) {
            mouseClick = false;
            Clicked ();
        }
        // Spin: 500 degrees per second for up to 0.6 s, about 300 degrees in all, then the
        // rotation snaps back to identity and the counter resets.
        if (mouseEnterAnimation == true) {
            counter += Time.deltaTime;
            if(counter <= 0.6f){
                transform.Rotate(yAxis, 500 * Time.deltaTime);
            }else{
                transform.rotation = Quaternion.identity;
                mouseEnterAnimation = false;
                counter = 0.0f;
            }
        }

        // Glide: each frame the piece moves at distance/0.2 units per second toward its target. At
        // 60 fps that is 0.0167 / 0.2 ≈ 0.083, about a twelfth of the remaining gap per frame, so
        // it slows as it arrives.
        if (moving) {
            velocity = (destination - transform.position);
            float distance = velocity.magnitude;
            // Once the squared gap drops below 0.5, a distance under about 0.71, the piece snaps
            // onto the target and moving clears.
            if (velocity.sqrMagnitude < 0.5f) {
                moving = false;
                transform.position = destination;
            }else {
                velocity.Normalize ();
                transform.position += velocity * Time.deltaTime * (distance / 0.2f);
            }
        }
    }
    /// <summary>
    /// Visits every cell, skips empty ones, and raises dragflag on the pieces it reaches. Move
    /// stays locked on those pieces until board_false runs.
    /// </summary>
    private void board_true(){
        for(int j=0;j<rows;j++){
            for(int i=0;i<columns;i++){
                if (Board.PlayingPieces [i, j] == null) {
                    continue;
                }
                if (Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.BlockedTile || Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.NoTile || Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.TodoStrong || Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.TodoExtraStrong || Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.TodoSuperStrong ) {
                    Board.PlayingPieces [i, j].pieceScript.dragflag = true;
                }
            }
        }
    }
    /// <summary>
    /// Inverse of board_true. It also clears OnTouchPiece.isMoveIng, then lowers dragflag on the
    /// pieces it reaches.
    /// </summary>
    private void board_false(){
        OnTouchPiece.isMoveIng = false;
        for(int j=0;j<rows;j++){
            for(int i=0;i<columns;i++){
                if (Board.PlayingPieces [i, j] == null) {
                    continue;
                }
                if (Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.BlockedTile || Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.NoTile || Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.TodoStrong || Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.TodoExtraStrong || Board.PlayingPieces [i, j].pieceScript.currentStrenght != TileType.TodoSuperStrong ) {
                    Board.PlayingPieces [i, j].pieceScript.dragflag = false;
                }
            }
        }
    }
    /// <summary>
    /// MoveNum at the moment the hint started. am_u stops pulsing as soon as a move changes the
    /// count.
    /// </summary>
    private int stop_hin;
    /// <summary>
    /// Starts the hint pulse: am_u scales up over 0.6 s and calls am_d, which scales back over 0.6
    /// s and calls am_u again. From _num = 1, am_u raises it to 2, 3 and 4 and pulses each time. At
    /// 5 it resets to 1 and stops, giving three 1.2 s pulses unless a move ends them sooner.
    /// </summary>
    public void hinEffect(){
        stop_hin = Board.MoveNum;
        _num = 1;
        am_u ();
    }
    private void am_u(){
        _num++;
        if (_num >= 5 || _num == 1 || stop_hin != Board.MoveNum) {
            _num = 1;
            return;
        }
        // The raised scale adds 0.3 in x and 0.5 in y and z over candyScale, so the pulse
        // stretches the piece more in height than in width.
        gameObject.ScaleTo (new object[]{ "scale", new Vector3 (Board.candyScale.x + 0.3f, Board.candyScale.y + 0.5f, Board.candyScale.z + 0.5f), "time", 0.6f, "EaseType", iTween.EaseType.linear, "oncomplete", "am_d", "oncompletetarget", gameObject });
    }
    private void am_d(){
        // oncompletetarget makes iTween call am_u on this same object, which closes the loop.
        gameObject.ScaleTo (new object[]{ "scale", Board.candyScale, "time", 0.6f, "EaseType", iTween.EaseType.linear, "oncomplete", "am_u", "oncompletetarget", gameObject });
    }
    /// <summary>
    /// Relies on Start having found the BombLabel child. Without it, the label line throws.
    /// </summary>
    public void cutBombMove() {
        BombMove--;
        BombLabel.GetComponent<UILabel>().text = BombMove.ToString();
    }
    /// <summary>
    /// Returns the first transform named childName among this object and its descendants, in the
    /// order GetComponentsInChildren yields them, or null when none matches. The object itself is
    /// included, and inactive children are skipped by that call's default. Only Start calls it
    /// here.
    /// </summary>
    private Transform FindChild(string childName) {
        Transform[] arr = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in arr) {
            if (t.gameObject.name == childName) {
                return t;
            }
        }
        return null;
    }
    /// <summary>
    /// Turns a drag vector into a swap attempt with one orthogonal neighbour. The parameter _Gp
    /// hides the field of the same name, so this method does not update the cached cell. After the
    /// guards, board_true locks the pieces. Every rejection path then calls board_false to unlock,
    /// while an accepted drag leaves the lock up while the tweens run.
    /// </summary>
    public void Move(GridPoint _Gp,Vector3 dir){
        // Ignores the drag during another swap, while this piece's lock is up, or while the piece
        // is being collected.
        if(dragflag || OnTouchPiece.isMoveIng || isCollect){
            return;
        }
        // Levels other than timepass stop accepting drags once the move count reaches zero.
        if (Board.levelStyle != LevelType.timepass && Board.MoveNum <= 0) {
            return;
        }
        // gameStyle must be Standard. The dragged piece must not be a blocked or strong tile, Shale,
        // Chomper, caged, or marked with a backflag other than ok.
        if (!Board.PlayerCanMove||Board.Instance.gameStyle !=GameStyle.Standard || currentStrenght == TileType.BlockedTile ||currentStrenght == TileType.TodoExtraStrong ||currentStrenght == TileType.TodoStrong||currentStrenght == TileType.TodoSuperStrong||(_Gp.x<columns&&_Gp.x>=0 && _Gp.y<rows && _Gp.y>=0 && Board.PlayingPieces[_Gp.x, _Gp.y] != null && (Board.PlayingPieces[_Gp.x, _Gp.y].Type == PieceColour.Shale || Board.PlayingPieces[_Gp.x,_Gp.y].pieceScript.isCage || Board.PlayingPieces[_Gp.x, _Gp.y].Type == PieceColour.Chomper || Board.PlayingPieces[_Gp.x, _Gp.y].pieceScript.backflag !=BackFlag.ok))) {
            return;
        }
        // A piece flagged hascollect cannot start a drag. Each direction branch below also refuses
        // such a piece as the partner.
        if (hascollect) {
            return;
        }
        // From here on, every early return calls board_false, because otherwise the board stays
        // locked.
        board_true ();
        // A negative cell means the drag did not start on the board.
        if (_Gp.x < 0 || _Gp.y < 0) {
            board_false ();
            return;
        }
        // On board 1 with more than three moves left, each listed move count and cell allows one
        // drag direction only. For MoveNum 6 at (4, 4), a mostly vertical or leftward drag is
        // refused. A mostly horizontal drag with dx at or below the threshold also has |dy| at or
        // below it, so it falls to the final else. Only a rightward drag gets through.
        if (myglobal.loadBoardNum == 1 && Board.MoveNum >3) {
            if (Board.MoveNum == 6 && _Gp.x == 4 && _Gp.y == 4) {
                if ((dir.x * dir.x < dir.y * dir.y) || dir.x < -FLOAT_DragDetection) {
                    board_false ();
                    return;
                }
            }
            // At (5, 4) only a leftward drag passes, so at move 6 those two cells can only swap
            // with each other.
            if (Board.MoveNum == 6 && _Gp.x == 5 && _Gp.y == 4) {
                if ((dir.x * dir.x < dir.y * dir.y) || dir.x > FLOAT_DragDetection) {
                    board_false ();
                    return;
                }
            }
            // Positive dir.y targets row y-1. So at move 5, (2, 1) may only swap into row 0 and
            // (2, 0) only into row 1, and at move 4, (3, 4) and (3, 5) pair the same way.
            if (Board.MoveNum == 5 && _Gp.x == 2 && _Gp.y == 1) {
                if ((dir.x * dir.x > dir.y * dir.y) || dir.y < -FLOAT_DragDetection) {
                    board_false ();
                    return;
                }
            }
            if (Board.MoveNum == 5 && _Gp.x == 2 && _Gp.y == 0) {
                if ((dir.x * dir.x > dir.y * dir.y) || dir.y > FLOAT_DragDetection) {
                    board_false ();
                    return;
                }
            }
            if (Board.MoveNum == 4 && _Gp.x == 3 && _Gp.y == 4) {
                if ((dir.x * dir.x > dir.y * dir.y) || dir.y > FLOAT_DragDetection) {
                    board_false ();
                    return;
                }
            }
            if (Board.MoveNum == 4 && _Gp.x == 3 && _Gp.y == 5) {
                if ((dir.x * dir.x > dir.y * dir.y) || dir.y < -FLOAT_DragDetection) {
                    board_false ();
                    return;
                }
            }
        }
        // Horizontal wins ties: dir.x is tested before dir.y, so a diagonal drag past the
        // threshold on both axes swaps sideways.
        if (dir.x < -FLOAT_DragDetection) {
            // Direction 1, partner at (x-1, y). Here the partner's backflag is checked, and its
            // strength test includes NoTile.
            if (_Gp.x - 1 < 0 || _Gp.y < 0 || Board.PlayingPieces [_Gp.x - 1, _Gp.y] == null || Board.PlayingPieces [_Gp.x - 1, _Gp.y].pieceScript.backflag !=BackFlag.ok) {
                board_false ();
                return;
            } else {
                if (Board.PlayingPieces [_Gp.x - 1, _Gp.y].pieceScript.currentStrenght == TileType.NoTile || Board.PlayingPieces [_Gp.x - 1, _Gp.y].pieceScript.currentStrenght == TileType.BlockedTile || Board.PlayingPieces [_Gp.x - 1, _Gp.y].pieceScript.currentStrenght == TileType.TodoStrong || Board.PlayingPieces [_Gp.x - 1, _Gp.y].pieceScript.currentStrenght == TileType.TodoSuperStrong || Board.PlayingPieces [_Gp.x - 1, _Gp.y].pieceScript.currentStrenght == TileType.TodoExtraStrong || Board.PlayingPieces [_Gp.x - 1, _Gp.y].Type == PieceColour.Shale || Board.PlayingPieces [_Gp.x - 1, _Gp.y].Type == PieceColour.Chomper || Board.PlayingPieces [_Gp.x - 1, _Gp.y].pieceScript.isCage) {
                    board_false ();
                    return;
                } else {
                    if (Board.PlayingPieces [_Gp.x - 1, _Gp.y].pieceScript.hascollect) {
                        board_false ();
                        return;
                    } else {
                        // Both tweens take 0.18 s, linear. Only the partner's tween carries the
                        // finish callback, so finish runs once per swap, on the partner.
                        destination = new Vector3(GridPositions.GetVector(_Gp.x - 1, _Gp.y).x, GridPositions.GetVector(_Gp.x - 1, _Gp.y).y, transform.position.z);
                        Hashtable args = new Hashtable();
                        args.Add("position", destination);
                        args.Add("time", 0.18f);
                        args.Add("EaseType", iTween.EaseType.linear);
                        iTween.MoveTo(gameObject, args);
                        PlayingPiece partner = Board.PlayingPieces[_Gp.x - 1, _Gp.y];
                        destination = new Vector3(GridPositions.GetVector(_Gp.x, _Gp.y).x, GridPositions.GetVector(_Gp.x, _Gp.y).y, transform.position.z);
                        // Code 1 tells finish that the partner sits in column x-1.
                        swapInfo = new int[]{_Gp.x, _Gp.y, 1};
                        Hashtable args1 = new Hashtable();
                        args1.Add("position", destination);
                        args1.Add("time", 0.18f);
                        args1.Add("EaseType", iTween.EaseType.linear);
                        args1.Add("oncomplete", "finish");
                        args1.Add("oncompleteparams", swapInfo);
                        iTween.MoveTo(partner.pieceScript.gameObject, args1);

                        // Locks the shared touch state and marks both pieces as moving until
                        // finish resolves the swap.
                        OnTouchPiece.isMoveIng = true;
                        _PiecesMoveing = true;
                        partner.pieceScript._PiecesMoveing = true;

                        // The drag has turned into a swap, so the piece goes back to its up
                        // material.
                        if (upMaterial != null && gameObject.GetComponent<Renderer> ().material != upMaterial) {
                            gameObject.GetComponent<Renderer> ().material = upMaterial;
                        }
                        return;
                    }
                }
            }
        } else if (dir.x > FLOAT_DragDetection) {  
            // Direction 2, partner at (x+1, y). This branch checks the dragged piece's own
            // backflag, and its strength test does not include NoTile.
            if (_Gp.x + 1 > columns - 1 || _Gp.y < 0 || Board.PlayingPieces [_Gp.x + 1, _Gp.y] == null || Board.PlayingPieces[_Gp.x, _Gp.y].pieceScript.backflag !=BackFlag.ok) {
                board_false ();
                return;
            } else {  
                if (Board.PlayingPieces [_Gp.x + 1, _Gp.y].pieceScript.currentStrenght == TileType.BlockedTile ||Board.PlayingPieces [_Gp.x + 1, _Gp.y].pieceScript.currentStrenght == TileType.TodoStrong||Board.PlayingPieces [_Gp.x + 1, _Gp.y].pieceScript.currentStrenght == TileType.TodoSuperStrong||Board.PlayingPieces [_Gp.x+1, _Gp.y].pieceScript.currentStrenght == TileType.TodoExtraStrong|| Board.PlayingPieces [_Gp.x + 1, _Gp.y].Type == PieceColour.Shale || Board.PlayingPieces [_Gp.x + 1, _Gp.y].Type == PieceColour.Chomper || Board.PlayingPieces [_Gp.x + 1, _Gp.y].pieceScript.isCage) {
                    board_false ();
                    return;
                } else {
                    if (Board.PlayingPieces [_Gp.x + 1, _Gp.y].pieceScript.hascollect) {
                        board_false ();
                        return;
                    } else {
                        destination = new Vector3(GridPositions.GetVector(_Gp.x + 1, _Gp.y).x, GridPositions.GetVector(_Gp.x + 1, _Gp.y).y, transform.position.z);
                        Hashtable args = new Hashtable();
                        args.Add("position", destination);
                        args.Add("time", 0.18f);
                        args.Add("EaseType", iTween.EaseType.linear);
                        iTween.MoveTo(gameObject, args);
                        PlayingPiece partner = Board.PlayingPieces[_Gp.x + 1, _Gp.y];
                        destination = new Vector3(GridPositions.GetVector(_Gp.x, _Gp.y).x, GridPositions.GetVector(_Gp.x, _Gp.y).y, transform.position.z);
                        // Code 2 tells finish that the partner sits in column x+1.
                        swapInfo = new int[]{_Gp.x, _Gp.y, 2};
                        Hashtable args1 = new Hashtable();
                        args1.Add("position", destination);
                        args1.Add("time", 0.18f);
                        args1.Add("EaseType", iTween.EaseType.linear);
                        args1.Add("oncomplete", "finish");
                        args1.Add("oncompleteparams", swapInfo);
                        iTween.MoveTo(partner.pieceScript.gameObject, args1);

                        OnTouchPiece.isMoveIng = true;
                        _PiecesMoveing = true;
                        partner.pieceScript._PiecesMoveing = true;

                        if (upMaterial != null && gameObject.GetComponent<Renderer> ().material != upMaterial) {
                            gameObject.GetComponent<Renderer> ().material = upMaterial;
                        }
                        return;
                    }
                }
            }
        } else if (dir.y > FLOAT_DragDetection) {
            // Positive dir.y selects direction 3, with the partner in row y-1. As in direction 2,
            // the dragged piece's own backflag is checked.
            if (_Gp.y - 1 < 0 || _Gp.x < 0 || Board.PlayingPieces [_Gp.x, _Gp.y - 1] == null || Board.PlayingPieces[_Gp.x, _Gp.y].pieceScript.backflag !=BackFlag.ok) {
                board_false ();
                return;
            } else {
                if (Board.PlayingPieces [_Gp.x, _Gp.y - 1].pieceScript.currentStrenght == TileType.BlockedTile ||Board.PlayingPieces [_Gp.x, _Gp.y-1].pieceScript.currentStrenght == TileType.TodoStrong ||Board.PlayingPieces [_Gp.x, _Gp.y-1].pieceScript.currentStrenght == TileType.TodoSuperStrong ||Board.PlayingPieces [_Gp.x, _Gp.y-1].pieceScript.currentStrenght == TileType.TodoExtraStrong ||Board.PlayingPieces [_Gp.x, _Gp.y - 1].Type == PieceColour.Shale || Board.PlayingPieces [_Gp.x, _Gp.y - 1].Type == PieceColour.Chomper || Board.PlayingPieces [_Gp.x, _Gp.y - 1].pieceScript.isCage) {
                    board_false ();
                    return;
                } else {
                    if (Board.PlayingPieces [_Gp.x, _Gp.y - 1].pieceScript.hascollect) {
                        board_false ();
                        return;
                    } else {
                        //如果判断成功, 就移动物体到那个地方
                        destination = new Vector3(GridPositions.GetVector(_Gp.x, _Gp.y - 1).x, GridPositions.GetVector(_Gp.x, _Gp.y - 1).y, transform.position.z);
                        Hashtable args = new Hashtable();
                        args.Add("position", destination);
                        args.Add("time", 0.18f);
                        args.Add("EaseType", iTween.EaseType.linear);
                        iTween.MoveTo(gameObject, args);
                        PlayingPiece partner = Board.PlayingPieces[_Gp.x, _Gp.y - 1];
                        destination = new Vector3(GridPositions.GetVector(_Gp.x, _Gp.y).x, GridPositions.GetVector(_Gp.x, _Gp.y).y, transform.position.z);
                        // Code 3 tells finish that the partner sits in row y-1.
                        swapInfo = new int[]{_Gp.x, _Gp.y, 3};
                        Hashtable args1 = new Hashtable();
                        args1.Add("position", destination);
                        args1.Add("time", 0.18f);
                        args1.Add("EaseType", iTween.EaseType.linear);
                        args1.Add("oncomplete", "finish");
                        args1.Add("oncompleteparams", swapInfo);
                        iTween.MoveTo(partner.pieceScript.gameObject, args1);

                        OnTouchPiece.isMoveIng = true;
                        _PiecesMoveing = true;
                        partner.pieceScript._PiecesMoveing = true;

                        if (upMaterial != null && gameObject.GetComponent<Renderer> ().material != upMaterial) {
                            gameObject.GetComponent<Renderer> ().material = upMaterial;
                        }
                        return;
                    }
                }
            }
        } else if (dir.y < -FLOAT_DragDetection) {  //首先判断是否符合基本拖动条件,如果不符合就不管了.
            // Negative dir.y selects direction 4, with the partner in row y+1.
            if (_Gp.y + 1 > rows - 1 || _Gp.x < 0 || Board.PlayingPieces [_Gp.x, _Gp.y + 1] == null || Board.PlayingPieces[_Gp.x, _Gp.y].pieceScript.backflag !=BackFlag.ok) {
                board_false ();
                return;
            } else {
                if (Board.PlayingPieces [_Gp.x, _Gp.y + 1].pieceScript.currentStrenght == TileType.BlockedTile ||Board.PlayingPieces [_Gp.x, _Gp.y+1].pieceScript.currentStrenght == TileType.TodoStrong ||Board.PlayingPieces [_Gp.x, _Gp.y+1].pieceScript.currentStrenght == TileType.TodoSuperStrong ||Board.PlayingPieces [_Gp.x, _Gp.y+1].pieceScript.currentStrenght == TileType.TodoExtraStrong ||Board.PlayingPieces [_Gp.x, _Gp.y + 1].Type == PieceColour.Shale || Board.PlayingPieces [_Gp.x, _Gp.y + 1].Type == PieceColour.Chomper || Board.PlayingPieces [_Gp.x, _Gp.y + 1].pieceScript.isCage) {
                    board_false ();
                    return;
                } else {
                    if (Board.PlayingPieces [_Gp.x, _Gp.y + 1].pieceScript.hascollect) {
                        board_false ();
                        return;
                    } else {
                        destination = new Vector3(GridPositions.GetVector(_Gp.x, _Gp.y + 1).x, GridPositions.GetVector(_Gp.x, _Gp.y + 1).y, transform.position.z);
                        Hashtable args = new Hashtable();
                        args.Add("position", destination);
                        args.Add("time", 0.18f);
                        args.Add("EaseType", iTween.EaseType.linear);
                        iTween.MoveTo(gameObject, args);
                        PlayingPiece partner = Board.PlayingPieces[_Gp.x, _Gp.y + 1];
                        destination = new Vector3(GridPositions.GetVector(_Gp.x, _Gp.y).x, GridPositions.GetVector(_Gp.x, _Gp.y).y, transform.position.z);
                        // Code 4 tells finish that the partner sits in row y+1.
                        swapInfo = new int[]{_Gp.x, _Gp.y, 4};
                        Hashtable args1 = new Hashtable();
                        args1.Add("position", destination);
                        args1.Add("time", 0.18f);
                        args1.Add("EaseType", iTween.EaseType.linear);
                        args1.Add("oncomplete", "finish");
                        args1.Add("oncompleteparams", swapInfo);
                        iTween.MoveTo(partner.pieceScript.gameObject, args1);

                        OnTouchPiece.isMoveIng = true;
                        _PiecesMoveing = true;
                        partner.pieceScript._PiecesMoveing = true;

                        if (upMaterial != null && gameObject.GetComponent<Renderer> ().material != upMaterial) {
                            gameObject.GetComponent<Renderer> ().material = upMaterial;
                        }
                        return;
                    }
                }
            }
        } else {
            // Neither axis passed the threshold, so the drag counts as no drag and the board is
            // unlocked.
            board_false ();
            return;
        }
    }

    /// <summary>
    /// Bookkeeping after a committed swap: runs the board's dellife, then disables the add-move
    /// button's collider once no moves remain. Unity's bool test on board is false for a missing or
    /// destroyed object.
    /// </summary>
    private void UnEnterAddMove() {
        if (board) {
            board.dellife ();
        }
        // At zero or fewer moves the add-move button stops taking clicks. If its clone is not in
        // the scene, nothing happens.
        if (Board.MoveNum <= 0) {
            GameObject addMoveButton = GameObject.Find ("addMoveButton(Clone)");
            if (addMoveButton != null) {
                addMoveButton.GetComponent<Collider> ().enabled = false;
            }
        }
    }
}
