/*
 * Dashes the character along the aim direction taken on entry while the SpinGroup hitboxes deal
 * melee damage. Each tick the velocity is rebuilt from two parts: a speed that eases from
 * initialSpeed to finalSpeed and is scaled by moveSpeedStat, plus the velocity the character had
 * on entry. A hit on the authority asks the server to heal the character. A spin that hits nothing
 * while enraged leaves through EnrageTransitionOut.
 */
using EntityStates;
using EntityStates.ImpMonster;
using GhoulMod.Modules;
using GhoulMod.Modules.BaseStates;

using static GhoulMod.Modules.Helpers;
using GhoulMod.Survivors.Ghoul.Components;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class EnragedSpin : BaseMeleeAttack
    {
        public GhoulWeaponComponent wep;
        public float initialSpeed = 8f;
        public float finalSpeed = 3f;
        /// <summary>
        /// BlockStart overrides both initialSpeed and this coefficient when it creates the spin.
        /// </summary>
        public float baseDamageCoefficient = GhoulStaticValues.spinDamageCoefficient;
        public GameObject blinkPrefab = BlinkState.blinkPrefab;
        private Vector3 moveDir;
        private Vector3 prevVel;
        private float speed;
        private bool hitEnemy;

        public override void OnEnter()
        {
            wep = GetComponent<GhoulWeaponComponent>();
            hitboxGroupName = "SpinGroup";

            // These attack settings are all assigned before base.OnEnter is called, so they are
            // already in place when it runs.
            damageType = DamageTypeCombo.GenericUtility;
            damageCoefficient = baseDamageCoefficient;
            procCoefficient = 1f;
            pushForce = 300f;
            bonusForce = Vector3.zero;
            baseDuration =0.84f;

            attackStartPercentTime = 0f;
            attackEndPercentTime = 0.7f;
            earlyExitPercentTime = 0.6f;

            hitStopDuration = 0f;
            attackRecoil = 0f;
            hitHopVelocity = 0f;

            swingSoundString = "HenrySwordSwing";
            hitSoundString = "";
            playbackRateParam = "Utility.playbackRate";
            hitEffectPrefab = GhoulAssets.swordHitImpactEffect;
            impactSound = GhoulAssets.swordHitSoundEvent.index;

            // Direction and starting velocity are fixed here, so aiming elsewhere later does not
            // steer the dash.
            moveDir = GetAimRay().direction;
            prevVel = this.characterMotor.velocity;

            base.OnEnter();

            CreateBlinkEffect(Util.GetCorePosition(base.gameObject));
            wep.ImpOverlay(this.duration);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            RecalculateSpeed();

            // prevVel is added unchanged every tick, so momentum from before the spin carries all
            // the way through it.
            base.characterMotor.velocity = moveDir * speed + prevVel;
        }

        protected override void PlayAttackAnimation()
        {
            PlayAnimation("FullBody, Override", "SpinAttack", playbackRateParam, this.duration, 0f);
        }
        protected override void PlaySwingEffect()
        {
            base.PlaySwingEffect();
        }
        private void RecalculateSpeed()
        {
            // With initialSpeed 8, finalSpeed 3 and moveSpeedStat 7, the speed halfway through is
            // 7 * 5.5 = 38.5. Once fixedAge passes duration, the clamped Lerp holds at finalSpeed.
            speed = this.moveSpeedStat * Mathf.Lerp(this.initialSpeed, this.finalSpeed, base.fixedAge / this.duration);
        }
        protected override void OnHitEnemyAuthority()
        {
            base.OnHitEnemyAuthority();
            hitEnemy = true;
            NetworkIdentity networkIdentity = base.GetComponent<NetworkIdentity>();
            // Only the server applies the heal. It gets a SyncHeal message with this body's
            // network id and the amount 10.
            if (networkIdentity) new SyncHeal(networkIdentity.netId, 10).Send(R2API.Networking.NetworkDestination.Server);

        }
        private void CreateBlinkEffect(Vector3 origin)
        {
            EffectData effectData = new EffectData();
            effectData.rotation = Util.QuaternionSafeLookRotation(moveDir);
            effectData.origin = origin;
            // Passing false spawns the effect locally without sending it over the network.
            EffectManager.SpawnEffect(blinkPrefab, effectData, false);
        }
        public override void OnExit()
        {
            // hitEnemy is only set in OnHitEnemyAuthority, so a spin with no recorded hit while
            // enraged moves on to the transition-out state.
            if (!hitEnemy && wep.isEnraged) outer.SetNextState(new EnrageTransitionOut());
            base.OnExit();
        }
    }
}
