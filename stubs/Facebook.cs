// Plain stand-in for the Facebook SDK (Facebook.Unity.FB): no network here; Init initializes and calls
// back at once; each call is logged. Written from the game's calls.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete = null, Action<bool> onHideUnity = null)
        {
            Debug.Log("FB: Init");
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB: ActivateApp");
        }
    }
}
