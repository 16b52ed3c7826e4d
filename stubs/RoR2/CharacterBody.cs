// Stand-in for the game's RoR2.CharacterBody: stats from base values and the stats hook, buffs (timed too), item behaviours.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public class CharacterBody : MonoBehaviour
    {
        public class ItemBehavior : MonoBehaviour
        {
            public CharacterBody body;
            public int stack;
        }

        private class TimedBuff
        {
            public BuffDef buffDef;
            public float timer;
        }

        public string baseNameToken;
        public string subtitleNameToken;
        public Texture portraitIcon;
        public Color bodyColor;
        public GameObject defaultCrosshairPrefab;
        public bool isChampion;
        public bool isBoss;
        public BodyIndex bodyIndex = BodyIndex.None;
        public Transform coreTransform;
        public float radius = 1f;

        public float baseMaxHealth;
        public float baseRegen;
        public float baseDamage;
        public float baseArmor;
        public float baseMoveSpeed;
        public float baseAttackSpeed = 1f;
        public float baseCrit;
        public float baseAcceleration;
        public float baseJumpPower;
        public int baseJumpCount = 1;
        public float sprintingSpeedMultiplier = 1.45f;

        public float maxHealth { get; private set; }
        public float damage { get; private set; }
        public float armor { get; private set; }
        public float moveSpeed { get; private set; }
        public float attackSpeed { get; private set; }
        public float crit { get; private set; }
        public float acceleration => baseAcceleration;
        public float jumpPower => baseJumpPower;
        public int maxJumpCount => baseJumpCount;

        private readonly Dictionary<BuffDef, int> buffs = new Dictionary<BuffDef, int>();
        private readonly List<TimedBuff> timedBuffs = new List<TimedBuff>();
        private bool sprinting;
        // Counts down from SetAimTimer: while it runs, the body faces its aim.
        internal float aimTimer;

        // Found on first use and kept, so a dead body still answers.
        private HealthComponent cachedHealthComponent;
        private SkillLocator cachedSkillLocator;
        private ModelLocator cachedModelLocator;
        private TeamComponent cachedTeamComponent;
        private InputBankTest cachedInputBank;
        private EquipmentSlot cachedEquipmentSlot;

        public HealthComponent healthComponent => Find(ref cachedHealthComponent);
        public SkillLocator skillLocator => Find(ref cachedSkillLocator);
        public ModelLocator modelLocator => Find(ref cachedModelLocator);
        public TeamComponent teamComponent => Find(ref cachedTeamComponent);
        public InputBankTest inputBank => Find(ref cachedInputBank);
        public EquipmentSlot equipmentSlot => Find(ref cachedEquipmentSlot);

        public CharacterMaster master { get; set; }
        public Inventory inventory => master ? master.inventory : null;
        public bool isPlayerControlled => master && master.playerCharacterMasterController;
        public bool hasAuthority => Util.HasEffectiveAuthority(gameObject);
        public HurtBoxGroup hurtBoxGroup => GetComponentInChildren<HurtBoxGroup>();
        public Vector3 corePosition => coreTransform ? coreTransform.position : transform.position;
        public Vector3 footPosition => transform.position;

        public bool isSprinting
        {
            get => sprinting;
            set
            {
                if (sprinting == value) return;
                sprinting = value;
                RecalculateStats();
            }
        }

        private T Find<T>(ref T cache) where T : Component => cache ?? (cache = GetComponent<T>());

        private void Awake()
        {
            if (!coreTransform) coreTransform = transform;
            RecalculateStats();
        }

        private void FixedUpdate()
        {
            aimTimer -= Time.fixedDeltaTime;
            for (int i = timedBuffs.Count - 1; i >= 0; i--)
            {
                if ((timedBuffs[i].timer -= Time.fixedDeltaTime) > 0f) continue;
                BuffDef buffDef = timedBuffs[i].buffDef;
                timedBuffs.RemoveAt(i);
                RemoveBuff(buffDef);
            }
        }

        /// <summary>
        /// Attack speed and crit take no hook arguments here, and no stat counts level, unlike the
        /// game, where level, items and buffs all feed these stats.
        /// </summary>
        public void RecalculateStats()
        {
            R2API.RecalculateStatsAPI.StatHookEventArgs args = R2API.RecalculateStatsAPI.Apply(this);
            float oldMaxHealth = maxHealth;
            maxHealth = baseMaxHealth * (1f + args.healthMultAdd);
            damage = baseDamage * (1f + args.damageMultAdd);
            armor = baseArmor + args.armorAdd;
            attackSpeed = baseAttackSpeed;
            crit = baseCrit;
            moveSpeed = baseMoveSpeed / (1f + args.moveSpeedReductionMultAdd);
            if (sprinting) moveSpeed *= sprintingSpeedMultiplier + args.sprintSpeedAdd;
            // A higher maximum raises current health by the same amount; health never passes the maximum.
            if (healthComponent) healthComponent.health = Mathf.Min(healthComponent.health + Mathf.Max(maxHealth - oldMaxHealth, 0f), maxHealth);
        }

        public int GetBuffCount(BuffDef buffDef) => buffDef && buffs.TryGetValue(buffDef, out int count) ? count : 0;

        public bool HasBuff(BuffDef buffDef) => GetBuffCount(buffDef) > 0;

        public void AddBuff(BuffDef buffDef)
        {
            if (!buffDef) return;
            buffs[buffDef] = GetBuffCount(buffDef) + 1;
            RecalculateStats();
        }

        public void RemoveBuff(BuffDef buffDef)
        {
            if (!HasBuff(buffDef)) return;
            buffs[buffDef]--;
            RecalculateStats();
        }

        public void AddTimedBuff(BuffDef buffDef, float duration)
        {
            if (!buffDef) return;
            timedBuffs.Add(new TimedBuff { buffDef = buffDef, timer = duration });
            AddBuff(buffDef);
        }

        // Adds the behaviour (body and stack set before it is enabled), updates its stack, or removes it at stack 0.
        public T AddItemBehavior<T>(int stack) where T : ItemBehavior
        {
            T behavior = GetComponent<T>();
            if (stack <= 0)
            {
                if (behavior) Destroy(behavior);
                return null;
            }
            if (!behavior)
            {
                behavior = gameObject.AddComponent<T>();
                behavior.body = this;
                behavior.stack = stack;
                behavior.enabled = true;
            }
            behavior.stack = stack;
            return behavior;
        }

        public void OnInventoryChanged()
        {
            global::On.RoR2.CharacterBody.Wrap_OnInventoryChanged(s => s.OnInventoryChangedBody())(this);
        }

        private void OnInventoryChangedBody()
        {
            RecalculateStats();
        }

        public void SetAimTimer(float duration)
        {
            aimTimer = duration;
        }

        /// <summary>
        /// Does nothing in this stub, unlike the game, where bloom widens the crosshair spread.
        /// </summary>
        public void AddSpreadBloom(float value)
        {
        }

        public void TriggerJumpEventGlobally()
        {
        }
    }
}
