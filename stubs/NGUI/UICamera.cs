// Replacement for NGUI 2.x's UICamera and UIButtonMessage: touches reach a widget's object as the
// messages NGUI sends (OnPress, OnClick, OnDrag...). There is no screen to touch: the host (the
// start, a test) delivers each touch through UICamera.Notify or UICamera.Click.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>One touch (or the mouse): the object it is on.</summary>
    public class MouseOrTouch
    {
        public GameObject current;
    }

    /// <summary>The touch being handled.</summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    /// <summary>The object that has the selection (the last one tapped).</summary>
    public static GameObject selectedObject;

    /// <summary>
    /// Sends one NGUI event to the object, as NGUI does: the touch is on go, and go's scripts get
    /// funcName with obj (OnDrag with a Vector2 delta, OnDrop with the dragged GameObject, OnHover,
    /// OnSelect and OnPress with a bool, OnInput with a string, OnScroll with a float, OnKey with a
    /// KeyCode, OnTooltip with a bool; OnClick with null).
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null)
        {
            return;
        }
        currentTouch.current = go;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A tap on the object: OnPress(true), OnSelect(true) if it was not selected, OnPress(false), OnClick.</summary>
    public static void Click(GameObject go)
    {
        Notify(go, "OnPress", true);
        if (selectedObject != go)
        {
            if (selectedObject != null)
            {
                Notify(selectedObject, "OnSelect", false);
            }
            selectedObject = go;
            Notify(go, "OnSelect", true);
        }
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
    }
}

/// <summary>Forwards a click on its object to a method on the target (its own object if none).</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>target.SendMessage(functionName, this object), no error when nothing answers.</summary>
    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject go = target != null ? target : gameObject;
        go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Plays a tween when its object is touched; here only a component the scripts hold.</summary>
public class UIButtonTween : MonoBehaviour
{
}
