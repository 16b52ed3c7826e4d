/*
 * Runs the Ghoul's spawn sequence. It keeps the body invincible on the server, starts a wide field
 * of view and disables one ragdoll-related component. After a short delay it plays the spawn
 * animation, sound, death-effect portal and fade overlay, then hands off to the main state. The
 * state lasts duration plus delay, which is 4 + 0.75 = 4.75 seconds, and OnExit undoes the buff
 * and the component change.
 */
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class GhoulSpawnState : GenericCharacterSpawnState
    {
        public static float delay = 0.75f;
        public GameObject portalPrefab;
        public static Material destealthMaterial;
        private bool hasPlayed;

        public override void OnEnter()
        {
            // This is set before base.OnEnter so the base spawn logic and the timing below both
            // see 4 seconds.
            duration = 4f;

            // Buffs must be added on the server. OnExit removes the same buff under the same
            // check, so the two stay paired.
            if (NetworkServer.active)
            {
                base.characterBody.AddBuff(LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility"));
            }

            // fixedAge is 0 on entry, so this sets the override to 120 once. Nothing in this state
            // lerps it again.
            if (base.cameraTargetParams) base.cameraTargetParams.fovOverride = Mathf.Lerp(120f, 60f, base.fixedAge / (base.duration+delay));

            portalPrefab = Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Imp/ImpDeathEffect.prefab").WaitForCompletion();
            
            if (modelLocator.modelTransform.GetComponent<RagdollController>())
            {
                // Only the first entry of componentsToDisableOnRagdoll is touched. It stays
                // disabled for the whole spawn and is re-enabled in OnExit.
                modelLocator.modelTransform.GetComponent<RagdollController>().componentsToDisableOnRagdoll[0].enabled = false;
            }

            base.OnEnter();
        }
        public override void OnExit()
        {

            base.OnExit();

            if (modelLocator.modelTransform.GetComponent<RagdollController>())
            {
                modelLocator.modelTransform.GetComponent<RagdollController>().componentsToDisableOnRagdoll[0].enabled = true;
            }
            
            if (NetworkServer.active)
            {
                base.characterBody.RemoveBuff(LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility"));
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // hasPlayed makes the visuals fire exactly once, on the first tick at or after 0.75
            // seconds.
            if(base.fixedAge >= delay && !hasPlayed)
            {
                hasPlayed = true;
                Visuals();
            }
            if(base.fixedAge >= base.duration + delay)
            {
                outer.SetNextStateToMain();
            }
        }
        private void Visuals()
        {
            // The playback length is duration minus (delay + 0.5), so 4 − 1.25 = 2.25 seconds of
            // the 4-second window after the delay.
            PlayAnimation("Body", "Spawn", "Spawn.playbackRate", duration-(delay+0.5f), 0f);
            Util.PlaySound("Play_Ghoul_Tendril_Grow", gameObject);

            if (portalPrefab)
            {
                EffectData effectData = new EffectData();
                effectData.origin = modelLocator.modelBaseTransform.position;

                EffectManager.SpawnEffect(portalPrefab, effectData, false);
            }

            // destealthMaterial is static and is never assigned here, so the overlay only appears
            // once something else sets it.
            if (destealthMaterial)
            {
                TemporaryOverlayInstance temporaryOverlayInstance = TemporaryOverlayManager.AddOverlay(GetModelAnimator().gameObject);
                temporaryOverlayInstance.duration = 1;
                temporaryOverlayInstance.destroyComponentOnEnd = true;
                temporaryOverlayInstance.originalMaterial = destealthMaterial;
                temporaryOverlayInstance.inspectorCharacterModel = GetModelAnimator().gameObject.GetComponent<CharacterModel>();
                // The overlay alpha eases from 1 to 0 over its 1-second duration, fading the
                // material out.
                temporaryOverlayInstance.alphaCurve = AnimationCurve.EaseInOut(0f, 1, 1, 0f);
                temporaryOverlayInstance.animateShaderAlpha = true;
            }
        }
    }
}
