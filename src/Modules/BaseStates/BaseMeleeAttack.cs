/*
 * Entity state for one melee swing. OnEnter scales the duration by attack speed and builds a
 * single OverlapAttack from the protected fields, which a subclass must set before base.OnEnter
 * runs; the subclass can then adjust the attack. FixedUpdate advances a stopwatch that hit stop
 * freezes, fires the attack on the authority on every tick inside the attack window, and returns
 * the machine to its main state once the duration is reached. A hit on the authority plays the hit
 * sound, gives one upward hop if airborne and starts hit stop, which OnExit undoes if it is still
 * active.
 */
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace GhoulMod.Modules.BaseStates
{
    // A stepped melee swing: the overlap attack on the model's hitbox group named hitboxGroupName is
    // fired each tick between the start and end fractions of the duration.
    public class BaseMeleeAttack : BaseSkillState, SteppedSkillDef.IStepSetter
    {
        /// <summary>
        /// Combo step received through SetStep from the stepped skill def.
        /// </summary>
        public int swingIndex;

        /// <summary>
        /// Must match the groupName of a HitBoxGroup on the model; otherwise the attack gets no
        /// group.
        /// </summary>
        protected string hitboxGroupName;

        protected DamageTypeCombo damageType;
        protected float damageCoefficient;
        protected float procCoefficient;
        protected float pushForce;
        protected Vector3 bonusForce;
        protected float baseDuration;

        /// <summary>
        /// These are fractions of the duration. For example, 0.2 and 0.4 with a 1 s duration give
        /// an attack window from 0.2 s to 0.4 s.
        /// </summary>
        protected float attackStartPercentTime;
        protected float attackEndPercentTime;

        /// <summary>
        /// Fraction of the duration after which GetMinimumInterruptPriority lets any state
        /// interrupt.
        /// </summary>
        protected float earlyExitPercentTime;

        /// <summary>
        /// Seconds before attack-speed scaling; 0 turns hit stop off.
        /// </summary>
        protected float hitStopDuration;
        protected float attackRecoil;
        /// <summary>
        /// Minimum upward speed given on the first hit while airborne; 0 or less gives no hop.
        /// </summary>
        protected float hitHopVelocity;

        protected string swingSoundString = "";
        protected string hitSoundString = "";
        protected string muzzleString;
        /// <summary>
        /// Animator float that is set to 0 during hit stop and restored afterwards.
        /// </summary>
        protected string playbackRateParam;
        protected GameObject swingEffectPrefab;
        protected GameObject hitEffectPrefab;
        protected NetworkSoundEventIndex impactSound = NetworkSoundEventIndex.Invalid;

        public float duration;
        /// <summary>
        /// Set by EnterAttack so the swing sound and effect play once per state, while the attack
        /// itself may fire on several ticks.
        /// </summary>
        private bool hasFired;
        /// <summary>
        /// Counts down every tick, even outside hit stop; only its value after ApplyHitstop
        /// matters.
        /// </summary>
        private float hitPauseTimer;
        protected OverlapAttack attack;
        protected bool inHitPause;
        private bool hasHopped;
        /// <summary>
        /// Time into the swing, not counting hit stop.
        /// </summary>
        protected float stopwatch;
        protected Animator animator;
        private Vector3 storedVelocity;
        private float storedPlaybackRate;

        public override void OnEnter()
        {
            base.OnEnter();
            // Example: a baseDuration of 1 at attack speed 2 gives a 0.5 s swing.
            duration = baseDuration / attackSpeedStat;
            animator = GetModelAnimator();
            // Aim is held for the whole swing plus half a second.
            StartAimMode(0.5f + duration, false);

            PlayAttackAnimation();

            attack = new OverlapAttack();
            attack.damageType = damageType;
            attack.attacker = gameObject;
            attack.inflictor = gameObject;
            attack.teamIndex = GetTeam();
            // Damage is fixed at entry from the current damage stat, and crit is rolled once, so
            // every target hit in this swing shares both.
            attack.damage = damageCoefficient * damageStat;
            attack.procCoefficient = procCoefficient;
            attack.hitEffectPrefab = hitEffectPrefab;
            attack.forceVector = bonusForce;
            attack.pushAwayForce = pushForce;
            attack.hitBoxGroup = FindHitBoxGroup(hitboxGroupName);
            attack.isCrit = RollCrit();
            attack.impactSound = impactSound;

            // Runs after all default fields are set, so a subclass can override any of them.
            ModifyOverlapAttack(attack);
        }

        private HitBoxGroup FindHitBoxGroup(string groupName)
        {
            Transform modelTransform = GetModelTransform();
            // Without a model the attack gets no hitbox group.
            if (!modelTransform) return null;

            foreach (HitBoxGroup hitBoxGroup in modelTransform.GetComponents<HitBoxGroup>())
            {
                if (hitBoxGroup.groupName == groupName) return hitBoxGroup;
            }
            return null;
        }

        protected virtual void ModifyOverlapAttack(OverlapAttack attack) { }

        protected virtual void PlayAttackAnimation() { }

        public override void OnExit()
        {
            // Restores the velocity and playback rate saved at the start of hit stop, so leaving
            // mid-pause doesn't keep the body frozen.
            if (inHitPause)
            {
                RemoveHitstop();
            }
            base.OnExit();
        }

        protected virtual void PlaySwingEffect()
        {
            if (swingEffectPrefab)
            {
                EffectManager.SimpleMuzzleFlash(swingEffectPrefab, gameObject, muzzleString, false);
            }
        }

        protected virtual void OnHitEnemyAuthority()
        {
            Util.PlaySound(hitSoundString, gameObject);

            // hasHopped is set on the first hit whether or not a hop happened, so a first hit
            // landed on the ground uses up the hop.
            if (!hasHopped)
            {
                if (characterMotor && !characterMotor.isGrounded && hitHopVelocity > 0f)
                {
                    Vector3 velocity = characterMotor.velocity;
                    // Keeps the larger upward speed, so a faster rise is not slowed.
                    characterMotor.velocity = new Vector3(velocity.x, Mathf.Max(velocity.y, hitHopVelocity), velocity.z);
                }

                hasHopped = true;
            }

            ApplyHitstop();
        }

        protected void ApplyHitstop()
        {
            // Starts only when no pause is running, so repeated hits don't extend a pause.
            if (!inHitPause && hitStopDuration > 0f)
            {
                // The velocity and playback rate are saved so that RemoveHitstop can put them
                // back.
                storedVelocity = characterMotor.velocity;
                if (animator) storedPlaybackRate = animator.GetFloat(playbackRateParam);
                // Example: a hitStopDuration of 0.1 at attack speed 2 pauses for 0.05 s.
                hitPauseTimer = hitStopDuration / attackSpeedStat;
                inHitPause = true;
            }
        }

        private void RemoveHitstop()
        {
            if (animator) animator.SetFloat(playbackRateParam, storedPlaybackRate);
            characterMotor.velocity = storedVelocity;
            inHitPause = false;
        }

        private void FireAttack()
        {
            // Only the authority fires. Fire's result is true when this call hit something, and
            // that triggers the hit reaction.
            if (isAuthority && attack.Fire())
            {
                OnHitEnemyAuthority();
            }
        }

        private void EnterAttack()
        {
            hasFired = true;
            Util.PlayAttackSpeedSound(swingSoundString, gameObject, attackSpeedStat);

            PlaySwingEffect();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            hitPauseTimer -= Time.fixedDeltaTime;

            if (hitPauseTimer <= 0f && inHitPause)
            {
                RemoveHitstop();
            }

            if (!inHitPause)
            {
                stopwatch += Time.fixedDeltaTime;
            }
            else
            {
                // During hit stop the body is held still and the animation is stopped on every
                // tick.
                if (characterMotor) characterMotor.velocity = Vector3.zero;
                if (animator) animator.SetFloat(playbackRateParam, 0f);
            }

            // Example: a 0.5 s duration with fractions 0.2 and 0.4 fires on ticks from 0.1 s until
            // 0.2 s.
            bool fireStarted = stopwatch >= duration * attackStartPercentTime;
            bool fireEnded = stopwatch >= duration * attackEndPercentTime;

            // a swing skipped over in one tick at high attack speed still fires once
            if (fireStarted && !fireEnded || fireStarted && fireEnded && !hasFired)
            {
                if (!hasFired)
                {
                    EnterAttack();
                }
                FireAttack();
            }

            // The state is ended only by the authority, and this check comes after firing, so a
            // window reached on the last tick still fires.
            if (stopwatch >= duration && isAuthority)
            {
                outer.SetNextStateToMain();
                return;
            }
        }

        // After the early exit point the next swing may interrupt this one.
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Example: with earlyExitPercentTime 0.6 and a 0.5 s duration, any state may interrupt
            // from 0.3 s on.
            if (stopwatch >= duration * earlyExitPercentTime)
            {
                return InterruptPriority.Any;
            }
            return InterruptPriority.Skill;
        }

        public void SetStep(int i)
        {
            swingIndex = i;
        }
    }
}
