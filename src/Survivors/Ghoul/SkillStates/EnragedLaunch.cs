/*
 * Launches the character up and along the aim, then after baseDuration hands over to
 * EnragedLaunchAir. Air control is lowered to 0.5 for the launch, and the previous value is
 * restored on exit.
 */
using System.Linq;
using EntityStates;
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class EnragedLaunch : GhoulBaseSkillState
    {
        public float baseDuration = 0.6f;

        private float previousAirControl;
        public static float airControl = 0.5f;
        public static float aimVelocity = 100f;
        public static float upwardVelocity = 25f;
        public static float forwardVelocity = 60f;
        public static float minimumY = 4f;

        public override void OnEnter()
        {
            this.previousAirControl = base.characterMotor.airControl;
            base.characterMotor.airControl = EnragedLaunch.airControl;

            Vector3 aimRayDirection = base.GetAimRay().direction;

            if (base.isAuthority)
            {
                characterBody.isSprinting = true;
                // minimumY is larger than the y of any unit vector, so y always becomes 4. Aiming
                // straight ahead, (1,0,0) becomes (1,4,0), about (0.24,0.97,0) once normalized.
                aimRayDirection.y = Mathf.Max(aimRayDirection.y, EnragedLaunch.minimumY);
                Vector3 aimDirectionVector = aimRayDirection.normalized * EnragedLaunch.aimVelocity * moveSpeedStat;
                Vector3 upwardDirectionVector = Vector3.up * EnragedLaunch.upwardVelocity;
                Vector3 forwardDirectionVector = new Vector3(aimRayDirection.x, 0f, aimRayDirection.z).normalized * EnragedLaunch.forwardVelocity;

                base.characterMotor.Motor.ForceUnground();
                // With that aim and move speed 7, 100·7 along the aim gives about (170,679,0).
                // Adding 25 up and 60 along the flat aim gives about (230,704,0).
                base.characterMotor.velocity = aimDirectionVector + upwardDirectionVector + forwardDirectionVector;
            }

            base.OnEnter();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (base.fixedAge >= this.baseDuration)
            {
                outer.SetNextState(new EnragedLaunchAir());
            }
        }

        public override void OnExit()
        {
            // Runs on every exit, so air control is restored even if the launch is cut short.
            base.characterMotor.airControl = this.previousAirControl;
            base.OnExit();
        }
    }
}
