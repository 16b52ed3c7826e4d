/*
 * Downward slam. On entry the character leaves the ground with 6 upward velocity and reduced air
 * control. The authority then subtracts 35 per second from vertical velocity each tick while
 * steering from input. After 0.1 s, once the motor has hit something or stands stably on ground,
 * it spawns effects, fires a 16-radius stunning blast at the feet and returns to main. OnExit
 * slows and bounces the character, sends a SyncHeal of 15, and restores air control.
 */
using EntityStates;
using static GhoulMod.Modules.Helpers;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class SlamFall : BaseCharacterMain
    {
        public static float fallSpeed = 35f;
        public static float exitVerticalVelocity = 3f;
        public static float exitSpeedCoefficient = 0.1f;
        public static float minimumDuration = 0.1f;
        public static float airControl = 0.2f;
        public static float initialVerticalVelocity = 6f;

        public static float blastRadius = 16f;
        public static float blastProcCoefficient = 1f;
        public static float blastForce = 40f;
        public static Vector3 blastBonusForce = Vector3.down;

        public GameObject slamExplosion;
        public GameObject slamDecal;

        /// <summary>
        /// Air control from before entry, restored on exit.
        /// </summary>
        private float previousAirControl;
        /// <summary>
        /// Set by OnMovementHit and read on the next authority tick.
        /// </summary>
        private bool slamNextFrame;

        public override void OnEnter()
        {
            base.OnEnter();

            characterMotor.Motor.ForceUnground();

            if (isAuthority)
            {
                // Subscribed only on the authority; OnExit removes it under the same check.
                characterMotor.onMovementHit += OnMovementHit;
                characterMotor.velocity.y = initialVerticalVelocity;
            }

            PlayAnimation("FullBody, Override", "SlamStart");

            // Changed on every peer, and restored on every peer in OnExit.
            previousAirControl = characterMotor.airControl;
            characterMotor.airControl = airControl;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (isAuthority && characterMotor)
            {
                characterMotor.moveDirection = inputBank.moveVector;
                characterDirection.moveVector = characterMotor.moveDirection;
                // After 0.5 s, this alone takes vertical velocity from 6 to 6 − 17.5 = −11.5.
                characterMotor.velocity.y -= fallSpeed * GetDeltaTime();

                // minimumDuration keeps the slam from going off on the first tick, while still
                // touching the launch ground.
                if (fixedAge >= minimumDuration && (slamNextFrame || characterMotor.Motor.GroundingStatus.IsStableOnGround))
                {
                    DetonateAuthority();
                    outer.SetNextStateToMain();
                }
            }
        }

        public override void OnExit()
        {
            if (isAuthority)
            {
                characterMotor.onMovementHit -= OnMovementHit;
                characterMotor.Motor.ForceUnground();
                // Keeps a tenth of the speed and then sets a 3-unit upward hop; ForceUnground lets
                // that hop take effect.
                characterMotor.velocity *= exitSpeedCoefficient;
                characterMotor.velocity.y = exitVerticalVelocity;

                NetworkIdentity networkIdentity = GetComponent<NetworkIdentity>();
                if (networkIdentity) new SyncHeal(networkIdentity.netId, 15).Send(R2API.Networking.NetworkDestination.Server);
            }

            characterMotor.airControl = previousAirControl;

            base.OnExit();
        }

        /// <summary>
        /// Any motor collision arms the slam for the next tick and starts the impact animation and
        /// sound.
        /// </summary>
        private void OnMovementHit(ref CharacterMotor.MovementHitInfo movementHitInfo)
        {
            slamNextFrame = true;

            PlayCrossfade("FullBody, Override", "SlamAttack", 0.35f);

            Util.PlaySound("Play_Ghoul_Slam_SFX", gameObject);
        }

        protected BlastAttack.Result DetonateAuthority()
        {
            Vector3 footPos = characterBody.footPosition;

            // Object.Instantiate creates these only on this peer, at the feet.
            slamExplosion = Object.Instantiate(GhoulAssets.bombExplosionEffect);
            slamExplosion.transform.position = footPos;

            slamDecal = Object.Instantiate(GhoulAssets.slamDecal);
            slamDecal.transform.position = footPos;

            var blastAttack = new BlastAttack
            {
                attacker = gameObject,
                baseDamage = damageStat * GhoulStaticValues.slamDamageCoefficient,
                baseForce = blastForce,
                bonusForce = blastBonusForce,
                crit = RollCrit(),
                damageType = DamageType.Stun1s,
                falloffModel = BlastAttack.FalloffModel.None,
                procCoefficient = blastProcCoefficient,
                radius = blastRadius,
                position = footPos,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                teamIndex = teamComponent.teamIndex,
            };

            // Set after construction, so the combo keeps Stun1s while being tagged as special.
            blastAttack.damageType.damageSource = DamageSource.Special;
            return blastAttack.Fire();
        }
    }
}
