using System.Collections.Generic;

/// <summary>
/// Two special pieces swapped together (or a colour piece with any piece): PieceScript tells the
/// kinds with setEffect, in the order (dragged piece, partner), before the swap; after the swap the
/// dragged piece is at Board.effect_one and the partner at Board.effect_two. Board takes the cells
/// the pair clears when it clears the move.
/// </summary>
public static class specialEffect {
    internal static bool open;
    static spclType one, two;

    public static void setEffect(int draggedType, int partnerType) {
        open = true;
        one = (spclType)draggedType;
        two = (spclType)partnerType;
    }

    /// <summary>
    /// The cells the pair clears, once: two colour pieces clear the board; a colour piece clears
    /// every piece of its partner's colour, each firing as the partner would; two striped pieces
    /// clear a row and a column, striped and wrapped three of each, two wrapped the 5x5 square.
    /// </summary>
    internal static List<GridPoint> Take(Board board) {
        List<GridPoint> cells = new List<GridPoint>();
        if (!open) {
            return cells;
        }
        open = false;
        int x = Board.effect_two_x, y = Board.effect_two_y;
        PlayingPiece p1 = Board.PlayingPieces[Board.effect_one_x, Board.effect_one_y];
        PlayingPiece p2 = Board.PlayingPieces[x, y];
        cells.Add(Board.Gp(Board.effect_one_x, Board.effect_one_y));
        cells.Add(Board.Gp(x, y));
        if (one == spclType.spTypecolor && two == spclType.spTypecolor) {
            for (int j = 0; j < Board.rows; j++) {
                cells.AddRange(board.Effect(x, j, spclType.spTypeXstriped, PieceColour.Null));
            }
        } else if (one == spclType.spTypecolor || two == spclType.spTypecolor) {
            PlayingPiece other = one == spclType.spTypecolor ? p2 : p1;
            spclType kind = one == spclType.spTypecolor ? two : one;
            foreach (GridPoint g in board.Effect(x, y, spclType.spTypecolor, other.Type)) {
                cells.Add(g);
                if (kind != spclType.spTypenull) {
                    // 同色的方块都变成和它一样的特殊方块放出来, 条纹的横竖交替
                    cells.AddRange(board.Effect(g.x, g.y, kind == spclType.spTypewrapped ? kind : (g.x + g.y) % 2 == 0 ? spclType.spTypeXstriped : spclType.spTypeYstriped, PieceColour.Null));
                }
            }
        } else if (one == spclType.spTypewrapped && two == spclType.spTypewrapped) {
            for (int j = y - 2; j <= y + 2; j++) {
                for (int i = x - 2; i <= x + 2; i++) {
                    if (i >= 0 && j >= 0 && i < Board.columns && j < Board.rows) {
                        cells.Add(Board.Gp(i, j));
                    }
                }
            }
        } else {
            int r = one == spclType.spTypewrapped || two == spclType.spTypewrapped ? 1 : 0;
            for (int d = -r; d <= r; d++) {
                if (y + d >= 0 && y + d < Board.rows) {
                    cells.AddRange(board.Effect(x, y + d, spclType.spTypeXstriped, PieceColour.Null));
                }
                if (x + d >= 0 && x + d < Board.columns) {
                    cells.AddRange(board.Effect(x + d, y, spclType.spTypeYstriped, PieceColour.Null));
                }
            }
        }
        // 两个方块的效果已经放出, 消的时候不再放
        p1.pieceScript.spcl_type = spclType.spTypenull;
        p2.pieceScript.spcl_type = spclType.spTypenull;
        return cells;
    }
}
