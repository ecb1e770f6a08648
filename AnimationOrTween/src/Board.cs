/*
 * Runs one match-3 level. ReadLevel turns an XML text asset into two static grids indexed [column,
 * row], with row 0 at the top: gdesc holds the cell kinds and PlayingPieces the pieces. It then
 * spawns every piece above the board so that Update can slide them in. From then on Update drives
 * the level: it refreshes the labels, counts time down, starts the Clear coroutine when a swap or
 * a tool sets CanSetclear_Bool, and otherwise asks CheckOver whether the level is done. Clear
 * repeats ClearStep, Fall and CollectHexapods until no line is left, then gives input back, while
 * the bomb, brush and exchange tools feed cells into pending or set CanSetclear_Bool.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// The board of the game scene (on "board01"): reads the level from Resources/Data/&lt;n&gt;, lays the
/// cells out, makes the pieces, clears every line of 3 or more (with the special pieces that 4, 5 and
/// crossing lines make), drops and refills, counts the goals and ends the level. Most of its state is
/// static, as PieceScript and the panels read it.
/// </summary>
[RequireComponent(typeof(Reward))]
public class Board : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it points at the last Board awakened. Static fields keep their values
    /// across a scene reload, which is why Start resets the static flags below.
    /// </summary>
    public static Board Instance;
    /// <summary>
    /// Indexed [x, y], that is [column, row]. A null entry is an empty cell or a hole (gdesc -1),
    /// and every scan here checks for null before it touches pieceScript.
    /// </summary>
    internal static PlayingPiece[,] PlayingPieces;
    public static int rows;
    public static int columns;
    /// <summary>
    /// checkScore peels ice one value at a time: a value above GameDesc.IceOne drops by one, and
    /// IceOne itself becomes 0, a plain cell.
    /// </summary>
    public static int[,] gdesc;                 //-1 没有格子, 0 普通格子, 6/7/8 一到三层冰
    /// <summary>
    /// Half the spacing between cell centres. halfStep * 2 is one full cell, which sets the spawn
    /// heights, how far score labels rise and the exit animation.
    /// </summary>
    public static float halfStep;
    public static Vector3 candyScale;
    public static Vector3 generalScale;
    /// <summary>
    /// Moves left. On a level that is not timed, CheckOver opens the add-moves panel when this
    /// reaches 0, and ShowTeach picks the lesson step from it.
    /// </summary>
    public static int MoveNum;
    public static LevelType levelStyle;
    /// <summary>
    /// Three score thresholds from the level's targetscore attribute; only targetScore[0] decides a
    /// pass in CheckOver.
    /// </summary>
    public static int[] targetScore = new int[3];
    public static GridPoint ActivePiece;
    public static bool PlayerCanMove;
    public static bool BombOpen;                //炸弹道具打开
    /// <summary>
    /// Also makes Update skip CheckOver, and stops FindBomb from setting off a second bomb while it
    /// is true.
    /// </summary>
    public static bool count_bool;              //炸弹方块正在爆炸
    public static bool TimeOut;                 //步数或时间用完
    public static bool GamePaused;
    /// <summary>
    /// Fall adds a hexapod only while this is above 0, and sets it back to 0 when it does, so at
    /// most one arrives until it is raised again.
    /// </summary>
    public static int addHexapodRound;          //上次出六足虫后走的步数
    public static int effect_one_x, effect_one_y, effect_two_x, effect_two_y;

    public GameStyle gameStyle;
    public Transform GameTransform;             //方块的父物体
    public GameObject pieceDestroyedEffect;
    public GameObject ScoreLabel;
    public GameObject timeBarMesh;
    public GameObject TopBar;
    public Reward reward;
    public int boardNumber;
    public bool isMatch4;                       //为true时只有能连成4个的交换才算数
    public bool CanSetclear_Bool;               //交换完了, 等着消除
    /// <summary>
    /// Number of ClearStep passes in this move. ClearStep pays 20 * (clearCnt + 1) per piece: 20 in
    /// the first pass, 40 in the second.
    /// </summary>
    public int clearCnt;                        //这一步连消的次数
    /// <summary>
    /// Raised for the whole Clear coroutine; while it is above 0, Update starts no second Clear and
    /// skips CheckOver.
    /// </summary>
    public int openEffectNum;                   //正在消除的次数
    public int maxCount;                        //正在下落的方块数
    public int slideDownFlag;                   //开场方块滑进棋盘
    public bool timeStop;                       //为false时时间暂停
    public bool showTimeOverBo;
    /// <summary>
    /// Set to false when moves run out; CheckOver then stays at its early return until
    /// PromptAddMove turns true.
    /// </summary>
    public bool win2 = true;                    //为false时等着加步数面板
    public bool PromptAddMove;                  //玩家不加步数了
    public int IceNum;                          //开局时冰块的个数
    public int hexapod_one_start, hexapod_two_start;
    /// <summary>
    /// Hexapods still to collect for each goal. CollectHexapods counts them down, never below 0,
    /// and Fall compares them with how many are already on the board.
    /// </summary>
    public int hexapod_oneNum, hexapod_twoNum;  //还要收集的个数
    /// <summary>
    /// Format strings with the start count already filled in, e.g. "{0}/12", so only the collected
    /// count is left to put in {0}.
    /// </summary>
    public string hex_oneStr, hex_twoStr;
    public int Hexapod_two { get { return hexapod_two_start; } }
    public bool useBrush;
    public bool useExchange;
    public bool Exchange_Ready;
    public int exchangeNum;

    GameObject piecePrefab;
    UIControllerGame UIController_Game;
    GameController1 gameController;
    UILabel moveLabel, scoreLabel;
    /// <summary>
    /// Random.Range(0, colours) excludes its upper bound, so new pieces take colour values 0 to
    /// colours - 1.
    /// </summary>
    int colours;                                //补充方块用的颜色数
    /// <summary>
    /// Seconds left on a timed level. Only Update lowers it, and only while timeStop is true.
    /// </summary>
    float timeLeft;
    /// <summary>
    /// slid: the opening slide has started; lifeCharged: dellife has taken a life; teaching: level
    /// 1's hints are on; over: the result panel has been shown.
    /// </summary>
    bool slid, lifeCharged, teaching, over;
    /// <summary>
    /// The first and second cells picked for the exchange tool; exchangeNum says how many of them
    /// hold a pick.
    /// </summary>
    GridPoint ex1, ex2;
    /// <summary>
    /// Filled by BombTool and by specialEffect.Take at the start of Clear. The next ClearStep
    /// clears these cells together with the lines, then empties the list.
    /// </summary>
    List<GridPoint> pending = new List<GridPoint>();    //道具和组合要消的格子
    //第一关教学: 6、5、4步时交换的两个格子
    static readonly int[][] teachCells = { new[] { 4, 4, 5, 4 }, new[] { 2, 1, 2, 0 }, new[] { 3, 4, 3, 5 } };

    void Awake() {
        // Set in Awake rather than Start, so scripts that read Board.Instance in their own Start
        // find it whatever order the Start calls run in.
        Instance = this;
        reward = GetComponent<Reward>();
    }

    void Start() {
        UIController_Game = GameObject.Find("MainPanel").GetComponent<UIControllerGame>();
        gameController = GameObject.Find("Game").GetComponent<GameController1>();
        moveLabel = GameObject.Find("MoveNum").GetComponent<UILabel>();
        scoreLabel = ScoreLabel.GetComponent<UILabel>();
        piecePrefab = (GameObject)Resources.Load("Piece");
        // The level number chosen before the scene loaded; it selects Resources/Data/<n> and also
        // names the file writeXML saves.
        boardNumber = myglobal.loadBoardNum;
        ScoresManager.CurrentPoints = 0;
        ActivePiece.x = -1;
        PlayerCanMove = BombOpen = count_bool = TimeOut = GamePaused = false;
        addHexapodRound = 0;
        specialEffect.open = false;
        // ReadLevel must come first, because Boosters chooses among the piece objects that
        // ReadLevel creates.
        ReadLevel(boardNumber);
        Boosters();
        UIController_Game.showData();
    }

    /// <summary>
    /// Data/&lt;n&gt;: &lt;level type targetscore collect moves|time colours/&gt;, then &lt;cells&gt; rows
    /// ('-' no cell, '0' cell, '6'..'8' ice) and &lt;pieces&gt; rows ('.' random, '0'..'5' a colour,
    /// 'a'/'b' a hexapod of the first/second collect goal), row 0 at the top.
    /// </summary>
    void ReadLevel(int n) {
        XmlDocument doc = new XmlDocument();
        // With no resolver, the parser fetches no external entities or DTDs that the text refers
        // to.
        doc.XmlResolver = null;
        // If the asset is missing, the cast gives null and .text throws, so every level number in
        // use needs its Data asset.
        doc.LoadXml(((TextAsset)Resources.Load("Data/" + n)).text);
        XmlElement level = (XmlElement)doc.SelectSingleNode("datas/level");
        levelStyle = (LevelType)int.Parse(level.GetAttribute("type"));
        // Needs at least three entries, e.g. "1000;2000;3000"; empty entries are dropped before
        // indexing.
        string[] s = level.GetAttribute("targetscore").Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        targetScore = new int[] { int.Parse(s[0]), int.Parse(s[1]), int.Parse(s[2]) };
        string[] c = level.GetAttribute("collect").Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        // collect has the form "k;n1;n2", where k is the number of goals. "1;12" gives goal one 12
        // and goal two 0, and c[2] is only read when k is above 1.
        hexapod_one_start = int.Parse(c[0]) > 0 ? int.Parse(c[1]) : 0;
        hexapod_two_start = int.Parse(c[0]) > 1 ? int.Parse(c[2]) : 0;
        hexapod_oneNum = hexapod_one_start;
        hexapod_twoNum = hexapod_two_start;
        hex_oneStr = "{0}/" + hexapod_one_start;
        hex_twoStr = "{0}/" + hexapod_two_start;
        // A level without moves gets 0 moves, and one without time gets 0 seconds; levelStyle
        // decides which of the two counts.
        MoveNum = level.HasAttribute("moves") ? int.Parse(level.GetAttribute("moves")) : 0;
        timeLeft = level.HasAttribute("time") ? int.Parse(level.GetAttribute("time")) : 0;
        colours = int.Parse(level.GetAttribute("colours"));

        XmlNodeList cells = doc.SelectNodes("datas/cells/row");
        XmlNodeList pieces = doc.SelectNodes("datas/pieces/row");
        // The size comes from the cells rows. Every row needs at least as many characters as the
        // first, or cell[x] reads past its end.
        rows = cells.Count;
        columns = cells[0].InnerText.Trim().Length;
        gdesc = new int[columns, rows];
        PlayingPieces = new PlayingPiece[columns, rows];
        IceNum = 0;
        for (int y = 0; y < rows; y++) {
            string cell = cells[y].InnerText.Trim();
            // A missing or short pieces row leaves the rest of the row as '.', which means random.
            string piece = y < pieces.Count ? pieces[y].InnerText.Trim() : "";
            for (int x = 0; x < columns; x++) {
                // '-' becomes -1; any other character becomes its digit value, so '7' gives 7.
                gdesc[x, y] = cell[x] == '-' ? -1 : cell[x] - '0';
                if (gdesc[x, y] >= GameDesc.IceOne) {
                    IceNum++;
                }
                char p = x < piece.Length ? piece[x] : '.';
                if (gdesc[x, y] != -1 && p != '.') {
                    // 'a' and 'b' both become hexapods. A digit becomes that colour and is placed
                    // as given, even if it forms a line.
                    PlayingPieces[x, y] = new PlayingPiece(null, p == 'a' || p == 'b' ? PieceColour.hexapodPiece : (PieceColour)(p - '0'));
                    PlayingPieces[x, y].SpecialPiece = p == 'b';    //六足虫: SpecialPiece为true时属于第二个收集目标
                }
            }
        }

        // 格子的位置: 棋盘居中, 第0行在最上面
        float step = 14f / Mathf.Max(7, Mathf.Max(rows, columns));
        // step is 14 divided by the largest of 7, rows and columns. A 9x9 board gives 14/9 ≈ 1.56,
        // and any board up to 7x7 gives 2, so small boards are never drawn larger than a 7-cell
        // board.
        halfStep = step / 2f;
        candyScale = new Vector3(step * 0.9f, step * 0.9f, 1f);
        generalScale = new Vector3(halfStep, halfStep, 1f);
        GridPositions.Init();
        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < columns; x++) {
                // Offsets are centred on GameTransform: with 9 columns, x = 0 sits 4 steps left,
                // and row 0 sits (rows - 1) / 2 steps up, so row 0 is the top. TransformPoint
                // turns these local offsets into world positions.
                Vector3 v = GameTransform.TransformPoint(new Vector3((x - (columns - 1) / 2f) * step, ((rows - 1) / 2f - y) * step, 0));
                GridPositions.SetPosition(x, y, v.x, v.y);
            }
        }

        // 随机的格子不能和已有的方块连成3个
        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < columns; x++) {
                // Holes and pieces fixed by the level keep what they have; only '.' cells get
                // filled.
                if (gdesc[x, y] == -1 || PlayingPieces[x, y] != null) {
                    continue;
                }
                // The lambda stores the candidate colour first, because Run inside NoLine reads it
                // back from PlayingPieces to look for a line on both axes.
                NoLine(x, y, c => PlayingPieces[x, y] = new PlayingPiece(null, c));
            }
        }
        // 方块先放在棋盘上面, 开场时滑下来
        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < columns; x++) {
                if (PlayingPieces[x, y] != null) {
                    // Spawned rows * step above their cells. MoveTo is called only when Update
                    // starts the slide.
                    PlayingPieces[x, y].Piece = NewObject(x, y, PlayingPieces[x, y].Type, rows * step);
                }
            }
        }
        // Must run after the objects exist, because Shuffle and HasMove read pieceScript.
        Shuffle();
    }

    /// <summary>
    /// The boosters picked before the level (myglobal.Tool_arr: colour, bottled, king; 1 = picked),
    /// each on a random plain piece: a colour candy, a striped or wrapped candy, the prince. Used once.
    /// </summary>
    void Boosters() {
        // null means no booster was picked, or the boosters were already handed out by an earlier
        // Start.
        if (myglobal.Tool_arr == null) {
            return;
        }
        for (int i = 0; i < 3; i++) {
            if (myglobal.Tool_arr[i] != 1) {
                continue;
            }
            List<PlayingPiece> plain = new List<PlayingPiece>();
            ForEachPiece((x, y, p) => {
                if (Matchable(p) && p.pieceScript.spcl_type == spclType.spTypenull) {
                    plain.Add(p);
                }
            });
            PlayingPiece piece = plain[Random.Range(0, plain.Count)];
            if (i == 0) {
                piece.pieceScript.spcl_type = spclType.spTypecolor;
                piece.Type = piece.pieceScript._color = PieceColour.Special;
            } else if (i == 1) {
                // The int overload of Random.Range excludes its upper bound, so the kind is any
                // whose enum value lies from spTypeXstriped up to, but not including, spTypecolor.
                piece.pieceScript.spcl_type = (spclType)Random.Range((int)spclType.spTypeXstriped, (int)spclType.spTypecolor);
            } else {
                piece.pieceScript.isKing = true;
            }
        }
        // Cleared so that reloading the level does not hand out the same boosters again.
        myglobal.Tool_arr = null;
    }

    GameObject NewObject(int x, int y, PieceColour colour, float above) {
        GameObject go = Instantiate(piecePrefab);
        go.transform.parent = GameTransform;
        go.transform.localScale = candyScale;
        Vector2 v = GridPositions.GetVector(x, y);
        go.transform.position = new Vector3(v.x, v.y + above, 0);
        PieceScript ps = go.GetComponent<PieceScript>();
        ps._color = colour;
        ps.backflag = BackFlag.ok;
        return go;
    }

    PlayingPiece NewPiece(int x, int y, PieceColour colour, float above, bool second) {
        PlayingPiece p = new PlayingPiece(null, colour);
        p.SpecialPiece = second;
        p.Piece = NewObject(x, y, colour, above);
        return p;
    }

    void Update() {
        if (GamePaused) {
            return;
        }
        // On the first frame of the slide every piece is sent to its cell; later frames wait until
        // nothing moves, then hand input to the player.
        if (slideDownFlag > 0) {
            if (!slid) {
                slid = true;
                ForEachPiece((x, y, p) => p.pieceScript.MoveTo(x, y));
            } else if (!AnyMoving()) {
                slideDownFlag = 0;
                PlayerCanMove = true;
            }
            return;
        }
        if (!slid) {
            return;
        }
        // Time is shown rounded up: 2.3 s shows 3, 0.01 s shows 1, and only 0 shows 0.
        moveLabel.text = (levelStyle == LevelType.timepass ? (int)(timeLeft + 0.99f) : MoveNum).ToString();
        scoreLabel.text = ScoresManager.CurrentPoints.ToString();
        if (levelStyle == LevelType.timepass && timeStop && !TimeOut && timeLeft > 0) {
            timeLeft -= Time.deltaTime;
        }
        // A clear starts only when no other is running, and the frame returns here so CheckOver
        // never judges the board in the middle of a swap.
        if (CanSetclear_Bool && openEffectNum == 0) {
            CanSetclear_Bool = false;
            StartCoroutine(Clear());
            return;
        }
        // A running clear, exchange, bomb or drag means the board is not still, so the end is not
        // judged this frame.
        if (openEffectNum > 0 || useExchange || count_bool || OnTouchPiece.isMoveIng) {
            return;
        }
        CheckOver();
    }

    /// <summary>
    /// Runs when the board is still: the reward's end shows the result; otherwise the level ends as
    /// LevelClear.CheckOver says for its type, or runs out of moves or time.
    /// </summary>
    void CheckOver() {
        // && binds tighter than ||, so this reads: reward.state == 2, or the add-moves panel is
        // waiting and the player has declined.
        if (reward.state == 2 || !win2 && PromptAddMove) {
            // 奖励发完了, 或者加步数面板上选了结束
            if (!over) {
                // over makes sure the result panel is shown only once, however many frames pass.
                over = true;
                // Timed and step levels need only the score; other level types also ask
                // LevelClear, passing the hexapods still owed.
                bool goal = levelStyle == LevelType.steppass || levelStyle == LevelType.timepass || LevelClear.CheckOver(levelStyle, rows, columns, hexapod_oneNum + hexapod_twoNum);
                UIController_Game.ShowOverPanel(myglobal.loadBoardNum, ScoresManager.CurrentPoints, goal && ScoresManager.CurrentPoints >= targetScore[0]);
            }
            return;
        }
        // Nothing is done while a reward is in progress, an add-moves answer is pending, or a
        // time-out has already been handled.
        if (reward.state != 0 || !win2 || TimeOut) {
            return;
        }
        if (levelStyle == LevelType.timepass) {
            if (timeLeft <= 0) {
                // 时间到: 先显示时间到, ShowTime再发奖励
                TimeOut = true;
                board_true();
                GameObject timeOver = new GameObject("TimeOver");
                timeOver.transform.parent = UIController_Game.transform;
                timeOver.AddComponent<ShowTime>();
            }
            return;
        }
        // A pass needs both the goal for the level type and at least targetScore[0] points. It is
        // checked before the moves check, so a win on the last move still counts.
        if (LevelClear.CheckOver(levelStyle, rows, columns, hexapod_oneNum + hexapod_twoNum) && ScoresManager.CurrentPoints >= targetScore[0]) {
            board_true();
            reward.AddShowReward();
        } else if (MoveNum <= 0) {
            // 步数用完: 问玩家要不要加5步
            TimeOut = true;
            // With win2 false, CheckOver stops at its early return until PromptAddMove turns true.
            win2 = false;
            board_true();
            UIController_Game.button_set_false();
            GameObject panel = (GameObject)Instantiate(Resources.Load("MoveOverPanel"));
            panel.name = "MoveOverPanel";
            panel.transform.parent = UIController_Game.transform;
            panel.transform.localPosition = new Vector3(66.71f, 0, -200f);
        }
    }

    /// <summary>
    /// One move's clearing: the combo or tool cells, then every line, again and again while the
    /// falling pieces make new lines; then input comes back, the pieces staying locked while a panel
    /// that locked them during the clear is up.
    /// </summary>
    IEnumerator Clear() {
        // Raised for the whole coroutine, so Update neither starts a second Clear nor checks the
        // end until the matching decrement.
        openEffectNum++;
        clearCnt = 0;
        PlayerCanMove = false;
        board_false();      //the swap's lock ends here; a panel opened during the clear locks again
        // Combo and tool cells go into pending, so the first ClearStep clears them even when the
        // board has no line.
        pending.AddRange(specialEffect.Take(this));
        // Each pass that clears something waits a quarter second, then drops pieces until they
        // rest. A collected hexapod leaves a gap, so the drop repeats, and the next ClearStep
        // catches any lines the falling pieces made.
        while (ClearStep()) {
            clearCnt++;
            yield return new WaitForSeconds(0.25f);
            do {
                maxCount = Fall();
                while (AnyMoving()) {
                    yield return null;
                }
                maxCount = 0;
            } while (CollectHexapods());
        }
        bool locked = false;
        ForEachPiece((x, y, p) => {
            // Pick uses the swap mark to place a new special piece; clearing it stops a later line
            // from choosing this cell for that reason.
            if (p.pieceScript.state == spclSta.spStaswapped) {
                p.pieceScript.state = spclSta.spStaNormal;
            }
            p.pieceScript._PiecesMoveing = false;
            locked |= p.pieceScript.dragflag;
        });
        if (locked) {
            board_true();   //a panel locked the board meanwhile: the new pieces are locked too
        }
        // The board has settled by now, so Shuffle sees the final layout.
        Shuffle();
        ActivePiece.x = -1;
        PlayerCanMove = true;
        OnTouchPiece.isMoveIng = false;
        openEffectNum--;
        ShowTeach();
    }

    /// <summary>No swap left to make: the plain pieces take new colours, with no line, until one is.</summary>
    void Shuffle() {
        // Runs at most 100 rounds, each recolouring every plain piece while pieces outside the
        // plain colours stay put. If no move appears by then, the board is left as it is.
        for (int i = 0; i < 100 && !HasMove(); i++) {
            ForEachPiece((x, y, p) => {
                if (Matchable(p) && p.pieceScript.spcl_type == spclType.spTypenull) {
                    NoLine(x, y, c => p.Type = p.pieceScript._color = c);
                }
            });
        }
    }

    /// <summary>Gives the cell random colours until it makes no line of 3 (20 tries at most).</summary>
    void NoLine(int x, int y, System.Action<PieceColour> colour) {
        // After 20 misses the last colour stays even if it makes a line, which can happen when
        // there are few colours.
        for (int i = 0; i < 20; i++) {
            colour((PieceColour)Random.Range(0, colours));
            // Run counts the cell plus equal neighbours on both sides, so this catches a line that
            // passes through the cell, not only one that ends at it.
            if (Run(x, y, 1, 0) < 3 && Run(x, y, 0, 1) < 3) {
                break;
            }
        }
    }

    bool HasMove() {
        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < columns; x++) {
                // d = 0 pairs the cell with its right neighbour and d = 1 with the one below, so
                // each adjacent pair is tried once.
                for (int d = 0; d < 2; d++) {
                    int x2 = x + 1 - d, y2 = y + d;
                    if (x2 >= columns || y2 >= rows || PlayingPieces[x, y] == null || PlayingPieces[x2, y2] == null) {
                        continue;
                    }
                    spclType a = PlayingPieces[x, y].pieceScript.spcl_type, b = PlayingPieces[x2, y2].pieceScript.spcl_type;
                    // A pair counts as a move if either piece is a colour bomb, both are special,
                    // or swapping them makes a run of 3 across or down through either cell.
                    if (a == spclType.spTypecolor || b == spclType.spTypecolor || a != spclType.spTypenull && b != spclType.spTypenull
                        || CheckTileMatchX(x, y, x2, y2, 1) || CheckTileMatchX(x2, y2, x, y, 1) || CheckTileMatchY(x, y, x2, y2, 1) || CheckTileMatchY(x2, y2, x, y, 1)) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Clears the pending cells and every line once: a line of 5 leaves a colour piece, two lines
    /// crossing a wrapped one, a line of 4 a striped one; a special piece that is cleared fires, and
    /// the prince (isKing) chops every blocker on the board.
    /// Says whether anything went.
    /// </summary>
    bool ClearStep() {
        // Lines are found once, before anything changes, so the specials made and the pieces
        // cleared below do not alter this pass's lines.
        List<List<GridPoint>> lines = FindLines();
        List<GridPoint> made = new List<GridPoint>();
        List<List<GridPoint>> used = new List<List<GridPoint>>();
        foreach (List<GridPoint> line in lines) {
            // A line is marked used only when Make succeeds, so a line in which Make fails can
            // still join a crossing below.
            if (line.Count >= 5 && Make(Pick(line), spclSta.spStacolor, made)) {
                used.Add(line);
            }
        }
        foreach (List<GridPoint> h in lines) {
            foreach (List<GridPoint> v in lines) {
                // c is where the column of line v meets the row of line h. The check h[0].y ==
                // h[1].y makes h horizontal and v vertical, and both lines must contain c.
                GridPoint c = Gp(v[0].x, h[0].y);
                if (h[0].y == h[1].y && v[0].x == v[1].x && !used.Contains(h) && !used.Contains(v) && h.Contains(c) && v.Contains(c) && Make(c, spclSta.spStawrapped, made)) {
                    used.Add(h);
                    used.Add(v);
                }
            }
        }
        foreach (List<GridPoint> line in lines) {
            if (line.Count == 4 && !used.Contains(line)) {
                // A horizontal line gives spStaXstriped and a vertical one spStaYstriped.
                Make(Pick(line), line[0].y == line[1].y ? spclSta.spStaXstriped : spclSta.spStaYstriped, made);
            }
        }

        // Example: a line of 3 pays 3 * 20 = 60 in the first pass and 3 * 40 = 120 in the second.
        int points = 20 * (clearCnt + 1);
        bool[,] mark = new bool[columns, rows];
        bool[,] inLine = new bool[columns, rows];
        // Pending cells come first, and the loop below appends to this list as specials fire, so
        // chains are followed until nothing new is added.
        List<GridPoint> clear = new List<GridPoint>(pending);
        pending.Clear();
        foreach (List<GridPoint> line in lines) {
            clear.AddRange(line);
            ScoresManager.AddPoints(line.Count * points);
            effect_showScore(line[line.Count / 2].x, line[line.Count / 2].y, line.Count * points);
            foreach (GridPoint g in line) {
                inLine[g.x, g.y] = true;
            }
        }
        int extra = 0;
        GridPoint at = Gp(0, 0);
        for (int i = 0; i < clear.Count; i++) {
            GridPoint g = clear[i];
            PlayingPiece p = PlayingPieces[g.x, g.y];
            // mark stops a cell from being handled twice where lines cross or effects overlap.
            // Hexapods are never cleared here, and the cells of new specials stay so they can
            // become them.
            if (mark[g.x, g.y] || p == null || p.Type == PieceColour.hexapodPiece || made.Contains(g)) {
                continue;
            }
            mark[g.x, g.y] = true;
            // Cells reached only through pending or through effects are scored together as extra,
            // and their score label appears at the first such cell.
            if (!inLine[g.x, g.y] && extra++ == 0) {
                at = g;
            }
            if (p.pieceScript.spcl_type != spclType.spTypenull) {
                // A colour bomb fired this way takes a random colour. The cells Effect returns
                // join clear and go through the same checks.
                clear.AddRange(Effect(g.x, g.y, p.pieceScript.spcl_type, (PieceColour)Random.Range(0, colours)));
            }
            if (p.pieceScript.isKing) {
                // 王子: 砍掉棋盘上所有邪恶的糖果 (藤蔓、炸弹、笼子、石头、食人花)
                ForEachPiece((ex, ey, e) => {
                    // Blockers are the PieceColour values from Vines upward, plus bombs and cages,
                    // so this relies on that enum order.
                    if (e.Type >= PieceColour.Vines || e.pieceScript.isBombPiece || e.pieceScript.isCage) {
                        clear.Add(Gp(ex, ey));
                    }
                });
            }
        }
        if (extra > 0) {
            ScoresManager.AddPoints(extra * points);
            effect_showScore(at.x, at.y, extra * points);
        }
        // A pass that only made specials still counts as progress.
        bool any = made.Count > 0;
        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < columns; x++) {
                if (mark[x, y]) {
                    checkScore(x, y, true, true);
                    any = true;
                }
            }
        }
        foreach (GridPoint g in made) {
            // A new special keeps its piece but breaks one layer of the ice under it.
            checkScore(g.x, g.y, true, false);
            PieceScript ps = PlayingPieces[g.x, g.y].pieceScript;
            // The pending state becomes the special kind through a cast, which relies on spclSta
            // and spclType sharing values for the kinds used here.
            ps.spcl_type = (spclType)ps.state;
            ps.state = spclSta.spStaNormal;
            if (ps.spcl_type == spclType.spTypecolor) {
                // A colour bomb takes the colour Special, just as the colour booster does.
                PlayingPieces[g.x, g.y].Type = ps._color = PieceColour.Special;
            }
        }
        return any;
    }

    /// <summary>Every run of 3 or more pieces of one colour, across then down.</summary>
    List<List<GridPoint>> FindLines() {
        List<List<GridPoint>> lines = new List<List<GridPoint>>();
        for (int d = 0; d < 2; d++) {
            int dx = 1 - d, dy = d;
            for (int y = 0; y < rows; y++) {
                for (int x = 0; x < columns; x++) {
                    PlayingPiece p = PlayingPieces[x, y];
                    // A run is started only at its first cell, where the previous cell differs, so
                    // each run is listed once. In B B B B R only x = 0 starts a run, giving one
                    // line of 4.
                    if (!Matchable(p) || Same(x - dx, y - dy, p.Type)) {
                        continue;
                    }
                    List<GridPoint> line = new List<GridPoint>();
                    for (int i = 0; Same(x + dx * i, y + dy * i, p.Type); i++) {
                        line.Add(Gp(x + dx * i, y + dy * i));
                    }
                    if (line.Count >= 3) {
                        lines.Add(line);
                    }
                }
            }
        }
        return lines;
    }

    /// <summary>The cell of a line that becomes the special piece: the swapped one, else the nearest plain one to the middle.</summary>
    GridPoint Pick(List<GridPoint> line) {
        // A plain swapped piece wins, so the new special appears where the player moved.
        foreach (GridPoint g in line) {
            if (PlayingPieces[g.x, g.y].pieceScript.state == spclSta.spStaswapped && PlayingPieces[g.x, g.y].pieceScript.spcl_type == spclType.spTypenull) {
                return g;
            }
        }
        for (int i = 0; i < line.Count; i++) {
            // Starts at the middle and wraps around: for 5 cells the order of indexes is 2, 3, 4,
            // 0, 1.
            GridPoint g = line[(line.Count / 2 + i) % line.Count];
            if (PlayingPieces[g.x, g.y].pieceScript.spcl_type == spclType.spTypenull) {
                return g;
            }
        }
        // (-1, -1) comes back when every cell is special, and Make rejects it.
        return Gp(-1, -1);
    }

    bool Make(GridPoint g, spclSta sta, List<GridPoint> made) {
        // A cell takes at most one new special per pass, and only if it has no special kind yet.
        if (g.x < 0 || made.Contains(g) || PlayingPieces[g.x, g.y].pieceScript.spcl_type != spclType.spTypenull) {
            return false;
        }
        PlayingPieces[g.x, g.y].pieceScript.state = sta;
        made.Add(g);
        return true;
    }

    /// <summary>
    /// The cells a special piece of kind t at (x, y) clears: its row, its column, the square around
    /// it, or every piece of colour c.
    /// </summary>
    internal List<GridPoint> Effect(int x, int y, spclType t, PieceColour c) {
        List<GridPoint> list = new List<GridPoint>();
        // The wrapped reach is half of isWrapped_range by integer division, so 3 gives 1, a 3x3
        // square. An empty cell gives 1.
        int r = PlayingPieces[x, y] != null ? PlayingPieces[x, y].pieceScript.isWrapped_range / 2 : 1;
        for (int j = 0; j < rows; j++) {
            for (int i = 0; i < columns; i++) {
                // The list can include holes and empty cells; ClearStep skips any cell with no
                // piece.
                if (t == spclType.spTypeXstriped ? j == y : t == spclType.spTypeYstriped ? i == x : t == spclType.spTypewrapped ? Mathf.Abs(i - x) <= r && Mathf.Abs(j - y) <= r : Same(i, j, c)) {
                    list.Add(Gp(i, j));
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Drops the pieces down their columns over the gaps and fills from the top; says how many
    /// started to move.
    /// </summary>
    int Fall() {
        int moving = 0;
        // 每走一步最多补一个六足虫
        bool hexapod = levelStyle == LevelType.collectpass && addHexapodRound > 0 && (Count(false) < hexapod_oneNum || Count(true) < hexapod_twoNum);
        // A new hexapod goes to the second goal once the board already holds enough for the first.
        bool second = Count(false) >= hexapod_oneNum;
        for (int x = 0; x < columns; x++) {
            List<int> cells = new List<int>();
            List<PlayingPiece> stack = new List<PlayingPiece>();
            // Walks each column from bottom to top. cells lists the real cells and stack the
            // pieces in that order, so pieces skip over holes.
            for (int y = rows - 1; y >= 0; y--) {
                if (gdesc[x, y] != -1) {
                    cells.Add(y);
                    if (PlayingPieces[x, y] != null) {
                        stack.Add(PlayingPieces[x, y]);
                    }
                }
            }
            // Example: a column of 7 cells holding 5 pieces gets fresh = 2. The 5 pieces move to
            // the lowest 5 cells, and the 2 new ones each start 2 cells above their targets.
            int fresh = cells.Count - stack.Count;
            for (int i = 0; i < cells.Count; i++) {
                int y = cells[i];
                PlayingPiece p;
                if (i < stack.Count) {
                    p = stack[i];
                } else if (hexapod) {
                    // Only one hexapod per call, and addHexapodRound goes back to 0.
                    hexapod = false;
                    addHexapodRound = 0;
                    p = NewPiece(x, y, PieceColour.hexapodPiece, fresh * halfStep * 2, second);
                } else {
                    p = NewPiece(x, y, (PieceColour)Random.Range(0, colours), fresh * halfStep * 2, false);
                }
                // Pieces already in their cells are neither moved nor counted.
                if (PlayingPieces[x, y] != p) {
                    PlayingPieces[x, y] = p;
                    p.pieceScript.MoveTo(x, y);
                    moving++;
                }
            }
        }
        return moving;
    }

    int Count(bool second) {
        int n = 0;
        ForEachPiece((x, y, p) => {
            if (p.Type == PieceColour.hexapodPiece && p.SpecialPiece == second) {
                n++;
            }
        });
        return n;
    }

    /// <summary>A hexapod at the bottom cell of its column is collected.</summary>
    bool CollectHexapods() {
        bool any = false;
        for (int x = 0; x < columns; x++) {
            // Looks only at the lowest real cell of each column; break ends the column after that
            // cell, whatever it holds.
            for (int y = rows - 1; y >= 0; y--) {
                if (gdesc[x, y] == -1) {
                    continue;
                }
                PlayingPiece p = PlayingPieces[x, y];
                if (p != null && p.Type == PieceColour.hexapodPiece) {
                    if (p.SpecialPiece) {
                        hexapod_twoNum = Mathf.Max(hexapod_twoNum - 1, 0);
                    } else {
                        hexapod_oneNum = Mathf.Max(hexapod_oneNum - 1, 0);
                    }
                    p.pieceScript.hascollect = true;
                    ScoresManager.AddPoints(1000);
                    effect_showScore(x, y, 1000);
                    // Removes the hexapod without touching the ice; returning true makes Clear
                    // drop pieces into the gap.
                    checkScore(x, y, false, true);
                    any = true;
                }
                break;
            }
        }
        return any;
    }

    /// <summary>
    /// After the piece at (column, row) was scored: breaks a layer of ice under it when asked, and
    /// takes the piece off the board when des is set.
    /// </summary>
    public void checkScore(int column, int row, bool breakIce, bool des) {
        if (breakIce && gdesc[column, row] >= GameDesc.IceOne) {
            gdesc[column, row] = gdesc[column, row] == GameDesc.IceOne ? 0 : gdesc[column, row] - 1;
        }
        PlayingPiece p = PlayingPieces[column, row];
        if (des && p != null) {
            // The effect is destroyed after 1 s. The slot is nulled so that Fall sees a gap there.
            GameObject fx = Instantiate(pieceDestroyedEffect, p.Piece.transform.position, Quaternion.identity);
            fx.transform.localScale = generalScale;
            Destroy(fx, 1f);
            Destroy(p.Piece);
            PlayingPieces[column, row] = null;
        }
    }

    public void effect_showScore(int column, int row, int points) {
        GameObject label = new GameObject("score");
        label.transform.parent = GameTransform;
        Vector2 v = GridPositions.GetVector(column, row);
        label.transform.position = new Vector3(v.x, v.y, -10f);
        label.AddComponent<UILabel>().text = points.ToString();
        // Rises one cell over 0.6 s and is destroyed after 0.8 s.
        iTween.MoveTo(label, iTween.Hash("y", v.y + halfStep * 2, "time", 0.6f));
        Destroy(label, 0.8f);
    }

    public bool CheckTileMatchX(int x1, int y1, int x2, int y2, int n) {
        // With n = 1 the swap must leave a run of 3 through (x2, y2); the 4 variants below need n
        // + 3, which is 4.
        return SwapRun(x1, y1, x2, y2, 1, 0) >= n + 2;
    }

    public bool CheckTileMatchY(int x1, int y1, int x2, int y2, int n) {
        return SwapRun(x1, y1, x2, y2, 0, 1) >= n + 2;
    }

    public bool CheckTileMatchX4(int x1, int y1, int x2, int y2, int n) {
        return SwapRun(x1, y1, x2, y2, 1, 0) >= n + 3;
    }

    public bool CheckTileMatchY4(int x1, int y1, int x2, int y2, int n) {
        return SwapRun(x1, y1, x2, y2, 0, 1) >= n + 3;
    }

    /// <summary>The run through (x2, y2) along (dx, dy) once the piece of (x1, y1) is swapped there.</summary>
    int SwapRun(int x1, int y1, int x2, int y2, int dx, int dy) {
        // Swaps only the array entries, never the objects, and restores them before returning, so
        // callers see the board unchanged.
        PlayingPiece a = PlayingPieces[x1, y1], b = PlayingPieces[x2, y2];
        if (a == null || b == null) {
            return 0;
        }
        PlayingPieces[x1, y1] = b;
        PlayingPieces[x2, y2] = a;
        int n = Run(x2, y2, dx, dy);
        PlayingPieces[x1, y1] = a;
        PlayingPieces[x2, y2] = b;
        return n;
    }

    int Run(int x, int y, int dx, int dy) {
        PlayingPiece p = PlayingPieces[x, y];
        if (!Matchable(p)) {
            return 0;
        }
        // Example: in B [B] B B, with the bracketed cell as the start, the count is 1 + 2 to the
        // right + 1 to the left = 4.
        int n = 1;
        for (int i = 1; Same(x + dx * i, y + dy * i, p.Type); i++) {
            n++;
        }
        for (int i = 1; Same(x - dx * i, y - dy * i, p.Type); i++) {
            n++;
        }
        return n;
    }

    static bool Matchable(PlayingPiece p) {
        // Relies on the plain colours being consecutive enum values from Blue to Yellow.
        return p != null && p.Type >= PieceColour.Blue && p.Type <= PieceColour.Yellow;
    }

    static bool Same(int x, int y, PieceColour c) {
        // A cell off the board counts as different, which ends every run at the edge.
        return x >= 0 && y >= 0 && x < columns && y < rows && PlayingPieces[x, y] != null && PlayingPieces[x, y].Type == c;
    }

    internal static GridPoint Gp(int x, int y) {
        GridPoint g = new GridPoint();
        g.x = x;
        g.y = y;
        return g;
    }

    static void ForEachPiece(System.Action<int, int, PlayingPiece> action) {
        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < columns; x++) {
                if (PlayingPieces[x, y] != null) {
                    action(x, y, PlayingPieces[x, y]);
                }
            }
        }
    }

    static bool AnyMoving() {
        bool moving = false;
        ForEachPiece((x, y, p) => moving |= p.Moving);
        return moving;
    }

    /// <summary>Each swap ticks the bombs; one at zero goes off where it stands.</summary>
    public static void FindBomb() {
        ForEachPiece((x, y, p) => {
            if (p.pieceScript.isBombPiece) {
                // Every bomb ticks once per call. Only the first one to reach 0 goes off, because
                // count_bool, set here, holds back the rest while it stays true.
                p.pieceScript.cutBombMove();
                if (p.pieceScript.BombMove <= 0 && !count_bool) {
                    count_bool = true;
                    p.pieceScript.Clicked();
                    // Invoke calls BombAnimationOver on the piece by name after 0.5 s.
                    p.pieceScript.Invoke("BombAnimationOver", 0.5f);
                }
            }
        });
    }

    /// <summary>Blows up the square around (x, y); the bomb tool is used up with it.</summary>
    public void BombTool(int x, int y) {
        for (int j = y - 1; j <= y + 1; j++) {
            for (int i = x - 1; i <= x + 1; i++) {
                // The 3x3 square is cut off at the board edges, and hexapods are spared.
                if (i >= 0 && j >= 0 && i < columns && j < rows && PlayingPieces[i, j] != null && PlayingPieces[i, j].Type != PieceColour.hexapodPiece) {
                    pending.Add(Gp(i, j));
                }
            }
        }
        // Update starts Clear on the next frame, and ClearStep takes the pending cells.
        CanSetclear_Bool = true;
        if (BombOpen) {
            BombOpen = false;
            GameController1.BombOpen = false;
            // The saved Bomb_num count goes down only when the bomb tool is open.
            PlayerPrefs.SetInt("Bomb_num", PlayerPrefs.GetInt("Bomb_num") - 1);
            Destroy(GameObject.Find("BombSprite(Clone)"));
            gameController._returnBar();
        }
    }

    /// <summary>The brush turns a plain piece into a striped one, once a level.</summary>
    public void brushTool(int x, int y) {
        PlayingPiece p = PlayingPieces[x, y];
        // useBrush limits the brush to one piece per Board; a click on anything else still closes
        // the tool.
        if (!useBrush && p != null && Matchable(p) && p.pieceScript.spcl_type == spclType.spTypenull) {
            p.pieceScript.spcl_type = Random.Range(0, 2) == 0 ? spclType.spTypeXstriped : spclType.spTypeYstriped;
            useBrush = true;
        }
        GameController1.openBrush = false;
        Destroy(GameObject.Find("Brush_spr(Clone)"));
        gameController._returnBar();
    }

    /// <summary>Picks the pieces the exchange tool swaps: ready once two neighbours are picked.</summary>
    public void ExchangeTool(int x, int y) {
        if (useExchange || PlayingPieces[x, y] == null) {
            return;
        }
        GridPoint g = Gp(x, y);
        if (exchangeNum == 1 && g == ex1) {
            return;
        }
        // From 0 or 2 picks, a click starts over: the old highlights go and this cell becomes the
        // first pick.
        if (exchangeNum != 1) {
            Unpick(ex1, "Light_frame1");
            Unpick(ex2, "Light_frame2");
            ex1 = g;
            exchangeNum = 1;
            Exchange_Ready = false;
            Pick(g, "Light_frame1");
            return;
        }
        ex2 = g;
        exchangeNum = 2;
        Exchange_Ready = Mathf.Abs(ex1 - ex2) == 1;
        Pick(g, "Light_frame2");
    }

    void Pick(GridPoint g, string frame) {
        // The picked piece is enlarged 1.2x and framed; the frame's name lets Unpick find and
        // destroy it.
        PlayingPieces[g.x, g.y].pieceScript.ExChange = true;
        PlayingPieces[g.x, g.y].Piece.transform.localScale = candyScale * 1.2f;
        GameObject light = (GameObject)Instantiate(Resources.Load("Light_frame"));
        light.name = frame;
        light.transform.parent = GameTransform;
        light.transform.position = PlayingPieces[g.x, g.y].Piece.transform.position;
    }

    void Unpick(GridPoint g, string frame) {
        if (PlayingPieces[g.x, g.y] != null) {
            PlayingPieces[g.x, g.y].pieceScript.ExChange = false;
            PlayingPieces[g.x, g.y].Piece.transform.localScale = candyScale;
        }
        Destroy(GameObject.Find(frame));
    }

    /// <summary>After the server's yes: the two picked pieces change places, then any line clears.</summary>
    public void start_Exchange() {
        if (!Exchange_Ready) {
            return;
        }
        // useExchange blocks new picks and stops Update from judging the end while the pieces
        // move.
        useExchange = true;
        Exchange_Ready = false;
        exchangeNum = 0;
        PlayingPiece a = PlayingPieces[ex1.x, ex1.y];
        // The array is swapped first, so each MoveTo sends its piece to the new cell.
        PlayingPieces[ex1.x, ex1.y] = PlayingPieces[ex2.x, ex2.y];
        PlayingPieces[ex2.x, ex2.y] = a;
        PlayingPieces[ex1.x, ex1.y].pieceScript.MoveTo(ex1.x, ex1.y);
        PlayingPieces[ex2.x, ex2.y].pieceScript.MoveTo(ex2.x, ex2.y);
        PlayerPrefs.SetInt("Exchange_num", PlayerPrefs.GetInt("Exchange_num") - 1);
        StartCoroutine(ExchangeOver());
    }

    IEnumerator ExchangeOver() {
        // Waits for both pieces to land before removing the highlights and letting Clear run.
        while (AnyMoving()) {
            yield return null;
        }
        Unpick(ex1, "Light_frame1");
        Unpick(ex2, "Light_frame2");
        Destroy(GameObject.Find("Light_frame"));
        GameController1.openExchange = false;
        gameController._returnBar();
        useExchange = false;
        // Set last, after useExchange is false, so Update starts Clear on a settled board.
        CanSetclear_Bool = true;
    }

    /// <summary>Locks every piece against dragging while a panel is up.</summary>
    public void board_true() {
        // Pieces created later are not locked by this; Clear locks them again when it finds a
        // locked piece.
        ForEachPiece((x, y, p) => p.pieceScript.dragflag = true);
    }

    public void board_false() {
        ForEachPiece((x, y, p) => p.pieceScript.dragflag = false);
    }

    /// <summary>Charges the life of this attempt, once, at its first move.</summary>
    public void dellife() {
        if (!lifeCharged) {
            lifeCharged = true;
            lifeCtrl.dellife(false);
        }
    }

    /// <summary>Level 1's lesson: the two pieces of each taught swap pulse in turn.</summary>
    public void teach() {
        teaching = true;
        ShowTeach();
    }

    void ShowTeach() {
        // The lesson covers moves 6 to 4: MoveNum 6 uses teachCells[0], 5 uses [1] and 4 uses [2].
        if (teaching && MoveNum >= 4 && MoveNum <= 6) {
            int[] t = teachCells[6 - MoveNum];
            PlayingPieces[t[0], t[1]].pieceScript.hinEffect();
            PlayingPieces[t[2], t[3]].pieceScript.hinEffect();
        }
    }

    /// <summary>The player gave up the extra moves: the buttons come back and the level is lost.</summary>
    public void ShowBrushButton() {
        UIController_Game.button_set_true();
    }

    /// <summary>Leaving for the map: the pieces fly up off the board.</summary>
    public void GameOverBoardReturn() {
        // Each piece rises two board heights (rows * halfStep * 4) in 0.5 s, delayed 0.02 s per
        // column so the pieces leave from left to right.
        ForEachPiece((x, y, p) => iTween.MoveTo(p.Piece, iTween.Hash("y", p.Piece.transform.position.y + rows * halfStep * 4, "time", 0.5f, "delay", 0.02f * x)));
    }

    /// <summary>Saves the board as it ends, in the level format, to Data/&lt;n&gt;.xml under the save folder.</summary>
    public void writeXML() {
        StringBuilder cells = new StringBuilder(), pieces = new StringBuilder();
        for (int y = 0; y < rows; y++) {
            cells.Append("<row>");
            pieces.Append("<row>");
            for (int x = 0; x < columns; x++) {
                PlayingPiece p = PlayingPieces[x, y];
                // Holes write '-' and other cells their gdesc value, which is how ReadLevel reads
                // them.
                cells.Append(gdesc[x, y] == -1 ? "-" : gdesc[x, y].ToString());
                // A piece with a plain colour saves that colour's digit and loses any special
                // kind. Hexapods save 'a' or 'b', and everything else, empty cells included, saves
                // '.'.
                pieces.Append(Matchable(p) ? ((int)p.Type).ToString() : p != null && p.Type == PieceColour.hexapodPiece ? (p.SpecialPiece ? "b" : "a") : ".");
            }
            cells.Append("</row>");
            pieces.Append("</row>");
        }
        string dir = Path.Combine(Application.persistentDataPath, "Data");
        Directory.CreateDirectory(dir);
        // collect always declares 2 goals with the counts still owed, and moves holds the current
        // MoveNum.
        File.WriteAllText(Path.Combine(dir, boardNumber + ".xml"), string.Format(
            "<datas><level type=\"{0}\" targetscore=\"{1};{2};{3}\" collect=\"2;{4};{5}\" moves=\"{6}\" colours=\"{7}\"/><cells>{8}</cells><pieces>{9}</pieces></datas>",
            (int)levelStyle, targetScore[0], targetScore[1], targetScore[2], hexapod_oneNum, hexapod_twoNum, MoveNum, colours, cells, pieces));
    }
}
