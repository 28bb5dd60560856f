// A plain stand-in for the Unity engine: input, time, logging and the application. The host sets
// the input axes and the frame's time, as Unity would from the player and its clock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    public static class Time
    {
        public static int frameCount;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        // Logs a failed assertion and goes on, as Unity does.
        public static void Assert(bool condition)
        {
            if (!condition) Console.WriteLine("Assertion failed");
        }
    }

    public static class Application
    {
        // As in Unity's editor, the project's Assets/StreamingAssets, here under the working
        // directory.
        public static string streamingAssetsPath { get { return "Assets/StreamingAssets"; } }

        // As in Unity's editor, a quit request is only logged.
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
        }
    }
}
