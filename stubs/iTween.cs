// A small stand-in for the iTween tweening plug-in, written from the game's calls only.
// Each tween is an iTween component on the tweened GameObject, advanced by its Update with scaled time.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear, easeOutSine, easeOutCirc, easeInBack, easeInOutSine, easeOutBack,
        easeInOutCirc, easeInOutQuad, easeInOutExpo, easeInOutCubic, spring
    }

    public enum LoopType { none, loop, pingPong }

    private enum Kind { Move, Scale, Rotate, Fade }

    private Kind _kind;
    private bool _punch;
    private bool _local;
    private Vector3 _from;
    private Vector3 _to;
    private Vector3[] _path;
    private float _time;
    /// <summary>
    /// Used when no easetype key is given; iTween's own default ease is easeOutExpo.
    /// </summary>
    private EaseType _ease = EaseType.easeInOutSine;
    private LoopType _loop = LoopType.none;
    private string _onComplete;
    private GameObject _onCompleteTarget;
    private float _t;
    private float _dir = 1f;
    private bool _done;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // An odd last argument is dropped without a word, unlike iTween, which logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tw = Begin(target, Kind.Move, args);
        if (tw == null) return;
        tw._from = tw.Read();
        object path = Get(args, "path");
        object position = Get(args, "position");
        if (path is Vector3[] points && points.Length > 0)
        {
            tw._path = new Vector3[points.Length + 1];
            tw._path[0] = tw._from;
            Array.Copy(points, 0, tw._path, 1, points.Length);
            tw._to = points[points.Length - 1];
        }
        else if (position is Vector3 v) tw._to = v;
        else tw._to = Axes(args, tw._from);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tw = Begin(target, Kind.Scale, args);
        if (tw == null) return;
        tw._from = tw.Read();
        tw._to = Get(args, "scale") is Vector3 v ? v : Axes(args, tw._from);
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween tw = Begin(target, Kind.Scale, args);
        if (tw == null) return;
        tw._to = tw.Read();
        tw._from = Get(args, "scale") is Vector3 v ? v : Axes(args, tw._to);
        tw.Apply(tw._from);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        iTween tw = Begin(target, Kind.Rotate, args);
        if (tw == null) return;
        tw._from = tw.Read();
        Vector3 to = Axes(args, tw._from);
        // Turn the short way round on each axis.
        tw._to = new Vector3(tw._from.x + DeltaAngle(tw._from.x, to.x),
            tw._from.y + DeltaAngle(tw._from.y, to.y), tw._from.z + DeltaAngle(tw._from.z, to.z));
    }

    public static void RotateAdd(GameObject target, Vector3 amount, float time)
    {
        iTween tw = Begin(target, Kind.Rotate, Hash("time", time));
        if (tw == null) return;
        tw._from = tw.Read();
        tw._to = tw._from + amount;
    }

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        iTween tw = Begin(target, Kind.Fade, Hash("time", time));
        if (tw == null) return;
        tw._from = tw.Read();
        tw._to = new Vector3(alpha, 0f, 0f);
    }

    public static void PunchPosition(GameObject target, Hashtable args)
    {
        Punch(target, Kind.Move, args);
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Punch(target, Kind.Scale, args);
    }

    public static void PunchRotation(GameObject target, Hashtable args)
    {
        Punch(target, Kind.Rotate, args);
    }

    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween tw in target.GetComponents<iTween>())
        {
            if (!tw._done) tw.Kill();
        }
    }

    private static void Punch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tw = Begin(target, kind, args, true);
        if (tw == null) return;
        tw._from = tw.Read();
        // For a punch, _to holds the shake amount rather than an end value.
        tw._to = Get(args, "amount") is Vector3 v ? v : Axes(args, Vector3.zero);
    }

    // Replaces any running tween of the same kind on the object and reads the shared keys.
    private static iTween Begin(GameObject target, Kind kind, Hashtable args, bool punch = false)
    {
        if (target == null) return null;
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old._done || old._kind != kind || old._punch != punch) continue;
            if (old._punch) old.Apply(old._from);
            old.Kill();
        }
        iTween tw = target.AddComponent<iTween>();
        tw._kind = kind;
        tw._punch = punch;
        tw._local = Get(args, "islocal") is bool local && local;
        tw._time = Get(args, "time") != null ? Convert.ToSingle(Get(args, "time")) : 1f;
        object ease = Get(args, "easetype");
        if (ease is EaseType e) tw._ease = e;
        else if (ease is string s && Enum.TryParse(s, true, out EaseType parsed)) tw._ease = parsed;
        object loop = Get(args, "looptype");
        if (loop is LoopType l) tw._loop = l;
        else if (loop is string ls && Enum.TryParse(ls, true, out LoopType lp)) tw._loop = lp;
        tw._onComplete = Get(args, "oncomplete") as string;
        tw._onCompleteTarget = Get(args, "oncompletetarget") as GameObject ?? target;
        return tw;
    }

    private static object Get(Hashtable args, string key)
    {
        if (args == null) return null;
        foreach (DictionaryEntry entry in args)
        {
            if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase)) return entry.Value;
        }
        return null;
    }

    // The x/y/z keys over a base value; axes not given keep the base value.
    private static Vector3 Axes(Hashtable args, Vector3 current)
    {
        object x = Get(args, "x"), y = Get(args, "y"), z = Get(args, "z");
        return new Vector3(x != null ? Convert.ToSingle(x) : current.x,
            y != null ? Convert.ToSingle(y) : current.y, z != null ? Convert.ToSingle(z) : current.z);
    }

    private static float DeltaAngle(float from, float to)
    {
        return ((to - from) % 360f + 540f) % 360f - 180f;
    }

    private void Update()
    {
        if (_done) return;
        _t += _time > 0f ? _dir * Time.deltaTime / _time : 1f;
        if (_t >= 1f && (_loop == LoopType.none || _time <= 0f))
        {
            Finish();
            return;
        }
        if (_loop == LoopType.loop) _t %= 1f;
        else if ((_dir > 0f && _t >= 1f) || (_dir < 0f && _t <= 0f))
        {
            _t = Mathf.Clamp01(_t >= 1f ? 2f - _t : -_t);
            _dir = -_dir;
        }
        Apply(Evaluate(_t));
    }

    private void Finish()
    {
        Apply(_punch ? _from : Evaluate(1f));
        Kill();
        if (!string.IsNullOrEmpty(_onComplete) && _onCompleteTarget != null)
        {
            _onCompleteTarget.SendMessage(_onComplete);
        }
    }

    private void Kill()
    {
        _done = true;
        enabled = false;
        Destroy(this);
    }

    private Vector3 Evaluate(float t)
    {
        if (_punch)
        {
            // A shake of three swings that dies away to nothing.
            return _from + _to * (Mathf.Sin(t * Mathf.PI * 6f) * (1f - t));
        }
        return _path == null ? _from + (_to - _from) * Ease(t) : PathPoint(Ease(t));
    }

    // The point a fraction e of the way along the path, measured by length.
    private Vector3 PathPoint(float e)
    {
        // The path is walked as straight segments between its points, unlike iTween, which moves
        // along a smooth curve through them.
        float total = 0f;
        for (int i = 1; i < _path.Length; i++) total += Length(_path[i] - _path[i - 1]);
        float along = e * total;
        for (int i = 1; i < _path.Length; i++)
        {
            float seg = Length(_path[i] - _path[i - 1]);
            if (seg > 0f && along <= seg) return _path[i - 1] + (_path[i] - _path[i - 1]) * (along / seg);
            along -= seg;
        }
        return _path[_path.Length - 1];
    }

    private static float Length(Vector3 v)
    {
        return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
    }

    // Linear, or a quadratic in/out curve by the ease's name, or a smooth step for the in-out ones.
    private float Ease(float t)
    {
        // Each named ease falls into one of three curves here, unlike iTween, where the back eases
        // overshoot, spring bounces and the sine, circ, expo and cubic eases each have their own
        // shape.
        t = Mathf.Clamp01(t);
        string name = _ease.ToString();
        if (_ease == EaseType.linear) return t;
        if (name.StartsWith("easeInOut") || _ease == EaseType.spring) return t * t * (3f - 2f * t);
        if (name.StartsWith("easeIn")) return t * t;
        return 1f - (1f - t) * (1f - t);
    }

    private Vector3 Read()
    {
        Transform tr = transform;
        if (_kind == Kind.Move) return _local ? tr.localPosition : tr.position;
        if (_kind == Kind.Scale) return tr.localScale;
        if (_kind == Kind.Fade) return new Vector3(ReadAlpha(), 0f, 0f);
        return _local ? tr.localEulerAngles : tr.eulerAngles;
    }

    private void Apply(Vector3 v)
    {
        Transform tr = transform;
        if (_kind == Kind.Move && _local) tr.localPosition = v;
        else if (_kind == Kind.Move) tr.position = v;
        else if (_kind == Kind.Scale) tr.localScale = v;
        else if (_kind == Kind.Fade) ApplyAlpha(v.x);
        else if (_local) tr.localEulerAngles = v;
        else tr.eulerAngles = v;
    }

    // Read from the material when there is a renderer: Flash restores only its material colour.
    private float ReadAlpha()
    {
        Renderer rend = GetComponent<Renderer>();
        if (rend != null && rend.material != null) return rend.material.color.a;
        Graphic graphic = GetComponent<Graphic>();
        return graphic != null ? graphic.color.a : 1f;
    }

    private void ApplyAlpha(float a)
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null) sprite.color = WithAlpha(sprite.color, a);
        Renderer rend = GetComponent<Renderer>();
        if (rend != null && rend.material != null) rend.material.color = WithAlpha(rend.material.color, a);
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null) graphic.color = WithAlpha(graphic.color, a);
    }

    private static Color WithAlpha(Color c, float a)
    {
        return new Color(c.r, c.g, c.b, a);
    }
}
