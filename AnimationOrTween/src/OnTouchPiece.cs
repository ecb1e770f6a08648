/*
 * Turns a drag into a piece move: the press stores the world start point, and each held or release
 * frame converts the current point and calls MovePiece, which finds the piece under the start point
 * and hands it an offset snapped to one axis. Input is ignored while a chomper, move, reward,
 * effect, fall or unfinished UI bar is active, or while any piece is wrapped or colored.
 */
using UnityEngine;

public class OnTouchPiece : MonoBehaviour
{

    Vector3 mousePosition;
    Vector3 currentPosition;
    public static bool isMoveIng;
    float time;
    PieceScript firstPiece;
    GridPoint firstPoint;
    public Board board;
    public UIControllerGame UIController;

    public static bool chomperTime;

    void Start()
    {
        isMoveIng = false;
        chomperTime = false;
        mouseState = 0;
    }
    /// <summary>
    /// 0 idle, 2 held, 3 released; the press frame also sees GetMouseButton, so it reaches 2 at
    /// once, and only 2 and 3 call MovePiece, with 3 resetting to 0.
    /// </summary>
    public static int mouseState = 0;
    // Update is called once per frame
    void Update()
    {
        if (chomperTime || isMoveIng || board.reward.state != 0 || !UIController.BarShowOver || board.openEffectNum>0
            || board.maxCount>0 || board.slideDownFlag >0)
        {
           return;
        }
        for (int i = 0; i < Board.rows; i++)
        {
            for (int j = 0; j < Board.columns; j++)
            {
                if (Board.PlayingPieces[j, i] != null)
                {
                    if (Board.PlayingPieces[j, i].pieceScript.isWrapped || Board.PlayingPieces[j, i].pieceScript.isColor)
                    {
                        return;
                    }
                }
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            mouseState = 1;
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            mouseState = 2;
            currentPosition = Input.mousePosition;
            
        }
        else if (mouseState == 2)
        {
            // Released on a frame this script returned early: the drag is over.
            mouseState = 0;
        }
        if (Input.GetMouseButtonUp(0))
        {
            mouseState = 3;
            currentPosition = Input.mousePosition;
          

        }

        if (mouseState > 1)
        {
            // Overwrites the screen point with its world position, the same space as
            // mousePosition.
            currentPosition = Camera.main.ScreenToWorldPoint(currentPosition);
            MovePiece();
            if (mouseState == 3)
            {
                mouseState = 0;
            }
        }
    }

	void MovePiece()
    {
        GridPoint point = GridPositions.GetGridPosition(new Vector2(mousePosition.x, mousePosition.y));
        if (((point.x < Board.columns) && (point.x >= 0)) && ((point.y < Board.rows) && (point.y >= 0)) && (Board.PlayingPieces[point.x, point.y] != null))
        {
            firstPoint = point;
            firstPiece = Board.PlayingPieces[point.x, point.y].pieceScript;
        }
        if (firstPiece != null)
        {
            Vector3 offset = currentPosition - mousePosition;
            // Keeps only the larger axis, so (0.3, -0.1) becomes (0.3, 0); on a tie both parts
            // stay.
            if (offset.x * offset.x > offset.y * offset.y)
                offset.y = 0;
            if (offset.x * offset.x < offset.y * offset.y)
                offset.x = 0;
            firstPiece.Move(firstPoint, offset);

            if (isMoveIng)
            {
                // Moves the start point to (-1000,-1000) so later frames of this drag look up a
                // cell there instead of the moved piece.
                mousePosition = new Vector3(-1000,-1000, 0);
            }
        }
        // Cleared on every call, so each frame looks the piece up again from the start point.
        firstPiece = null;
    }
}
