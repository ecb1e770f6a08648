// The host's part of the story intro (scene 4): animation with its five backgrounds, the parts they
// show in turn (hidden until then), the typed dialogue line, the star, the white fade and the logo.
using UnityEngine;
using static TitleScene;

public static class IntroScene
{
    /// <summary>
    /// Every part becomes a child of one "Intro" root, and the root is activated only after all of
    /// the animation component's fields are set, so anything that runs on activation finds them
    /// already filled.
    /// </summary>
    public static animation Build()
    {
        GameObject root = Add("Intro", null);
        animation intro = root.AddComponent<animation>();
        // Local helper that fixes the parent to root.
        GameObject Part(string name, params System.Type[] components) => Add(name, root, components);
        intro.Dar_Spr = Part("Dar_Spr");
        intro.Dar_Panel = Part("Dar_Panel", typeof(UIPanel));
        intro.MainPanel = Part("Cover", typeof(UISprite));
        intro.bg_Panel = Part("bg_Panel", typeof(UIPanel)).GetComponent<UIPanel>();
        intro.Dialogue_Label = Part("Dialogue_Label", typeof(UILabel));
        intro.WhiteBg = Part("WhiteBg", typeof(UISprite));
        intro.logo = Part("logo", typeof(UIPanel));
        // NGUI reads clipRange as centre x, centre y, width and height, so the logo shows through
        // an 872.9 by 300 window centred at x -532.6.
        intro.logo.GetComponent<UIPanel>().clipRange = new Vector4(-532.6f, 0, 872.9f, 300);
        intro.logo.SetActive(false);
        intro.star = Part("star");
        intro.body = Part("body");
        intro.king = Part("king");
        intro.bg1 = Part("bg1");
        intro.bg2 = Part("bg2");
        intro.bg2_effect = Part("bg2_effect");
        intro.bg3 = Part("bg3");
        intro.bg3_1 = Part("bg3_1");
        intro.bg4 = Part("bg4");
        intro.bg4_Pieces = Part("bg4_Pieces", typeof(UIPanel));
        intro.bg5 = Part("bg5");
        intro.bg5_efffect = Part("bg5_efffect");
        intro.bg_sound = Part("bg_sound", typeof(AudioSource));
        Part("sound2", typeof(AudioSource));
        Part("sound3", typeof(AudioSource));
        // bg1, body, the effect parts and bg4_Pieces are left active; the parts listed here stay
        // hidden until the animation turns them on.
        foreach (GameObject bg in new[] { intro.bg2, intro.bg3, intro.bg3_1, intro.bg4, intro.bg5, intro.king, intro.star })
        {
            bg.SetActive(false);
        }
        root.SetActive(true);
        return intro;
    }
}
