// Stand-in for the game's skills: RoR2.Skills defs and families, GenericSkill (stock, cooldown, steps, overrides by priority) and SkillLocator.
using System;
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject
    {
        [Serializable]
        public class BaseSkillInstanceData
        {
        }

        public string skillName;
        public string skillNameToken;
        public string skillDescriptionToken;
        public string[] keywordTokens = new string[0];
        public Sprite icon;
        public SerializableEntityStateType activationState;
        public string activationStateMachineName;
        public InterruptPriority interruptPriority;
        public float baseRechargeInterval;
        public int baseMaxStock;
        public int rechargeStock;
        public int requiredStock;
        public int stockToConsume;
        public bool resetCooldownTimerOnUse;
        public bool fullRestockOnAssign;
        public bool dontAllowPastMaxStocks;
        public bool beginSkillCooldownOnSkillEnd;
        public bool mustKeyPress;
        public bool isCombatSkill;
        public bool canceledFromSprinting;
        public bool cancelSprintingOnActivation;
        public bool forceSprintDuringState;
        public bool autoHandleLuminousShot;

        public virtual BaseSkillInstanceData OnAssigned(GenericSkill skillSlot) => null;

        public virtual bool IsReady(GenericSkill skillSlot) => skillSlot.stock >= requiredStock;

        public virtual bool CanExecute(GenericSkill skillSlot)
        {
            EntityStateMachine machine = skillSlot.stateMachine;
            return IsReady(skillSlot) && machine && !machine.HasPendingState() && machine.CanInterruptState(interruptPriority);
        }

        public virtual EntityState InstantiateNextState(GenericSkill skillSlot)
        {
            EntityState state = EntityStateMachine.InstantiateState(activationState.stateType);
            if (state is ISkillState skillState) skillState.activatorSkillSlot = skillSlot;
            return state;
        }

        // Puts the activation state on the named machine at interruptPriority and spends the stock.
        public virtual void OnExecute(GenericSkill skillSlot)
        {
            skillSlot.stateMachine.SetInterruptState(InstantiateNextState(skillSlot), interruptPriority);
            if (cancelSprintingOnActivation && skillSlot.characterBody) skillSlot.characterBody.isSprinting = false;
            skillSlot.stock -= stockToConsume;
            if (resetCooldownTimerOnUse) skillSlot.rechargeStopwatch = 0f;
        }

        /// <summary>
        /// This stub leaves the body empty, so recharge is driven from GenericSkill.FixedUpdate and
        /// canceledFromSprinting is never acted on. The game's SkillDef.OnFixedUpdate runs the
        /// recharge itself and returns the machine to its main state when the body sprints during a
        /// skill that is canceled from sprinting.
        /// </summary>
        public virtual void OnFixedUpdate(GenericSkill skillSlot)
        {
        }
    }

    public class SteppedSkillDef : SkillDef
    {
        public interface IStepSetter
        {
            void SetStep(int i);
        }

        [Serializable]
        public class InstanceData : BaseSkillInstanceData
        {
            public int step;
            public float stepResetTimer;
        }

        public int stepCount;
        public float stepGraceDuration;

        public override BaseSkillInstanceData OnAssigned(GenericSkill skillSlot) => new InstanceData();

        public override EntityState InstantiateNextState(GenericSkill skillSlot)
        {
            EntityState state = base.InstantiateNextState(skillSlot);
            if (state is IStepSetter setter) setter.SetStep(((InstanceData)skillSlot.skillInstanceData).step);
            return state;
        }

        public override void OnExecute(GenericSkill skillSlot)
        {
            base.OnExecute(skillSlot);
            InstanceData data = (InstanceData)skillSlot.skillInstanceData;
            data.step = stepCount > 0 ? (data.step + 1) % stepCount : 0;
            data.stepResetTimer = 0f;
        }

        // Outside the skill's state, the step goes back to 0 after stepGraceDuration.
        public override void OnFixedUpdate(GenericSkill skillSlot)
        {
            InstanceData data = (InstanceData)skillSlot.skillInstanceData;
            if (skillSlot.inActivationState) return;
            data.stepResetTimer += Time.fixedDeltaTime;
            if (data.stepResetTimer > stepGraceDuration) data.step = 0;
        }
    }

    public class SkillFamily : ScriptableObject
    {
        [Serializable]
        public struct Variant
        {
            public SkillDef skillDef;
            public UnlockableDef unlockableDef;
        }

        public Variant[] variants = new Variant[0];
        public uint defaultVariantIndex;

        public SkillDef defaultSkillDef => defaultVariantIndex < variants.Length ? variants[defaultVariantIndex].skillDef : null;
    }
}

namespace RoR2
{
    public enum SkillSlot
    {
        None = -1,
        Primary,
        Secondary,
        Utility,
        Special
    }

    public class GenericSkill : MonoBehaviour
    {
        public enum SkillOverridePriority
        {
            Default,
            Replacement,
            Contextual
        }

        [Serializable]
        private struct SkillOverride
        {
            public object source;
            public SkillDef skillDef;
            public SkillOverridePriority priority;
        }

        public string skillName;
        public SkillFamily _skillFamily;
        public float cooldownScale = 1f;
        public float rechargeStopwatch;
        public SkillDef.BaseSkillInstanceData skillInstanceData;

        private SkillDef baseSkillDef;
        private SkillDef currentSkillDef;
        private int stockCount;
        private List<SkillOverride> overrides = new List<SkillOverride>();

        public SkillFamily skillFamily => _skillFamily;

        // The family's default variant until SetBaseSkill picks another.
        public SkillDef baseSkill
        {
            get
            {
                if (!baseSkillDef && _skillFamily && _skillFamily.defaultSkillDef) SetBaseSkill(_skillFamily.defaultSkillDef);
                return baseSkillDef;
            }
        }

        // The base skill, or the override with the highest priority.
        public SkillDef skillDef
        {
            get
            {
                _ = baseSkill;
                return currentSkillDef;
            }
        }

        public int stock
        {
            get
            {
                _ = baseSkill;
                return stockCount;
            }
            set => stockCount = value;
        }

        /// <summary>
        /// Only the skill's baseMaxStock counts in this stub; the game's maxStock also adds the
        /// body's bonus stock for the slot.
        /// </summary>
        public int maxStock => skillDef ? skillDef.baseMaxStock : 0;
        /// <summary>
        /// Here the interval is floored only at 0. The game also subtracts flat cooldown reduction
        /// and keeps the result at least 0.5 seconds, unless the base interval is already shorter
        /// than that.
        /// </summary>
        public float finalRechargeInterval => skillDef ? Mathf.Max(0f, skillDef.baseRechargeInterval * cooldownScale) : 0f;
        public string skillNameToken => skillDef ? skillDef.skillNameToken : null;
        public EntityStateMachine stateMachine => skillDef ? EntityStateMachine.FindByCustomName(gameObject, skillDef.activationStateMachineName) : null;
        public CharacterBody characterBody => GetComponent<CharacterBody>();

        // Whether this skill's activation state is what its machine is running.
        internal bool inActivationState
        {
            get
            {
                EntityStateMachine machine = stateMachine;
                return machine && machine.state != null && machine.state.GetType() == skillDef.activationState.stateType;
            }
        }

        public void SetBaseSkill(SkillDef newSkillDef)
        {
            baseSkillDef = newSkillDef;
            Recompute();
        }

        public void SetSkillOverride(object source, SkillDef newSkillDef, SkillOverridePriority priority)
        {
            if (overrides.Any(o => o.source == source && o.skillDef == newSkillDef && o.priority == priority)) return;
            overrides.Add(new SkillOverride { source = source, skillDef = newSkillDef, priority = priority });
            Recompute();
        }

        public void UnsetSkillOverride(object source, SkillDef newSkillDef, SkillOverridePriority priority)
        {
            overrides.RemoveAll(o => o.source == source && o.skillDef == newSkillDef && o.priority == priority);
            Recompute();
        }

        private void Recompute()
        {
            SkillDef next = baseSkillDef;
            SkillOverridePriority best = SkillOverridePriority.Default;
            bool overridden = false;
            foreach (SkillOverride o in overrides)
            {
                if (overridden && o.priority < best) continue;
                next = o.skillDef;
                best = o.priority;
                overridden = true;
            }
            if (next == currentSkillDef) return;
            bool first = !currentSkillDef;
            currentSkillDef = next;
            skillInstanceData = next ? next.OnAssigned(this) : null;
            rechargeStopwatch = 0f;
            stockCount = first || (next && next.fullRestockOnAssign) ? maxStock : Math.Min(stockCount, maxStock);
        }

        public bool CanExecute() => skillDef && skillDef.CanExecute(this);

        public bool ExecuteIfReady()
        {
            if (!CanExecute()) return false;
            skillDef.OnExecute(this);
            return true;
        }

        public void DeductStock(int count) => stock = Math.Max(0, stock - count);

        // Refills rechargeStock each finalRechargeInterval; with beginSkillCooldownOnSkillEnd, not while the skill's state runs.
        public void RunRecharge(float dt)
        {
            if (!skillDef || stock >= maxStock) return;
            if (skillDef.beginSkillCooldownOnSkillEnd && inActivationState) return;
            rechargeStopwatch += dt;
            if (rechargeStopwatch < finalRechargeInterval) return;
            rechargeStopwatch -= finalRechargeInterval;
            stock = Math.Min(stock + skillDef.rechargeStock, maxStock);
        }

        private void FixedUpdate()
        {
            RunRecharge(Time.fixedDeltaTime);
            if (skillDef) skillDef.OnFixedUpdate(this);
        }
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary;
        public GenericSkill secondary;
        public GenericSkill utility;
        public GenericSkill special;

        public GenericSkill[] allSkills => GetComponents<GenericSkill>();

        public void ResetSkillCooldowns()
        {
            foreach (GenericSkill skill in allSkills)
            {
                skill.rechargeStopwatch = 0f;
                skill.stock = skill.maxStock;
            }
        }

        public GenericSkill FindSkillByFamilyName(string familyName) => allSkills.FirstOrDefault(s => s.skillFamily && s.skillFamily.name == familyName);

        public SkillSlot FindSkillSlot(GenericSkill skill)
        {
            if (!skill) return SkillSlot.None;
            if (skill == primary) return SkillSlot.Primary;
            if (skill == secondary) return SkillSlot.Secondary;
            if (skill == utility) return SkillSlot.Utility;
            if (skill == special) return SkillSlot.Special;
            return SkillSlot.None;
        }
    }
}
