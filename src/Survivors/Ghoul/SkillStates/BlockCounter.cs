/*
 * A counterattack that follows a block, built on BaseMeleeAttack against the BlockCounterGroup
 * boxes, with the hitbox live from 20% to 40% of the duration. The damage soaked during the block
 * arrives in blockedDamage and is added flat onto the overlap attack's damage, without scaling by
 * the damage coefficient. Before the base setup, a world raycast sets the tendril length and the
 * aim pitch is frozen for the animator. Each authority hit requests a heal of 15, and the tendril
 * animator values are reset on exit.
 */
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using R2API;
using GhoulMod;
using GhoulMod.Survivors.Ghoul;
using R2API.Networking;
using R2API.Networking.Interfaces;
using static GhoulMod.Modules.Helpers;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class BlockCounter : GhoulMod.Modules.BaseStates.BaseMeleeAttack
    {
        /// <summary>
        /// Filled in by the state that creates this one. A value of 0 leaves only the normal swing
        /// damage.
        /// </summary>
        public float blockedDamage = 0;

        private float dist;
        public override void OnEnter()
        {
            this.hitboxGroupName = "BlockCounterGroup";

            this.damageType = DamageTypeCombo.GenericUtility;
            this.damageCoefficient = GhoulStaticValues.blockCounterDamageCoefficient;
            this.procCoefficient = 1f;
            this.pushForce = 300f;
            this.bonusForce = Vector3.zero;
            this.baseDuration = 1.35f;

            //0-1 multiplier of baseduration, used to time when the hitbox is out (usually based on the run time of the animation)
            // for example, if attackStartPercentTime is 0.5, the attack will start hitting halfway through the ability. if baseduration is 3 seconds, the attack will start happening at 1.5 seconds
            this.attackStartPercentTime = 0.2f;
            this.attackEndPercentTime = 0.4f;

            //this is the point at which the attack can be interrupted by itself, continuing a combo
            this.earlyExitPercentTime = 0.6f;

            this.hitStopDuration = 0.012f;
            this.attackRecoil = 0.5f;
            this.hitHopVelocity = 4f;

            this.swingSoundString = "Play_Ghoul_Attack_Swing";
            this.hitSoundString = "";

            this.playbackRateParam = "Utility.playbackRate";
            this.hitEffectPrefab = GhoulAssets.swordHitImpactEffect;

            this.impactSound = GhoulAssets.swordHitSoundEvent.index;

            // The default reach of 25 applies when nothing in the world layer lies within 25
            // units. A wall 10 units ahead gives 10.
            this.dist = 25f;
            if (Physics.Raycast(GetAimRay(), out RaycastHit hitInfo, 25f, LayerIndex.world.mask, QueryTriggerInteraction.Collide))
            {
                this.dist = hitInfo.distance;
            }

            this.GetModelAnimator().SetFloat("TendrilDistance", this.dist);
            // Copies the live pitch only once, so the tendril keeps the pitch from the moment the
            // counter began.
            this.GetModelAnimator().SetFloat("aimPitchCached", this.GetModelAnimator().GetFloat("aimPitchCycle"));
            this.GetModelAnimator().SetBool("RotateTendrils", true);

            base.OnEnter();
        }

        protected override void ModifyOverlapAttack(OverlapAttack attack)
        {
            base.ModifyOverlapAttack(attack);
            // For example, a 40-damage swing after blocking 60 hits for 100.
            attack.damage += blockedDamage;
        }

        protected override void PlayAttackAnimation()
        {
            // The clip is timed to 0.46 of the state's duration, finishing well before the state
            // ends.
            base.PlayCrossfade("TentaclesUp, Override", "Block_Attack", this.playbackRateParam, this.duration * 0.46f, 0.1f * this.duration);
            base.PlayCrossfade("TentaclesDown, Override", "Block_Attack", this.playbackRateParam, this.duration * 0.46f, 0.1f * this.duration);
        }

        protected override void PlaySwingEffect()
        {
            base.PlaySwingEffect();
        }

        protected override void OnHitEnemyAuthority()
        {
            base.OnHitEnemyAuthority();

            NetworkIdentity networkIdentity = GetComponent<NetworkIdentity>();
            if (networkIdentity) new SyncHeal(networkIdentity.netId, 15).Send(NetworkDestination.Server);
        }

        public override void OnExit()
        {
            // 0.5 is the neutral pitch that the other tendril states also restore on exit.
            this.GetModelAnimator().SetFloat("aimPitchCached", 0.5f);
            this.GetModelAnimator().SetBool("RotateTendrils", false);
            base.OnExit();
        }
    }
}
