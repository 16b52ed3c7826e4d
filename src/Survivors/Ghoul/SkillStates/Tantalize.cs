/*
 * A single tendril stab built on BaseMeleeAttack against the StabGroup boxes. It causes bleed and
 * ignores blocks when it crits. Before the base setup, a world raycast of up to 25 units sets the
 * tendril length and the spark timing. Every tick keeps the tendril pitch following the live aim.
 * At 40% of the duration it clears the already-hit list once and, on the authority, fires. A hit
 * sets the hit animation flag, grants the hunger buff for 3 seconds, spawns a blood drip on the
 * tendril and requests a heal of 15. Exit resets the animator values.
 */
using System;
using System.Collections.Generic;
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
    public class Tantalize : GhoulMod.Modules.BaseStates.BaseMeleeAttack
    {
        private float dist;
        GameObject terrainDust;
        private float hitSparkDelay;
        RaycastHit hitInfo;
        private bool hasFired;

        public override void OnEnter()
        {
            this.hitboxGroupName = "StabGroup";

            this.damageType = DamageType.BleedOnHit;
            this.damageCoefficient = GhoulStaticValues.hungryStabDamageCoefficient;
            this.procCoefficient = 1f;
            this.pushForce = 300f;
            this.bonusForce = Vector3.zero;
            this.baseDuration = 1f;

            //0-1 multiplier of baseduration, used to time when the hitbox is out (usually based on the run time of the animation)
            // for example, if attackStartPercentTime is 0.5, the attack will start hitting halfway through the ability. if baseduration is 3 seconds, the attack will start happening at 1.5 seconds
            this.attackStartPercentTime = 0.3f;
            this.attackEndPercentTime = 0.7f;

            //this is the point at which the attack can be interrupted by itself, continuing a combo
            this.earlyExitPercentTime = 0.6f;

            this.hitStopDuration = 0.012f;
            this.attackRecoil = 0.5f;
            this.hitHopVelocity = 4f;

            this.swingSoundString = "Play_Ghoul_Attack_Swing";
            this.hitSoundString = "Play_Ghoul_Attack_Impact_Heavy";

            this.muzzleString = "TentacleStabR";
            this.playbackRateParam = "Special.playbackRate";
            this.swingEffectPrefab = GhoulAssets.tantalizeStabEffect;
            this.hitEffectPrefab = GhoulAssets.swordHitImpactEffect;

            this.impactSound = GhoulAssets.swordHitSoundEvent.index;

            this.hitSparkDelay = this.duration * 0.8f;


            this.dist = 25f;
            if (Physics.Raycast(GetAimRay(), out hitInfo, 25f, LayerIndex.world.mask, QueryTriggerInteraction.Collide))
            {
                this.dist = hitInfo.distance;
            }
            // The distance over 25, clamped to 0.7–0.8. A wall at 10 gives 0.4, raised to 0.7; one
            // at 19 gives 0.76; no hit gives 1, lowered to 0.8.
            float t = Mathf.Clamp(this.dist / 25f, 0.7f, 0.8f);
            this.hitSparkDelay = this.duration * t;

            this.GetModelAnimator().SetFloat("TendrilDistance", this.dist);
            this.GetModelAnimator().SetFloat("aimPitchCached", this.GetModelAnimator().GetFloat("aimPitchCycle"));
            this.GetModelAnimator().SetBool("RotateTendrils", true);

            base.OnEnter();

            // Checked after base.OnEnter, which has prepared attack and its crit roll. BypassBlock
            // is ORed in alongside BleedOnHit.
            if (attack.isCrit) attack.damageType |= DamageType.BypassBlock;
        }

        private List<HurtBox> attackHits = new List<HurtBox>();
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Re-copied every tick, unlike in BlockCounter, so the stab follows the aim pitch.
            this.GetModelAnimator().SetFloat("aimPitchCached", this.GetModelAnimator().GetFloat("aimPitchCycle"));

            // hasFired makes this happen only once per state.
            if (base.fixedAge >= this.duration * 0.4f && hasFired == false)
            {
                hasFired = true;
                // Clearing first lets targets already struck in this state be hit again by this
                // extra Fire.
                attack.ignoredHealthComponentList.Clear();
                if (base.isAuthority) attack.Fire();
            }

        }

        protected override void PlayAttackAnimation()
        {
            base.PlayCrossfade("TentaclePitch, Additive", "TentaclePitch", null, this.duration, 0.25f);
            
            base.PlayCrossfade("TentaclesUp, Override", "HungerStabTendrils", this.playbackRateParam, this.duration, 0.1f * this.duration);
            // The body layer is timed to twice the duration, so it plays at half the rate of the
            // tendril layers.
            base.PlayCrossfade("Gesture, Override", "HungerStabBody", this.playbackRateParam, this.duration * 2f, 0.1f * this.duration);
            base.PlayCrossfade("TentaclesDown, Override", "TentacleDownShrunk", this.playbackRateParam, this.duration, 0.1f * this.duration);
        }

        protected override void PlaySwingEffect()
        {
            base.PlaySwingEffect();
        }

        protected override void OnHitEnemyAuthority()
        {
            base.OnHitEnemyAuthority();

            this.GetModelAnimator().SetBool("HungerStabHit", true);

            this.characterBody.AddTimedBuff(GhoulBuffs.hungerBuff, 3f);

            // The drip is parented to the TentacleBloodSpawn child so it follows the tendril. One
            // spawns per hit.
            UnityEngine.Object.Instantiate(GhoulAssets.bloodDripEffect, base.GetModelChildLocator().FindChild("TentacleBloodSpawn").transform);

            NetworkIdentity networkIdentity = GetComponent<NetworkIdentity>();
            if (networkIdentity) new SyncHeal(networkIdentity.netId, 15).Send(NetworkDestination.Server);
        }

        public override void OnExit()
        {
            this.GetModelAnimator().SetBool("RotateTendrils", false);
            this.GetModelAnimator().SetFloat("aimPitchCached", 0.5f);
            this.GetModelAnimator().SetBool("HungerStabHit", false);
            if (terrainDust != null)
            {
                GameObject.Destroy(terrainDust);
            }
            base.OnExit();
        }
    }
}
