/*
 * Dashes in the aim direction captured on entry. Each authority tick overwrites velocity with move
 * speed times a coefficient eased from initialSpeedCoefficient to finalSpeedCoefficient, then the
 * state returns to main at duration.
 */
using EntityStates;
using EntityStates.Commando;
using ModdedEntityStates.Ghoul;
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class AltGrappleBounce : GhoulBaseSkillState
    {
        public float baseDuration = 2;
        public float initialSpeedCoefficient = 8;
        public float finalSpeedCoefficient = 5;
        public static float dodgeFOV = DodgeState.dodgeFOV;

        private float bounceSpeed;
        private float duration;
        private Vector3 bounceDirection;
        private uint loopSFX;
        private bool sfxStarted;

        public override void OnEnter()
        {
            base.OnEnter();
            // Faster characters bounce for less time but at higher speed. With baseDuration 2 and
            // move speed 7, the bounce lasts about 0.29 s.
            duration = baseDuration / moveSpeedStat;
            RecalculateSpeed();
            // The direction is captured once, so turning the camera mid-bounce does not change the
            // path.
            bounceDirection = GetAimRay().direction;
            characterDirection.forward = bounceDirection;
            base.PlayAnimation("FullBody, Override", "GrappleBounce", "Secondary.playbackRate", duration * 0.35f, 0f);
            base.characterMotor.velocity = bounceDirection * bounceSpeed;

        }

        private void RecalculateSpeed()
        {
            // At move speed 7 the defaults give 56 falling to 35. Entry from a grapple miss, with
            // an end coefficient of 3, falls to 21 instead.
            bounceSpeed = moveSpeedStat * Mathf.Lerp(initialSpeedCoefficient, finalSpeedCoefficient, base.fixedAge / duration);
        }

        public override void FixedUpdate()
        {
            if (base.isAuthority)
            {
                base.FixedUpdate();
                RecalculateSpeed();

                base.characterMotor.velocity = bounceDirection * bounceSpeed;
                characterDirection.forward = bounceDirection;

                if (base.fixedAge >= this.duration)
                {
                    outer.SetNextStateToMain();
                }
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }
    }
}
