/*
 * A rapid multi-hit tendril attack built on BaseMeleeAttack. OnEnter sets the base fields for the
 * GrappleGroup hitbox, then after base.OnEnter splits the resulting duration into attackIndex
 * equal windows. The authority fires the attack on every tick. At the start of each new window,
 * the list of already-hit targets is reset so the same enemies can be struck again, up to
 * attackIndex times. Each authority hit requests a heal of 20, and a tendril loop sound scaled by
 * attack speed plays from the animation until exit.
 */
using EntityStates;
using static GhoulMod.Modules.Helpers;
using R2API.Networking;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class Binge : GhoulMod.Modules.BaseStates.BaseMeleeAttack
    {
        private uint sfxLoop;
        private float delay;
        public override void OnEnter()
        {
            this.hitboxGroupName = "GrappleGroup";

            this.damageType = DamageTypeCombo.GenericSpecial;
            this.damageCoefficient = GhoulStaticValues.bingeDamageCoefficient;
            this.procCoefficient = 1f;
            this.pushForce = 300f;
            this.bonusForce = Vector3.zero;
            this.baseDuration = 1.5f;

            //0-1 multiplier of baseduration, used to time when the hitbox is out (usually based on the run time of the animation)
            // for example, if attackStartPercentTime is 0.5, the attack will start hitting halfway through the ability. if baseduration is 3 seconds, the attack will start happening at 1.5 seconds
            this.attackStartPercentTime = 0f;
            this.attackEndPercentTime = 1f;

            //this is the point at which the attack can be interrupted by itself, continuing a combo
            this.earlyExitPercentTime = 0.9f;

            this.hitStopDuration = 0.012f;
            this.attackRecoil = 0.5f;
            this.hitHopVelocity = 4f;

            this.swingSoundString = "Play_Ghoul_Attack_Swing";
            this.hitSoundString = "Play_Ghoul_Attack_Impact";

            this.muzzleString = "HungryAttack";
            this.playbackRateParam = "Special.playbackRate";
            this.swingEffectPrefab = GhoulAssets.tendrilThrustEffect;
            this.hitEffectPrefab = GhoulAssets.swordHitImpactEffect;

            this.impactSound = GhoulAssets.swordHitSoundEvent.index;

            base.OnEnter();
            // attackIndex is already 4 from its initializer, so a duration of 1.5 gives windows of
            // 0.375 s.
            this.delay = this.duration / this.attackIndex;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Fire runs every tick. OverlapAttack skips health components it has already hit, so
            // without the resets below each enemy would take one hit for the whole state.
            if (base.isAuthority) attack.Fire();

            // With a duration of 1.5, resets fall at about 0.375, 0.75, 1.125 and 1.5 s.
            // cachedTime takes the actual tick time, so small overshoots carry forward instead of
            // being corrected.
            if (base.fixedAge >= (this.cachedTime + this.delay) && this.attacksUsed < attackIndex)
            {
                this.cachedTime = base.fixedAge;
                this.attacksUsed++;

                Log.Debug($"{this.cachedTime + this.delay}");
                Log.Debug($"{this.attacksUsed}");

                this.attack.ResetIgnoredHealthComponents();

                Util.PlaySound("Play_Ghoul_Attack_Swing", base.gameObject);
            }
        }

        protected override void PlayAttackAnimation()
        {

            // The same clip plays on three layers with a crossfade of one tenth of the duration,
            // keeping tendrils and body in step.
            base.PlayCrossfade("TentaclesUp, Override", "Feral_Binge_Reworked", this.playbackRateParam, this.duration, 0.1f * this.duration);
            base.PlayCrossfade("TentaclesDown, Override", "Feral_Binge_Reworked", this.playbackRateParam, this.duration, 0.1f * this.duration);
            base.PlayCrossfade("Gesture, Override", "Feral_Binge_Reworked", this.playbackRateParam, this.duration, 0.1f * this.duration);

            Util.PlaySound("", base.gameObject);

            // The handle is kept so OnExit can stop the loop.
            this.sfxLoop = Util.PlayAttackSpeedSound("Play_Ghoul_Tendril_Movement_Loop", base.gameObject, this.attackSpeedStat);
        }

        protected override void PlaySwingEffect()
        {
            base.PlaySwingEffect();
        }

        protected override void OnHitEnemyAuthority()
        {
            base.OnHitEnemyAuthority();

            NetworkIdentity networkIdentity = GetComponent<NetworkIdentity>();
            // Each call sends 20, so hits across several windows each add their own heal.
            if (networkIdentity) new SyncHeal(networkIdentity.netId, 20).Send(NetworkDestination.Server);
        }

        public override void OnExit()
        {
            AkSoundEngine.StopPlayingID(sfxLoop);
            base.OnExit();
        }

        /// <summary>
        /// The number of hit windows and the divisor for delay. Changing it changes both the hit
        /// count and the window length.
        /// </summary>
        private int attackIndex = 4;
        /// <summary>
        /// attacksUsed counts the resets done so far. cachedTime is the fixedAge of the last reset.
        /// </summary>
        private int attacksUsed = 0;
        private float cachedTime = 0;

    }
}
