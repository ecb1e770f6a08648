// The host's part of the title screen: the objects its scene would hold, with the fields the
// scripts read, built inactive and then woken together as a scene load does. Its Add, Button,
// Upward and Hidden lay out the other scenes too.
using System;
using UnityEngine;

/// <summary>
/// Holds the builders shared by every scene's objects, plus the title screen's own Build. MapScene
/// and LoadingScene import them with using static.
/// </summary>
public static class TitleScene
{
    /// <summary>An object of the scene under parent; a root starts inactive, to wake with the scene.</summary>
    public static GameObject Add(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // Only a root is deactivated. A child keeps its own active flag but is inactive in the
        // hierarchy while its root is off, so one SetActive(true) on the root wakes the whole
        // tree. For example, Add("A", null) followed by Add("B", A) leaves B inactive until A is
        // switched on.
        if (parent == null)
        {
            go.SetActive(false);
        }
        else
        {
            go.transform.parent = parent.transform;
        }
        // Components are added in the order given; with none, the object is bare.
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>An NGUI button whose tap calls function on target.</summary>
    public static GameObject Button(string name, GameObject parent, GameObject target, string function)
    {
        // The BoxCollider makes the object reachable by NGUI's touches. The host's click command
        // refuses any object whose collider is missing or disabled.
        GameObject go = Add(name, parent, typeof(BoxCollider));
        UIButtonMessage message = go.AddComponent<UIButtonMessage>();
        // The tap sends functionName to target, which need not be the button's parent. Title
        // buttons target the controller, while the sign-in panel's buttons target DaySignIn.
        message.target = target;
        message.functionName = function;
        return go;
    }

    /// <summary>An object of the scene with one component, the component.</summary>
    public static T Add<T>(string name, GameObject parent) where T : Component
    {
        // Returns the component rather than the object; callers that need the object go through
        // .gameObject.
        return Add(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>A button whose click goes up its parents, as GSUIClick buttons under a screen's controller do.</summary>
    public static GameObject Upward(string name, GameObject parent, string method)
    {
        // Unlike Button, there is no target: only the method name and the Upwards send type are
        // set. Where the button sits in the tree therefore decides what receives its tap.
        GameObject go = Add(name, parent, typeof(BoxCollider));
        GSUIClick click = go.AddComponent<GSUIClick>();
        click.MethodName = method;
        click.SendType = GSSendType.Upwards;
        return go;
    }

    /// <summary>The object, made inactive: a part the scene holds hidden until its script shows it.</summary>
    public static GameObject Hidden(GameObject go)
    {
        // Sets the object's own flag off, which hides its children with it. A later
        // SetActive(true) on its root does not show it.
        go.SetActive(false);
        return go;
    }

    public static void Build()
    {
        // Three roots (camera, controller and notification) all start inactive and are switched on
        // together at the end of Build.
        GameObject camera = Add("Main Camera", null, typeof(Camera), typeof(AudioSource));
        camera.tag = "MainCamera";
        GameObject controller = Add("GameController", null);
        GameObject notification = Add("AndroidNotification", null, typeof(AndroidNotification));
        // start_Scripts receives every field below before the controller is activated.
        start_Scripts start = controller.AddComponent<start_Scripts>();
        // The panels' buttons send their taps up to the controller, so the UI sits under it.
        GameObject main = Add("MainPanel", controller, typeof(UIPanel), typeof(AudioSource));

        // Bottom_Left is kept in no field; it exists only by name under MainPanel.
        Add("Bottom_Left", main);
        start.MainPanel = main;
        start._camera = camera.GetComponent<Camera>();
        start.SetPanel = Add("SetPanel", main);
        start.SetSprite = Add("SetSprite", start.SetPanel);
        start.setButtonPanel = Add("SetButtonPanel", main);
        start.setButton = Button("SetButton", start.setButtonPanel, controller, "Set_Click");
        start.soundButton = Button("SoundButton", start.setButtonPanel, controller, "sound_effect");
        start.soundButton_bg = Add("SoundButton_bg", start.soundButton, typeof(UISprite)).GetComponent<UISprite>();
        start.explainButton = Button("ExplainButton", start.setButtonPanel, controller, "explain_Click");
        start.BrivaNiaButton = Button("BrivaNiaButton", start.setButtonPanel, controller, "BrivaNia_Click");
        start.curtain = Add("Curtain", main);
        start.logo = Add("Logo", main);
        // The host's click command finds objects with GameObject.Find, so "click Start_Button"
        // reaches this button by this exact name.
        start.startButton = Button("Start_Button", main, controller, "Start_Click");
        // Likewise, "type TestInput <text>" sends OnInput to this object, which holds the UIInput
        // stored in start.testInput.
        start.testInput = Add("TestInput", main, typeof(UIInput)).GetComponent<UIInput>();
        Button("TestButton", main, controller, "OnTestClick");
        start.mRecieve = (GameObject)Resources.Load("AF_Recieve");

        // The sign-in object hangs under the controller, but its showPos and hidePos markers are
        // the controller's children, siblings of DaySignIn.
        GameObject sign = Add("DaySignIn", controller);
        SignLogicController signLogic = sign.AddComponent<SignLogicController>();
        start.signLogicController = signLogic;
        signLogic.showPos = Add("ShowPos", controller).transform;
        signLogic.hidePos = Add("HidePos", controller).transform;

        signLogic.itemPanel = Add("ItemPanel", sign, typeof(UIPanel), typeof(SpringPanel), typeof(UIDraggablePanel), typeof(AudioSource));
        ItemUIManager items = signLogic.itemPanel.AddComponent<ItemUIManager>();
        GameObject grid = Add("Grid", signLogic.itemPanel, typeof(UIGrid));
        items.grideObj = grid.transform;
        items.gridScript = grid.GetComponent<UIGrid>();
        items.uiDragPanelScript = signLogic.itemPanel.GetComponent<UIDraggablePanel>();
        // The 42 date labels are laid out as 6 rows of 7: index i goes into row Item(i/7+1) at x =
        // (i%7)*50. For i = 8 that is Item2 at x = 50. A row is created the first time one of its
        // indices needs it and is found by name afterwards.
        items.datePosArr = new GameObject[42];
        for (int i = 0; i < items.datePosArr.Length; i++)
        {
            GameObject row = grid.transform.Find("Item" + (i / 7 + 1))?.gameObject ?? Add("Item" + (i / 7 + 1), grid);
            items.datePosArr[i] = Add("Date" + i, row, typeof(UILabel));
            items.datePosArr[i].transform.localPosition = new Vector3(i % 7 * 50, 0, 0);
        }
        items.yesObj = GameObject.CreateAsset("Yes");
        items.noObj = GameObject.CreateAsset("No");
        items.signObj = GameObject.CreateAsset("SignButton");
        items.signObj.AddComponent<BoxCollider>();
        // The sign object gets a collider and a UIButtonMessage whose function name is
        // signInOfPlayer.
        items.signObj.AddComponent<UIButtonMessage>().functionName = "signInOfPlayer";

        signLogic.panel = Add("Panel", sign, typeof(UIPanel), typeof(AudioSource));
        PanelUIManager panel = signLogic.panel.AddComponent<PanelUIManager>();
        // Seven day markers sit 60 units apart and are named by i*5: Day0, Day5, up to Day30, the
        // last at x = 360.
        panel.daysPos = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            panel.daysPos[i] = Add("Day" + i * 5, signLogic.panel);
            panel.daysPos[i].transform.localPosition = new Vector3(i * 60, 0, 0);
        }
        panel.progressBar = Add("ProgressBar", signLogic.panel, typeof(UIScrollBar));
        panel.scrollBar = panel.progressBar.GetComponent<UIScrollBar>();
        // The scroll bar's foreground is a UISprite on a child of ProgressBar.
        panel.scrollBar.foreground = Add("Foreground", panel.progressBar, typeof(UISprite)).GetComponent<UISprite>();
        panel.hasSignCount = Add("HasSignCount", signLogic.panel, typeof(UILabel));
        panel.hasSignCountLabel = panel.hasSignCount.GetComponent<UILabel>();
        panel.signCount = Add("SignCount", signLogic.panel, typeof(UILabel));
        panel.signCountLabel = panel.signCount.GetComponent<UILabel>();
        panel.signGiftTip = Add("SignGiftTip", signLogic.panel);
        // These buttons target the DaySignIn object, where SignLogicController sits, rather than
        // the controller.
        panel.closeBtn = Button("CloseButton", signLogic.panel, sign, "ClosePanel");
        panel.leftArrow = Button("LeftArrow", signLogic.panel, sign, "perPage");
        panel.rightArrow = Button("RightArrow", signLogic.panel, sign, "nextPage");
        panel.giftBg = Add("GiftBg", signLogic.panel, typeof(UISprite));
        panel.giftSprite = panel.giftBg.GetComponent<UISprite>();
        panel.MengBan = Add("MengBan", signLogic.panel);
        panel.giftButton = Button("GiftButton", signLogic.panel, sign, "nextGift");
        panel.autoBtn = Button("AutoButton", signLogic.panel, sign, "autoGift");
        panel.doubleAutoBtn = Button("DoubleAutoButton", signLogic.panel, sign, "doubleCoin");
        panel.tipObj = Add("Tip", signLogic.panel, typeof(UILabel));
        panel.tip = panel.tipObj.GetComponent<UILabel>();
        panel.hidePos = Add("GiftHidePos", signLogic.panel).transform;
        panel.showPos = Add("GiftShowPos", signLogic.panel).transform;
        panel.reachPos = Add("GiftReachPos", signLogic.panel).transform;
        panel.tipShowPos = Add("TipShowPos", signLogic.panel).transform;

        // The roots are switched on last, camera first, so the scripts see a complete tree when
        // they wake.
        camera.SetActive(true);
        controller.SetActive(true);
        notification.SetActive(true);
    }
}
