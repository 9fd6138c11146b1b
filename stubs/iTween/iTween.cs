// Stand-in for the iTween plugin, written from its callers in src/ (UIMovingEffect, GirlSpace_Unit).
// One iTween component on the target holds its move and its scale; each runs over frames by Time.deltaTime,
// then sends its "oncomplete" with SendMessage; the component destroys itself once both are done.
// A new MoveTo/ScaleTo replaces the running one of its kind. Default ease (no "easetype"): linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInExpo }

    class Tween
    {
        public Vector3 from, to;
        public float time, elapsed;
        public EaseType ease;
        public string oncomplete;
    }

    Tween _move, _scale;
    bool _dead;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        For(target)._move = Make(target.transform.position, (Vector3)args["position"], args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        For(target)._scale = Make(target.transform.localScale, (Vector3)args["scale"], args);
    }

    static iTween For(GameObject target)
    {
        iTween t = target.GetComponent<iTween>();
        if (t != null && t._dead)
        {
            DestroyImmediate(t);
            t = null;
        }
        return t != null ? t : target.AddComponent<iTween>();
    }

    static Tween Make(Vector3 from, Vector3 to, Hashtable args)
    {
        Tween t = new Tween();
        t.from = from;
        t.to = to;
        t.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        t.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        t.oncomplete = args["oncomplete"] as string;
        return t;
    }

    static float Ease(EaseType ease, float x)
    {
        switch (ease)
        {
            case EaseType.easeInExpo: return (Mathf.Pow(2f, 10f * x) - 1f) / 1023f;
            default: return x;
        }
    }

    // Advances the tween; true when it has just ended.
    static bool Step(Tween t, out Vector3 value)
    {
        t.elapsed += Time.deltaTime;
        float x = t.time <= 0f ? 1f : Mathf.Clamp01(t.elapsed / t.time);
        value = t.from + (t.to - t.from) * Ease(t.ease, x);
        return x >= 1f;
    }

    void Update()
    {
        Vector3 v;
        Tween move = _move, scale = _scale;
        if (move != null)
        {
            bool end = Step(move, out v);
            transform.position = v;
            if (end && _move == move)
            {
                _move = null;
                if (move.oncomplete != null) gameObject.SendMessage(move.oncomplete);
            }
        }
        if (scale != null && scale == _scale)
        {
            bool end = Step(scale, out v);
            transform.localScale = v;
            if (end && _scale == scale)
            {
                _scale = null;
                if (scale.oncomplete != null) gameObject.SendMessage(scale.oncomplete);
            }
        }
        if (_move == null && _scale == null && !_dead)
        {
            _dead = true;
            Destroy(this);
        }
    }
}
