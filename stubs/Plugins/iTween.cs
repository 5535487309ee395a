// Stands in for iTween (the studio's copy, with the extra "easeOutExpoMod" ease). There is no rendering, so a
// tween does not animate: after its delay and time it applies its end value, then sends its "oncomplete" message
// (with "oncompleteparams") to "oncompletetarget", which defaults to the tweened object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Hashtable _Args;
    private string _Type;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "moveto"); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "movefrom"); }
    public static void MoveFrom(GameObject target, Vector3 position, float time) { MoveFrom(target, Hash("position", position, "time", time)); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "moveby"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scaleto"); }

    private static void Launch(GameObject target, Hashtable args, string type)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._Args = args;
        tween._Type = type;
        tween.StartCoroutine(tween.Run());
    }

    private float GetFloat(string key)
    {
        return _Args.Contains(key) ? Convert.ToSingle(_Args[key]) : 0f;
    }

    private Vector3 GetVector(string key, Vector3 current)
    {
        if (_Args.Contains(key))
            return (Vector3)_Args[key];
        return new Vector3(
            _Args.Contains("x") ? GetFloat("x") : current.x,
            _Args.Contains("y") ? GetFloat("y") : current.y,
            _Args.Contains("z") ? GetFloat("z") : current.z);
    }

    private IEnumerator Run()
    {
        // Waits for delay plus time and then jumps straight to the end value, unlike iTween, which
        // interpolates every frame with the chosen ease; ease and speed are ignored here.
        yield return new WaitForSeconds(GetFloat("delay") + GetFloat("time"));

        // "movefrom" has no case, so the object stays where it is; iTween first places it at the
        // given position and then tweens it back.
        switch (_Type)
        {
            case "moveto":
                transform.position = GetVector("position", transform.position);
                break;
            case "moveby":
                transform.position += GetVector("amount", Vector3.zero);
                break;
            case "scaleto":
                transform.localScale = GetVector("scale", transform.localScale);
                break;
        }

        string oncomplete = _Args["oncomplete"] as string;
        if (oncomplete != null)
        {
            GameObject complete_target = _Args["oncompletetarget"] as GameObject;
            if (complete_target == null)
                complete_target = gameObject;
            object complete_params = _Args["oncompleteparams"];
            if (complete_params != null)
                complete_target.SendMessage(oncomplete, complete_params);
            else
                complete_target.SendMessage(oncomplete);
        }
        Destroy(this);
    }
}
