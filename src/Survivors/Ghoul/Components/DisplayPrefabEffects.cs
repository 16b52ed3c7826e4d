/*
 * Drives sound and visual effects for a ghoul display model. Start begins an entry sound and a
 * looping tendril sound, and animation-event methods spawn blood, roar with a screen shake, and
 * play tendril grow and shrink sounds. The ID from each play call is kept in a field, so OnDestroy
 * can stop the roar, entry, impact and tendril loop sounds and remove the shake when the model
 * goes away.
 */
using UnityEngine;
using UnityEngine.Networking;
using RoR2;
using System;

namespace GhoulMod.Survivors.Ghoul.Components
{
    public class DisplayPrefabEffects : MonoBehaviour
    {
        /// <summary>
        /// Read from GhoulAssets when the component is created, so that asset must be loaded before
        /// this component is added.
        /// </summary>
        GameObject bloodPrefab = GhoulAssets.bloodEffect;
        private GameObject shaker;
        private GameObject bloodInstance;

        private uint roarSFX;
        private uint stabSFX;
        private uint goreSFX;
        private uint tendrilLoopSFX;
        private uint tendrilGrowSFX;
        private uint tendrilShrinkSFX;

        public void Start()
        {
            goreSFX = Util.PlaySound("Play_Ghoul_Lobby_Enter", base.gameObject);
            tendrilLoopSFX = Util.PlaySound("Play_Ghoul_Tendril_Movement_Loop", base.gameObject);
        }

        public void SquealchSFX()
        {
            // Parents the blood effect under the GhoulLobby_Extras child; each call spawns a new
            // instance.
            bloodInstance = GameObject.Instantiate(bloodPrefab, transform.Find("GhoulLobby_Extras"));
            stabSFX = Util.PlaySound("Play_Ghoul_Attack_Impact", base.gameObject);
        }
        public void RoarSFX()
        {
            ModelSkinController skinController = GetComponent<ModelSkinController>();
            if (skinController.skins[skinController.currentSkinIndex].nameToken.Contains("MASTERY")) roarSFX = Util.PlaySound("Play_Ghoul_Kaneki_Roar", base.gameObject);
            else roarSFX = Util.PlaySound("Play_Ghoul_Roar", base.gameObject);

            StartScreenShake();
        }

        public void GrowSFX()
        {
            tendrilGrowSFX = Util.PlaySound("Play_Ghoul_Tendril_Grow", base.gameObject);
        }
        public void ShrinkSFX()
        {
            tendrilShrinkSFX = Util.PlaySound("Play_Ghoul_Tendril_Shrink", base.gameObject);
        }

        public void StartScreenShake()
        {
            // Parented to this model so it goes with it; only the latest shake is kept for
            // OnDestroy.
            shaker = GameObject.Instantiate(GhoulAssets.lobby_RoarShake, base.gameObject.transform);
        }
        public void OnDestroy()
        {
            if (shaker != null)
            {
                GameObject.Destroy(shaker);
            }
            AkSoundEngine.StopPlayingID(roarSFX);
            AkSoundEngine.StopPlayingID(goreSFX);
            AkSoundEngine.StopPlayingID(stabSFX);
            AkSoundEngine.StopPlayingID(tendrilLoopSFX);
        }

    }
}
