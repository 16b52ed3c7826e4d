/*
 * Throws the character along throwDir and slams on landing. Entering sets the velocity, or applies
 * an impulse for rigidbody bodies. Each fixed tick, the state fires a stunning blast at the feet
 * and returns to the main state once a landing or wall contact is detected. A landing is detected
 * when the character motor is grounded, and wall contact when a rigidbody-only body's spherecast
 * hits world geometry.
 */
using EntityStates;
using GhoulMod.Survivors.Ghoul;
using RoR2;
using UnityEngine;

namespace ModdedEntityStates.Ghoul
{
    public class AltGrappleThrownState : BaseSkillState
    {
        /// <summary>
        /// Launch speed. For example, a throwDir of length 1 gives 25 units per second.
        /// </summary>
        public float throwVelocity = 25f;
        /// <summary>
        /// The blast settings are static, so every thrown state shares them.
        /// </summary>
        public static float blastRadius = 8;
        public static float blastProcCoefficient = 1f;
        public static float blastForce = 40f;
        public static Vector3 blastBonusForce = Vector3.down;
        public BlastAttack attack;
        public GameObject ghoulAttacker;
        public GameObject slamExplosion;
        public GameObject slamDecal;


        private bool slamNextFrame = false;
        public Vector3 throwDir;
        public override void OnEnter()
        {

            // Paired with the removal in OnExit, so the handler never outlives the state.
            if(characterMotor) characterMotor.onMovementHit += OnMovementHit;

            if (characterMotor)
            {
                characterMotor.velocity = throwDir * throwVelocity;
            }
            if(rigidbodyMotor)
            {
                rigidbodyMotor.ApplyForceImpulse(new PhysForceInfo { force = throwDir * throwVelocity });
            }

            base.OnEnter();
        }




        public override void OnExit()
        {
            if(characterMotor) characterMotor.onMovementHit -= OnMovementHit;
 

            base.OnExit();
        }

        public override void FixedUpdate()
        {

            // The checks run before base.FixedUpdate, so the slam and the state change happen on
            // the same tick the contact is detected.
            if ((characterMotor && characterMotor.isGrounded) || slamNextFrame || isRigidBodyCollision())
            {
                FireBlastAttack();
                // The character stops on landing, so it carries no throw momentum into the main
                // state.
                if (characterMotor) characterMotor.velocity = Vector3.zero;
                outer.SetNextStateToMain();
            }

            base.FixedUpdate();
        }

        private void OnMovementHit(ref CharacterMotor.MovementHitInfo movementHitInfo)
        {
           


        }

        private bool isRigidBodyCollision()
        {
            Ray ray = new Ray(base.transform.position, base.transform.forward);

            // Only bodies with a rigidbody motor and no character motor are tested. The sphere of
            // radius 3 is cast forward against the world layer, and trigger colliders count as
            // hits.
            if(rigidbodyMotor && !characterMotor && Util.CharacterSpherecast(base.gameObject, ray, 3, out var _, 0f, LayerIndex.world.intVal, QueryTriggerInteraction.Collide))
            {
                return true;
            }
            return false;
        }
        public void FireBlastAttack()
        {
            var footPosition = base.characterBody.footPosition;
            // The decal is placed at the feet, the same point the blast centers on.
            slamDecal = GameObject.Instantiate(GhoulAssets.slamDecal);
            slamDecal.transform.position = footPosition;
            attack = new BlastAttack
            {
                attacker = base.gameObject,
                baseDamage = this.damageStat * GhoulStaticValues.altGrappleSlamDamageCoefficient,
                baseForce = blastForce,
                bonusForce = blastBonusForce,
                crit = base.RollCrit(),
                damageType = DamageType.Stun1s,
                falloffModel = BlastAttack.FalloffModel.None,
                procCoefficient = blastProcCoefficient,
                radius = blastRadius,
                position = footPosition,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                teamIndex = TeamIndex.Player
            };
            // The blast is always on the player team and never hits the thrower.
            attack.Fire();
        }
    }
}
