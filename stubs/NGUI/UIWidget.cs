// Replacement for NGUI 2.x's widgets (UIWidget, UISprite, UILabel, UIInput): each keeps what the
// scripts set and read; nothing is drawn.
using UnityEngine;

/// <summary>Base of the drawn widgets: colour, alpha (the colour's a) and depth.</summary>
public abstract class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

/// <summary>A sprite of the atlas, by name.</summary>
public class UISprite : UIWidget
{
    public string spriteName;
}

/// <summary>A text label.</summary>
public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>A text field: the text typed into it, which arrives as OnInput.</summary>
public class UIInput : MonoBehaviour
{
    public string text = "";

    void OnInput(string input)
    {
        text += input;
    }
}
