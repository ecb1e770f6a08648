// The host's part of the map (scene 1): GameController above MainPanel, whose views' buttons send
// their taps up to it, with the fields its scripts read and a button for each of its tap handlers.
using UnityEngine;
using static TitleScene;

/// <summary>
/// Builds the map scene as a tree under two roots, the camera and the GameController object. Both
/// start inactive through TitleScene.Add and are switched on only at the end of Build, so every
/// script under them wakes after all its fields are set.
/// </summary>
public static class MapScene
{
    /// <summary>
    /// Makes a child of parent at local position (x, y, 0). Build uses it for the level panel's
    /// four scroll bounds.
    /// </summary>
    static GameObject At(string name, GameObject parent, float x, float y)
    {
        GameObject go = TitleScene.Add(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static GameController Build()
    {
        // Tagged MainCamera, the tag Unity's Camera.main looks for. gc._camera also gets this
        // camera's Camera component directly.
        GameObject camera = TitleScene.Add("Main Camera", null, typeof(Camera), typeof(AudioSource));
        camera.tag = "MainCamera";
        GameObject root = TitleScene.Add("GameController", null);
        // GameController and UIController hold each other: gc.UIController and ui.gameController
        // are both set here, before either script wakes.
        GameController gc = root.AddComponent<GameController>();
        GameObject main = TitleScene.Add("MainPanel", root, typeof(UIPanel));
        UIController ui = main.AddComponent<UIController>();
        gc.UIController = ui;
        ui.gameController = gc;
        gc._camera = camera.GetComponent<Camera>();
        // The two sound objects sit under the controller's root, not under MainPanel, and each has
        // its own AudioSource.
        ui.Sound_in = TitleScene.Add("sound_in", root, typeof(AudioSource));
        ui.sound_Move = TitleScene.Add("sound_Move", root, typeof(AudioSource));
        gc.box = TitleScene.Add("box", root);
        TitleScene.Add("Bottom_Left", main);
        TitleScene.Add("Lifebg", main);
        // Button returns the lifePanel object, so the leftTime label is created as its child. A
        // tap on lifePanel sends time_Panel_Click to root, where GameController sits, and every
        // button in Build targets root the same way.
        TitleScene.Add("leftTime", TitleScene.Button("lifePanel", main, root, "time_Panel_Click"), typeof(UILabel));
        TitleScene.Button("StoreButton", main, root, "Store_Click");
        TitleScene.Button("TeamButton", main, root, "Team_Click");

        // The chained assignment stores one SetButtonPanel object both in ui.setButtonPanel and in
        // the local set.
        GameObject set = ui.setButtonPanel = TitleScene.Add("SetButtonPanel", main);
        ui.setButton = TitleScene.Button("SetButton", set, root, "Set_Click");
        gc.SetPanel = TitleScene.Add("SetPanel", set);
        // Hidden turns each of these off itself, so they stay off when root is switched on and
        // appear only when a script activates them.
        gc.SetSprite = Hidden(TitleScene.Add("SetSprite", set));
        gc.soundButton = Hidden(TitleScene.Button("SoundButton", set, root, "sound_effect"));
        // SoundBg is a child of the hidden SoundButton, so it is hidden along with it.
        ui.soundButton = Add<UISprite>("SoundBg", gc.soundButton);
        gc.explainButton = Hidden(TitleScene.Button("ExplainButton", set, root, "explain_Click"));
        gc.pingfen = Hidden(TitleScene.Button("BrivaNiaButton", set, root, "BrivaNia_Click"));
        gc.ExitButton = Hidden(TitleScene.Button("ExitButton", set, root, "start_screen"));
        // The quit and tips panels hang under MainPanel, hidden. Their buttons are children, so
        // showing a panel shows its buttons too.
        gc.quitPanel = Hidden(TitleScene.Add("quitPanel", main));
        TitleScene.Button("QuitBack", gc.quitPanel, root, "BackBtn");
        TitleScene.Button("QuitSure", gc.quitPanel, root, "BackStartUI");
        TitleScene.Button("QuitAccount", gc.quitPanel, root, "SelectAccount");
        gc.tipsPanel = Hidden(TitleScene.Add("tipsPanel", main));
        gc.tipsText = Add<UILabel>("tipsText", gc.tipsPanel);
        TitleScene.Button("NetWork_back", gc.tipsPanel, root, "NetWork_back");
        TitleScene.Button("NetWork_sure", gc.tipsPanel, root, "NetWork_sure");

        // LevelPanel, which carries a UIDraggablePanel, is stored in three places: ui.Level1Panel,
        // gc.levelPanel and the local levels.
        GameObject levels = ui.Level1Panel = gc.levelPanel = TitleScene.Add("LevelPanel", main, typeof(UIDraggablePanel));
        ui.player = TitleScene.Add("player", levels, typeof(player_pos));
        // The bounds lie 5000 units either side of the level panel's origin on each axis, and gc
        // keeps only their transforms.
        gc.x_Min = At("x_Min", levels, -5000, 0).transform;
        gc.x_Max = At("x_Max", levels, 5000, 0).transform;
        gc.y_Min = At("y_Min", levels, 0, -5000).transform;
        gc.y_Max = At("y_Max", levels, 0, 5000).transform;
        ui.levelOpenEffectObj = TitleScene.Add("levelOpenEffectObj", levels);
        ui.levelOpenEffect = GameObject.CreateAsset("levelOpenEffect");
        ui.levelEffectObj = GameObject.CreateAsset("levelEffect");
        ui.ButtonPanel = TitleScene.Add("ButtonPanel", main);
        ui.databg = Hidden(TitleScene.Add("Databg", main, typeof(UISprite)));

        GameObject data = ui.dataLevel = TitleScene.Add("dataLevel", main, typeof(AudioSource));
        ui.levelSprite = Add<UISprite>("levelSprite", data);
        ui.LevelNumLabel = TitleScene.Add("LevelNumLabel", data, typeof(UILabel));
        ui.Score_Label = Add<UILabel>("Score_Label", data);
        ui._Score_Sprite = Add<UISprite>("Score_Sprite", data);
        ui._one_Sprite = Add<UISprite>("one_Sprite", data);
        ui.oneLabel_Label = Add<UILabel>("oneLabel", data);
        ui._two_Sprite = Add<UISprite>("two_Sprite", data);
        ui.twoLabel_Label = Add<UILabel>("twoLabel", data);
        ui.threeLabel_Label = Add<UILabel>("threeLabel", data);
        gc.Star_Gold = TitleScene.Add("Star_Gold", data);
        gc.Star_Silver = TitleScene.Add("Star_Silver", data);
        gc.Star_Copper = TitleScene.Add("Star_Copper", data);
        // Each Booster call returns its button and fills the two out fields with the count
        // background and the count label. For example, "King" gives KingButton, King_num_bg and
        // King_num.
        ui.KingButton = Booster("King", data, root, out ui.King_num_bg_spr, out ui.King_num_La);
        ui.ColorButton = Booster("Color", data, root, out ui.Color_num_bg_spr, out ui.Color_num_La);
        ui.BottledButton = Booster("Bottled", data, root, out ui.Bottled_num_bg_spr, out ui.Bottled_num_La);
        ui.Continue = TitleScene.Button("Continue", data, root, "playerGame");
        ui.OutLevel = TitleScene.Button("OutLevel", data, root, "level_Click");

        // The camera is switched on first, then root. Until then, all objects built above are
        // inactive in the hierarchy.
        camera.SetActive(true);
        root.SetActive(true);
        return gc;
    }

    /// <summary>A booster's button in the level panel: its picture, its tick and its count.</summary>
    static GameObject Booster(string name, GameObject parent, GameObject target, out UISprite countBg, out UILabel count)
    {
        // For name "Color", the button is ColorButton and a tap sends Color_Click to target.
        GameObject button = TitleScene.Button(name + "Button", parent, target, name + "_Click");
        TitleScene.Add(name + "bg", button, typeof(UISprite));
        // The tick sprite's component is disabled while its object stays active, so a script can
        // show the tick by enabling the sprite.
        Add<UISprite>(name + "True", button).enabled = false;
        countBg = Add<UISprite>(name + "_num_bg", button);
        // The count label is created under the count background's object, not under the button.
        count = Add<UILabel>(name + "_num", countBg.gameObject);
        return button;
    }
}
