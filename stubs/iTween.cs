// Stand-in for the iTween plug-in: ScaleTo and MoveTo tween their object over the given time in scaled
// time, linear whatever the EaseType, end exactly on the target and send "onComplete" to the object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBounce }

    bool _scale, _local;
    Vector3 _from, _to;
    float _start, _time;
    string _onComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable t_hash = new Hashtable();
        // An odd trailing argument is dropped silently here, whereas the real iTween.Hash logs an
        // error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) t_hash[args[i]] = args[i + 1];
        return t_hash;
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

    /// <summary>Ends every tween of the object where it stands.</summary>
    public static void Stop(GameObject target)
    {
        iTween t_tween;
        while ((t_tween = target.GetComponent<iTween>()) != null) Destroy(t_tween);
    }

    static void Launch(GameObject target, Hashtable args, bool scale)
    {
        iTween t_tween = target.AddComponent<iTween>();
        t_tween._scale = scale;
        t_tween._local = args.ContainsKey("islocal") && (bool)args["islocal"];
        t_tween._to = (Vector3)args[scale ? "scale" : "position"];
        // A missing "time" gives 0 here, so the tween ends on its first Update; the real iTween
        // defaults to one second.
        t_tween._time = Convert.ToSingle(args["time"]);
        t_tween._onComplete = args["onComplete"] as string;
        t_tween._from = t_tween.Value;
        t_tween._start = Time.time;
    }

    Vector3 Value
    {
        get { return _scale ? transform.localScale : _local ? transform.localPosition : transform.position; }
        set
        {
            if (_scale) transform.localScale = value;
            else if (_local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        bool t_done = Time.time >= _start + _time - World.EPSILON;
        Value = t_done ? _to : Vector3.Lerp(_from, _to, (Time.time - _start) / _time);
        if (!t_done) return;
        Destroy(this);
        if (_onComplete != null) gameObject.SendMessage(_onComplete);
    }
}
