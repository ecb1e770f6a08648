// Replacement for iTween: each tween is an iTween component added to the object it moves, run in
// Update over the frames of the engine stand-in. Options come as a Hashtable (keys in any case):
// time (seconds, default 1), delay, easetype and looptype (enum or name), islocal, oncomplete,
// oncompletetarget, oncompleteparams, and each call's own values (below).
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInBack,
        easeOutBack,
        easeInOutSine,
        easeOutCubic,
        easeInBounce,
        easeOutBounce,
        easeOutElastic
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    string kind;
    Hashtable args;
    float startTime;
    float duration;
    object ease;
    LoopType loopType;
    bool local;
    bool running;
    bool finished;
    bool backwards;
    Vector3 fromVector;
    Vector3 toVector;
    Vector3[] path;
    float fromValue;
    float toValue;
    bool vectorValue;

    /// <summary>A Hashtable from name, value, name, value...</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Moves to "position", or to "x"/"y"/"z", or along "path" (Vector3[], from where the object is).</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

    /// <summary>Scales to "scale", or to "x"/"y"/"z".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

    /// <summary>Turns to the Euler angles "rotation", or to "x"/"y"/"z", the short way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

    /// <summary>Runs "from" to "to" (floats or Vector3s), sending "onupdate" with each value to "onupdatetarget" (default the object).</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

    /// <summary>Fades the alpha of the object's renderer's material colour to "alpha"; without a renderer nothing shows.</summary>
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }

    /// <summary>Takes the object's AudioSource volume to "volume".</summary>
    public static void AudioTo(GameObject target, Hashtable args) { Launch(target, "audio", args); }

    /// <summary>Shakes the local rotation by up to "amount" (Vector3) or "x"/"y"/"z" degrees, less and less, and puts it back.</summary>
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shake", args); }

    /// <summary>Stops the object's tweens where they are.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.Finish();
        }
    }

    /// <summary>Stops the object's tweens, and its children's when asked.</summary>
    public static void Stop(GameObject target, bool includechildren)
    {
        if (!includechildren)
        {
            Stop(target);
            return;
        }
        foreach (iTween t in target.GetComponentsInChildren<iTween>(true))
        {
            t.Finish();
        }
    }

    /// <summary>A new tween of a kind takes over from the object's running one of that kind.</summary>
    static void Launch(GameObject target, string kind, Hashtable args)
    {
        Hashtable table = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            table[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        foreach (iTween other in target.GetComponents<iTween>())
        {
            if (other.kind == kind) other.Finish();
        }
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = table;
        t.startTime = Time.time + Number("delay", 0f, table);
        t.duration = Number("time", 1f, table);
        t.ease = table["easetype"];
        t.loopType = Parse(table["looptype"], LoopType.none);
        t.local = table["islocal"] is bool && (bool)table["islocal"];
    }

    void Finish()
    {
        finished = true;
        Destroy(this);
    }

    void Update()
    {
        if (args == null)
        {
            Finish();
        }
        if (finished || Time.time < startTime)
        {
            return;
        }
        if (!running)
        {
            running = true;
            Begin();
        }
        float t = duration > 0f ? (Time.time - startTime) / duration : 1f;
        if (t >= 1f && loopType != LoopType.none)
        {
            int laps = (int)t;
            startTime += laps * duration;
            t -= laps;
            if (loopType == LoopType.pingPong && laps % 2 == 1) backwards = !backwards;
        }
        if (t >= 1f)
        {
            Apply(1f);
            Complete();
            return;
        }
        Apply(backwards ? 1f - t : t);
    }

    /// <summary>Takes the start values when the tween starts (after its delay).</summary>
    void Begin()
    {
        Transform tr = transform;
        switch (kind)
        {
            case "move":
                fromVector = local ? tr.localPosition : tr.position;
                if (args["path"] != null)
                {
                    path = Points((Vector3[])args["path"]);
                }
                toVector = Axes(Target(args["position"], fromVector));
                break;
            case "scale":
                fromVector = tr.localScale;
                toVector = Axes(Target(args["scale"], fromVector));
                break;
            case "rotate":
                fromVector = local ? tr.localEulerAngles : tr.eulerAngles;
                Vector3 to = Axes(Target(args["rotation"], fromVector));
                toVector = new Vector3(Turn(fromVector.x, to.x), Turn(fromVector.y, to.y), Turn(fromVector.z, to.z));
                break;
            case "value":
                vectorValue = args["from"] is Vector3;
                if (vectorValue)
                {
                    fromVector = (Vector3)args["from"];
                    toVector = (Vector3)args["to"];
                }
                else
                {
                    fromValue = Number("from", 0f, args);
                    toValue = Number("to", 0f, args);
                }
                break;
            case "fade":
                Renderer r = GetComponent<Renderer>();
                fromValue = r != null ? r.material.color.a : 1f;
                toValue = Number("alpha", 0f, args);
                break;
            case "audio":
                AudioSource a = GetComponent<AudioSource>();
                fromValue = a != null ? a.volume : 0f;
                toValue = Number("volume", fromValue, args);
                break;
            case "shake":
                fromVector = tr.localEulerAngles;
                toVector = args["amount"] is Vector3 ? (Vector3)args["amount"] : Axes(Vector3.zero);
                break;
        }
    }

    /// <summary>Puts the object where the tween is at p (0 = start, 1 = end) of its time.</summary>
    void Apply(float p)
    {
        float e = Ease(p);
        Vector3 v = fromVector + (toVector - fromVector) * e;
        float f = fromValue + (toValue - fromValue) * e;
        switch (kind)
        {
            case "move":
                if (path != null) v = OnPath(e);
                if (local) transform.localPosition = v;
                else transform.position = v;
                break;
            case "scale":
                transform.localScale = v;
                break;
            case "rotate":
                if (local) transform.localEulerAngles = v;
                else transform.eulerAngles = v;
                break;
            case "value":
                object target = args["onupdatetarget"] ?? gameObject;
                string onupdate = args["onupdate"] as string;
                if (onupdate != null)
                {
                    ((GameObject)target).SendMessage(onupdate, vectorValue ? (object)v : f, SendMessageOptions.DontRequireReceiver);
                }
                break;
            case "fade":
                Renderer r = GetComponent<Renderer>();
                if (r != null)
                {
                    Color c = r.material.color;
                    c.a = f;
                    r.material.color = c;
                }
                break;
            case "audio":
                AudioSource a = GetComponent<AudioSource>();
                if (a != null) a.volume = f;
                break;
            case "shake":
                float left = p >= 1f ? 0f : 1f - p;
                transform.localEulerAngles = fromVector + new Vector3(
                    UnityEngine.Random.Range(-toVector.x, toVector.x) * left,
                    UnityEngine.Random.Range(-toVector.y, toVector.y) * left,
                    UnityEngine.Random.Range(-toVector.z, toVector.z) * left);
                break;
        }
    }

    /// <summary>Ends the tween: oncomplete with oncompleteparams to oncompletetarget (default this object), then the component goes.</summary>
    void Complete()
    {
        finished = true;
        string oncomplete = args["oncomplete"] as string;
        if (oncomplete != null)
        {
            GameObject receiver = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : gameObject;
            if (!ReferenceEquals(receiver, null))
            {
                receiver.SendMessage(oncomplete, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
            }
        }
        Destroy(this);
    }

    /// <summary>The "x", "y" and "z" options replace those parts of v.</summary>
    Vector3 Axes(Vector3 v)
    {
        return new Vector3(Number("x", v.x, args), Number("y", v.y, args), Number("z", v.z, args));
    }

    static Vector3 Target(object value, Vector3 current)
    {
        return value is Vector3 ? (Vector3)value : current;
    }

    /// <summary>The path's points, from where the object is.</summary>
    Vector3[] Points(Vector3[] given)
    {
        Vector3[] points = new Vector3[given.Length + 1];
        points[0] = fromVector;
        given.CopyTo(points, 1);
        return points;
    }

    /// <summary>The point e of the way along the path, by length.</summary>
    Vector3 OnPath(float e)
    {
        if (path.Length == 1) return path[0];
        float total = 0f;
        for (int i = 0; i + 1 < path.Length; i++)
        {
            total += Vector3.Distance(path[i], path[i + 1]);
        }
        float d = e * total;
        for (int i = 0; i + 1 < path.Length; i++)
        {
            float len = Vector3.Distance(path[i], path[i + 1]);
            if (d <= len || i + 2 == path.Length)
            {
                return path[i] + (path[i + 1] - path[i]) * (len > 0f ? d / len : 1f);
            }
            d -= len;
        }
        return path[path.Length - 1];
    }

    /// <summary>The end angle nearest the start: from 0 to 335 turns -25 degrees.</summary>
    static float Turn(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return from + d;
    }

    static float Number(string key, float otherwise, Hashtable table)
    {
        object v = table[key];
        return v == null ? otherwise : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }

    static T Parse<T>(object value, T otherwise) where T : struct
    {
        if (value is T) return (T)value;
        T parsed;
        return value is string && Enum.TryParse((string)value, true, out parsed) ? parsed : otherwise;
    }

    /// <summary>How far along the tween is at p of its time; with no ease given, an exponential ease out (iTween's default).</summary>
    float Ease(float p)
    {
        if (ease == null)
        {
            return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
        }
        const float back = 1.70158f;
        switch (Parse(ease, EaseType.linear))
        {
            case EaseType.easeInBack:
                return p * p * ((back + 1f) * p - back);
            case EaseType.easeOutBack:
                float q = p - 1f;
                return q * q * ((back + 1f) * q + back) + 1f;
            case EaseType.easeInOutSine:
                return (1f - Mathf.Cos(Mathf.PI * p)) / 2f;
            case EaseType.easeOutCubic:
                float c = p - 1f;
                return c * c * c + 1f;
            case EaseType.easeInBounce:
                return 1f - Bounce(1f - p);
            case EaseType.easeOutBounce:
                return Bounce(p);
            case EaseType.easeOutElastic:
                if (p <= 0f || p >= 1f) return p <= 0f ? 0f : 1f;
                return Mathf.Pow(2f, -10f * p) * Mathf.Sin((p * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
            default:
                return p;
        }
    }

    /// <summary>Falls to 1 and bounces three times, each lower.</summary>
    static float Bounce(float p)
    {
        const float k = 7.5625f;
        if (p < 1f / 2.75f) return k * p * p;
        if (p < 2f / 2.75f) return k * Square(p - 1.5f / 2.75f) + 0.75f;
        if (p < 2.5f / 2.75f) return k * Square(p - 2.25f / 2.75f) + 0.9375f;
        return k * Square(p - 2.625f / 2.75f) + 0.984375f;
    }

    static float Square(float x)
    {
        return x * x;
    }
}
