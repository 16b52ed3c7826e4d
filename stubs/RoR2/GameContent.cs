// Stand-in for the game's own content that the plug-in names statically (RoR2Content, DLC1Content, DLC2Content): blank defs, registered first.
using System.Linq;
using RoR2.ContentManagement;
using UnityEngine;

namespace RoR2
{
    public static partial class RoR2Content
    {
        public static partial class Items
        {
            public static readonly ItemDef ExtraLife = GameContent.Def<ItemDef>("ExtraLife");
            public static readonly ItemDef JumpBoost = GameContent.Def<ItemDef>("JumpBoost");
        }
    }

    public static partial class DLC1Content
    {
        public static partial class Items
        {
            public static readonly ItemDef ExtraLifeVoid = GameContent.Def<ItemDef>("ExtraLifeVoid");
        }
    }

    public static partial class DLC2Content
    {
        public static partial class Equipment
        {
            public static readonly EquipmentDef HealAndRevive = GameContent.Def<EquipmentDef>("HealAndRevive");
        }
    }

    internal static class GameContent
    {
        /// <summary>
        /// Each def made here carries only its name, unlike the game's own defs, which come loaded
        /// with their icons, tiers and other data.
        /// </summary>
        internal static T Def<T>(string name) where T : ScriptableObject
        {
            T def = ScriptableObject.CreateInstance<T>();
            def.name = name;
            return def;
        }

        internal static ContentPack Pack()
        {
            var pack = new ContentPack { identifier = "RoR2" };
            pack.itemDefs.Add(Fields<ItemDef>(typeof(RoR2Content.Items), typeof(DLC1Content.Items)));
            pack.equipmentDefs.Add(Fields<EquipmentDef>(typeof(DLC2Content.Equipment)));
            return pack;
        }

        private static T[] Fields<T>(params System.Type[] holders) =>
            holders.SelectMany(h => h.GetFields()).Where(f => f.FieldType == typeof(T)).Select(f => (T)f.GetValue(null)).ToArray();
    }
}
