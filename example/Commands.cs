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

    /// <summary>Runs one command line, writing what it prints to output. False once the application has quit.</summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] words = Split(line);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return !Host.QuitRequested;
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
                Drag(Find(args[0]), Number(args[1]), Number(args[2]), args.Length > 4 && args[3] == "onto" ? Find(args[4]) : null);
                break;
            case "wait":
                Host.Run(Number(args[0]), FrameTime);
                return !Host.QuitRequested;
            case "show":
                Show(Find(args[0]), output);
                return !Host.QuitRequested;
            case "quit":
                Application.Quit();
                return false;
            default:
                throw new ArgumentException("Unknown command: " + words[0]);
        }
        Host.Run(Settle, FrameTime);
        return !Host.QuitRequested;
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
        GameObject found = Host.Find(name);
        if (found == null)
        {
            throw new ArgumentException("No object named " + name);
        }
        return found;
    }

    /// <summary>Invokes Type.Method on the scene object having that component, as a button's onClick does.</summary>
    private static void Call(string target, string[] args, TextWriter output)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot);
        string methodName = target.Substring(dot + 1);
        MonoBehaviour component = Host.Roots.SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true))
            .FirstOrDefault(c => IsNamed(c.GetType(), typeName));
        if (component == null)
        {
            throw new ArgumentException("No component " + typeName);
        }
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            throw new ArgumentException("No public method " + methodName + " with " + args.Length + " arguments on " + typeName);
        }
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        object result;
        try
        {
            result = method.Invoke(component, values);
        }
        catch (TargetInvocationException exception)
        {
            throw exception.InnerException;
        }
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
        return new PointerEventData
        {
            position = Input.mousePosition,
            pointerEnter = over,
            pointerCurrentRaycast = new RaycastResult { gameObject = over }
        };
    }

    /// <summary>The object itself or its nearest ancestor having a T handler, as Unity's event system picks it.</summary>
    private static GameObject Handler<T>(GameObject gameObject)
    {
        for (Transform t = gameObject == null ? null : gameObject.transform; t != null; t = t.parent)
        {
            if (t.GetComponents<T>().Any(h => ((Behaviour)(object)h).isActiveAndEnabled))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    private static void Send<T>(GameObject target, Action<T> handle)
    {
        foreach (T handler in target.GetComponents<T>())
        {
            handle(handler);
        }
    }

    /// <summary>A pointer click on an active object: its (or its parent's) IPointerClickHandler components.</summary>
    public static void Click(GameObject gameObject, TextWriter output)
    {
        GameObject target = gameObject.activeInHierarchy ? Handler<IPointerClickHandler>(gameObject) : null;
        if (target == null)
        {
            output.WriteLine(gameObject.name + " cannot be clicked");
            return;
        }
        Input.mousePosition = gameObject.transform.position;
        PointerEventData data = Pointer(gameObject);
        Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
    }

    /// <summary>Begins a drag on the object, moves the pointer by (dx, dy) in ten steps, a frame each, with the
    /// 'onto' object under the pointer, drops it there (IDropHandler) and ends the drag.</summary>
    public static void Drag(GameObject gameObject, float dx, float dy, GameObject onto)
    {
        GameObject target = Handler<IBeginDragHandler>(gameObject) ?? Handler<IDragHandler>(gameObject);
        if (target == null || !gameObject.activeInHierarchy)
        {
            throw new ArgumentException(gameObject.name + " cannot be dragged");
        }
        Vector3 start = gameObject.transform.position;
        Input.mousePosition = start;
        PointerEventData data = Pointer(gameObject);
        data.pointerDrag = target;
        Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            Host.Step(FrameTime);
            Vector3 previous = Input.mousePosition;
            Input.mousePosition = start + new Vector3(dx, dy, 0f) * ((float)i / steps);
            data = Pointer(onto);
            data.pointerDrag = target;
            data.delta = Input.mousePosition - previous;
            Send<IDragHandler>(target, h => h.OnDrag(data));
        }
        GameObject dropTarget = Handler<IDropHandler>(onto);
        if (dropTarget != null)
        {
            Send<IDropHandler>(dropTarget, h => h.OnDrop(data));
        }
        Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
    }

    /// <summary>Prints the non-empty texts of the active Text components under the object, one a line.</summary>
    public static void Show(GameObject gameObject, TextWriter output)
    {
        if (!gameObject.activeInHierarchy)
        {
            output.WriteLine(gameObject.name + " is hidden");
            return;
        }
        foreach (Text text in gameObject.GetComponentsInChildren<Text>())
        {
            if (!string.IsNullOrEmpty(text.text))
            {
                output.WriteLine(text.name + ": " + text.text);
            }
        }
    }
}
