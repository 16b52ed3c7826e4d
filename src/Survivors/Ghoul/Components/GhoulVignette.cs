/*
 * Plays a rage vignette: each frame the animator's VignetteActive flag follows the enraged state
 * and VignetteSpeed follows drain speed, unless the enragedVFX config is off. Heartbeat plays a
 * heartbeat sound, only on the body with authority.
 */
using GhoulMod.Modules;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RoR2;
using RoR2.UI;
using GhoulMod.Survivors.Ghoul.Components;

namespace GhoulMod.Survivors.Ghoul.Components
{
    public class GhoulVignette : MonoBehaviour
    {
        public RoR2.UI.HUD targetHud;
        public GhoulWeaponComponent wep;
        public Animator anim;

        public void Start()
        {
            anim = GetComponent<Animator>();
        }

        public void Update()
        {
            if (wep)
            {
                if(GhoulConfig.enragedVFX.Value)
                {
                    anim.SetBool("VignetteActive", wep.isEnraged);
                    anim.SetFloat("VignetteSpeed", wep.drainSpeed);
                }
                else
                {
                    anim.SetBool("VignetteActive", false);
                }
            }
        }

        public void Heartbeat()
        {
            if (wep.GetComponent<CharacterBody>().hasAuthority)
            {
                // The playback rate is drain speed plus 0.5, so a drain speed of 1 plays at 1.5.
                Util.PlayAttackSpeedSound("Play_Ghoul_Heartbeat", wep.gameObject, wep.drainSpeed + 0.5f);
            }
        }
    }
}
