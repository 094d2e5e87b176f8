// Stand-in for iTween (iTween): linear move and scale tweens run as a component on their object, once or ping-pong.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private string type;
    private string method;
    private Hashtable tweenArguments;
    private float time;
    private float delay;
    private bool pingPong;
    private bool isRunning;
    private bool isDisposed;
    private bool reverse;
    private float delayTime;
    private float runningTime;
    private Vector3 start;
    private Vector3 end;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        // An odd trailing argument is silently dropped in this stub, unlike iTween, which logs an
        // error and returns null for an odd argument count.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hashTable.Add(args[i], args[i + 1]);
        }
        return hashTable;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move", "to");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale", "to");
    }

    public static void ScaleBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale", "by");
    }

    private static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.method = method;
        tween.tweenArguments = args;
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        // Only pingPong is honoured here, so a looptype of loop runs once and stops, whereas
        // iTween restarts the tween.
        tween.pingPong = args.Contains("looptype") && string.Equals(args["looptype"].ToString(), "pingPong", StringComparison.OrdinalIgnoreCase);
    }

    void Update()
    {
        if (isDisposed)
        {
            return;
        }
        if (!isRunning)
        {
            delayTime += Time.deltaTime;
            if (delayTime < delay)
            {
                return;
            }
            TweenStart();
            if (isDisposed)
            {
                return;
            }
        }
        runningTime += Time.deltaTime;
        // The tween is always linear in this stub and any easetype argument is ignored, unlike
        // iTween, which defaults to easeOutExpo.
        float percentage = time > 0f ? Mathf.Clamp01(runningTime / time) : 1f;
        Apply(reverse ? end + (start - end) * percentage : start + (end - start) * percentage);
        if (runningTime >= time)
        {
            if (pingPong)
            {
                reverse = !reverse;
                runningTime = 0f;
            }
            else
            {
                Dispose();
            }
        }
    }

    private void TweenStart()
    {
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.isRunning && !other.isDisposed && other.type == type && other.method == method)
            {
                if (SameArguments(other.tweenArguments))
                {
                    Dispose();
                    return;
                }
                other.Dispose();
            }
        }
        isRunning = true;
        if (type == "move")
        {
            start = transform.position;
            end = (Vector3)tweenArguments["position"];
        }
        else if (method == "to")
        {
            start = transform.localScale;
            end = (Vector3)tweenArguments["scale"];
        }
        else
        {
            start = transform.localScale;
            end = start;
            if (tweenArguments.Contains("x"))
            {
                end.x *= Convert.ToSingle(tweenArguments["x"]);
            }
            if (tweenArguments.Contains("y"))
            {
                end.y *= Convert.ToSingle(tweenArguments["y"]);
            }
            if (tweenArguments.Contains("z"))
            {
                end.z *= Convert.ToSingle(tweenArguments["z"]);
            }
        }
    }

    private bool SameArguments(Hashtable other)
    {
        if (other.Count != tweenArguments.Count)
        {
            return false;
        }
        foreach (DictionaryEntry entry in tweenArguments)
        {
            if (!other.Contains(entry.Key) || !other[entry.Key].Equals(entry.Value))
            {
                return false;
            }
        }
        return true;
    }

    private void Apply(Vector3 value)
    {
        if (type == "move")
        {
            transform.position = value;
        }
        else
        {
            transform.localScale = value;
        }
    }

    private void Dispose()
    {
        isDisposed = true;
        Destroy(this);
    }
}
