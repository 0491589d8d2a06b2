// Stand-in of iTween: MoveBy (linear, once or pingPong), Hash and Stop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 _offset;
    private float _time;
    private bool _pingPong;
    private float _done;
    private float _direction = 1f;

    /// <summary>Moves target by args x, y, z (local space) over args "time" seconds (1 by default).</summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._offset = new Vector3(Arg(args, "x", 0f), Arg(args, "y", 0f), Arg(args, "z", 0f));
        tween._time = Arg(args, "time", 1f);
        tween._pingPong = "pingPong".Equals(args["loopType"] as string, StringComparison.OrdinalIgnoreCase);
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Stops the tweens of target.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            Destroy(tween);
    }

    private static float Arg(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    void Update()
    {
        float done = _time > 0f ? Math.Min(_done + Time.deltaTime / _time, 1f) : 1f;
        // Adds the step to localPosition, along the parent's axes and linearly; iTween eases
        // (easeOutExpo by default) and moves with Translate along the object's own axes.
        transform.localPosition += _offset * ((done - _done) * _direction);
        _done = done;
        if (_done < 1f)
            return;
        if (_pingPong)
        {
            _done = 0f;
            _direction = -_direction;
        }
        else
        {
            Destroy(this);
        }
    }
}
