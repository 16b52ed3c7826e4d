// Stand-in for the host program's own side: the frame loop and the holder of prefabs. Used by example/ and tests only.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Stubs
{
    public static partial class Host
    {
        private static GameObject prefabHolder;

        public static readonly List<string> Errors = new List<string>();

        // Prefabs hang under this inactive object, so that their components never wake.
        public static Transform PrefabRoot
        {
            get
            {
                if (!prefabHolder)
                {
                    prefabHolder = new GameObject("Prefabs");
                    prefabHolder.SetActive(false);
                }
                return prefabHolder.transform;
            }
        }

        public static void ReportError(string where, Exception e)
        {
            Errors.Add(where + ": " + e);
            Console.Error.WriteLine(where + ": " + e);
        }

        // One frame: Start once, then FixedUpdate, Update and LateUpdate on every enabled behaviour of an active object.
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.time += Time.fixedDeltaTime;
                Time.frameCount++;
                Behaviour[] live = GameObject.all.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
                foreach (Behaviour b in live.Where(b => b.awoken && !b.started && b.enabled))
                {
                    b.started = true;
                    Lifecycle.Call(b, "Start");
                }
                Run(live, "FixedUpdate");
                RoR2.RoR2Application.Stubs_FixedUpdate();
                Run(live, "Update");
                Run(live, "LateUpdate");
                Input.Stubs_EndFrame();
            }
        }

        // Clears the scene between tries: every root object but the prefabs and the loaded plug-ins goes.
        public static void ResetWorld()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go && go.transform.parent == null && go != prefabHolder && !go.GetComponent<BepInEx.BaseUnityPlugin>()) UnityEngine.Object.Destroy(go);
            }
            Errors.Clear();
        }

        public static void StepSeconds(float seconds) => Step(Mathf.CeilToInt(seconds / Time.fixedDeltaTime - 0.001f));

        private static void Run(Behaviour[] live, string message)
        {
            foreach (Behaviour b in live)
            {
                if (b && b.started && b.enabled && b.gameObject.activeInHierarchy) Lifecycle.Call(b, message);
            }
        }
    }
}
