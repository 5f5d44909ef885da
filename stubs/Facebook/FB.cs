// Stand-in for the Facebook SDK: there is no Facebook here; Init completes at once and each call logs.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("[Facebook] initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("[Facebook] app activated"); }
    }
}
