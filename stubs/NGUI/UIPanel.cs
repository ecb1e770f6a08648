// Replacement for NGUI 2.x's panels and their helpers (UIPanel, UIRoot, UIDraggablePanel,
// UIDragPanelContents, UIScrollBar, SpringPanel, UIAnchor): the values the scripts set and read.
using UnityEngine;

/// <summary>A panel: its alpha (kept within 0..1) and its clip rectangle (centre x, y, width, height).</summary>
public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    public Vector4 clipRange;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

/// <summary>The root of the UI: the height in virtual pixels the screen is fitted to.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

/// <summary>A panel dragged by touch; scale is how far a drag moves it on each axis.</summary>
public class UIDraggablePanel : MonoBehaviour
{
    public Vector3 scale = new Vector3(1f, 1f, 0f);
}

/// <summary>Put on a widget inside a draggable panel: the panel its drags go to.</summary>
public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}

/// <summary>A scroll bar: its value 0..1 and its foreground sprite.</summary>
public class UIScrollBar : MonoBehaviour
{
    public float scrollValue;
    public UISprite foreground;
}

/// <summary>Springs a dragged panel back into place; here only a component to switch on and off.</summary>
public class SpringPanel : MonoBehaviour
{
}

/// <summary>Anchors a widget to a screen side; here only a component to switch on and off.</summary>
public class UIAnchor : MonoBehaviour
{
}
