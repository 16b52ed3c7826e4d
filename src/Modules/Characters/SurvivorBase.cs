/*
 * Extends the character template for playable survivors. After the body and item displays are
 * built, it clones a display prefab from the bundle and registers a SurvivorDef for the body. The
 * display step must run before the survivor step, because the def references the display prefab.
 */
using RoR2;
using UnityEngine;

namespace GhoulMod.Modules.Characters
{
    public abstract class SurvivorBase<T> : CharacterBase<T> where T : SurvivorBase<T>
    {
        public abstract string displayPrefabName { get; }

        public abstract string survivorTokenPrefix { get; }

        public abstract UnlockableDef characterUnlockableDef { get; }

        public abstract GameObject displayPrefab { get; protected set; }

        public override void InitializeCharacter()
        {
            base.InitializeCharacter();

            InitializeDisplayPrefab();

            InitializeSurvivor();
        }

        protected virtual void InitializeDisplayPrefab()
        {
            // The clone is named after the body prefab with a Display suffix.
            displayPrefab = Prefabs.CreateDisplayPrefab(assetBundle, displayPrefabName, bodyPrefab);
        }

        protected virtual void InitializeSurvivor()
        {
            Content.CreateSurvivor(bodyPrefab, displayPrefab, bodyInfo.bodyColor, survivorTokenPrefix, characterUnlockableDef, bodyInfo.sortPosition);
        }
    }
}
