// The start: plays the part of Unity for the scripts of src/. It loads scene 0, steps frames of
// 1/60 s and reads typed commands, one a line (see README.md); or, with "update-server VERSION
// [PORT]", runs the update-server stand-in of stubs/.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The last scene name printed. It starts null, so the first Step always prints the scene it
    /// finds.
    /// </summary>
    private static string shownScene;
    /// <summary>
    /// The whole second of Time.time that was last reported. Starting at -1 lets second 0 be
    /// reported on the first frame of a run.
    /// </summary>
    private static int reportedSecond = -1;

    public static void Main(string[] args)
    {
        // The update-server mode needs a VERSION argument. It then sleeps forever here and never
        // reaches the scene loop below.
        if (args.Length > 1 && args[0] == "update-server")
        {
            using var server = new UpdateServer(float.Parse(args[1], CultureInfo.InvariantCulture), args.Length > 2 ? int.Parse(args[2]) : 0);
            Console.WriteLine("update server on 127.0.0.1:" + server.Port + ", latest version " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
        Scenes.Register();
        Text.changed += t => Console.WriteLine("[" + t.name + "] " + t.text);
        SceneManager.LoadScene(0);
        Step();
        string line;
        while ((line = Console.ReadLine()) != null)
            Command(line);
        Engine.Quit();
    }

    private static void Step()
    {
        Engine.Step();
        string scene = SceneManager.GetActiveScene().name;
        if (scene != shownScene)
            Console.WriteLine("== scene " + (shownScene = scene));
        // Prints at most once per whole second while a run goes on. At Time.time 3.02 and 3.50 the
        // cast gives 3 both times, so only the first of those frames prints.
        if (GameManager.Instance != null && GameManager.Instance.isGameStarted && (int)Time.time != reportedSecond)
        {
            reportedSecond = (int)Time.time;
            var motor = UnityEngine.Object.FindObjectOfType<PlayerMotor>();
            Console.WriteLine(FormattableString.Invariant($"runner lane {motor.desiredLane} z {motor.transform.position.z:0.0}"));
        }
    }

    public static void Command(string line)
    {
        // Splits into at most three words, and the third keeps the rest of the line. So "click X.Y
        // two words" gives the argument "two words".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "wait":
                // Steps one frame per sixtieth of a second, rounded: "wait 0.5" steps 30 frames
                // and "wait 0.01" steps 1.
                for (int i = 0; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i++) Step();
                break;
            case "pause":
                // Pause and resume go out back to back, with no frame stepped between them.
                Engine.Pause(true);
                Engine.Pause(false);
                break;
            case "prefs":
                // Prints nothing until something has been saved to the prefs file.
                if (File.Exists(PlayerPrefs.path)) Console.Write(File.ReadAllText(PlayerPrefs.path));
                break;
            case "swipe":
                Swipe(words[1]);
                break;
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                Step();
                break;
            default:
                // Any other word that parses as a KeyCode is pressed for one stepped frame.
                // Enum.TryParse also accepts a number, so "5" presses the KeyCode whose value is
                // 5.
                if (Enum.TryParse(words[0], out KeyCode key))
                {
                    Input.Press(key);
                    Step();
                }
                else Console.WriteLine("unknown command: " + string.Join(' ', words));
                break;
        }
    }

    /// <summary>A finger put down mid-screen, dragged 300 pixels, then lifted.</summary>
    private static void Swipe(string direction)
    {
        var start = new Vector3(540, 960);
        // Any direction other than left, right or up drags down.
        Vector3 end = start + 300f * (direction == "left" ? Vector3.left : direction == "right" ? Vector3.right : direction == "up" ? Vector3.up : Vector3.down);
        // The finger goes down, moves and lifts on three separate frames. The 300-pixel drag is
        // past MobileInputSwipe's 100-pixel dead zone.
        Input.Mouse(true, start);
        Step();
        Input.Mouse(true, end);
        Step();
        Input.Mouse(false, end);
        Step();
    }

    /// <summary>What a UI button, slider or dropdown does: a public method called, or a value set, on
    /// the active instance of a type or on the active object of that name.</summary>
    private static void Click(string target, string argument)
    {
        // The target splits at its last dot: "GameManager.TapToStart" gives owner "GameManager"
        // and member "TapToStart". With no dot, owner is "" and member is the whole target.
        int dot = target.LastIndexOf('.');
        string owner = target.Substring(0, Math.Max(dot, 0)), member = target.Substring(dot + 1);
        // The owner is looked up as a simple type name in the game's assembly and the UI assembly,
        // and the first match wins.
        Type type = new[] { typeof(GameManager).Assembly, typeof(Text).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == owner);
        // A type name finds an active instance of that type. Otherwise the object named owner
        // answers through its first component that has a public member of that name.
        object found = type != null ? UnityEngine.Object.FindObjectOfType(type)
            : GameObject.Find(owner)?.GetComponents().FirstOrDefault(c => c.GetType().GetMember(member).Length > 0);
        if (found == null)
        {
            Console.WriteLine("nothing active answers " + target);
            return;
        }
        try
        {
            // An overloaded method name makes GetMethod throw, and that ends in the message below.
            MethodInfo method = found.GetType().GetMethod(member);
            if (method != null)
                method.Invoke(found, method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            else
            {
                PropertyInfo property = found.GetType().GetProperty(member);
                property.SetValue(found, Convert.ChangeType(argument, property.PropertyType, CultureInfo.InvariantCulture));
            }
        }
        catch (Exception e)
        {
            // Invoke wraps exceptions thrown inside the called method, so the inner exception's
            // message is shown when there is one.
            Console.WriteLine("click " + target + ": " + (e.InnerException ?? e).Message);
        }
    }
}
