// Plays the game as the example program does: the same scenes, frames, keys and GUI clicks.
using System.Linq;
using UnityEngine;
using Xunit;

public static class Play
{
    public static void Load(string scene)
    {
        Host.Reset();
        Scenes.RegisterAll();
        Host.LoadScene(scene);
        Host.Frame();
    }

    public static void Click(string text)
    {
        Assert.True(GUIRecorder.Click(text), "no control \"" + text + "\" in\n" + GUIRecorder.Describe());
        Host.Frame();
    }

    public static void Type(int field, string text)
    {
        Assert.True(GUIRecorder.Type(field, text), "no text field " + field + " in\n" + GUIRecorder.Describe());
        Host.Frame();
    }

    public static bool Shows(string text)
    {
        return GUIRecorder.Controls.Any(c => c.Text == text);
    }
}
