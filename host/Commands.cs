/*
 * Parses one text command into words and acts on the scene: it sends a message to an object found
 * by name or path, advances time, sets virtual input axes, buttons or touches, or logs active
 * objects. Execute splits the line, honouring quotes, and dispatches on the first word in Run. Any
 * exception becomes a logged "Error:" line. Every command that changes input or sends a message
 * calls Engine.Step afterwards. Lookup with "#" walks Engine.SceneObjects through FindNth and
 * Matches, and Show formats objects through UiLine, Alpha and Path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Commands
{
    public static void Execute(string line)
    {
        // An empty or whitespace-only line yields no words and does nothing.
        List<string> words = Split(line);
        if (words.Count == 0)
        {
            return;
        }
        try
        {
            Run(words);
        }
        catch (Exception e)
        {
            Engine.Log("Error: " + e.Message);
        }
    }

    static void Run(List<string> words)
    {
        switch (words[0])
        {
            case "send":
                Need(words, 3, 4);
                // A name containing "#" goes through FindNth; any other name goes to
                // GameObject.Find.
                GameObject target = words[1].Contains("#") ? FindNth(words[1]) : GameObject.Find(words[1]);
                if (target == null)
                {
                    Engine.Log("Error: no active object " + words[1]);
                    return;
                }
                Engine.Send(target, words[2], words.Count > 3 ? words[3] : null);
                Engine.Step();
                break;
            case "wait":
                Need(words, 2, 2);
                Engine.Run(Number(words[1]));
                break;
            case "axis":
                Need(words, 3, 3);
                CrossPlatformInputManager.SetAxis(words[1], Number(words[2]));
                Engine.Step();
                break;
            case "press":
                Need(words, 2, 2);
                CrossPlatformInputManager.SetButtonDown(words[1]);
                Engine.Step();
                break;
            case "touch":
                // The word count must be odd: the command plus x y pairs. "touch 10 20 30 40" has
                // 5 words and gives 2 fingers, (10,20) and (30,40). A bare "touch" gives zero
                // fingers.
                if (words.Count % 2 == 0)
                {
                    throw new ArgumentException("touch takes x y pairs");
                }
                Vector2[] fingers = new Vector2[(words.Count - 1) / 2];
                for (int i = 0; i < fingers.Length; i++)
                {
                    fingers[i] = new Vector2(Number(words[1 + 2 * i]), Number(words[2 + 2 * i]));
                }
                Engine.SetTouches(fingers);
                Engine.Step();
                break;
            case "show":
                Show();
                break;
            case "quit":
                break;
            default:
                Engine.Log("Error: unknown command " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Splits the path on "/". Segments without "#" before the last one are collected as a required
    /// chain of ancestor names. A segment with "#n", or the last segment, triggers a search for the
    /// n-th active object whose name chain matches. Its topmost named object must sit directly
    /// under the previously found object. For "Canvas/Menu#2/Close", the search finds the second
    /// active Menu whose parent is named Canvas, then the first Close directly under that Menu.
    /// </summary>
    static GameObject FindNth(string path)
    {
        GameObject found = null;
        List<string> names = new List<string>();
        string[] parts = path.Split('/');
        for (int i = 0; i < parts.Length; i++)
        {
            string[] part = parts[i].Split('#');
            names.Add(part[0]);
            if (part.Length == 1 && i < parts.Length - 1)
            {
                continue;
            }
            // The index after "#" is 1-based, so "#1" gives skip 0. Only the text between the
            // first and second "#" is read.
            int skip = part.Length > 1 ? int.Parse(part[1], CultureInfo.InvariantCulture) - 1 : 0;
            GameObject anchor = found;
            found = null;
            foreach (GameObject go in Engine.SceneObjects())
            {
                // Because of short-circuiting, skip is decremented only for active objects that
                // match, so only those are counted.
                if (go.activeInHierarchy && Matches(go.transform, names, anchor) && skip-- == 0)
                {
                    found = go;
                    break;
                }
            }
            if (found == null)
            {
                return null;
            }
            // Clearing names makes the next segment's chain start directly below the object just
            // found.
            names.Clear();
        }
        return found;
    }

    static bool Matches(Transform t, List<string> names, GameObject anchor)
    {
        // Compares names from last to first while walking up the parents. After the loop, t is the
        // parent of the topmost matched object, which must equal the anchor when an anchor is
        // given.
        for (int i = names.Count - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null || t.gameObject.name != names[i])
            {
                return false;
            }
        }
        return anchor == null || (t != null && t.gameObject == anchor);
    }

    public static void Show()
    {
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            // Objects with a RectTransform are always listed. Other objects are listed only when
            // tagged, with their world position.
            if (go.GetComponent<RectTransform>() != null)
            {
                Engine.Log(UiLine(go));
            }
            else if (go.tag != Tags.Untagged)
            {
                Engine.Log(Path(go) + " [" + go.tag + "] " + go.transform.position);
            }
        }
    }

    static string UiLine(GameObject go)
    {
        StringBuilder line = new StringBuilder(Path(go));
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            // Newlines are escaped so each object stays on one log line.
            line.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
        }
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            line.Append(" fill=").Append(Format(image.fillAmount));
            line.Append(" sprite=").Append(image.sprite == null ? "none" : image.sprite.name);
        }
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            line.Append(" disabled");
        }
        line.Append(" alpha=").Append(Format(Alpha(go)));
        return line.ToString();
    }

    static float Alpha(GameObject go)
    {
        // Multiplies the Graphic's color alpha and its alpha value by the alpha of every
        // CanvasGroup on the object and its ancestors. An object without a Graphic starts at 1. A
        // parent group at 0.5 under a grandparent at 0 gives 0.
        float alpha = 1f;
        Graphic graphic = go.GetComponent<Graphic>();
        if (graphic != null)
        {
            alpha = graphic.color.a * graphic.alpha;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null)
            {
                alpha *= group.alpha;
            }
        }
        return alpha;
    }

    public static string Path(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    static string Format(float value)
    {
        // Prints at most two decimals with invariant culture: 0.333 gives "0.33" and 1 gives "1".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static float Number(string word)
    {
        // Invariant culture makes "0.5" parse the same on every locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Need(List<string> words, int least, int most)
    {
        // Counts include the command word, so the message subtracts one. Need(words, 3, 4) for
        // send reports "send takes 2 or 3 arguments".
        if (words.Count < least || words.Count > most)
        {
            throw new ArgumentException(words[0] + " takes " + (least - 1) + (most > least ? " or " + (most - 1) : string.Empty) + " arguments");
        }
    }

    static List<string> Split(string line)
    {
        // Quotes toggle quoted mode and are dropped; whitespace inside quotes stays in the word. A
        // quote starts a word, so "" yields an empty word. An unclosed quote keeps the rest of the
        // line as one word. For example, send A "x y" gives [send, A, x y].
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char c in line)
        {
            if (c == '"')
            {
                quoted = !quoted;
                word = word ?? new StringBuilder();
            }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (word != null)
                {
                    words.Add(word.ToString());
                    word = null;
                }
            }
            else
            {
                word = (word ?? new StringBuilder()).Append(c);
            }
        }
        if (word != null)
        {
            words.Add(word.ToString());
        }
        return words;
    }
}
