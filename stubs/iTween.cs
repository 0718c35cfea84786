// Stand-in for the iTween tween library: a small working replacement with only the calls that the
// scripts make. Each tween is a component on its object that moves, turns or scales it every frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Rotate, Scale }

    Hashtable args;
    Kind kind;
    bool by, begun;
    float elapsed;
    LoopType loopType;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move, false);
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, Kind.Move, true);
    // RotateBy amounts are in full turns.
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, Kind.Rotate, true);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale, false);

    static void Launch(GameObject target, Hashtable args, Kind kind, bool by)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.kind = kind;
        tween.by = by;
    }

    float Arg(string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

    Vector3 Value
    {
        get => kind == Kind.Move ? transform.position : kind == Kind.Rotate ? transform.eulerAngles : transform.localScale;
        set
        {
            if (kind == Kind.Move) transform.position = value;
            else if (kind == Kind.Rotate) transform.eulerAngles = value;
            else transform.localScale = value;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Arg("delay", 0f), t = (elapsed - delay) / Arg("time", 1f);
        if (t < 0f) return;
        if (!begun)
        {
            begun = true;
            from = Value;
            float turn = kind == Kind.Rotate ? 360f : 1f;
            to = by ? from + new Vector3(Arg("x", 0f), Arg("y", 0f), Arg("z", 0f)) * turn
                    : new Vector3(Arg("x", from.x), Arg("y", from.y), Arg("z", from.z));
            object loop = args["looptype"];
            loopType = loop is LoopType l ? l : loop == null ? LoopType.none : (LoopType)Enum.Parse(typeof(LoopType), loop.ToString(), true);
        }
        if (loopType == LoopType.none && t >= 1f)
        {
            Value = to;
            Destroy(this);
            return;
        }
        t = loopType == LoopType.pingPong ? 1f - Math.Abs(t % 2f - 1f) : t % 1f;
        Value = from + (to - from) * Ease(t);
    }

    float Ease(float t)
    {
        double s = 1.70158 * 1.525, u = t * 2.0;
        switch (Convert.ToString(args["easetype"])?.ToLowerInvariant())
        {
            case "easeinoutexpo":
                return (float)(u < 1 ? Math.Pow(2, 10 * (u - 1)) / 2 : (2 - Math.Pow(2, -10 * (u - 1))) / 2);
            case "easeinoutback":
                return (float)(u < 1 ? u * u * ((s + 1) * u - s) / 2 : ((u - 2) * (u - 2) * ((s + 1) * (u - 2) + s) + 2) / 2);
            // Absent or other ease types run linearly here; iTween's own default is easeOutExpo,
            // and it has many more curves.
            default:
                return t;
        }
    }
}
