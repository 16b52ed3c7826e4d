/*
 * Serves animation-event callbacks on the ghoul model; Roar plays the mastery-skin roar when the
 * active skin's name token contains "MASTERY", else the standard roar.
 */
using UnityEngine;
using UnityEngine.Networking;
using RoR2;
using System;
using R2API.Networking.Interfaces;
using R2API.Networking;
using GhoulMod.Survivors.Ghoul.SkillStates;

namespace GhoulMod.Survivors.Ghoul.Components
{
    public class AnimationFunctions : MonoBehaviour
    {
        public void GrowSound()
        {
        }
        public void Roar()
        {
            // Needs a ModelSkinController on this same object.
            ModelSkinController skinController = GetComponent<ModelSkinController>();
            if (skinController.skins[skinController.currentSkinIndex].nameToken.Contains("MASTERY")) Util.PlaySound("Play_Ghoul_Kaneki_Roar", base.gameObject);
            else Util.PlaySound("Play_Ghoul_Roar", base.gameObject);
        }
    }
}
