/*
 * Reads commands from standard input, one per line, and drives the example scenes through
 * PlayerLoop until input ends or a script quits. Main first registers the scenes, loads scene 0
 * and waits two frames. In the first frame the splash's load request builds the menu, and in the
 * second the menu's scripts start. Only "wait" advances frames. A call's Invokes and scene loads
 * therefore take effect only after a later wait.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the scripts: loads scene 0, runs frames, and takes typed lines from standard input,
/// calling the scripts' public methods as the scene's buttons would.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        PlayerLoop.Load(0);
        Wait(0.2f);
        string line;
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one separator, so a blank or all-space line gives no words
            // and is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float seconds;
            if (words.Length == 0)
                continue;
            // The invariant culture makes "wait 0.5" parse the same everywhere. A word that fails
            // to parse, as in "wait x", falls through to Call and is reported as an unknown
            // script.
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                Wait(seconds);
            else if (words.Length == 1 && words[0] == "show")
                Show();
            else if (words.Length == 2 || words.Length == 3)
                Call(words[0], words[1], words.Length == 3 ? words[2] : null);
            else
                Console.WriteLine("Unknown command: " + line);
        }
    }

    /// <summary>Runs frames for that many seconds, a frame each PlayerLoop.Step.</summary>
    public static void Wait(float seconds)
    {
        // The frame count is the seconds divided by the 0.1 s step, rounded: 0.2 gives 2 frames
        // and 3 gives 30. Quit is checked before each frame, so a quitting script ends the wait
        // early.
        for (int frame = 0; frame < Math.Round(seconds / PlayerLoop.Step) && !PlayerLoop.quit; frame++)
            PlayerLoop.Frame();
    }

    // Calls a public method of a script in the loaded scene, or sets a public field, as the scene would.
    static void Call(string scriptName, string memberName, string value)
    {
        // The scripts are looked up by bare class name in the assembly that holds GUIScripting.
        Type type = typeof(GUIScripting).Assembly.GetType(scriptName);
        if (type == null || !type.IsSubclassOf(typeof(MonoBehaviour)))
        {
            Console.WriteLine("Unknown script: " + scriptName);
            return;
        }
        // Sorting on the negated flag puts active objects first, so an active instance of the
        // script wins over an inactive one. GetComponent(type) also matches subclasses of the
        // script.
        Component script = PlayerLoop.Objects.OrderBy(o => !o.activeInHierarchy).Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        MethodInfo method = type.GetMethod(memberName, flags);
        FieldInfo field = type.GetField(memberName, flags);
        // Checks run in this order. An unknown member comes first, then a method given the wrong
        // number of values (methods take none or one), then a missing script for a non-static
        // member.
        if (method == null && field == null)
            Console.WriteLine("Unknown member: " + scriptName + " " + memberName);
        else if (method != null && method.GetParameters().Length != (value == null ? 0 : 1))
            Console.WriteLine(scriptName + " " + memberName + " takes " + method.GetParameters().Length + " value(s)");
        else if (script == null && !(method != null ? method.IsStatic : field.IsStatic))
            Console.WriteLine("No " + scriptName + " in scene " + Application.loadedLevel);
        else
        {
            try
            {
                Type valueType = method != null ? (value == null ? null : method.GetParameters()[0].ParameterType) : field.FieldType;
                // A value such as "3" for an int parameter becomes 3, and a string parameter takes
                // the word as it is. A field named with no value converts null, which throws
                // InvalidCastException for a value type and is reported as a bad value.
                object argument = valueType == null ? null : Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
                if (method != null)
                    method.Invoke(script, argument == null ? null : new object[] { argument });
                else
                    field.SetValue(script, argument);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                Console.WriteLine("Bad value for " + scriptName + " " + memberName + ": " + value);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the script's method arrives wrapped. Only the inner
                // one is printed, and the loop carries on with the next command.
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    /// <summary>
    /// Lists the objects in creation order, skipping any that are hidden by themselves or by an
    /// inactive parent.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("Scene " + Application.loadedLevel);
        foreach (GameObject shown in PlayerLoop.Objects.Where(o => o.activeInHierarchy))
        {
            Text text = shown.GetComponent<Text>();
            Button button = shown.GetComponent<Button>();
            Console.WriteLine("  " + shown.name + (text != null ? ": " + text.text : "")
                + (button != null ? (button.interactable ? " (interactable)" : " (not interactable)") : ""));
        }
    }
}
