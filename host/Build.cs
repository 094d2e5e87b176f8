/*
 * Creates named GameObjects and parents them under an optional parent, keeping local transform
 * values, and optionally tags them. UI objects are made with a RectTransform and the requested
 * component. Buttons get an Image whose sprite is named "blank", a Button and a ButtonCall. When
 * ButtonCall wakes, it hooks the button's onClick so each press invokes, by reflection, a public
 * instance method named by a string on a target MonoBehaviour, passing at most one argument
 * converted from text.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        GameObject obj = new GameObject(name);
        Place(obj, parent, tag);
        return obj;
    }

    public static GameObject At(string name, Vector3 position, GameObject parent = null, string tag = null)
    {
        GameObject obj = Obj(name, parent, tag);
        // Position is set after parenting, so it is a world position regardless of the parent's
        // transform.
        obj.transform.position = position;
        return obj;
    }

    public static T Ui<T>(string name, GameObject parent, string text = null) where T : Component
    {
        // The RectTransform is added at creation, so Ui<RectTransform> finds it instead of adding
        // another. The null check only adds T when it is missing.
        GameObject obj = new GameObject(name, typeof(RectTransform));
        Place(obj, parent, null);
        T component = obj.GetComponent<T>();
        if (component == null)
        {
            component = obj.AddComponent<T>();
        }
        Text label = component as Text;
        if (label != null)
        {
            label.text = text ?? string.Empty;
        }
        return component;
    }

    public static Button Button(string name, GameObject parent, MonoBehaviour target, string method, string arg = null)
    {
        Image image = Ui<Image>(name, parent);
        image.sprite = new Sprite();
        image.sprite.name = "blank";
        Button button = image.gameObject.AddComponent<Button>();
        // ButtonCall is added after Button because its Awake looks up the Button. Target, Method
        // and Argument are read only at click time, so setting or replacing them later still takes
        // effect.
        ButtonCall call = image.gameObject.AddComponent<ButtonCall>();
        call.Target = target;
        call.Method = method;
        call.Argument = arg;
        return button;
    }

    public static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        GameObject panel = Ui<RectTransform>(name, parent).gameObject;
        panel.SetActive(active);
        return panel;
    }

    static void Place(GameObject obj, GameObject parent, string tag)
    {
        if (parent != null)
        {
            obj.transform.SetParent(parent.transform, false);
        }
        if (tag != null)
        {
            obj.tag = tag;
        }
    }
}

public class ButtonCall : MonoBehaviour
{
    public MonoBehaviour Target;
    public string Method;
    public string Argument;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Call);
    }

    public void Click()
    {
        Button button = GetComponent<Button>();
        if (button.interactable)
        {
            button.onClick.Invoke();
        }
    }

    void Call()
    {
        // The parameter count to match is 1 when an argument is given and 0 otherwise. For
        // example, Argument "Store" picks the first public instance method with the right name and
        // one parameter, and "Store" is converted to that parameter's type with invariant culture.
        int count = Argument == null ? 0 : 1;
        foreach (MethodInfo info in Target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            ParameterInfo[] parameters = info.GetParameters();
            if (info.Name == Method && parameters.Length == count)
            {
                object[] args = count == 0 ? new object[0] : new object[] { Convert.ChangeType(Argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
                // DoNotWrapExceptions lets the target's own exception escape unwrapped, so
                // Commands.Execute logs its real message.
                info.Invoke(Target, BindingFlags.DoNotWrapExceptions, null, args, CultureInfo.InvariantCulture);
                return;
            }
        }
        throw new MissingMethodException(Target.GetType().Name, Method);
    }
}
