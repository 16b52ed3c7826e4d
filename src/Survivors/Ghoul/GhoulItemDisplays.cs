/*
 * Places display models on the Ghoul body by filling the rule list passed to the
 * SetItemDisplayRules override. For each key it fetches the key asset from ItemDisplays.KeyAssets
 * and loads one or more display prefabs by name with ItemDisplays.LoadDisplay. Each prefab is
 * paired with a bone name and three vectors through ItemDisplays.CreateDisplayRule, and the rules
 * are wrapped by CreateDisplayRuleGroupWithRules before the group is appended. Nothing is kept
 * between calls and the method only appends, so the caller owns the list and anything already in
 * it. Two groups also carry a limb-mask rule beside their display rule.
 */
using GhoulMod.Modules;
using GhoulMod.Modules.Characters;
using RoR2;
using System.Collections.Generic;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul
{
    /// <summary>
    /// Gets its behaviour from ItemDisplaysBase and supplies placements through the one override
    /// below. It declares no fields, so every placement is a literal in that method, and moving a
    /// model means editing the matching vector there.
    /// </summary>
    public class GhoulItemDisplays : ItemDisplaysBase
    {
        /// <summary>
        /// Appends one KeyAssetRuleGroup per key and never removes, reorders or reads entries
        /// already in itemDisplayRules, so a null list fails at the first Add. The keys form two
        /// alphabetical runs: 106 from AlienHead to WardOnLevel, then 27 from BFG to
        /// VendingMachine, 133 in all, each used once. Adding a key a second time would append a
        /// second group rather than replace the first. Most groups hold one rule. Hoof,
        /// IncreaseHealing, UtilitySkillMagazine, BossHunter and Lightning hold two.
        /// </summary>
        protected override void SetItemDisplayRules(List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules)
        {
            // Every group follows one pattern. The KeyAssets string picks the asset the group is
            // keyed on and must match a key that KeyAssets holds, and LoadDisplay fetches the
            // prefab by name. The bone string must name a transform on the model's ChildLocator.
            // Judging by their values, the three vectors are local offset, Euler angles in degrees
            // and scale. Here the prefab sits on Pelvis at full scale 1, and its z angle 192.1287
            // is the same turn as -167.8713.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["AlienHead"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayAlienHead"),
                        "Pelvis",
                        new Vector3(-0.14171F, -0.01943F, 0.05641F),
                        new Vector3(4.1436F, 142.3923F, 192.1287F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // The prefab name DisplayRepulsionArmorPlate differs from the key ArmorPlate, so key
            // and prefab strings cannot be derived from each other; each must match its own asset.
            // The plate sits on LowerArmR at 0.3 scale, 0.15416 along the bone's y, turned 90
            // degrees about x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ArmorPlate"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayRepulsionArmorPlate"),
                        "LowerArmR",
                        new Vector3(0.07217F, 0.15416F, 0.02874F),
                        new Vector3(90F, 209.4232F, 0F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // The warhammer hangs on Pelvis at 0.1 scale with an x turn of 90. Its offset lies
            // about 0.054 units from the HealOnCrit scythe, also on Pelvis at 0.1, so moving one
            // may mean rechecking the other.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ArmorReductionOnHit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayWarhammer"),
                        "Pelvis",
                        new Vector3(0.16345F, -0.08755F, 0.15251F),
                        new Vector3(90F, 32.84614F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On negative Pelvis x. In Unity's Euler order the y turn applies after x and z, so
            // (x, 180, 180) turns the same as (180 - x, 0, 0). Here x is -0.00001, which makes
            // this a 180-degree flip about x. The same triple appears for PermanentDebuffOnHit,
            // SiphonOnLowHealth and Molotov.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["AttackSpeedAndMoveSpeed"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayCoffee"),
                        "Pelvis",
                        new Vector3(-0.2287F, 0.00005F, -0.0272F),
                        new Vector3(-0.00001F, 180F, 180F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // Head-mounted at half scale with no rotation. The x offset of 0 keeps the pelt
            // centred on the head's x axis, shifted only by 0.12188 along y and 0.11098 along z.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["AttackSpeedOnCrit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayWolfPelt"),
                        "Head",
                        new Vector3(0F, 0.12188F, 0.11098F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.5F, 0.5F, 0.5F)
                    )
                }
            ));
            // On the Chest at positive x and z with 0.3 scale. The yaw of 119.5537 does most of
            // the turning, with small x and z tilts of about 1 and 8.9 degrees.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["AutoCastEquipment"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayFossil"),
                        "Chest",
                        new Vector3(0.12475F, 0.08006F, 0.16313F),
                        new Vector3(0.95692F, 119.5537F, 8.86006F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // The bandolier wraps UpperArmL at 0.27 scale, a value no other group uses. (90, 270,
            // 0) equals an x turn of 90 followed by a y turn of -90. The 0.00155 z offset is close
            // to zero.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Bandolier"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBandolier"),
                        "UpperArmL",
                        new Vector3(0F, 0.2311F, 0.00155F),
                        new Vector3(90F, 270F, 0F),
                        new Vector3(0.27F, 0.27F, 0.27F)
                    )
                }
            ));
            // The brooch sits on the Chest at 0.6 scale. Its angles, 307.3344, 262.4988 and
            // 253.771, equal -52.6656, -97.5012 and -106.229 degrees, so all three axes are turned
            // and none can be tuned alone.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BarrierOnKill"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBrooch"),
                        "Chest",
                        new Vector3(-0.09153F, 0.07617F, 0.14477F),
                        new Vector3(307.3344F, 262.4988F, 253.771F),
                        new Vector3(0.6F, 0.6F, 0.6F)
                    )
                }
            ));
            // The Aegis sits on LowerArmL, offset negatively along all three axes, at 0.15 scale.
            // Its x angle 282.8641 is -77.1359 and its z angle 255.2802 is -104.7198.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BarrierOnOverHeal"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayAegis"),
                        "LowerArmL",
                        new Vector3(-0.13987F, -0.30531F, -0.06628F),
                        new Vector3(282.8641F, 41.65464F, 255.2802F),
                        new Vector3(0.15F, 0.15F, 0.15F)
                    )
                }
            ));
            // Centred on the Chest (x = 0) at 0.25 scale, tilted 6.42078 degrees about x. BearVoid
            // below repeats every vector, so edits here need the same change there to keep the two
            // models in one spot.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Bear"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBear"),
                        "Chest",
                        new Vector3(0F, 0.13054F, 0.18713F),
                        new Vector3(6.42078F, 0F, 0F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // Only the key and prefab name differ from the Bear group above. Offset, tilt and
            // scale are copied, so if both keys are present the two models are placed at the same
            // point.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BearVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBearVoid"),
                        "Chest",
                        new Vector3(0F, 0.13054F, 0.18713F),
                        new Vector3(6.42078F, 0F, 0F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // On ThighL with no rotation at 0.1 scale. The z of -0.00001 is effectively zero, so
            // the gland lies in the bone's x–y plane, 0.10536 along negative x and 0.19706 along
            // y.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BeetleGland"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBeetleGland"),
                        "ThighL",
                        new Vector3(-0.10536F, 0.19706F, -0.00001F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On the Chest at 0.1 scale, 0.30613 along y and -0.2091 along z, with a single
            // 11.05646-degree tilt about x and no yaw or roll.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Behemoth"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBehemoth"),
                        "Chest",
                        new Vector3(-0.21211F, 0.30613F, -0.2091F),
                        new Vector3(11.05646F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // The TriTip sits on Pelvis at 0.25 scale. With z at exactly 180, Unity's order makes
            // (322.0855, 242.4531, 180) equal to a y turn of 62.4531 applied after an x turn of
            // -142.0855.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BleedOnHit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayTriTip"),
                        "Pelvis",
                        new Vector3(0.20959F, -0.07195F, -0.10003F),
                        new Vector3(322.0855F, 242.4531F, 180F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // Placed on ThighR, not on Pelvis where BleedOnHit goes. The y offset of -0.00002 is
            // effectively zero, and the model is tilted 31.66996 degrees about x at 0.1 scale.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BleedOnHitAndExplode"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBleedOnHitAndExplode"),
                        "ThighR",
                        new Vector3(0.14225F, -0.00002F, 0.0814F),
                        new Vector3(31.66996F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Unlike most Void keys in this list, BleedOnHitVoid does not copy its plain
            // counterpart: it uses HandR at 0.15 scale instead of Pelvis at 0.25. The x angle 270
            // equals -90.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BleedOnHitVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayTriTipVoid"),
                        "HandR",
                        new Vector3(0.02101F, 0.05549F, -0.05571F),
                        new Vector3(270F, 345.3987F, 0F),
                        new Vector3(0.15F, 0.15F, 0.15F)
                    )
                }
            ));
            // DisplayTome on Pelvis at 0.075 scale, a value shared only with the two wisp groups.
            // The yaw 116.2075 plus a small 5.81531 x tilt set its facing.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BonusGoldPackOnKill"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayTome"),
                        "Pelvis",
                        new Vector3(0.24617F, 0.11252F, -0.07347F),
                        new Vector3(5.81531F, 116.2075F, 0F),
                        new Vector3(0.075F, 0.075F, 0.075F)
                    )
                }
            ));
            // The first group anchored to GunL, one of two gun bones next to GunR. It uses a plain
            // 90-degree z roll at half scale.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BossDamageBonus"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayAPRound"),
                        "GunL",
                        new Vector3(-0.04594F, 0.15329F, -0.08882F),
                        new Vector3(0F, 0F, 90F),
                        new Vector3(0.5F, 0.5F, 0.5F)
                    )
                }
            ));
            // The hook sits on LowerArmL at 0.25 scale. 353.6647 is -6.3353, so the turn is mostly
            // a yaw near 185 and a roll near 178.3664.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BounceNearby"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayHook"),
                        "LowerArmL",
                        new Vector3(-0.11435F, 0.15668F, -0.00553F),
                        new Vector3(353.6647F, 185.0547F, 178.3664F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // Centred on the Chest (x = 0), 0.16953 along negative z, with a yaw of 180 and a
            // 16.63155-degree x tilt at half scale. ChainLightningVoid copies all three vectors.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ChainLightning"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayUkulele"),
                        "Chest",
                        new Vector3(0F, 0.00792F, -0.16953F),
                        new Vector3(16.63155F, 180F, 0F),
                        new Vector3(0.5F, 0.5F, 0.5F)
                    )
                }
            ));
            // Repeats the ChainLightning offset, angles and scale exactly, with only the key and
            // prefab name changed, so edits to either need the same change in the other.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ChainLightningVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayUkuleleVoid"),
                        "Chest",
                        new Vector3(0F, 0.00792F, -0.16953F),
                        new Vector3(16.63155F, 180F, 0F),
                        new Vector3(0.5F, 0.5F, 0.5F)
                    )
                }
            ));
            // Placed on GunR at 0.15 scale. (0, 90, 270) applies a -90 roll first and a 90 yaw
            // after it.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["CritDamage"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayLaserSight"),
                        "GunR",
                        new Vector3(0.01965F, 0.12726F, -0.1316F),
                        new Vector3(0F, 90F, 270F),
                        new Vector3(0.15F, 0.15F, 0.15F)
                    )
                }
            ));
            // Centred on the head at 0.3 scale, 0.17316 along z, tilted 354.9501 about x, which is
            // -5.0499 degrees. CritGlassesVoid copies every vector.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["CritGlasses"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGlasses"),
                        "Head",
                        new Vector3(0F, 0.08009F, 0.17316F),
                        new Vector3(354.9501F, 0F, 0F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // A copy of CritGlasses except for key and prefab, so the two glasses share one pose
            // on the head.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["CritGlassesVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGlassesVoid"),
                        "Head",
                        new Vector3(0F, 0.08009F, 0.17316F),
                        new Vector3(354.9501F, 0F, 0F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // The crowbar sits on Pelvis at 0.2 scale. With z exactly 180, (18.56944, 296.1121,
            // 180) works out to an x turn of 161.43056 followed by a y turn of 116.1121.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Crowbar"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayCrowbar"),
                        "Pelvis",
                        new Vector3(0.19026F, -0.00157F, 0.11355F),
                        new Vector3(18.56944F, 296.1121F, 180F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On the Chest at 0.8 scale, the largest of the fractional scales here. It sits
            // 0.27471 along y and 0.31614 along negative z, with 284.0471 meaning -75.9529 about
            // x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Dagger"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayDagger"),
                        "Chest",
                        new Vector3(-0.04674F, 0.27471F, -0.31614F),
                        new Vector3(284.0471F, 45.62282F, 133.5081F),
                        new Vector3(0.8F, 0.8F, 0.8F)
                    )
                }
            ));
            // One of the smaller scales, 0.05, on UpperArmL, offset negatively along x, y and z,
            // with all three angles non-zero.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["DeathMark"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayDeathMark"),
                        "UpperArmL",
                        new Vector3(-0.07665F, -0.02692F, -0.09585F),
                        new Vector3(32.59687F, 207.9747F, 140.7682F),
                        new Vector3(0.05F, 0.05F, 0.05F)
                    )
                }
            ));
            // Shares offset, angles and scale with FireRing on LowerArmL: 0.1411 along y, 90 about
            // x, 0.4 scale. IceRing sits 0.10467 further along y, at 0.24577.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ElementalRingVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayVoidRing"),
                        "LowerArmL",
                        new Vector3(-0.00001F, 0.1411F, 0F),
                        new Vector3(90F, 0F, 0F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // The horn sits on Pelvis at 0.3 scale. 299.9043 is -60.0957 degrees of roll, combined
            // with a 13.43985 yaw and a 9.81415 x tilt.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["EnergizedOnEquipmentUse"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayWarHorn"),
                        "Pelvis",
                        new Vector3(0.13576F, -0.06227F, 0.05434F),
                        new Vector3(9.81415F, 13.43985F, 299.9043F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // Centred on Pelvis x at 0.2 scale, turned 90 about y. EquipmentMagazineVoid uses the
            // same three vectors with a different prefab.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["EquipmentMagazine"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBattery"),
                        "Pelvis",
                        new Vector3(0F, -0.08488F, 0.10961F),
                        new Vector3(0F, 90F, 0F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // DisplayFuelCellVoid takes over the exact pose of the EquipmentMagazine battery, so
            // both share one spot on Pelvis.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["EquipmentMagazineVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayFuelCellVoid"),
                        "Pelvis",
                        new Vector3(0F, -0.08488F, 0.10961F),
                        new Vector3(0F, 90F, 0F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // The second GunL group. It sits 0.31907 along negative z at 0.2 scale, and the roll
            // of 264.2258 equals -95.7742.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ExecuteLowHealthElite"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGuillotine"),
                        "GunL",
                        new Vector3(-0.00174F, 0.15431F, -0.31907F),
                        new Vector3(18.62938F, 183.438F, 264.2258F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On Pelvis at 0.075 scale. By the (x, 180, 180) rule, (336.4932, 180, 180) equals a
            // single x turn of 203.5068. ExplodeOnDeathVoid copies these vectors.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ExplodeOnDeath"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayWilloWisp"),
                        "Pelvis",
                        new Vector3(-0.17651F, -0.00003F, 0.15634F),
                        new Vector3(336.4932F, 180F, 180F),
                        new Vector3(0.075F, 0.075F, 0.075F)
                    )
                }
            ));
            // Same offset, angles and scale as ExplodeOnDeath. Only the key and prefab string
            // differ, and each string must match its own asset.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ExplodeOnDeathVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayWillowWispVoid"),
                        "Pelvis",
                        new Vector3(-0.17651F, -0.00003F, 0.15634F),
                        new Vector3(336.4932F, 180F, 180F),
                        new Vector3(0.075F, 0.075F, 0.075F)
                    )
                }
            ));
            // At 0.025, the smallest scale in the file, shared with Seed. It sits 0.10595 along
            // negative z on the head, tilted 279.7181, which is -80.2819 degrees about x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Feather"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayFeather"),
                        "Head",
                        new Vector3(0F, 0.0578F, -0.10595F),
                        new Vector3(279.7181F, 0F, 0F),
                        new Vector3(0.025F, 0.025F, 0.025F)
                    )
                }
            ));
            // The only group at 0.065 scale. It sits on the head at (-0.14486, 0.25261, -0.16272),
            // turned about all three axes.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["FireballsOnHit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayFireballsOnHit"),
                        "Head",
                        new Vector3(-0.14486F, 0.25261F, -0.16272F),
                        new Vector3(332.0983F, 210.2406F, 334.7576F),
                        new Vector3(0.065F, 0.065F, 0.065F)
                    )
                }
            ));
            // Same pose as ElementalRingVoid on LowerArmL, so when both keys are present the two
            // rings sit at the same spot. IceRing is the ring placed further along the arm.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["FireRing"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayFireRing"),
                        "LowerArmL",
                        new Vector3(-0.00001F, 0.1411F, 0F),
                        new Vector3(90F, 0F, 0F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // The firework sits on Pelvis at 0.1 scale, with three large angles, 65.04882,
            // 139.1895 and 82.52743, that together set its direction.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Firework"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayFirework"),
                        "Pelvis",
                        new Vector3(0.22449F, -0.04647F, 0.11301F),
                        new Vector3(65.04882F, 139.1895F, 82.52743F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Lies about 0.0046 units from the glasses offset on the head: y differs by 0.00387
            // and z by 0.00246. (286.1554, 180, 155.1997) sets its turn at 0.1 scale.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["FlatHealth"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplaySteakCurved"),
                        "Head",
                        new Vector3(0F, 0.07622F, 0.17562F),
                        new Vector3(286.1554F, 180F, 155.1997F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Anchored to Root rather than a body bone, 0.94234 along y and 0.93766 along negative
            // z, unrotated at 0.1 scale. Saw is the other Root group.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["FocusConvergence"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayFocusedConvergence"),
                        "Root",
                        new Vector3(0F, 0.94234F, -0.93766F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On LowerArmR at 0.4 scale, 0.1949 along y, beyond the ArmorPlate at 0.15416 on the
            // same bone. (90, 90, 0) applies an x turn then a y turn.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["FragileDamageBonus"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayDelicateWatch"),
                        "LowerArmR",
                        new Vector3(0.02137F, 0.1949F, 0F),
                        new Vector3(90F, 90F, 0F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // On Pelvis at 0.25 scale. 287.7112 is -72.2888 and 270 is -90, so the form is turned
            // strongly about both x and z.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["FreeChest"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayShippingRequestForm"),
                        "Pelvis",
                        new Vector3(0.18113F, -0.00265F, 0.12588F),
                        new Vector3(287.7112F, 305.2608F, 270F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // Placed on the Chest at 0.7 scale, 0.20966 along negative z. The yaw of 90.16528 is
            // close to a quarter turn, with small x and z tilts.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["GhostOnKill"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayMask"),
                        "Chest",
                        new Vector3(0.24529F, 0.08601F, -0.20966F),
                        new Vector3(0.65172F, 90.16528F, 6.45411F),
                        new Vector3(0.7F, 0.7F, 0.7F)
                    )
                }
            ));
            // At full scale 1 on the head, tilted 302.9495 about x, which is -57.0505 degrees,
            // with no yaw or roll.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["GoldOnHit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBoneCrown"),
                        "Head",
                        new Vector3(0F, 0.12377F, -0.03088F),
                        new Vector3(302.9495F, 0F, 0F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // On Pelvis at 0.2 scale with no rotation, so the prefab keeps its authored
            // orientation relative to Pelvis.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["GoldOnHurt"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayRollOfPennies"),
                        "Pelvis",
                        new Vector3(0.13828F, -0.02651F, 0.14412F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // The potion sits on Pelvis at 0.05 scale. Its roll of 162.3634 stops 17.6366 degrees
            // short of the 180 used in the plain flip triples.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["HealingPotion"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayHealingPotion"),
                        "Pelvis",
                        new Vector3(-0.19888F, -0.05699F, -0.00001F),
                        new Vector3(-0.00001F, 180F, 162.3634F),
                        new Vector3(0.05F, 0.05F, 0.05F)
                    )
                }
            ));
            // The scythe lies about 0.054 units from the ArmorReductionOnHit warhammer, with a
            // near-identical 90 x turn and 0.1 scale. Their yaws differ by about 5 degrees.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["HealOnCrit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayScythe"),
                        "Pelvis",
                        new Vector3(0.16962F, -0.04777F, 0.11641F),
                        new Vector3(90F, 37.87189F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // The snail sits just off the HandL origin, unrotated, at 0.1 scale. The 0.00001 y
            // offset is effectively zero.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["HealWhileSafe"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplaySnail"),
                        "HandL",
                        new Vector3(-0.02856F, 0.00001F, -0.0177F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // The second rule is a RoR2 limb mask that hides the right calf, while the hoof is
            // placed on CalfR. The mask flag and bone must stay on the same side, or the hoof
            // would show on one leg while the other leg is hidden.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Hoof"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayHoof"),
                        "CalfR",
                        new Vector3(0F, 0.15428F, -0.05221F),
                        new Vector3(70.36934F, 0F, 0F),
                        new Vector3(0.05F, 0.05F, 0.05F)
                    ),
                    ItemDisplays.CreateLimbMaskDisplayRule(LimbFlags.RightCalf)
                }
            ));
            // On LowerArmL with the same 90 x turn and 0.4 scale as the other two rings, but
            // 0.24577 along y instead of 0.1411, which keeps it 0.10467 away from them.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["IceRing"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayIceRing"),
                        "LowerArmL",
                        new Vector3(-0.00002F, 0.24577F, 0F),
                        new Vector3(90F, 0F, 0F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // At full scale 1, far out from the Chest at (0.62521, 0.31365, -0.43838). 270.7646
            // about x and 310.6224 about z, which is -49.3776, set its turn.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Icicle"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayFrostRelic"),
                        "Chest",
                        new Vector3(0.62521F, 0.31365F, -0.43838F),
                        new Vector3(270.7646F, -0.00128F, 310.6224F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // The first of ten groups anchored to Muzzle. All ten sit along negative z, between
            // -0.35644 and -1.18973, so moving the Muzzle transform moves every one of them.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["IgniteOnKill"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGasoline"),
                        "Muzzle",
                        new Vector3(-0.01185F, -0.36462F, -0.99135F),
                        new Vector3(336.2224F, 0F, 180F),
                        new Vector3(0.75F, 0.75F, 0.75F)
                    )
                }
            ));
            // Two antler rules on the head at 0.6 scale mirror each other: x is -0.1 with yaw 270,
            // and +0.1 with yaw 90. The yaws differ by 180, so changing one side means changing
            // the other to keep the pair symmetric.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["IncreaseHealing"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayAntler"),
                        "Head",
                        new Vector3(-0.1F, 0.15F, 0F),
                        new Vector3(0F, 270F, 0F),
                        new Vector3(0.6F, 0.6F, 0.6F)
                    ),
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayAntler"),
                        "Head",
                        new Vector3(0.1F, 0.15F, 0F),
                        new Vector3(0F, 90F, 0F),
                        new Vector3(0.6F, 0.6F, 0.6F)
                    )
                }
            ));
            // On the Chest at 0.4 scale. The yaw 308.7207 is -51.2793 and the roll 333.9637 is
            // -26.0363, so there is no x tilt.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Infusion"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayInfusion"),
                        "Chest",
                        new Vector3(-0.1508F, 0.08293F, 0.13163F),
                        new Vector3(0F, 308.7207F, 333.9637F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // Sits exactly at the head bone's origin, with no offset, at 0.4 scale. The only turn
            // is 331.7836 about x, which is -28.2164.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["JumpBoost"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayWaxBird"),
                        "Head",
                        new Vector3(0F, 0F, 0F),
                        new Vector3(331.7836F, 0F, 0F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // On the head at 0.2 scale, 0.14749 along y. 318.3282 is -41.6718 about x, and the
            // 23.10016 z roll tips it sideways.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["KillEliteFrenzy"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBrainstalk"),
                        "Head",
                        new Vector3(0F, 0.14749F, -0.00001F),
                        new Vector3(318.3282F, 0F, 23.10016F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On Muzzle at 0.05 scale, unrotated, 1.1628 along negative z. Only the Mushroom
            // groups sit deeper on that bone.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Knurl"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayKnurl"),
                        "Muzzle",
                        new Vector3(0.00057F, 0.01422F, -1.1628F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.05F, 0.05F, 0.05F)
                    )
                }
            ));
            // On Muzzle at 0.4 scale, turned 90 about x, 0.67984 along negative z and 0.23113
            // along negative y.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["LaserTurbine"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayLaserTurbine"),
                        "Muzzle",
                        new Vector3(0F, -0.23113F, -0.67984F),
                        new Vector3(90F, 0F, 0F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // At full scale 1 on the head. 314.7368 is -45.2632 about x, and the 169.6854 roll
            // nearly flips it.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["LightningStrikeOnHit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayChargedPerforator"),
                        "Head",
                        new Vector3(0.09219F, 0.22078F, -0.11686F),
                        new Vector3(314.7368F, 0F, 169.6854F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // On Pelvis at 0.3 scale. The yaw of 89.99998 is within 0.00002 of 90, and 309.7596 is
            // -50.2404 degrees of roll.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["LunarDagger"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayLunarDagger"),
                        "Pelvis",
                        new Vector3(0.21635F, -0.10314F, 0.06861F),
                        new Vector3(287.6115F, 89.99998F, 309.7596F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // On Muzzle at 0.4 scale with a 90 z roll. Its offset lies about 0.0096 units from the
            // NearbyDamageBonus diamond's, so the two models overlap when both are shown.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["LunarPrimaryReplacement"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBirdEye"),
                        "Muzzle",
                        new Vector3(0.25815F, -0.08905F, -0.87338F),
                        new Vector3(0F, 0F, 90F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // With no offset and scale 1, the claw sits at the LowerArmL origin. 357.6886 is
            // -2.3114, leaving a 238.4376 yaw and a 175.9198 roll.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["LunarSecondaryReplacement"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBirdClaw"),
                        "LowerArmL",
                        new Vector3(0F, 0F, 0F),
                        new Vector3(357.6886F, 238.4376F, 175.9198F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // On the Chest at 0.2 scale with no rotation, 0.12501 along negative x and 0.1724
            // along z.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["LunarSpecialReplacement"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBirdHeart"),
                        "Chest",
                        new Vector3(-0.12501F, 0.14339F, 0.1724F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On ThighL at 0.75 scale. The yaw of 84.8299 and the roll of 324.7619, which is
            // -35.2381, set its turn.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["LunarUtilityReplacement"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBirdFoot"),
                        "ThighL",
                        new Vector3(-0.08354F, 0.13113F, 0.02494F),
                        new Vector3(0F, 84.8299F, 324.7619F),
                        new Vector3(0.75F, 0.75F, 0.75F)
                    )
                }
            ));
            // On Muzzle at 0.75 scale. (270, 270, 0) is a -90 turn about x followed by a -90 turn
            // about y.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Medkit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayMedkit"),
                        "Muzzle",
                        new Vector3(-0.15269F, -0.13413F, -0.8174F),
                        new Vector3(270F, 270F, 0F),
                        new Vector3(0.75F, 0.75F, 0.75F)
                    )
                }
            ));
            // On HandR at 0.1 scale with all three angles set. MissileVoid copies every vector, so
            // both launchers share one pose.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Missile"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayMissileLauncher"),
                        "HandR",
                        new Vector3(-0.29487F, -0.08857F, -0.29376F),
                        new Vector3(9.60957F, 160.7295F, 261.3232F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Offset, angles and scale match the Missile group exactly; only the key and prefab
            // name change.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["MissileVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayMissileLauncherVoid"),
                        "HandR",
                        new Vector3(-0.29487F, -0.08857F, -0.29376F),
                        new Vector3(9.60957F, 160.7295F, 261.3232F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On GunR at 0.1 scale, unrotated, 0.37915 along y, the furthest along y of the GunR
            // groups.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["MoreMissile"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayICBM"),
                        "GunR",
                        new Vector3(-0.00707F, 0.37915F, 0.09777F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Closest to the Muzzle origin of the ten Muzzle groups, at 0.35644 along negative z.
            // The angles 89.99996 and 270.0001 are within 0.0001 of 90 and 270.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["MoveSpeedOnKill"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGrappleHook"),
                        "Muzzle",
                        new Vector3(0F, -0.02516F, -0.35644F),
                        new Vector3(292.1078F, 89.99996F, 270.0001F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // The deepest Muzzle placement, 1.18973 along negative z. By the (x, 180, 180) rule it
            // equals an x turn of -110.1331. MushroomVoid copies it.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Mushroom"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayMushroom"),
                        "Muzzle",
                        new Vector3(0F, 0.04336F, -1.18973F),
                        new Vector3(290.1331F, 180F, 180F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Same pose as Mushroom on Muzzle at 0.1 scale, with only the key and prefab changed.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["MushroomVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayMushroomVoid"),
                        "Muzzle",
                        new Vector3(0F, 0.04336F, -1.18973F),
                        new Vector3(290.1331F, 180F, 180F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Within about 0.0096 units of the LunarPrimaryReplacement eye on Muzzle, unrotated at
            // 0.1 scale.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["NearbyDamageBonus"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayDiamond"),
                        "Muzzle",
                        new Vector3(0.25217F, -0.09576F, -0.8768F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On HandL at 0.1 scale. 352.5879 is -7.4121, and the yaw 269.5538 is -90.4462, close
            // to a quarter turn.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["NovaOnLowHealth"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayJellyGuts"),
                        "HandL",
                        new Vector3(0.03324F, -0.01458F, -0.07482F),
                        new Vector3(352.5879F, 269.5538F, 30.13444F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On the Chest at 0.2 scale with no rotation, offset positively along all three axes.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["OutOfCombatArmor"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayOddlyShapedOpal"),
                        "Chest",
                        new Vector3(0.13739F, 0.21313F, 0.13242F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On the Chest at 0.1 scale, 0.40627 along y and 0.32673 along negative z. 357.9481 is
            // a -2.0519 roll.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ParentEgg"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayParentEgg"),
                        "Chest",
                        new Vector3(-0.19889F, 0.40627F, -0.32673F),
                        new Vector3(59.30617F, 20.56151F, 357.9481F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // At the Pelvis origin with no offset and scale 1. The flip triple equals a 180-degree
            // turn about x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["PermanentDebuffOnHit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayScorpion"),
                        "Pelvis",
                        new Vector3(0F, 0F, 0F),
                        new Vector3(-0.00001F, 180F, 180F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // On ThighL at 0.25 scale. By the (x, 180, 180) rule, (60, 180, 180) equals a single
            // 120-degree turn about x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["PersonalShield"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayShieldGenerator"),
                        "ThighL",
                        new Vector3(0F, 0.23643F, -0.06101F),
                        new Vector3(60F, 180F, 180F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // On the Chest at 0.2 scale. With z exactly 180, (71.08897, 195.637, 180) equals an x
            // turn of 108.91103 followed by a y turn of 15.637.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Phasing"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayStealthkit"),
                        "Chest",
                        new Vector3(-0.18265F, 0.26151F, -0.36851F),
                        new Vector3(71.08897F, 195.637F, 180F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On HandL at 0.25 scale with a single 90-degree turn about x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["PrimarySkillShuriken"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayShuriken"),
                        "HandL",
                        new Vector3(-0.02145F, 0.05095F, -0.04379F),
                        new Vector3(90F, 0F, 0F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // Just behind the Chest origin along z, at 0.1 scale and unrotated. The 0.00001 x
            // offset is effectively zero.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["RandomDamageZone"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayRandomDamageZone"),
                        "Chest",
                        new Vector3(0.00001F, 0.06566F, -0.09133F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On ThighL at 0.2 scale, offset slightly negative on all three axes and turned about
            // all three.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["RegeneratingScrap"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayRegeneratingScrap"),
                        "ThighL",
                        new Vector3(-0.10349F, -0.02032F, -0.02738F),
                        new Vector3(12.67568F, 105.6867F, 190.2213F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On GunL at 0.1 scale, 0.26051 along z. By the (x, 180, 180) rule it equals an x turn
            // of -106.2324.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["SecondarySkillMagazine"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayDoubleMag"),
                        "GunL",
                        new Vector3(0.03626F, 0.25043F, 0.26051F),
                        new Vector3(286.2324F, 180F, 180F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Scale 0.025 ties with Feather as the smallest. On LowerArmL, the z angle of -0.00001
            // is effectively zero, leaving a -36.5688 x tilt and a 249.3649 yaw.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Seed"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplaySeed"),
                        "LowerArmL",
                        new Vector3(-0.05619F, 0.07175F, 0.01755F),
                        new Vector3(323.4312F, 249.3649F, -0.00001F),
                        new Vector3(0.025F, 0.025F, 0.025F)
                    )
                }
            ));
            // On the Chest at 0.2 scale. 285.1101 is -74.8899 about x, with a 10.00615 roll.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["ShockNearby"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayTeslaCoil"),
                        "Chest",
                        new Vector3(-0.13793F, 0.1943F, -0.28491F),
                        new Vector3(285.1101F, 0F, 10.00615F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // The only CalfL group besides VoidMegaCrabItem. The flip triple turns it 180 about x
            // at 0.1 scale.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["SiphonOnLowHealth"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplaySiphonOnLowHealth"),
                        "CalfL",
                        new Vector3(0F, 0.09453F, -0.0653F),
                        new Vector3(-0.00001F, 180F, 180F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Almost exactly at the Chest origin at 0.4 scale, with a yaw of 338.3918, which is
            // -21.6082. SlowOnHitVoid copies it.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["SlowOnHit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBauble"),
                        "Chest",
                        new Vector3(0.03091F, -0.00001F, 0F),
                        new Vector3(0F, 338.3918F, 0F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // Same pose as SlowOnHit, so the two baubles share one spot on the Chest.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["SlowOnHitVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBaubleVoid"),
                        "Chest",
                        new Vector3(0.03091F, -0.00001F, 0F),
                        new Vector3(0F, 338.3918F, 0F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // On the Chest at 0.1 scale, far out at (0.25978, 0.31751, -0.1879). The yaw of
            // 100.978 is the main turn.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["SprintArmor"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBuckler"),
                        "Chest",
                        new Vector3(0.25978F, 0.31751F, -0.1879F),
                        new Vector3(341.1178F, 100.978F, 19.03026F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On HandR at 0.4 scale with only a yaw of 82.02044.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["SprintBonus"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplaySoda"),
                        "HandR",
                        new Vector3(0.04132F, -0.01992F, -0.07778F),
                        new Vector3(0F, 82.02044F, 0F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // On Pelvis at 0.25 scale. The roll of 154.7494 is 25.2506 short of the 180 in the
            // plain flip triples.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["SprintOutOfCombat"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayWhip"),
                        "Pelvis",
                        new Vector3(-0.26018F, 0.00331F, 0.00927F),
                        new Vector3(-0.00001F, 180F, 154.7494F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // On ThighR at 0.2 scale. By the (x, 180, 180) rule it equals an x turn of -137.3214.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["SprintWisp"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBrokenMask"),
                        "ThighR",
                        new Vector3(-0.00001F, 0.24895F, -0.03441F),
                        new Vector3(317.3214F, 180F, 180F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On CalfR, the bone whose mesh the Hoof group masks, at 0.1 scale, with a 75.20986 x
            // turn and a 270 roll.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Squid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplaySquidTurret"),
                        "CalfR",
                        new Vector3(0.13508F, 0.15426F, -0.04073F),
                        new Vector3(75.20986F, 0F, 270F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On GunL at 0.2 scale. 337.0306 is -22.9694 and 327.8457 is -32.1543, beside an
            // 18.39093 x tilt.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["StickyBomb"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayStickyBomb"),
                        "GunL",
                        new Vector3(0.051F, 0.14163F, 0.16179F),
                        new Vector3(18.39093F, 337.0306F, 327.8457F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On the Chest at 0.1 scale, 0.31352 along y and 0.27416 along negative z, turned
            // about all three axes.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["StrengthenBurn"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGasTank"),
                        "Chest",
                        new Vector3(-0.18644F, 0.31352F, -0.27416F),
                        new Vector3(40.70905F, 13.07178F, 1.2476F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // At full scale 1 on Pelvis. The roll of 89.99998 is within 0.00002 of 90.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["StunChanceOnHit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayStunGrenade"),
                        "Pelvis",
                        new Vector3(-0.18795F, -0.00001F, -0.07074F),
                        new Vector3(70.49339F, 156.6409F, 89.99998F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // On UpperArmR at 0.1 scale with a 270 roll, which is -90.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Syringe"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplaySyringeCluster"),
                        "UpperArmR",
                        new Vector3(0.01845F, 0.03001F, 0.00003F),
                        new Vector3(0F, 0F, 270F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // At scale 1, 0.90166 along negative Chest z, with a yaw of 329.0994, which is
            // -30.9006.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Talisman"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayTalisman"),
                        "Chest",
                        new Vector3(0.04948F, 0.00004F, -0.90166F),
                        new Vector3(0F, 329.0994F, 0F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // No offset and no rotation, so on UpperArmL only the prefab's own shape and the 0.3
            // scale decide how the razorwire looks.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Thorns"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayRazorwireLeft"),
                        "UpperArmL",
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // On the head at 0.1 scale, at negative x. 316.8379 is -43.1621 and 317.6933 is
            // -42.3067.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["TitanGoldDuringTP"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGoldHeart"),
                        "Head",
                        new Vector3(-0.23181F, 0.19679F, -0.05975F),
                        new Vector3(10.11879F, 316.8379F, 317.6933F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On the head at 0.2 scale, at positive x. The yaw of 132.4948 and the roll of
            // 188.6654 set its facing.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["TPHealingNova"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGlowFlower"),
                        "Head",
                        new Vector3(0.12438F, 0.08503F, -0.15264F),
                        new Vector3(10.61431F, 132.4948F, 188.6654F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On Pelvis at 0.6 scale. 321.1866 is -38.8134 and 279.4453 is -80.5547.
            // TreasureCacheVoid copies every vector.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["TreasureCache"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayKey"),
                        "Pelvis",
                        new Vector3(0.20025F, -0.06225F, 0.12587F),
                        new Vector3(13.68541F, 321.1866F, 279.4453F),
                        new Vector3(0.6F, 0.6F, 0.6F)
                    )
                }
            ));
            // Same offset, angles and scale as TreasureCache; only the key and the DisplayKeyVoid
            // prefab differ.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["TreasureCacheVoid"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayKeyVoid"),
                        "Pelvis",
                        new Vector3(0.20025F, -0.06225F, 0.12587F),
                        new Vector3(13.68541F, 321.1866F, 279.4453F),
                        new Vector3(0.6F, 0.6F, 0.6F)
                    )
                }
            ));
            // One prefab loaded twice, once per upper arm, both at the bone origin and 0.25 scale.
            // The rolls of 101.8453 and 79.69863 sum to about 181.5, but the left ring also
            // carries x and y turns, so the pair is not a plain mirror.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["UtilitySkillMagazine"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayAfterburnerShoulderRing"),
                        "UpperArmR",
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0F, 0F, 101.8453F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    ),
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayAfterburnerShoulderRing"),
                        "UpperArmL",
                        new Vector3(0F, 0F, 0F),
                        new Vector3(5.87933F, 209.4046F, 79.69863F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // At the CalfL origin at 0.1 scale, tilted 37.94162 about x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["VoidMegaCrabItem"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayMegaCrabItem"),
                        "CalfL",
                        new Vector3(0F, 0F, 0F),
                        new Vector3(37.94162F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On UpperArmL at half scale. 353.4107 is a -6.5893 roll beside a 38.78278 x tilt.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["WarCryOnMultiKill"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayPauldron"),
                        "UpperArmL",
                        new Vector3(0.03709F, 0.22272F, 0.04961F),
                        new Vector3(38.78278F, 10.44462F, 353.4107F),
                        new Vector3(0.5F, 0.5F, 0.5F)
                    )
                }
            ));
            // The last group of the first alphabetical run. On GunR at 0.25 scale, the yaw
            // 90.00001 is within 0.00001 of 90 and 270 is -90 about x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["WardOnLevel"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayWarbanner"),
                        "GunR",
                        new Vector3(-0.00002F, 0.23067F, 0.15244F),
                        new Vector3(270F, 90.00001F, 0F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // Starts the second alphabetical run of keys. On the Chest at 0.4 scale, with 341.8869
            // as -18.1131 and 322.5006 as -37.4994.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BFG"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBFG"),
                        "Chest",
                        new Vector3(0.08595F, 0.21269F, -0.14902F),
                        new Vector3(356.9302F, 341.8869F, 322.5006F),
                        new Vector3(0.4F, 0.4F, 0.4F)
                    )
                }
            ));
            // Unrotated at 0.7 scale, far out at 0.60421 along Chest x and 0.57657 along negative
            // z.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Blackhole"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGravCube"),
                        "Chest",
                        new Vector3(0.60421F, 0.28603F, -0.57657F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.7F, 0.7F, 0.7F)
                    )
                }
            ));
            // Two different prefabs on two bones, both at scale 1: a hat on the head and a gun on
            // the Chest. BossHunterConsumed reuses the hat's exact head pose but has no
            // counterpart for the Chest rule.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BossHunter"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayTricornGhost"),
                        "Head",
                        new Vector3(0.02756F, 0.33536F, -0.04116F),
                        new Vector3(26.22608F, 0F, 0F),
                        new Vector3(1F, 1F, 1F)
                    ),
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBlunderbuss"),
                        "Chest",
                        new Vector3(0.9303F, 0.75718F, -0.2324F),
                        new Vector3(90F, 315.9429F, 0F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // Copies only the head rule of the BossHunter group, so the used hat takes the same
            // place as the earlier one.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BossHunterConsumed"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayTricornUsed"),
                        "Head",
                        new Vector3(0.02756F, 0.33536F, -0.04116F),
                        new Vector3(26.22608F, 0F, 0F),
                        new Vector3(1F, 1F, 1F)
                    )
                }
            ));
            // On HandL at 0.05 scale with a single 29.77753-degree roll.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["BurnNearby"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayPotion"),
                        "HandL",
                        new Vector3(0.02877F, -0.03763F, -0.10299F),
                        new Vector3(0F, 0F, 29.77753F),
                        new Vector3(0.05F, 0.05F, 0.05F)
                    )
                }
            ));
            // Just off the Chest origin, 0.1285 along negative z, at 0.1 scale, turned 180 about
            // y.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Cleanse"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayWaterPack"),
                        "Chest",
                        new Vector3(0.00001F, 0.08202F, -0.1285F),
                        new Vector3(0F, 180F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // Centred on Chest x at half scale. An 84.18402 x turn follows a 180 yaw.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["CommandMissile"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayMissileRack"),
                        "Chest",
                        new Vector3(0F, 0.22281F, -0.24387F),
                        new Vector3(84.18402F, 180F, 0F),
                        new Vector3(0.5F, 0.5F, 0.5F)
                    )
                }
            ));
            // On the head at 0.25 scale, unrotated, 0.69472 along z, the largest head offset in
            // the file.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["CritOnUse"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayNeuralImplant"),
                        "Head",
                        new Vector3(-0.00001F, 0.31177F, 0.69472F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.25F, 0.25F, 0.25F)
                    )
                }
            ));
            // On HandL at 0.1 scale, turned about all three axes, with 282.3277 as -77.6723 of
            // yaw.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["DeathProjectile"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayDeathProjectile"),
                        "HandL",
                        new Vector3(-0.08925F, -0.02373F, -0.07659F),
                        new Vector3(70.75671F, 282.3277F, 11.65827F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On Pelvis at half scale. An 83.19177 yaw sits beside a 180 roll.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["DroneBackup"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayRadio"),
                        "Pelvis",
                        new Vector3(0.19548F, -0.04333F, -0.05619F),
                        new Vector3(0F, 83.19177F, 180F),
                        new Vector3(0.5F, 0.5F, 0.5F)
                    )
                }
            ));
            // On Pelvis at 0.3 scale with one 90-degree x turn.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["FireBallDash"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayEgg"),
                        "Pelvis",
                        new Vector3(0.15962F, -0.00002F, -0.00138F),
                        new Vector3(90F, 0F, 0F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // On the Chest at 0.3 scale, offset negatively along all three axes, with only a
            // 49.20116 yaw.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Fruit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayFruit"),
                        "Chest",
                        new Vector3(-0.06597F, -0.09094F, -0.13058F),
                        new Vector3(0F, 49.20116F, 0F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // On the head at 0.6 scale. 323.0464 is a -36.9536 tilt about x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["GainArmor"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayElephantFigure"),
                        "Head",
                        new Vector3(0F, 0.24203F, -0.10288F),
                        new Vector3(323.0464F, 0F, 0F),
                        new Vector3(0.6F, 0.6F, 0.6F)
                    )
                }
            ));
            // Centred on Chest x, unrotated, at 0.3 scale.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Gateway"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayVase"),
                        "Chest",
                        new Vector3(0F, 0.18661F, -0.24945F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.3F, 0.3F, 0.3F)
                    )
                }
            ));
            // On the Chest at 0.2 scale, 0.69364 along y, the largest Chest y offset in the file.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["GoldGat"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGoldGat"),
                        "Chest",
                        new Vector3(-0.2049F, 0.69364F, -0.29167F),
                        new Vector3(348.3431F, 45.79039F, 356.165F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On the head at 0.2 scale with no rotation.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["GummyClone"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayGummyClone"),
                        "Head",
                        new Vector3(-0.04215F, 0.11151F, -0.1261F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // Centred on the Chest, 0.0821 along negative z, at 0.15 scale, with a 15.77955 x
            // tilt.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Jetpack"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBugWings"),
                        "Chest",
                        new Vector3(0F, 0.00001F, -0.0821F),
                        new Vector3(15.77955F, 0F, 0F),
                        new Vector3(0.15F, 0.15F, 0.15F)
                    )
                }
            ));
            // On LowerArmL at 0.1 scale. By the (x, 180, 180) rule it equals an x turn of
            // -156.7938.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["LifestealOnHit"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayLifestealOnHit"),
                        "LowerArmL",
                        new Vector3(-0.00444F, 0.00267F, 0.11214F),
                        new Vector3(336.7938F, 180F, 180F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // The arm prefab is placed at the Chest origin with no turn and scale 1, and the
            // second rule masks the right arm. As with Hoof, the prefab's side and the LimbFlags
            // side must stay matched.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Lightning"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayLightningArmRight"),
                        "Chest",
                        new Vector3(0F, 0F, 0F),
                        new Vector3(0F, 0F, 0F),
                        new Vector3(1F, 1F, 1F)
                    ),
                    ItemDisplays.CreateLimbMaskDisplayRule(LimbFlags.RightArm)
                }
            ));
            // On Pelvis at 0.2 scale, at negative x. The flip triple equals a 180 turn about x.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Molotov"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayMolotov"),
                        "Pelvis",
                        new Vector3(-0.1736F, -0.00001F, 0F),
                        new Vector3(-0.00001F, 180F, 180F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // On Pelvis at 0.7 scale. The yaw 306.6231 is -53.3769 and the roll 255.2241 is
            // -104.7759.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["MultiShopCard"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayExecutiveCard"),
                        "Pelvis",
                        new Vector3(0.18102F, -0.03633F, 0.13942F),
                        new Vector3(0.42736F, 306.6231F, 255.2241F),
                        new Vector3(0.7F, 0.7F, 0.7F)
                    )
                }
            ));
            // The last Muzzle group, 1.13104 along negative z at 0.1 scale, with a 53.5405 x tilt.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["QuestVolatileBattery"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayBatteryArray"),
                        "Muzzle",
                        new Vector3(0.07208F, -0.07546F, -1.13104F),
                        new Vector3(53.5405F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On ThighR at 0.1 scale. By the (x, 180, 180) rule it equals an x turn of -138.6689.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Recycle"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayRecycler"),
                        "ThighR",
                        new Vector3(0.14144F, 0.12928F, 0.00333F),
                        new Vector3(318.6689F, 180F, 180F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // The second Root-anchored group, far off at (-0.54368, 0.8338, -1.15286), turned 90
            // about x at 0.1 scale.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Saw"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplaySawmerangFollower"),
                        "Root",
                        new Vector3(-0.54368F, 0.8338F, -1.15286F),
                        new Vector3(90F, 0F, 0F),
                        new Vector3(0.1F, 0.1F, 0.1F)
                    )
                }
            ));
            // On the Chest at 0.2 scale. 334.027 is -25.973 about x, with a yaw near 182.4 and a
            // roll near 178.9.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["Scanner"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayScanner"),
                        "Chest",
                        new Vector3(-0.04659F, 0.22645F, -0.16198F),
                        new Vector3(334.027F, 182.4031F, 178.9471F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
            // Centred on Chest x at 0.05 scale, turned 180 about y.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["TeamWarCry"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayTeamWarCry"),
                        "Chest",
                        new Vector3(0F, 0.20426F, -0.20374F),
                        new Vector3(0F, 180F, 0F),
                        new Vector3(0.05F, 0.05F, 0.05F)
                    )
                }
            ));
            // The last group appended. On Pelvis at 0.2 scale with a single 180 roll; any group
            // added below it joins the end of the list.
            itemDisplayRules.Add(GhoulMod.Modules.ItemDisplays.CreateDisplayRuleGroupWithRules(
                GhoulMod.Modules.ItemDisplays.KeyAssets["VendingMachine"],
                new ItemDisplayRule[]
                {
                    ItemDisplays.CreateDisplayRule(
                        ItemDisplays.LoadDisplay("DisplayVendingMachine"),
                        "Pelvis",
                        new Vector3(0.1803F, -0.04813F, -0.08484F),
                        new Vector3(0F, 0F, 180F),
                        new Vector3(0.2F, 0.2F, 0.2F)
                    )
                }
            ));
        }
    }
}
