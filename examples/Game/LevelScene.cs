// The host's part of a level (scene 2): Game (GameController1) holding the board
// (Game/GameObject/board01) and MainPanel (UIControllerGame) with the widgets the scripts use and a
// button for each tap handler, made inactive, then woken together. Below, the touches a finger
// makes on the board, which the board reads from Input.
using System.Linq;
using UnityEngine;
using static TitleScene;

/// <summary>
/// Builds the level's object tree in code and simulates touches on it; the touch helpers rely on
/// the board01 pieces and the MainCamera-tagged camera that Build creates.
/// </summary>
public static class LevelScene
{
    /// <summary>Level myglobal.loadBoardNum; its controller holds the board, the UI and the camera.</summary>
    public static GameController1 Build()
    {
        GameObject game = Add("Game", null);
        GameController1 gc = game.AddComponent<GameController1>();
        GameObject holder = Add("GameObject", game);
        Board board = Add<Board>("board01", holder);
        // At finds pieces among this transform's children, so a piece must sit somewhere under
        // board01 to be tapped.
        board.GameTransform = board.transform;
        // ShowTime instantiates this object at each remaining bomb's position for its burst.
        board.pieceDestroyedEffect = GameObject.CreateAsset("FX");
        board.timeBarMesh = Add("timeBarMesh", game);
        board.TopBar = Add("TopBar", game);
        Camera cam = Add<Camera>("Main Camera", game);
        cam.gameObject.AddComponent<CameraContrillers>();
        cam.gameObject.AddComponent<AudioSource>();
        // The tag makes Camera.main return this camera, which Tap and Drag use to turn cells into
        // screen points.
        cam.tag = "MainCamera";
        cam.orthographicSize = 16;
        foreach (string sound in new[] { "sound_back", "sound_in", "sound_win", "sound_lose", "sound_kingBg", "sound_tool", "sound_Bomb" })
        {
            Add(sound, game, typeof(AudioSource));
        }
        GameObject main = Add("MainPanel", game, typeof(UIPanel));
        UIControllerGame ui = main.AddComponent<UIControllerGame>();
        OnTouchPiece touch = holder.AddComponent<OnTouchPiece>();
        // One board is shared by the touch handler, the UI and the controller, and one UI by the
        // touch handler and the controller, so all of them act on the same objects.
        touch.board = ui.board = gc.board = board;
        touch.UIController = gc.UIController_Game = ui;
        ui.gameController1 = gc;
        gc._camera = cam;
        board.ScoreLabel = Add("ScoreLabel", main, typeof(UILabel), typeof(LabelShake));
        Add("MoveNum", main, typeof(UILabel), typeof(LabelShake));
        ui.ScorePanel = Add("ScorePanel", main, typeof(UIAnchor));
        ui._PaiHangBang = Add("PaiHangBang", main).transform;
        ui.Dark_bg = Hidden(Add("Dark_bg", main, typeof(UISprite)));
        Add("Bottom_Left", main);
        Upward("TeamButton", main, "Team_Click");

        // the settings: the button opens SetPanel, then its buttons appear
        GameObject set = ui.setPanel = Add("setPanel", main);
        gc.SetPanel = Add("SetPanel", set);
        gc.setSprite = Hidden(Add("setSprite", set));
        // The same button object is both the UI's setButton and the controller's setShowOver.
        ui.setButton = gc.setShowOver = Upward("setButton", set, "Set_Click");
        gc.soundButton = Hidden(Upward("soundButton", set, "sound_effect"));
        // soundBg is a child of soundButton, so it is shown and hidden along with it.
        gc.soundButton_Bg = Add<UISprite>("soundBg", gc.soundButton);
        gc.explainButton = Hidden(Upward("explainButton", set, "explain_Click"));
        gc.stopButton = Hidden(Upward("stopButton", set, "stop_Click"));
        gc.exitButton = Hidden(Upward("exitButton", set, "Exit_Click"));
        Upward("BrivaNiaButton", gc.setSprite, "BrivaNia_Click");

        gc.tipsPanel = Hidden(Add("tipsPanel", main));
        gc.tipsText = Add<UILabel>("tipsText", gc.tipsPanel);
        Upward("NetWork_back", gc.tipsPanel, "NetWork_back");
        // Upward returns the button object, which becomes the parent of btnText, so this is the
        // label on NetWork_sure.
        gc.btnText = Add<UILabel>("btnText", Upward("NetWork_sure", gc.tipsPanel, "NetWork_sure"));
        gc.awardTipsPanel = Hidden(Add("awardTipsPanel", main));
        Upward("awardTipsButton", gc.awardTipsPanel, "AwardTipPanelHide");
        gc.box = Add("box", main);
        gc.PrompaddMoveEffect = GameObject.CreateAsset("PrompaddMoveEffect");

        GameObject tools = Add("ToolPanel", main);
        ui.BombButton = Upward("BombButton", tools, "Bomb_Click");
        ui.BrushButton = Upward("BrushButton", tools, "Brush_Click");
        ui.EcChangeButton = Upward("EcChangeButton", tools, "Exchange_Click");
        gc._toolPanel = Hidden(Add("_toolPanel", main));
        Add("_toolSprite", gc._toolPanel, typeof(UISprite));
        gc.start_toolButton = Upward("start_toolButton", gc._toolPanel, "start_tool");
        gc.stop_toolButton = Upward("stop_toolButton", gc._toolPanel, "stop_tool");
        gc.tool_Light = Hidden(Add("tool_Light", main));

        // the shop a missing tool opens, below the screen until then; Show_Buy names its buy handler
        GameObject shop = ui.buyBomb_Panel = Add("buyBomb_Panel", main, typeof(AudioSource));
        shop.transform.localPosition = new Vector3(-31.79f, 800, -300);
        ui.buy_PanelLabel = Add("buy_PanelLabel", shop, typeof(UILabel));
        ui.buy_PanelSpr = Add("buy_PanelSpr", shop, typeof(UISprite));
        ui.Buy_sum_Label = Add("Buy_sum_Label", shop, typeof(UILabel));
        ui.BuyButton = Upward("BuyButton", shop, null);
        ui.buyButtonLabel = Add("buyButtonLabel", ui.BuyButton, typeof(UILabel));
        ui.outBuyBomb_Panel = Upward("outBuyBomb_Panel", shop, null);
        ui.returnBuyButton = Upward("returnBuyButton", shop, "returnBuy_Click");
        ui.UseAddMove = Upward("UseAddMove", shop, "addMoveNum");
        ui.returnBuyLabel = Add("returnBuyLabel", shop);
        ui.returnBuyLabels = Add("returnBuyLabels", shop);
        ui.Buy_fruit_Sprite = Add("Buy_fruit_Sprite", shop);
        ui.coinbuzu_Label = Add("coinbuzu_Label", shop);
        gc.buy_label = Add("buy_label", shop);

        ui.BarPanel = Add("BarPanel", main);
        ui.BarPanel.AddComponent<BarButton>().UIController_game = ui;
        // Add<UILabel> returns the label, so its text is set here and its GameObject is fetched
        // next by name; at this point BarLabel is BarPanel's only child, so Find returns it.
        Add<UILabel>("BarLabel", ui.BarPanel).text = "{0}";
        ui.BarLabel = ui.BarPanel.transform.Find("BarLabel").gameObject;
        ui.renwuButton = Hidden(Add("renwuButton", main));
        ui.collectPanel = Hidden(Add("collectPanel", main));
        ui.Hexapod_two = Add("Hexapod_two", ui.collectPanel);
        ui.deletePanel = Hidden(Add("deletePanel", main));
        ui.timePanel = Hidden(Add("timePanel", main));
        ui.timeLabel = Add("timeLabel", ui.timePanel, typeof(UILabel));
        ui.timeLabel.GetComponent<UILabel>().text = "{0}";
        // spPanel hangs under BarPanel, so it goes wherever BarPanel is shown or hidden.
        ui.spPanel = Hidden(Add("spPanel", ui.BarPanel));
        ui.spLabel = Add("spLabel", ui.spPanel, typeof(UILabel));
        ui.spSprite = Add("spSprite", ui.spPanel, typeof(UISprite));

        // the chapter's dialogue, shown on a won chapter level: a tap or the time moves it on
        GameObject dialoguePanel = ui.DialoguePanel = Hidden(Add("DialoguePanel", main, typeof(UIPanel), typeof(BoxCollider)));
        Dialogue dialogue = dialoguePanel.AddComponent<Dialogue>();
        dialogue.Dialogue_label = Add("Dialogue_label", dialoguePanel, typeof(UILabel));
        dialogue.King_sprite = Add("King_sprite", dialoguePanel);
        dialogue.Monsters_sprite = Add("Monsters_sprite", dialoguePanel);

        GameObject result = ui.result_Panel = Hidden(Add("result_Panel", main));
        ui.NextButton = Upward("NextButton", result, "Next_Click");
        ui.levelButton = Upward("levelButton", result, "Level_Click");
        ui.ShowAdButton = Upward("ShowAdButton", result, "awardCoin1000");
        ui.levelSprite = Add<UISprite>("levelSprite", result);
        ui.LevelNumLabel = Add("LevelNumLabel", result, typeof(UILabel));
        ui.over_Score = Add("over_Score", result, typeof(UILabel));
        // Each of the two rows gets a marker, a sprite and a label named by its prefix, such as
        // threeSprite, three_sp and three_Label; none of them is stored in a field.
        foreach (string n in new[] { "three", "two" })
        {
            Add(n + "Sprite", result);
            Add(n + "_sp", result, typeof(UISprite));
            Add(n + "_Label", result, typeof(UILabel));
        }
        // Each star starts hidden and carries its own AudioSource, beside a particle effect of the
        // same metal.
        ui.Star_Copper = Hidden(Add("Star_Copper", result, typeof(AudioSource)));
        ui.Star_Gold = Hidden(Add("Star_Gold", result, typeof(AudioSource)));
        ui.Star_Silver = Hidden(Add("Star_Silver", result, typeof(AudioSource)));
        ui.Effect_Copper = Add("Effect_Copper", result, typeof(ParticleSystem));
        ui.Effect_Gold = Add("Effect_Gold", result, typeof(ParticleSystem));
        ui.Effect_Silver = Add("Effect_Silver", result, typeof(ParticleSystem));
        ui.rankPerant = Add("ItemPanel", result, typeof(UIPanel), typeof(UIGrid)).transform;
        // rankItem is a template: it gets a collider, an ItemHandler and three labels, and the
        // ItemHandler is given those labels by name below.
        GameObject item = ui.rankItem = GameObject.CreateAsset("rankItem");
        item.AddComponent<BoxCollider>();
        ItemHandler handler = item.AddComponent<ItemHandler>();
        foreach (string n in new[] { "rank", "ID", "score" })
        {
            GameObject label = GameObject.CreateAsset(n);
            label.AddComponent<UILabel>();
            // Passing false keeps the label's local position, rotation and scale instead of
            // preserving its world placement.
            label.transform.SetParent(item.transform, false);
        }
        // These Finds succeed because the loop above created children named exactly rank, ID and
        // score.
        handler.rankObj = item.transform.Find("rank").gameObject;
        handler.IDObj = item.transform.Find("ID").gameObject;
        handler.scoreObj = item.transform.Find("score").gameObject;
        // Game is activated last, after every reference is wired, so the whole tree wakes at once.
        game.SetActive(true);
        return gc;
    }

    // ---- touches ----

    static void Press()
    {
        // For one frame the button reads as both newly pressed and held; after that frame only the
        // hold remains.
        Input.mouseButtonDown[0] = Input.mouseButton[0] = true;
        Loop.Frame();
        Input.mouseButtonDown[0] = false;
    }

    static void Release()
    {
        Input.mouseButton[0] = false;
        // Up is raised only after the hold is cleared and is lowered after one frame, so the
        // release is seen exactly once.
        Input.mouseButtonUp[0] = true;
        Loop.Frame();
        Input.mouseButtonUp[0] = false;
    }

    /// <summary>A touch anywhere: a press and a release.</summary>
    public static void Tap()
    {
        // Two frames with the pointer left where it was, so the tap lands wherever
        // Input.mousePosition was last set.
        Press();
        Release();
    }

    /// <summary>
    /// A touch on the piece of cell (x, y), as a tool picks one: a press and a release there, with
    /// the mouse messages Unity sends the piece's collider.
    /// </summary>
    public static void Tap(int x, int y)
    {
        // At gives null on an empty cell, so the cell must hold a piece.
        PieceScript piece = At(x, y);
        // The cell's world position, passed through the main camera, gives the screen point a real
        // touch there would report.
        Input.mousePosition = Camera.main.WorldToScreenPoint(GridPositions.GetVector(x, y));
        // The order follows a real click: enter and down, then the press frame, then up and exit
        // before the release frame.
        piece.SendMessage("OnMouseEnter");
        piece.SendMessage("OnMouseDown");
        Press();
        piece.SendMessage("OnMouseUp");
        piece.SendMessage("OnMouseExit");
        Release();
    }

    /// <summary>The piece on cell (x, y), by where it stands (null: none).</summary>
    public static PieceScript At(int x, int y)
    {
        // Each PieceScript under the board is mapped from its world position back to a cell; the
        // first match in hierarchy order is returned.
        return Board.Instance.GameTransform.GetComponentsInChildren<PieceScript>().FirstOrDefault(p =>
        {
            GridPoint g = GridPositions.GetGridPosition(p.transform.position);
            return g.x == x && g.y == y;
        });
    }

    /// <summary>A finger drags the piece of (x, y) one cell towards (x + dx, y + dy).</summary>
    public static void Drag(int x, int y, int dx, int dy)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(GridPositions.GetVector(x, y));
        Press();
        // The pointer moves to the neighbour while still held and stays there for one frame; for
        // example, Drag(2, 3, 1, 0) presses over (2, 3) and releases over (3, 3).
        Input.mousePosition = Camera.main.WorldToScreenPoint(GridPositions.GetVector(x + dx, y + dy));
        Loop.Frame();
        Release();
    }
}
