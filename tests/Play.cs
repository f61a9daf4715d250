using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Starts the example's scene with these stats saved in a PlayerPrefs file of its own.
    public static Scene Start(int para = 0, int exp = 0)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        PlayerPrefs.SetInt("Para", para);
        PlayerPrefs.SetInt("Exp", exp);
        return new Scene();
    }

    // Turns the ignition on, the door being closed, and waits until the START message has gone.
    public static Scene Ignition(this Scene s)
    {
        s.Run("UIClickImage Kontak");
        s.Run("wait 2.1");
        return s;
    }

    public static void Until(this Scene s, Func<bool> condition, float seconds)
    {
        for (float t = 0; !condition(); t += Scene.Step)
        {
            Assert.True(t < seconds, "not reached in " + seconds + " s");
            s.Frame();
        }
    }

    public static string Message(this Scene s)
    {
        return s.player.MsgBox.active ? s.player.MsgBoxTextBaslik.text : null;
    }

    public static GameObject[] ActiveStops(this Scene s)
    {
        return s.stops.Where(o => o.active).ToArray();
    }
}
