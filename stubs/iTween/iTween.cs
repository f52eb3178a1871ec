// Replacement for the iTween tweening library: ValueTo and MoveTo with the
// hashtable keys the game passes. A tween component on the target interpolates over the frames and
// calls the named onupdate / oncomplete methods on their targets, as iTween's SendMessage does.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Hashtable args;
    private float elapsed;
    private float from;
    private float to;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private bool isMove;
    private bool began;

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        // A copy, as iTween keeps its own: callers may reuse and change the table.
        tween.args = (Hashtable)args.Clone();
        tween.from = System.Convert.ToSingle(args["from"]);
        tween.to = System.Convert.ToSingle(args["to"]);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = (Hashtable)args.Clone();
        tween.isMove = true;
    }

    private bool isLocal
    {
        get { return args.ContainsKey("islocal") && (bool)args["islocal"]; }
    }

    private float Number(string key, float fallback)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    private Vector3 position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set
        {
            if (isLocal)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Number("delay", 0f);
        if (elapsed < delay)
            return;
        if (isMove && !began)
        {
            began = true;
            startPosition = position;
            endPosition = new Vector3(Number("x", startPosition.x), Number("y", startPosition.y), Number("z", startPosition.z));
        }
        float duration = Number("time", 1f);
        float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
        // Only easeOutQuad is eased; any other or missing easeType runs linear here, while iTween
        // defaults to easeOutExpo and offers many curves.
        float eased = (args["easeType"] as string) == "easeOutQuad" ? -t * (t - 2f) : t;
        if (isMove)
            position = Vector3.Lerp(startPosition, endPosition, eased);
        else
            Send(gameObject, "onupdate", from + (to - from) * eased);
        if (t < 1f)
            return;
        Destroy(this);
        Send(args["oncompletetarget"] as GameObject ?? gameObject, "oncomplete", null);
    }

    private void Send(GameObject target, string key, object value)
    {
        var method = args[key] as string;
        if (method == null)
            return;
        foreach (var component in target.GetComponents<Component>())
        {
            var found = EngineLoop.FindMethod(component.GetType(), method, value == null ? 0 : 1);
            if (found != null)
                found.Invoke(component, value == null ? null : new[] { value });
        }
    }
}
