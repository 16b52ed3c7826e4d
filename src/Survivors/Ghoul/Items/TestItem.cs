/*
 * Test item behaviour that logs one message when enabled and another when disabled; Awake starts
 * it disabled.
 */
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.Items
{
    public class TestItem : CharacterBody.ItemBehavior
    {
        void Awake()
        {
            enabled = false;
        }

        void OnEnable()
        {
            Log.Message("Hallo World");
        }

        void FixedUpdate()
        {
        }

        void OnDisable()
        {
            Log.Message("Goodbye World Uwah");
        }
    }
}
