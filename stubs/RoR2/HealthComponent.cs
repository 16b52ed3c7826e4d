// Stand-in for the game's RoR2 health and damage: HealthComponent, DamageInfo, DamageReport, damage types, GlobalEventManager.
using System;
using UnityEngine;

namespace RoR2
{
    public class HealthComponent : MonoBehaviour
    {
        private CharacterBody cachedBody;
        public float health;

        public CharacterBody body => cachedBody ?? (cachedBody = GetComponent<CharacterBody>());
        public float fullHealth => body ? body.maxHealth : 0f;
        public bool alive => health > 0f;

        private void Awake()
        {
            if (body && health <= 0f) health = body.maxHealth;
        }

        public void TakeDamage(DamageInfo damageInfo)
        {
            global::On.RoR2.HealthComponent.Wrap_TakeDamage((s, d) => s.TakeDamageBody(d))(this, damageInfo);
        }

        private void TakeDamageBody(DamageInfo damageInfo)
        {
            if (!alive) return;
            // Negative armor counts as zero in this stub, unlike the game, where negative armor
            // raises the damage taken.
            float armor = body ? Mathf.Max(body.armor, 0f) : 0f;
            float dealt = Mathf.Min(damageInfo.damage * 100f / (100f + armor), health);
            health -= dealt;
            DamageReport report = new DamageReport(damageInfo, this, dealt);
            GlobalEventManager.ServerDamageDealt(report);
            if (alive) return;
            // A kill by a ResetCooldownsOnKill hit restocks the attacker's skills.
            if ((damageInfo.damageType.damageType & DamageType.ResetCooldownsOnKill) != 0 && report.attackerBody && report.attackerBody.skillLocator) report.attackerBody.skillLocator.ResetSkillCooldowns();
            GlobalEventManager.OnCharacterDeath(report);
            // The object is destroyed at once in this stub, unlike the game, where death goes
            // through the body's death behaviour before the object is removed.
            Destroy(gameObject);
        }

        public float Heal(float amount, ProcChainMask procChainMask, bool nonRegen = true)
        {
            if (!alive || amount <= 0f) return 0f;
            float healed = Mathf.Min(amount, fullHealth - health);
            health += healed;
            return healed;
        }

        public float HealFraction(float fraction, ProcChainMask procChainMask) => Heal(fraction * fullHealth, procChainMask);
    }

    public class DamageInfo
    {
        public GameObject attacker;
        public float damage;
        public DamageTypeCombo damageType;
    }

    public class DamageReport
    {
        public DamageInfo damageInfo;
        public HealthComponent victim;
        public CharacterBody victimBody;
        public CharacterMaster victimMaster;
        public GameObject attacker;
        public CharacterBody attackerBody;
        public float damageDealt;

        public DamageReport(DamageInfo damageInfo, HealthComponent victim, float damageDealt)
        {
            this.damageInfo = damageInfo;
            this.victim = victim;
            this.damageDealt = damageDealt;
            victimBody = victim.body;
            victimMaster = victimBody ? victimBody.master : null;
            attacker = damageInfo.attacker;
            attackerBody = attacker ? attacker.GetComponent<CharacterBody>() : null;
        }
    }

    [Flags]
    public enum DamageType : uint
    {
        Generic = 0,
        Stun1s = 1 << 0,
        BypassBlock = 1 << 1,
        BleedOnHit = 1 << 2,
        SuperBleedOnCrit = 1 << 3,
        PercentIgniteOnHit = 1 << 4,
        BlightOnHit = 1 << 5,
        ResetCooldownsOnKill = 1 << 6,
    }

    [Flags]
    public enum DamageTypeExtended : uint
    {
        Generic = 0,
    }

    [Flags]
    public enum DamageSource : byte
    {
        NoneSpecified = 0,
        Primary = 1,
        Secondary = 2,
        Utility = 4,
        Special = 8,
    }

    public struct DamageTypeCombo
    {
        public DamageType damageType;
        public DamageTypeExtended damageTypeExtended;
        public DamageSource damageSource;

        public DamageTypeCombo(DamageType damageType, DamageTypeExtended damageTypeExtended, DamageSource damageSource)
        {
            this.damageType = damageType;
            this.damageTypeExtended = damageTypeExtended;
            this.damageSource = damageSource;
        }

        public static DamageTypeCombo GenericPrimary => new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Primary);
        public static DamageTypeCombo GenericSecondary => new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Secondary);
        public static DamageTypeCombo GenericUtility => new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Utility);
        public static DamageTypeCombo GenericSpecial => new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, DamageSource.Special);

        public static implicit operator DamageTypeCombo(DamageType damageType) => new DamageTypeCombo(damageType, DamageTypeExtended.Generic, DamageSource.NoneSpecified);

        public static DamageTypeCombo operator |(DamageTypeCombo a, DamageTypeCombo b) => new DamageTypeCombo(a.damageType | b.damageType, a.damageTypeExtended | b.damageTypeExtended, a.damageSource | b.damageSource);
    }

    public enum DamageColorIndex : byte
    {
        Default,
        Heal,
    }

    public struct ProcChainMask
    {
    }

    public class GlobalEventManager : MonoBehaviour
    {
        public static event Action<DamageReport> onCharacterDeathGlobal;

        public static void ServerDamageDealt(DamageReport damageReport)
        {
            global::On.RoR2.GlobalEventManager.Wrap_ServerDamageDealt(r => { })(damageReport);
        }

        internal static void OnCharacterDeath(DamageReport damageReport) => onCharacterDeathGlobal?.Invoke(damageReport);
    }
}
