using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs the typed commands on the scene Scene.Build made: call, click, drag, wait, show, quit. After each command
/// (but wait, show and quit) the scene runs Settle seconds of frames, as time passes between a player's actions.
/// </summary>
public static class Commands
{
    public const float FrameTime = 1f / 30f;

    public static float Settle = 3f;

    /// <summary>Runs one command line, writing what it prints to output (Host.QuitRequested tells whether it quit).</summary>
    public static void Run(string line, TextWriter output)
    {
        string[] words = Split(line);
        if (words.Length == 0)
        {
            return;
        }
        string[] args = words.Skip(1).ToArray();
        switch (words[0])
        {
            case "call":
                Call(args[0], args.Skip(1).ToArray(), output);
                break;
            case "click":
                Click(Find(args[0]), output);
                break;
            case "drag":
                Drag(Find(args[0]), Number(args[1]), Number(args[2]), args.Length > 4 && args[3] == "onto" ? Find(args[4]) : null, output);
                break;
            case "wait":
                Host.Run(Number(args[0]), FrameTime);
                return;
            case "show":
                Show(Find(args[0]), output);
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                throw new ArgumentException("Unknown command: " + words[0]);
        }
        Host.Run(Settle, FrameTime);
    }

    /// <summary>Splits on spaces; "double quotes" keep spaces inside one word.</summary>
    private static string[] Split(string line)
    {
        return System.Text.RegularExpressions.Regex.Matches(line.Trim(), "\"([^\"]*)\"|(\\S+)")
            .Cast<System.Text.RegularExpressions.Match>()
            .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public static GameObject Find(string name)
    {
        return Host.Find(name) ?? throw new ArgumentException("No object named " + name);
    }

    /// <summary>Invokes Type.Method on the scene object having that component, as a button's onClick does; the first
    /// such component in scene order, or the n-th with "#n" after the type ("PXWReplay#2.Clicked": the second row's).</summary>
    private static void Call(string target, string[] args, TextWriter output)
    {
        int dot = target.LastIndexOf('.');
        int skip;
        string typeName = Host.WithoutIndex(target.Substring(0, dot), out skip);
        string methodName = target.Substring(dot + 1);
        MonoBehaviour component = Host.Roots.SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true))
            .Where(c => IsNamed(c.GetType(), typeName)).Skip(skip).FirstOrDefault() ?? throw new ArgumentException("No component " + target.Substring(0, dot));
        MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("No public method " + methodName + " with " + args.Length + " arguments on " + typeName);
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        object result = method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, values, null);
        if (result is IEnumerator)
        {
            component.StartCoroutine((IEnumerator)result);
        }
        else if (method.ReturnType != typeof(void) && !(result is Promises.Promise))
        {
            output.WriteLine(result);
        }
    }

    /// <summary>Whether the type or one of its base classes is called name (generic ones without their arguments).</summary>
    private static bool IsNamed(Type type, string name)
    {
        return type != null && (type.Name.Split('`')[0] == name || IsNamed(type.BaseType, name));
    }

    private static object Convert(string text, Type type)
    {
        if (text == "null")
        {
            return null;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type == typeof(Guid))
        {
            return Guid.Parse(text);
        }
        if (type == typeof(GameObject))
        {
            return Find(text);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(text).GetComponent(type);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static PointerEventData Pointer(GameObject over)
    {
        return new PointerEventData { pointerEnter = over, pointerCurrentRaycast = new RaycastResult { gameObject = over } };
    }

    /// <summary>The active, enabled T handlers of the object or, if it has none, of its nearest ancestor having some,
    /// as Unity's event system picks them; none under a panel that has exited the screen.</summary>
    private static T[] Handlers<T>(GameObject gameObject)
    {
        for (Transform t = gameObject == null ? null : gameObject.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<zfUGUITweener>()?.CurrentTransition == "Exit")
            {
                return new T[0];
            }
        }
        for (Transform t = gameObject == null ? null : gameObject.transform; t != null; t = t.parent)
        {
            T[] handlers = t.gameObject.GetComponents<T>().Where(h => ((Behaviour)(object)h).isActiveAndEnabled).ToArray();
            if (handlers.Length > 0)
            {
                return handlers;
            }
        }
        return new T[0];
    }

    /// <summary>A pointer click on an active object: its (or its parent's) IPointerClickHandler components.</summary>
    public static void Click(GameObject gameObject, TextWriter output)
    {
        IPointerClickHandler[] handlers = Handlers<IPointerClickHandler>(gameObject);
        if (handlers.Length == 0)
        {
            output.WriteLine(gameObject.name + " cannot be clicked");
            return;
        }
        Input.mousePosition = gameObject.transform.position;
        foreach (IPointerClickHandler handler in handlers)
        {
            handler.OnPointerClick(Pointer(gameObject));
        }
    }

    /// <summary>Begins a drag on the object, moves the pointer by (dx, dy) in ten steps, a frame each, with the
    /// 'onto' object under the pointer (the raycast's hit), and ends the drag there.</summary>
    public static void Drag(GameObject gameObject, float dx, float dy, GameObject onto, TextWriter output)
    {
        IDragHandler[] handlers = Handlers<IDragHandler>(gameObject);
        if (handlers.Length == 0)
        {
            output.WriteLine(gameObject.name + " cannot be dragged");
            return;
        }
        GameObject dragged = ((Component)handlers[0]).gameObject;
        Vector3 start = gameObject.transform.position;
        Input.mousePosition = start;
        foreach (IBeginDragHandler handler in dragged.GetComponents<IBeginDragHandler>())
        {
            handler.OnBeginDrag(Pointer(gameObject));
        }
        for (int i = 1; i <= 10; i++)
        {
            Host.Step(FrameTime);
            Input.mousePosition = start + new Vector3(dx, dy, 0f) * (i / 10f);
            foreach (IDragHandler handler in handlers)
            {
                handler.OnDrag(Pointer(onto));
            }
        }
        foreach (IEndDragHandler handler in dragged.GetComponents<IEndDragHandler>())
        {
            handler.OnEndDrag(Pointer(onto));
        }
    }

    /// <summary>Prints whether the object is active (and its last transition), then the non-empty texts of the active
    /// Text components under it, one a line, and the colours of its images that are not white.</summary>
    public static void Show(GameObject gameObject, TextWriter output)
    {
        if (!gameObject.activeInHierarchy)
        {
            output.WriteLine(gameObject.name + " is hidden");
            return;
        }
        zfUGUITweener tweener = gameObject.GetComponent<zfUGUITweener>();
        output.WriteLine(gameObject.name + " is active" + (tweener != null && tweener.CurrentTransition != null ? ", transition " + tweener.CurrentTransition : ""));
        foreach (Text text in gameObject.GetComponentsInChildren<Text>())
        {
            if (!string.IsNullOrEmpty(text.text))
            {
                output.WriteLine(text.name + ": " + text.text);
            }
        }
        // Images not in plain white, as a greyed icon.
        foreach (Image image in gameObject.GetComponentsInChildren<Image>())
        {
            if (image.color.r + image.color.g + image.color.b < 3f)
            {
                output.WriteLine(image.transform.parent.name + "/" + image.name + ": colour " + image.color.r + ", " + image.color.g + ", " + image.color.b);
            }
        }
    }
}
