// Stand-in for the game's RoR2 buffs: BuffDef and the game's own buffs that the plug-in names (blank, by name).
using UnityEngine;

namespace RoR2
{
    public class BuffDef : ScriptableObject
    {
        public Color buffColor = Color.white;
        public bool canStack;
        public bool isDebuff;
        public Sprite iconSprite;
    }

    public static partial class DLC2Content
    {
        public static partial class Buffs
        {
            public static readonly BuffDef ExtraLifeBuff = GameContent.Def<BuffDef>("ExtraLifeBuff");
        }
    }
}
