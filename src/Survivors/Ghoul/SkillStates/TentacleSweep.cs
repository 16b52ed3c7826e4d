/*
 * Tentacle sweep primary on BaseMeleeAttack, set up like TentacleStrike but with the SweepGroup
 * hitbox, a longer 1.12 s base duration and a narrower active window. It layers a body gesture,
 * tentacle pitch and a sweep clip chosen by swingIndex, and updates the cached aim pitch each
 * tick. Each enemy hit sends a SyncHeal of 4.
 */
using GhoulMod.Modules.BaseStates;
using static GhoulMod.Modules.Helpers;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class TentacleSweep : BaseMeleeAttack
    {
        public override void OnEnter()
        {
			hitboxGroupName = "SweepGroup";
			damageType = DamageTypeCombo.GenericPrimary;
			damageCoefficient = GhoulStaticValues.tentacleSweepDamageCoefficient;
			procCoefficient = 1f;
			pushForce = 300f;
			bonusForce = Vector3.zero;
			baseDuration = 1.12f;
			//0-1
			attackStartPercentTime = 0.3f;
			// Hits land only between 30% and 40% of the swing; at the base duration that is 0.336
			// s to 0.448 s.
			attackEndPercentTime = 0.4f;
			//this is the window at which you can attack again, after this time passes the attack can be interrupted by other states
			earlyExitPercentTime = 0.6f;
			hitStopDuration = 0.012f;
			attackRecoil = 0.5f;
			hitHopVelocity = 4f;

			swingSoundString = "Play_Ghoul_Attack_Sweep_Swing";
			hitSoundString = "";
			playbackRateParam = "Stab.playbackRate";
			swingEffectPrefab = GhoulAssets.tendrilSweepEffect;
			hitEffectPrefab = GhoulAssets.swordHitImpactEffect;
			impactSound = GhoulAssets.swordHitSoundEvent.index;

			// Set before base.OnEnter so the first frames already follow aim pitch; OnExit resets
			// both values.
			GetModelAnimator().SetFloat("aimPitchCached", GetModelAnimator().GetFloat("aimPitchCycle"));
			GetModelAnimator().SetBool("RotateTendrils", true);

            base.OnEnter();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            GetModelAnimator().SetFloat("aimPitchCached", GetModelAnimator().GetFloat("aimPitchCycle"));
		}

        protected override void PlayAttackAnimation()
        {
            // Clip names are SweepBody or Sweep followed by swingIndex + 1.
            PlayCrossfade("Gesture, Override", "SweepBody" + (1 + swingIndex), playbackRateParam, duration, 0.1f * duration);
            PlayCrossfade("TentaclePitch, Additive", "TentaclePitch", null, duration, 0.25f);
            PlayCrossfade("TentaclesUp, Override", "Sweep" + (1 + swingIndex), playbackRateParam, duration, 0.1f * duration);
            // Only with GhoulAltMisc in the misc slot are the lower tentacles held shrunk, for
            // duration + 1 s.
            if (skillLocator.FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily").baseSkill.skillName == "GhoulAltMisc")
                PlayAnimation("TentaclesDown, Override", "TentacleDownShrunk", null, duration + 1f, 0f);
        }

        protected override void PlaySwingEffect()
        {
            base.PlaySwingEffect();
        }

        protected override void OnHitEnemyAuthority()
        {
            base.OnHitEnemyAuthority();

			NetworkIdentity networkIdentity = GetComponent<NetworkIdentity>();
			// Sent only from the authority hit callback, once per hit.
			if (networkIdentity) new SyncHeal(networkIdentity.netId, 4).Send(R2API.Networking.NetworkDestination.Server);
		}

        public override void OnExit()
        {
			GetModelAnimator().SetFloat("aimPitchCached", 0.5f);
			GetModelAnimator().SetBool("RotateTendrils", false);

			base.OnExit();
        }
    }
}
