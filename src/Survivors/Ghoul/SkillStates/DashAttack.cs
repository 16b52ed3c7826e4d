/*
 * Feeding strike on the body that DashStart ran into. The character is held still, turned toward
 * targetBody every frame, and given invulnerability on the server for the whole state. Once, at
 * 60% of the duration, it plays the impact. On the authority it then fires one short, spreadless
 * hitscan at the target, tags the target with GhoulEruptOnDeath, adjusts rage when the misc skill
 * is GhoulMisc, and sends a SyncHeal of 7 to the server.
 */
using EntityStates;
using static GhoulMod.Modules.Helpers;
using GhoulMod.Survivors.Ghoul.Components;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using static RoR2.BulletAttack;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class DashAttack : BaseSkillState
    {
		/// <summary>
		/// Rage is reduced by rageThreshold × (0.15 − drainAmt). With 0.07 and a threshold of 100,
		/// that removes 8.
		/// </summary>
		public static float drainAmt = 0.07f;
		public static float damageCoefficient = GhoulStaticValues.feedingDamageCoefficient;
		public static float procCoefficient = 1f;
		public static float baseDuration = 0.7f;
		public static float firePercentTime = 0.6f;
		public static float force = 800f;
		public static float recoil = 0f;
		public static float range = 6f;

		public CharacterBody targetBody;

		private GhoulWeaponComponent wep;
		private float duration;
		private float fireTime;
		private bool hasFired;
		private string muzzleString;
		private BulletAttack attack;

        public override void OnEnter()
        {
			wep = GetComponent<GhoulWeaponComponent>();

            base.OnEnter();

			// Attack speed shortens the whole state. At attack speed 2, duration is 0.35 s and the
			// strike lands at 0.21 s.
			duration = baseDuration / attackSpeedStat;
			fireTime = firePercentTime * duration;
			wep.graceDelay = duration;

			PlayAnimation("FullBody, Override", "Feral_Dash_Attack", "Special.playbackRate", duration, 0f);

            if (NetworkServer.active)
            {
				// Added only where NetworkServer is active, lasting the same scaled duration.
				characterBody.AddTimedBuff(LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility"), duration);
            }
        }

        public override void OnExit()
        {
			base.OnExit();
        }

        public override void Update()
        {
            base.Update();

			// Runs every frame on every peer, so the model keeps facing the target while motion is
			// stopped.
			if (targetBody != null)
            {
				var direction = targetBody.corePosition - characterBody.corePosition;
				characterBody.coreTransform.rotation = Quaternion.LookRotation(direction);
				characterDirection.forward = targetBody.corePosition - characterBody.corePosition;
			}
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

			// Zeroed every tick, so the character stays in place for the whole strike.
			characterMotor.velocity = Vector3.zero;

			if (fixedAge >= fireTime)
            {
				// Called on every tick after fireTime; hasFired limits the body to one run.
				Fire();
            }

			if(fixedAge >= duration && isAuthority)
            {
				outer.SetNextStateToMain();
            }
        }

		private void Fire()
        {
			if (!hasFired)
			{
				hasFired = true;

				characterBody.AddSpreadBloom(1.5f);
				EffectManager.SimpleMuzzleFlash(EntityStates.Commando.CommandoWeapon.FirePistol2.muzzleEffectPrefab, gameObject, muzzleString, false);

				Util.PlaySound("Play_Ghoul_Attack_Impact_Heavy", gameObject);

                if (isAuthority)
				{
					// Aimed from this transform straight at the target's transform. With zero
					// spread, the 6-unit range decides whether it connects.
					Ray aimRay = new Ray(transform.position, targetBody.transform.position - transform.position);

					// The check keeps repeated feeds from stacking a second component on the same
					// target.
					if(!targetBody.gameObject.GetComponent<GhoulEruptOnDeath>())
                    {
						targetBody.gameObject.AddComponent<GhoulEruptOnDeath>();
                    }

					// Blights on hit, resets cooldowns on a kill, and counts as special-skill
					// damage.
					DamageTypeCombo damageTypeCombo = new DamageTypeCombo(DamageType.BlightOnHit | DamageType.ResetCooldownsOnKill, DamageTypeExtended.Generic, DamageSource.Special);
					attack = new BulletAttack
					{
						bulletCount = 1,
						aimVector = aimRay.direction,
						origin = aimRay.origin,
						damage = damageCoefficient * damageStat,
						damageColorIndex = DamageColorIndex.Default,
						damageType = damageTypeCombo,
						falloffModel = BulletAttack.FalloffModel.None,
						maxDistance = range,
						force = force,
						hitMask = LayerIndex.CommonMasks.bullet,
						minSpread = 0f,
						maxSpread = 0f,
						isCrit = RollCrit(),
						owner = gameObject,
						muzzleName = muzzleString,
						smartCollision = true,
						procChainMask = default,
						procCoefficient = procCoefficient,
						radius = 0.75f,
						sniper = false,
						stopperMask = LayerIndex.CommonMasks.bullet,
						weapon = null,
						tracerEffectPrefab = null,
						spreadPitchScale = 1f,
						spreadYawScale = 1f,
						queryTriggerInteraction = QueryTriggerInteraction.UseGlobal,
						hitEffectPrefab = GhoulAssets.bloodSplatEffect
					};

					attack.Fire();

					// Only with GhoulMisc in the misc slot.
					if(skillLocator.FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily").baseSkill.skillName == "GhoulMisc")
                    {
						wep.rageValue -= wep.rageThreshold * (0.15f - drainAmt);
                    }

					NetworkIdentity networkIdentity = GetComponent<NetworkIdentity>();
					if (networkIdentity) new SyncHeal(networkIdentity.netId, 7).Send(R2API.Networking.NetworkDestination.Server);
				}
			}
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
