/*
 * Tentacle stab primary built on BaseMeleeAttack. OnEnter fills in the base's hitbox, damage,
 * timing and effect settings, then calls base.OnEnter. It also raycasts the aim up to 25 units for
 * terrain, and if terrain is in reach, spawns dust and a sound at the hit point partway through
 * the swing, timed by distance. Animator parameters keep the tendrils following aim pitch during
 * the attack and are reset on exit. Each enemy hit on the authority sends a SyncHeal of 3.
 */
using GhoulMod.Modules.BaseStates;
using static GhoulMod.Modules.Helpers;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class TentacleStrike : BaseMeleeAttack
    {
		public int overrideIndex;

		private float dist;
		private GameObject terrainDust;
		private float hitSparkDelay;
		private bool hasSpawnedSpark;
		private RaycastHit hitInfo;

        public override void OnEnter()
        {
			// All settings are assigned before base.OnEnter, which is called at the end.
			hitboxGroupName = "StabGroup";
			damageType = DamageTypeCombo.GenericPrimary;
			damageCoefficient = GhoulStaticValues.tentacleDamageCoefficient;
			procCoefficient = 1f;
			pushForce = 300f;
			bonusForce = Vector3.zero;
            baseDuration = 0.81f;
			//0-1
			attackStartPercentTime = 0.3f;
			attackEndPercentTime = 0.7f;
			//this is the window at which you can attack again, after this time passes the attack can be interrupted by other states
			earlyExitPercentTime = 0.6f;
			hitStopDuration = 0.012f;
			attackRecoil = 0.5f;
			hitHopVelocity = 4f;

			swingSoundString = "Play_Ghoul_Attack_Swing";
			hitSoundString = "";
			// Even swings use the left stab muzzle, odd swings the right.
			muzzleString = swingIndex % 2 == 0 ? "TentacleStabL" : "TentacleStabR";
			playbackRateParam = "Stab.playbackRate";
			swingEffectPrefab = GhoulAssets.tendrilThrustEffect;
			hitEffectPrefab = GhoulAssets.swordHitImpactEffect;
			impactSound = GhoulAssets.swordHitSoundEvent.index;

			hitSparkDelay = duration * 0.8f;

			// 25 means nothing was hit; FixedUpdate spawns terrain dust only when dist is below
			// 25.
			dist = 25f;

            if (Physics.Raycast(GetAimRay(), out hitInfo, 25f, LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
            {
				dist = hitInfo.distance;
            }

			// Spark time follows distance but is held between 70% and 80% of duration. A hit at 10
			// gives 0.4, clamped to 0.7; a hit at 19 gives 0.76.
			float t = Mathf.Clamp(dist / 25f, 0.70f, 0.8f);

			hitSparkDelay = duration * t;

			GetModelAnimator().SetFloat("TendrilDistance", dist);
			GetModelAnimator().SetFloat("aimPitchCached", GetModelAnimator().GetFloat("aimPitchCycle"));
			GetModelAnimator().SetBool("RotateTendrils", true);

			base.OnEnter();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

			// Copies the live aim pitch into the cached parameter every tick so the tendrils track
			// it; OnExit resets it to 0.5.
			GetModelAnimator().SetFloat("aimPitchCached", GetModelAnimator().GetFloat("aimPitchCycle"));

			if (!hasSpawnedSpark && dist < 25f && fixedAge >= hitSparkDelay)
            {
				hasSpawnedSpark = true;

				// Rotated so the effect's up axis matches the surface normal.
				terrainDust = UnityEngine.Object.Instantiate(GhoulAssets.tentacleTerrainImpact, hitInfo.point, Quaternion.FromToRotation(Vector3.up, hitInfo.normal));

				Util.PlaySound("Play_Ghoul_Attack_Terrain", terrainDust);
            }
        }

        protected override void PlayAttackAnimation()
        {
            PlayCrossfade("TentaclePitch, Additive", "TentaclePitch", null, duration, 0.25f);
            // The clip is Stab followed by swingIndex + 1.
            PlayCrossfade("TentaclesUp, Override", "Stab" + (1 + swingIndex), playbackRateParam, duration, 0.1f * duration);
			PlayCrossfade("TentaclesDown, Override", "TentacleDownShrunk", playbackRateParam, duration, 0.1f * duration);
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
			if (networkIdentity) new SyncHeal(networkIdentity.netId, 3).Send(R2API.Networking.NetworkDestination.Server);
		}

        public override void OnExit()
        {
			GetModelAnimator().SetBool("RotateTendrils", false);
			GetModelAnimator().SetFloat("aimPitchCached", 0.5f);
			if (terrainDust != null)
            {
				Destroy(terrainDust);
			}

			base.OnExit();
        }
    }
}
