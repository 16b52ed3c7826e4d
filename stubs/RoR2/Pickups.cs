// Stand-in for the game's pickups: PickupIndex/PickupDef/PickupCatalog, pickups, option pickers, droplets, drop tables and the PRNG.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RoR2
{
    [Serializable]
    public struct PickupIndex : IEquatable<PickupIndex>
    {
        public static readonly PickupIndex none = new PickupIndex(-1);

        public int value;

        public PickupIndex(int value)
        {
            this.value = value < 0 ? -1 : value;
        }

        public bool isValid => value >= 0 && value < PickupCatalog.pickupCount;

        public bool Equals(PickupIndex other) => value == other.value;

        public override bool Equals(object obj) => obj is PickupIndex p && Equals(p);

        public override int GetHashCode() => value;

        public static bool operator ==(PickupIndex a, PickupIndex b) => a.value == b.value;

        public static bool operator !=(PickupIndex a, PickupIndex b) => a.value != b.value;
    }

    public class PickupDef
    {
        public PickupIndex pickupIndex;
        public ItemIndex itemIndex = ItemIndex.None;
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
    }

    // One pickup per registered item, then one per registered equipment.
    public static class PickupCatalog
    {
        private static PickupDef[] pickupDefs = new PickupDef[0];

        public static int pickupCount => pickupDefs.Length;

        internal static void Init(ItemDef[] items, EquipmentDef[] equipment)
        {
            var defs = new List<PickupDef>();
            foreach (ItemDef i in items) defs.Add(new PickupDef { itemIndex = i.itemIndex });
            foreach (EquipmentDef e in equipment) defs.Add(new PickupDef { equipmentIndex = e.equipmentIndex });
            for (int n = 0; n < defs.Count; n++) defs[n].pickupIndex = new PickupIndex(n);
            pickupDefs = defs.ToArray();
        }

        public static PickupDef GetPickupDef(PickupIndex pickupIndex) => pickupIndex.isValid ? pickupDefs[pickupIndex.value] : null;

        public static PickupIndex FindPickupIndex(ItemIndex itemIndex) =>
            pickupDefs.FirstOrDefault(d => itemIndex != ItemIndex.None && d.itemIndex == itemIndex)?.pickupIndex ?? PickupIndex.none;

        public static PickupIndex FindPickupIndex(EquipmentIndex equipmentIndex) =>
            pickupDefs.FirstOrDefault(d => equipmentIndex != EquipmentIndex.None && d.equipmentIndex == equipmentIndex)?.pickupIndex ?? PickupIndex.none;
    }

    public class GenericPickupController : MonoBehaviour
    {
        public struct CreatePickupInfo
        {
            public PickupPickerController.Option[] pickerOptions;
            public GameObject prefabOverride;
            public Vector3 position;
            public Quaternion rotation;
            public PickupIndex pickupIndex;
        }

        public PickupIndex pickupIndex = PickupIndex.none;

        // A body touching the pickup: its inventory gets the item, and the pickup goes.
        public void AttemptGrant(CharacterBody body) => global::On.RoR2.GenericPickupController.Wrap_AttemptGrant((s, b) => s.Grant(b))(this, body);

        private void Grant(CharacterBody body)
        {
            PickupDef def = PickupCatalog.GetPickupDef(pickupIndex);
            Inventory inventory = body ? body.inventory : null;
            // Equipment pickups are left in place here, while the game's pickup also hands out
            // equipment.
            if (def == null || !inventory || def.itemIndex == ItemIndex.None) return;
            inventory.GiveItem(def.itemIndex);
            Destroy(gameObject);
        }

        public static GenericPickupController CreatePickup(in CreatePickupInfo createPickupInfo)
        {
            // The pickup is a bare object here: prefabOverride and pickerOptions are ignored,
            // while the game builds the pickup from a prefab, the override when one is given.
            var go = new GameObject("GenericPickup");
            go.transform.position = createPickupInfo.position;
            go.transform.rotation = createPickupInfo.rotation;
            GenericPickupController pickup = go.AddComponent<GenericPickupController>();
            pickup.pickupIndex = createPickupInfo.pickupIndex;
            return pickup;
        }
    }

    public class PickupPickerController : MonoBehaviour
    {
        [Serializable]
        public struct Option
        {
            public PickupIndex pickupIndex;
            public bool available;
        }

        public GameObject panelPrefab;
        public string contextString;
        public Option[] options = new Option[0];

        public void SetOptionsServer(Option[] newOptions)
        {
            options = newOptions?.ToArray() ?? new Option[0];
        }

        public static Option[] GenerateOptionsFromDropTable(int numOptions, PickupDropTable dropTable, Xoroshiro128Plus rng) =>
            dropTable.GenerateUniqueDrops(numOptions, rng).Select(p => new Option { pickupIndex = p, available = true }).ToArray();

        // The chosen option drops as a pickup where the picker stands, and the picker goes.
        public GenericPickupController SubmitChoice(int choiceIndex)
        {
            if (choiceIndex < 0 || choiceIndex >= options.Length || !options[choiceIndex].available) return null;
            GenericPickupController pickup = GenericPickupController.CreatePickup(new GenericPickupController.CreatePickupInfo
            {
                pickupIndex = options[choiceIndex].pickupIndex,
                position = transform.position,
                rotation = Quaternion.identity
            });
            Destroy(gameObject);
            return pickup;
        }
    }

    public class GenericDisplayNameProvider : MonoBehaviour
    {
        public string displayToken;
    }

    public static class PickupDropletController
    {
        // The droplet lands at once where it was launched: an options prefab gets the options, else a plain pickup appears.
        public static void CreatePickupDroplet(GenericPickupController.CreatePickupInfo pickupInfo, Vector3 position, Vector3 velocity)
        {
            // The velocity argument goes unused here, while the game launches the droplet with it
            // and creates the pickup only once it lands.
            pickupInfo.position = position;
            PickupPickerController prefabPicker = pickupInfo.prefabOverride ? pickupInfo.prefabOverride.GetComponent<PickupPickerController>() : null;
            if (pickupInfo.pickerOptions != null && prefabPicker)
            {
                GameObject landed = UnityEngine.Object.Instantiate(pickupInfo.prefabOverride, position, pickupInfo.rotation);
                landed.GetComponent<PickupPickerController>().SetOptionsServer(pickupInfo.pickerOptions);
            }
            else
            {
                GenericPickupController.CreatePickup(pickupInfo);
            }
        }
    }

    public abstract class PickupDropTable : ScriptableObject
    {
        public virtual void Regenerate(Run run)
        {
        }

        // Up to maxDrops different pickups, drawn by weight.
        public PickupIndex[] GenerateUniqueDrops(int maxDrops, Xoroshiro128Plus rng)
        {
            Regenerate(Run.instance);
            return GenerateUniqueDropsPreReplacement(maxDrops, rng);
        }

        protected abstract PickupIndex[] GenerateUniqueDropsPreReplacement(int maxDrops, Xoroshiro128Plus rng);
    }

    public class ExplicitPickupDropTable : PickupDropTable
    {
        [Serializable]
        public struct PickupDefEntry
        {
            public UnityEngine.Object pickupDef;
            public float pickupWeight;
        }

        public PickupDefEntry[] pickupEntries = new PickupDefEntry[0];

        private readonly WeightedSelection<PickupIndex> selector = new WeightedSelection<PickupIndex>();

        public override void Regenerate(Run run)
        {
            selector.Clear();
            foreach (PickupDefEntry e in pickupEntries)
            {
                PickupIndex p = e.pickupDef is ItemDef i ? PickupCatalog.FindPickupIndex(i.itemIndex)
                    : e.pickupDef is EquipmentDef q ? PickupCatalog.FindPickupIndex(q.equipmentIndex) : PickupIndex.none;
                if (p.isValid) selector.AddChoice(p, e.pickupWeight);
            }
        }

        protected override PickupIndex[] GenerateUniqueDropsPreReplacement(int maxDrops, Xoroshiro128Plus rng)
        {
            var left = new WeightedSelection<PickupIndex>();
            foreach (var c in selector.choices) left.AddChoice(c.value, c.weight);
            var drops = new List<PickupIndex>();
            while (drops.Count < maxDrops && left.totalWeight > 0f)
            {
                PickupIndex p = left.Evaluate(rng.nextNormalizedFloat);
                drops.Add(p);
                left.choices.RemoveAll(c => c.value == p);
            }
            return drops.ToArray();
        }
    }

    public class WeightedSelection<T>
    {
        public struct ChoiceInfo
        {
            public T value;
            public float weight;
        }

        public readonly List<ChoiceInfo> choices = new List<ChoiceInfo>();

        public float totalWeight => choices.Sum(c => c.weight);

        public void AddChoice(T value, float weight) => choices.Add(new ChoiceInfo { value = value, weight = weight });

        public void Clear() => choices.Clear();

        // normalizedIndex in [0, 1) picks the choice whose share of the total weight covers it.
        public T Evaluate(float normalizedIndex)
        {
            float target = normalizedIndex * totalWeight, sum = 0f;
            foreach (ChoiceInfo c in choices)
            {
                sum += c.weight;
                if (target < sum) return c.value;
            }
            return choices[choices.Count - 1].value;
        }
    }

    // xoroshiro128+ seeded through splitmix64.
    public class Xoroshiro128Plus
    {
        private ulong state0;
        private ulong state1;

        public Xoroshiro128Plus(ulong seed)
        {
            state0 = SplitMix(ref seed);
            state1 = SplitMix(ref seed);
        }

        private static ulong SplitMix(ref ulong x)
        {
            ulong z = x += 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            return z ^ (z >> 31);
        }

        private static ulong Rotl(ulong x, int k) => (x << k) | (x >> (64 - k));

        public ulong nextUlong
        {
            get
            {
                ulong s0 = state0, s1 = state1, result = s0 + s1;
                s1 ^= s0;
                state0 = Rotl(s0, 24) ^ s1 ^ (s1 << 16);
                state1 = Rotl(s1, 37);
                return result;
            }
        }

        public float nextNormalizedFloat => (nextUlong >> 40) * (1f / (1 << 24));

        public int RangeInt(int minInclusive, int maxExclusive) => minInclusive + (int)(nextUlong % (ulong)(maxExclusive - minInclusive));

        public float RangeFloat(float minInclusive, float maxExclusive) => minInclusive + nextNormalizedFloat * (maxExclusive - minInclusive);
    }
}
