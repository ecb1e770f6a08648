// Replacement for NGUI 2.x's tweens (UITweener, TweenPosition, TweenScale) and TypewriterEffect:
// they run in Update over the frames of the engine stand-in.
using UnityEngine;

/// <summary>
/// Runs from 'from' to 'to' over duration seconds while enabled, then switches itself off and
/// sends callWhenFinished to eventReceiver (both set by the view).
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float factor;

    /// <summary>Back to the start: the tween plays again from 'from' when enabled.</summary>
    public void Reset()
    {
        factor = 0f;
        Sample(0f);
    }

    void Update()
    {
        factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
        Sample(factor);
        if (factor >= 1f)
        {
            factor = 0f;
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>Puts the object where the tween is at t (0 = from, 1 = to).</summary>
    protected abstract void Sample(float t);
}

/// <summary>Moves the local position.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t)
    {
        transform.localPosition = Vector3.Lerp(from, to, t);
    }
}

/// <summary>Scales the local scale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}

/// <summary>Shows its label's text a few characters a second, then removes itself.</summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 40;
    UILabel label;
    string fullText;
    float elapsed;

    void Update()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
            if (label == null) return;
            fullText = label.text ?? "";
        }
        elapsed += Time.deltaTime;
        int shown = Mathf.Min(fullText.Length, (int)(elapsed * charsPerSecond + 0.001f));
        label.text = fullText.Substring(0, shown);
        if (shown == fullText.Length)
        {
            Destroy(this);
        }
    }
}
