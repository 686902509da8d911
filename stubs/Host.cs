// The host's side of the engine stand-in: what Unity's player does and has no API for. Not part of Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        internal static bool quit;

        /// <summary>build() creates the scene's objects; they are activated (Awake, OnEnable) after it returns.</summary>
        public static void RegisterScene(int buildIndex, Action build) { Engine.scenes[buildIndex] = build; }

        /// <summary>Loads now, as LoadSceneAsync does at the end of a frame.</summary>
        public static void LoadScene(int buildIndex) { Engine.LoadScene(buildIndex); }

        /// <summary>One frame of that unscaled length.</summary>
        public static void Step(float seconds) { Engine.Step(seconds); }

        /// <summary>Frames of the given length (the last one shorter if need be) until that much unscaled
        /// time has passed or the game asked to quit.</summary>
        public static void Run(float seconds, float frame = 1f / 30f)
        {
            double left = seconds;
            while (left > 1e-6 && !quit)
            {
                float dt = (float)Math.Min(frame, left);
                Engine.Step(dt);
                left -= dt;
            }
        }

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>Puts the pointer (mouse button 0, the touch) at that screen point, held or not from the next frame.</summary>
        public static void Pointer(Vector3 screenPosition, bool held) { Input.Point(screenPosition, held); }

        public static bool QuitRequested { get { return quit; } }

        /// <summary>Active objects depth-first from the roots: "[name]" for an enabled UIPanel,
        /// "parent/name: text" for an enabled UILabel or UI Text (newlines as \n), then "GUI: text" for the
        /// last frame's GUI.Label calls. One line each.</summary>
        public static string Screen()
        {
            List<string> lines = new List<string>();
            foreach (GameObject root in Engine.Roots())
                Walk(root, lines);
            foreach (string text in GUI.lines)
                lines.Add("GUI: " + text);
            return string.Join("\n", lines);
        }

        static void Walk(GameObject g, List<string> lines)
        {
            if (!g.activeSelf || g.destroyed)
                return;
            foreach (Component c in g.components)
            {
                if (!(c is Behaviour b) || !b.enabled || c.destroyed)
                    continue;
                if (c is UIPanel)
                    lines.Add("[" + g.name + "]");
                string text = c is UILabel label ? label.text : c is UI.Text t ? t.text : null;
                if (text != null)
                    lines.Add((g.tr.up != null ? g.tr.up.go.name + "/" : "") + g.name + ": " + text.Replace("\n", "\\n"));
            }
            foreach (Transform child in g.tr.children)
                Walk(child.go, lines);
        }

        /// <summary>Between tests: OnApplicationQuit to all, every object destroyed (OnDisable, OnDestroy),
        /// timeScale 1, pending loads, invokes, coroutines and keys cleared, PlayerPrefs re-read from its
        /// file, Random seeded alike; the registered scenes stay.</summary>
        public static void Reset()
        {
            Engine.Reset();
            quit = false;
        }
    }
}
