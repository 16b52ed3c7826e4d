// Stand-in for the game's EntityStates base states: what a state machine runs, and the state type reference.
using System;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace EntityStates
{
    /// <summary>
    /// This stub's enum lacks the game's Pain, Stun and Death values, so Frozen and Vehicle have
    /// other numbers here than in the game.
    /// </summary>
    public enum InterruptPriority
    {
        Any,
        Skill,
        PrioritySkill,
        Frozen,
        Vehicle
    }

    [Serializable]
    public struct SerializableEntityStateType
    {
        /// <summary>
        /// This stub holds the Type itself, unlike the game's struct, which stores a type name and
        /// resolves the type from it on read.
        /// </summary>
        private Type type;

        public SerializableEntityStateType(Type stateType)
        {
            type = stateType;
        }

        public Type stateType
        {
            get => type;
            set => type = value;
        }
    }

    public class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge;
        public float age;

        protected GameObject gameObject => outer.gameObject;
        protected Transform transform => outer.transform;
        protected bool isAuthority => Util.HasEffectiveAuthority(gameObject);
        protected CharacterBody characterBody => GetComponent<CharacterBody>();
        protected CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        protected CharacterDirection characterDirection => GetComponent<CharacterDirection>();
        protected RigidbodyMotor rigidbodyMotor => GetComponent<RigidbodyMotor>();
        protected InputBankTest inputBank => GetComponent<InputBankTest>();
        protected HealthComponent healthComponent => GetComponent<HealthComponent>();
        protected SkillLocator skillLocator => GetComponent<SkillLocator>();
        protected ModelLocator modelLocator => GetComponent<ModelLocator>();
        protected TeamComponent teamComponent => GetComponent<TeamComponent>();
        protected CameraTargetParams cameraTargetParams => GetComponent<CameraTargetParams>();
        protected SfxLocator sfxLocator => GetComponent<SfxLocator>();

        // Called by the machine once outer is set, before OnEnter.
        internal virtual void OnAttached()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual void FixedUpdate()
        {
            fixedAge += GetDeltaTime();
        }

        public virtual void Update()
        {
            age += Time.deltaTime;
        }

        public virtual InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Any;

        public virtual void OnSerialize(NetworkWriter writer)
        {
        }

        public virtual void OnDeserialize(NetworkReader reader)
        {
        }

        protected float GetDeltaTime() => Time.fixedDeltaTime;

        protected T GetComponent<T>() => outer.GetComponent<T>();

        protected static void Destroy(UnityEngine.Object obj) => UnityEngine.Object.Destroy(obj);

        protected Transform GetModelTransform()
        {
            ModelLocator locator = modelLocator;
            return locator ? locator.modelTransform : null;
        }

        protected Animator GetModelAnimator()
        {
            Transform model = GetModelTransform();
            return model ? model.GetComponent<Animator>() : null;
        }

        protected ChildLocator GetModelChildLocator()
        {
            Transform model = GetModelTransform();
            return model ? model.GetComponent<ChildLocator>() : null;
        }

        protected void PlayAnimation(string layerName, string animationStateName)
        {
            PlayAnimationOnAnimator(GetModelAnimator(), layerName, animationStateName, null, 0f);
        }

        protected void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration, float transition = 0f)
        {
            PlayAnimationOnAnimator(GetModelAnimator(), layerName, animationStateName, playbackRateParam, duration, transition);
        }

        /// <summary>
        /// In this stub playbackRateParam and duration are ignored, unlike the game, which sets
        /// that animator float so the clip plays over duration seconds.
        /// </summary>
        protected static void PlayAnimationOnAnimator(Animator modelAnimator, string layerName, string animationStateName, string playbackRateParam, float duration, float transition = 0f)
        {
            if (!modelAnimator) return;
            int layer = modelAnimator.GetLayerIndex(layerName);
            if (transition > 0f) modelAnimator.CrossFadeInFixedTime(animationStateName, transition, layer);
            else modelAnimator.Play(animationStateName, layer);
        }

        /// <summary>
        /// Here too the rate parameter and duration are ignored, unlike the game's PlayCrossfade,
        /// which scales playback to duration.
        /// </summary>
        protected void PlayCrossfade(string layerName, string animationStateName, string playbackRateParam, float duration, float crossfadeDuration)
        {
            Animator animator = GetModelAnimator();
            if (animator) animator.CrossFadeInFixedTime(animationStateName, crossfadeDuration, animator.GetLayerIndex(layerName));
        }

        protected void PlayCrossfade(string layerName, string animationStateName, float crossfadeDuration)
        {
            PlayCrossfade(layerName, animationStateName, null, 0f, crossfadeDuration);
        }
    }

    public class Idle : EntityState
    {
    }

    public class BaseState : EntityState
    {
        public float attackSpeedStat = 1f;
        public float damageStat;
        public float critStat;
        public float moveSpeedStat;

        // Stats are read from the body when the state is attached, so OnEnter overrides may use them before base.OnEnter.
        internal override void OnAttached()
        {
            CharacterBody body = characterBody;
            if (!body) return;
            attackSpeedStat = body.attackSpeed;
            damageStat = body.damage;
            critStat = body.crit;
            moveSpeedStat = body.moveSpeed;
        }

        public Ray GetAimRay()
        {
            InputBankTest bank = inputBank;
            return bank ? new Ray(bank.aimOrigin, bank.aimDirection) : new Ray(transform.position, transform.forward);
        }

        protected bool RollCrit()
        {
            CharacterBody body = characterBody;
            return Util.CheckRoll(critStat, body ? body.master : null);
        }

        protected TeamIndex GetTeam() => TeamComponent.Of(gameObject);

        /// <summary>
        /// In this stub snap is ignored and the body is not turned, unlike the game's StartAimMode,
        /// which also faces the character along the aim ray.
        /// </summary>
        protected void StartAimMode(float duration = 2f, bool snap = false)
        {
            CharacterBody body = characterBody;
            if (body) body.SetAimTimer(duration);
        }
    }

    public interface ISkillState
    {
        GenericSkill activatorSkillSlot { get; set; }
    }

    public class BaseSkillState : BaseState, ISkillState
    {
        public GenericSkill activatorSkillSlot { get; set; }

        // Whether the input-bank button of the slot that started this state is held.
        protected bool IsKeyDownAuthority()
        {
            SkillLocator locator = skillLocator;
            InputBankTest bank = inputBank;
            if (!activatorSkillSlot || !locator || !bank) return false;
            switch (locator.FindSkillSlot(activatorSkillSlot))
            {
                case SkillSlot.Primary: return bank.skill1.down;
                case SkillSlot.Secondary: return bank.skill2.down;
                case SkillSlot.Utility: return bank.skill3.down;
                case SkillSlot.Special: return bank.skill4.down;
                default: return false;
            }
        }
    }
}
