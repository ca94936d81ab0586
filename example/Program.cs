// The host's part: a console program that plays the engine's player. It registers the game's scenes,
// loads the connect menu, runs frames in real time, prints the log as it comes and reads commands
// from standard input, one a line (see README.md).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Starts when the class is first used and gives the real time that PacedFrame compares with
    /// its schedule; game time is read from Time instead.
    /// </summary>
    static readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Clock time in seconds before which the next frame may not start; it starts at 0, so the
    /// first frame runs at once.
    /// </summary>
    static double nextFrameAt;

    public static void Main(string[] args)
    {
        // Subscribed before any scene is registered or loaded, so messages written while the
        // connect menu is built are printed too.
        Host.LogWritten += Console.WriteLine;
        Scenes.RegisterAll();
        Host.LoadScene("Scene1_ConnectMenu");

        BlockingCollection<string> commands = new BlockingCollection<string>();
        // Console.ReadLine blocks, so input is read on its own thread and queued; the main loop
        // never waits for a line and keeps running frames.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                commands.Add(line);
            // At end of input the queue is closed, and once it is empty IsCompleted turns true and
            // the main loop ends.
            commands.CompleteAdding();
        });
        // A background thread does not keep the process alive, so a ReadLine still waiting after
        // "quit" does not stop the program from exiting.
        reader.IsBackground = true;
        reader.Start();

        while (!commands.IsCompleted)
        {
            string command;
            // Queued commands go first: a frame runs only when no command is waiting.
            if (commands.TryTake(out command))
            {
                if (!Execute(command.Trim()))
                    break;
            }
            else
            {
                PacedFrame();
            }
        }
        // Reached after "quit" and at end of input alike.
        Network.Disconnect();
    }

    // Runs one frame, no sooner than a frame's time after the last one, so that game time follows
    // real time and other processes keep pace.
    static void PacedFrame()
    {
        double now = clock.Elapsed.TotalSeconds;
        if (nextFrameAt > now)
            Thread.Sleep(TimeSpan.FromSeconds(nextFrameAt - now));
        // Scheduling from the later of now and the planned time stops a slow frame from causing a
        // burst of catch-up frames: with a step of 0.02, planned 1.00 and now 1.05 there is no
        // sleep and the next frame is due at 1.07; with now 0.99 it sleeps 0.01 and the next is
        // due at 1.02.
        nextFrameAt = Math.Max(now, nextFrameAt) + Time.fixedDeltaTime;
        Host.Frame();
    }

    static void RunFor(float seconds)
    {
        float end = Time.time + seconds;
        // A do-while, so even zero seconds (a bare "wait") runs one frame.
        do
            PacedFrame();
        while (Time.time < end);
    }

    static float Seconds(string[] words, int index)
    {
        // A missing word gives 0 seconds.
        return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0f;
    }

    static bool Execute(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        // Everything after the command word, inner spaces kept, so control text and typed text may
        // hold spaces.
        string rest = command.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "quit":
                return false;
            case "show":
                Console.Write(GUIRecorder.Describe());
                break;
            case "click":
                float x, y;
                // Coordinates only when there are exactly two numbers; "click 1 2 3" is matched as
                // control text "1 2 3".
                if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    GUIRecorder.ClickAt(x, y);
                else if (!GUIRecorder.Click(rest))
                {
                    Console.WriteLine("no control \"" + rest + "\"");
                    break;
                }
                // One frame after the input, so the GUI can act on it before the next command.
                PacedFrame();
                break;
            case "type":
                int field;
                // The text is rest without the field number: "type 0 my name" types "my name" into
                // field 0.
                if (words.Length < 2 || !int.TryParse(words[1], out field)
                    || !GUIRecorder.Type(field, rest.Substring(words[1].Length).TrimStart()))
                {
                    Console.WriteLine("no text field " + (words.Length > 1 ? words[1] : ""));
                    break;
                }
                PacedFrame();
                break;
            // A bare "key" falls through to the default branch and prints the usage line.
            case "key" when words.Length > 1:
                // Key names may hold a space ("mouse 0", "keypad 1", "left shift"): a number after the
                // name is the time to hold the key.
                int nameWords = words[1] == "mouse" || words[1] == "keypad"
                    || (words.Length > 2 && !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out _)) ? 2 : 1;
                // "key left shift 0.5" gives two name words and 0.5 seconds; "key w 2" gives one
                // and 2; "key mouse 0" gives the name "mouse 0" held 0 seconds.
                float held = Seconds(words, 1 + nameWords);
                // Math.Min keeps "key mouse" from reading past the end; the name is then just
                // "mouse".
                Host.PressKey(string.Join(" ", words, 1, Math.Min(nameWords, words.Length - 1)), held);
                RunFor(held);
                break;
            case "axis":
                // axis NAME VALUE [SECONDS]; the name may hold a space ("Mouse X").
                int valueAt = words.Length > 3 && float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? words.Length - 2 : words.Length - 1;
                // "axis Mouse X 5 1": words[3] parses, so the value is 5 for 1 second; "axis
                // Horizontal 1": the value is the last word; "axis Mouse X 5": "X" does not parse,
                // so the value is 5 with no duration.
                float value = float.Parse(words[valueAt], CultureInfo.InvariantCulture);
                float during = Seconds(words, valueAt + 1);
                Host.SetAxis(string.Join(" ", words, 1, valueAt - 1), value, during);
                RunFor(during);
                break;
            case "wait":
                RunFor(Seconds(words, 1));
                break;
            case "look":
                Look(rest);
                break;
            default:
                Console.WriteLine("commands: show, click TEXT | click X Y, type N TEXT, key NAME [SECONDS], axis NAME VALUE [SECONDS], wait SECONDS, look NAME, quit");
                break;
        }
        return true;
    }

    static void Look(string name)
    {
        GameObject found = null;
        foreach (GameObject go in Host.SceneObjects())
        {
            // The first match is kept unless a later match is active, so an active object wins
            // over inactive ones of the same name.
            if (go.name == name && (found == null || go.activeInHierarchy))
                found = go;
        }
        if (found == null)
        {
            Console.WriteLine("no object \"" + name + "\"");
            return;
        }
        Vector3 p = found.transform.position;
        Vector3 r = found.transform.eulerAngles;
        string line = string.Format(CultureInfo.InvariantCulture, "{0}: position ({1:0.00}, {2:0.00}, {3:0.00}) rotation ({4:0}, {5:0}, {6:0}) {7}",
            name, p.x, p.y, p.z, r.x, r.y, r.z, found.activeInHierarchy ? "active" : "inactive");
        // Text that the engine would draw on screen or in the world.
        GUIText guiText = found.GetComponent<GUIText>();
        if (guiText != null)
            line += ", text \"" + guiText.text + "\"";
        TextMesh textMesh = found.GetComponent<TextMesh>();
        if (textMesh != null)
            line += ", text \"" + textMesh.text + "\"";
        Camera camera = Camera.main;
        if (camera != null && found.activeInHierarchy)
        {
            Vector3 s = camera.WorldToScreenPoint(p);
            // Screen y counts up from the bottom, so it is flipped to count from the top; a z of
            // zero or less means the point is not in front of the camera.
            line += s.z > 0 ? string.Format(CultureInfo.InvariantCulture, ", on screen at ({0:0}, {1:0})", s.x, Screen.height - s.y) : ", behind the camera";
        }
        Console.WriteLine(line);
    }
}
