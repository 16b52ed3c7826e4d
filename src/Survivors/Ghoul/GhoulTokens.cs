/*
 * Registers the English text for the Ghoul survivor through the mod's language module: name,
 * description, lore, outros, skins, skills, keywords, achievements and items. Keys are the
 * developer prefix plus "_GHOUL_" plus a suffix. Achievement keys come from Tokens helpers applied
 * to identifiers that GhoulUnlockables also passes to those helpers, so the two files must change
 * together. Long texts are built by concatenation with Environment.NewLine, and damage numbers are
 * inserted with string.Format.
 */
using System;
using GhoulMod.Modules;

namespace GhoulMod.Survivors.Ghoul
{
    public static class GhoulTokens
    {
        public static void Init()
        {
            AddGhoulTokens();

            // Runs after AddGhoulTokens, so every key and value has already reached
            // Modules.Language when PrintOutput receives the file name Ghoul.txt.
            GhoulMod.Modules.Language.PrintOutput("Ghoul.txt");
        }

        public static void AddGhoulTokens()
        {
            #region Ghoul
            // With a developer prefix of ABC, this gives ABC_GHOUL_, so the name key becomes
            // ABC_GHOUL_NAME. It matches the prefix field in GhoulItems and the literal used in
            // the achievement identifiers below.
            string prefix = GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_";

            // Environment.NewLine is the platform line break, so the breaks depend on the running
            // OS. Each "< ! >" tip is separated by two breaks, and the whole string ends with two
            // as well.
            string desc =
                "The Ghoul is a frenzied mid-ranged melee survivor that enters a feral rage, influencing their abilities. What caused this warped evolution? Nonetheless it's hellbent on one goal: sate it's neverending hunger."
                + "<color=#CCD3E0>" + Environment.NewLine + Environment.NewLine
                + "< ! > With it's natural regeneration stunted, it must damage enemies to nourish it's starved body."
                + Environment.NewLine + Environment.NewLine
                + "< ! > Ravenous Leap grants extreme map traversal and rapid movement with quick reaction time, releasing at the right time retains the most momentum."
                + Environment.NewLine + Environment.NewLine
                + "< ! > Retaliate blocks most incoming damage, charging up speed for the following dodge."
                + Environment.NewLine + Environment.NewLine
                + "< ! > Feeding Frenzy acts as a good finisher, resetting skill cooldowns on kill."
                + Environment.NewLine + Environment.NewLine;

            // The outro strings are plain text with no style tags; they are stored under
            // OUTRO_FLAVOR and OUTRO_FAILURE below.
            string outro = "..and so it left, it's hunger unsated.";
            string outroFailure = "..and so it vanished, the trauma sticking with those who escaped.";

            // This is a shared styled word. Each "X% Nourish" label below is a healing-styled
            // percentage, then this word, then text starting with ". ", giving for example "3%
            // Nourish. Impale ...".
            string nourish = "<style=cIsHealing>Nourish</style>"; 

            // One concatenated string. Paragraphs are separated by two line breaks; the final
            // radio line and the recovered-materials header are followed by three; each list item
            // is separated from its note by one.
            string lore =
                "Incident Report" + Environment.NewLine + "Transcript of recovered comms chatter:" + Environment.NewLine + Environment.NewLine +

"''That THING is not an imp!''"+ Environment.NewLine + Environment.NewLine +

"''I know an imp when I see one, I've pushed them back through their portals by the hundreds!''"+ Environment.NewLine + Environment.NewLine +

"''Man, I know what I saw! That thing was...eating one of them. The imps.''"+ Environment.NewLine + Environment.NewLine +

"''Damnit Soldier, get yourself together! And save the fairy tales for scaring the men around the campfire tonight. I want a proper report on the situation. Not losing anyone else to this thing.''"+ Environment.NewLine + Environment.NewLine +

"''...S-Sir, I wish I was kidding. Back at the crash site when we were recovering what was left of the Lieutenant, I heard noises behind one of the cargo containers. I found that...creature, squatting over the corpse of an imp, devouring it whole. It noticed me as I approached and sprouted...tendrils? And leapt away. But something around its neck got caught and left behind. I-I think you need to see this, sir.''"+ Environment.NewLine + Environment.NewLine +

"''What in the hell could possibly be this important? Gimme that, let's see what we're deali-"+ Environment.NewLine +
"No..."+ Environment.NewLine +
"Nonononono, that can't be right..."+ Environment.NewLine + Environment.NewLine +

"Get Command on the line, NOW!''"
+ Environment.NewLine + Environment.NewLine + Environment.NewLine +


"Further radio chatter unrecoverable due to extensive damage of comms hardware."+ Environment.NewLine + Environment.NewLine + Environment.NewLine +


"Other recovered materials include:" + Environment.NewLine + Environment.NewLine +
"- Two (2) UES Standard issue pistols"+ Environment.NewLine +
"Notes: Two empty magazines found in close proximity. One pistol had a third magazine forced in backwards."+ Environment.NewLine + Environment.NewLine +

"- The bodies and gear of Ensign [REDACTED] and Lt. Commander [REDACTED]." + Environment.NewLine +
"Notes: Identity was only able to be confirmed with DNA match."+ Environment.NewLine + Environment.NewLine +

"- Three (3) UES Dog Tags"+ Environment.NewLine +
"Notes: Required extensive cleaning and sanitizing. Two matched the bodies recovered." + Environment.NewLine +
"Remaining dog tag is not a member of [REDACTED] Squad, as all have been recovered. Unable to determine name on the tag, due to excessive warping and discoloration of the metal.";
            #endregion

            #region Ghoul
            // Core character tokens: each key is the prefix plus a suffix, and the values are the
            // locals built above.
            Modules.Language.Add(prefix + "NAME", "Ghoul");
            Modules.Language.Add(prefix + "DESCRIPTION", desc);
            Modules.Language.Add(prefix + "SUBTITLE", "Starved and Corrupt");
            Modules.Language.Add(prefix + "LORE", lore);
            Modules.Language.Add(prefix + "OUTRO_FLAVOR", outro);
            Modules.Language.Add(prefix + "OUTRO_FAILURE", outroFailure);

            // Skins
            Language.Add(prefix + "DEFAULT_SKIN_NAME", "Default");
            // Skin names and descriptions come in NAME/DESC pairs keyed by skin, such as
            // MASTERY_SKIN_NAME with MASTERY_SKIN_DESC.
            Language.Add(prefix + "DEFAULT_SKIN_DESC", "In the darkness, a red eye staring back was the last thing he saw.");
            Language.Add(prefix + "MASTERY_SKIN_NAME", "Tokyo");
            Language.Add(prefix + "MASTERY_SKIN_DESC", "It was him, John Ghoul");
            Language.Add(prefix + "GRAND_MASTERY_SKIN_NAME", "Fresh Blood");
            Language.Add(prefix + "GRAND_MASTERY_SKIN_DESC", "She lived vicariously though her new host, ever tempting his hunger.");
            Language.Add(prefix + "CANNIBAL_MASTERY_SKIN_NAME", "Unraveled");
            Language.Add(prefix + "CANNIBAL_MASTERY_SKIN_DESC", "Battered and broken, he indulged in his own.");
            Language.Add(prefix + "CARNAGE_SKIN_NAME", "Carnage");
            Language.Add(prefix + "CARNAGE_SKIN_DESC", "An unholy union bound in blood.");
            Language.Add(prefix + "EARLY_SUPPORTER_SKIN_NAME", "<style=cDeath>Early Supporter</style>");
            Language.Add(prefix + "CLEANSED_SKIN_NAME", "Cleansed");
            Language.Add(prefix + "VOID_SKIN_NAME", "Infested");
            Language.Add(prefix + "VOID_SKIN_DESC", "It was found within the prison out of time. Adapting, Consuming.");

            // Passive
            Language.Add(prefix + "PASSIVE_NAME", "Abyss Starved");
            // Concatenation gives the styled Nourish word followed by " yourself on enemies to
            // regain health.", with no percentage in front.
            Language.Add(prefix + "PASSIVE_DESCRIPTION", nourish + " yourself on enemies to regain health.");

            Language.Add(prefix + "ALT_PASSIVE_NAME", "Hellish Mutation");
            // This is literal text only; nothing in this file enforces the once-per-stage or drop
            // behavior it describes.
            Language.Add(prefix + "ALT_PASSIVE_DESCRIPTION", "Filling the <style=cIsdamage>Rage</style> meter summons a feral mutated Ghoul once per stage. Slaying them drops Essence to <style=cDeath>Evolve</style> with.");


            // Misc
            Language.Add(prefix + "MISC_NAME", "Feral Rage");
            // A plain string with inline style tags: cIsDamage marks damage words and cIsUtility
            // marks utility words.
            Language.Add(prefix + "MISC_DESCRIPTION", "Build <style=cIsDamage>Rage</style> by dealing or taking <style=cIsDamage>damage</style>. When full, all skills gain <style=cIsUtility>Enraged effects</style> for a brief duration");

            // Primary
            Language.Add(prefix + "PRIMARY_STAB_NAME", "Gnawing Hunger");
            // string.Format fills {0} with 260f using the current culture, giving "260% damage".
            // Tags aside, the healing label, the nourish word and the formatted sentence join into
            // "3% Nourish. Impale enemies with your tendrils for 260% damage."
            Language.Add(prefix + "PRIMARY_STAB_DESCRIPTION", "<style=cIsHealing>3% </style>" + 
                nourish + string.Format(". Impale enemies with your tendrils for <style=cIsDamage>{0}% damage</style>.", 260f));

            Language.Add(prefix + "PRIMARY_SWEEP_NAME", "Tenderize");
            // The 4% and 360 here are repeated in KEYWORD_GHOUL_E1 below, so a change to one
            // should be made to both.
            Language.Add(prefix + "PRIMARY_SWEEP_DESCRIPTION", "<style=cIsHealing>4% </style>" +
                nourish + string.Format(". Batter enemies with wide sweeps for <style=cIsDamage>{0}% damage</style>.", 360f));

            // Secondary
            Language.Add(prefix + "SECONDARY_GRAPPLE_NAME", "Ravenous Lunge");
            Language.Add(prefix + "SECONDARY_GRAPPLE_DESCRIPTION", "Anchor your tendrils into terrain. <style=cIsUtility>Swinging</style> towards aim direction.");

            Language.Add(prefix + "SECONDARY_ALTGRAPPLE_NAME", "Hollow Agility");
            // Only the damage figure is formatted here, and this description carries no Nourish
            // label.
            Language.Add(prefix + "SECONDARY_ALTGRAPPLE_DESCRIPTION", 
                string.Format("Pull yourself toward enemies and slash for <style=cIsDamage>{0}%</style> before bouncing away.", 200f));

            // Utility
            Language.Add(prefix + "UTILITY_BLOCK_NAME", "Retaliate");
            // The 125 armor figure is literal text, not a format argument; only 340 goes through
            // {0}.
            Language.Add(prefix + "UTILITY_BLOCK_DESCRIPTION", 
                "<style=cIsHealing>10% </style>" + 
                nourish + string.Format(". Charge to <style=cIsUtility>gain 125 armor</style> then launch forward for <style=cIsDamage>{0}% damage</style>.", 340f));

            Language.Add(prefix + "UTILITY_ENRAGED_SPIN_NAME", "Gormand");
            // The 8% and 400 here match KEYWORD_GHOUL_E3.
            Language.Add(prefix + "UTILITY_ENRAGED_SPIN_DESCRIPTION", "<style=cIsHealing>8% </style>" +
                nourish + string.Format(". Bound through the air for <style=cIsDamage>{0}% damage</style>. <style=cIsUtility>Ends Feral Rage on miss</style>.", 400f));

            Language.Add(prefix + "ALT_UTILITY_BLOCK_NAME", "Kebab");
            // This key pair and UTILITY_ENRAGED_DEVOUR below carry identical name and description
            // text, so editing one leaves the other unchanged.
            Language.Add(prefix + "ALT_UTILITY_BLOCK_DESCRIPTION",
                "<style=cIsHealing>15% </style>" +
                nourish + string.Format(". Charge to absorb incoming damage then skewer for <style=cIsDamage>{0}% damage</style>. Scales with damage absorbed.", 400f));

            Language.Add(prefix + "UTILITY_ENRAGED_DEVOUR_NAME", "Kebab");
            Language.Add(prefix + "UTILITY_ENRAGED_DEVOUR_DESCRIPTION",
                "<style=cIsHealing>15% </style>" +
                nourish + string.Format(". Charge to absorb incoming damage then skewer for <style=cIsDamage>{0}% damage</style>. Scales with damage absorbed.", 400f));

            Language.Add(prefix + "THIRD_EYE_SCREAM_NAME", "Howl");
            Language.Add(prefix + "THIRD_EYE_SCREAM_DESCRIPTION", "Release the building wails of pain. Perhaps this parasite is not ");
            // Special
            Language.Add(prefix + "SPECIAL_FRENZY_NAME", "Feeding Frenzy");
            // 625 is formatted into the dash text, while the 7% label and the Slayer prefix are
            // literal.
            Language.Add(prefix + "SPECIAL_FRENZY_DESCRIPTION", "<Style=cIsDamage>Slayer</style>. <style=cIsHealing>7% </style>" +
                nourish + string.Format(". Dash a short distance and impale the nearest enemy for <style=cIsDamage>{0}% damage</style>. <style=cIsUtility>Kills reset cooldowns</style>.", 625f));

            // The 1200 here matches KEYWORD_GHOUL_E4.
            Language.Add(prefix + "SPECIAL_ENRAGED_SLAM_NAME", "Gorge");
            Language.Add(prefix + "SPECIAL_ENRAGED_SLAM_DESCRIPTION", "<style=cIsHealing>15% </style>" +
                nourish + string.Format(". Make a small leap, then slam for <style=cIsDamage>{0}% damage</style>.", 1200f));

            Language.Add(prefix + "SPECIAL_HUNGRY_NAME", "Tantilize");
            // The "2x" stays literal before {0}, so 180f renders as "2x180% damage". Lacerating is
            // explained by KEYWORD_GHOUL_BLEED.
            Language.Add(prefix + "SPECIAL_HUNGRY_DESCRIPTION", "<Style=cDeath>Lacerating</style>. <style=cIsHealing>15% </style>" +
                nourish + string.Format(". Gut enemies with your tendrils for <style=cIsDamage>2x{0}% damage</style>, intensifying your hunger.", 180f));

            Language.Add(prefix + "SPECIAL_ENRAGED_BINGE_NAME", "Binge");
            // Renders as "4x280% damage", matching KEYWORD_GHOUL_E5.
            Language.Add(prefix + "SPECIAL_ENRAGED_BINGE_DESCRIPTION", "<style=cIsHealing>20% </style>" +
                nourish + string.Format(". Overcome by hunger, your tendrils flail for <style=cIsDamage>4x{0}% damage</style>.", 280f));

            Language.Add(prefix + "LORD_VISAGE_SPIKE_ATTACK_NAME", "Temp Name");
            Language.Add(prefix + "LORD_VISAGE_SPIKE_ATTACK_DESCRIPTION", "Temp Desciption");

            #region Achievements

            // Achievement keys come from Tokens.GetAchievementNameToken and
            // GetAchievementDescriptionToken applied to an identifier. GhoulUnlockables calls
            // GetAchievementNameToken on the same identifiers, so renaming one here means renaming
            // it there too.
            Language.Add(Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_masteryAchievement"), "Ghoul: Mastery");
            Language.Add(Tokens.GetAchievementDescriptionToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_masteryAchievement"), "As Ghoul, beat the game or obliterate on Monsoon (or Higher).");

            // Each achievement pair uses one identifier for both its name key and its description
            // key.
            Language.Add(Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_grandMasteryAchievement"), "Ghoul: Grandmastery");
            Language.Add(Tokens.GetAchievementDescriptionToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_grandMasteryAchievement"), "As Ghoul, beat the game or obliterate on Typhoon (or Higher).");

            Language.Add(Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_unravelAchievement"), "Ghoul: I Am A...");
            // GhoulUnlockables also uses the unravel identifier as the unlockable name for
            // doppelgangerUnlockableDef.
            Language.Add(Tokens.GetAchievementDescriptionToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_unravelAchievement"), "As Ghoul, consume your doppelganger.");

            Language.Add(Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_frenzyKillAchievement"), "Ghoul: All You Can Eat");
            Language.Add(Tokens.GetAchievementDescriptionToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_frenzyKillAchievement"), "As Ghoul, devour 6 enemies with Feeding Frenzy in under 11 seconds");

            Language.Add(Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_massiveBlockAchievement"), "Ghoul: Better to be hurt than hurt others");
            Language.Add(Tokens.GetAchievementDescriptionToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_massiveBlockAchievement"), "As Ghoul, store 1000 damage at once");

            Language.Add(Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_speedrunAchievement"), "Ghoul: Scarf it all");
            Language.Add(Tokens.GetAchievementDescriptionToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_speedrunAchievement"), "As Ghoul, reach the final boss within one minute of landing on the moon.");
            #endregion

            #region Keywords

            // The "X%" is literal text: this keyword explains the general Nourish rule, while each
            // skill states its own percentage.
            Language.Add(prefix + "KEYWORD_GHOUL_N1", "<style=cKeywordName>X% Nourish</style><style=cSub>This skill <style=cIsHealing>heals X% of your maximum health</style> per hit.</style>");

            // E1 to E6 describe enraged skill versions and repeat the numbers from the matching
            // skill tokens where those exist: 360 in E1 and PRIMARY_SWEEP, 400 in E3 and
            // UTILITY_ENRAGED_SPIN, 1200 in E4 and SPECIAL_ENRAGED_SLAM, and 280 in E5 and
            // SPECIAL_ENRAGED_BINGE.
            Language.Add(prefix + "KEYWORD_GHOUL_E1", string.Format("<style=cKeywordName>Enraged: Tenderize</style><style=cSub>Batter enemies with wide sweeps for <style=cIsDamage>{0}% damage</style> and <style=cIsHealing>4% Nourish</style>.</style>", 
                360f));

            // This argument is a float like the others and goes through the same default
            // formatting into {0}.
            Language.Add(prefix + "KEYWORD_GHOUL_E2", string.Format("<style=cKeywordName>Enraged: Hungering Maw</style><style=cSub><style=cDeath>Lacerating</style>. Throughout your grapple, impale enemies for <style=cIsDamage>{0}% damage</style>. <style=cIsUtility>Can Anchor enemies</style>.</style>",
                120.00001f));

            Language.Add(prefix + "KEYWORD_GHOUL_E3", string.Format("<style=cKeywordName>Enraged: Gormand</style><style=cSub>Bound through the air for <style=cIsDamage>{0}% damage</style> and <style=cIsHealing>8% Nourish</style>. <style=cIsUtility>Ends Feral Rage on miss</style>.</style>",
                400f));

            Language.Add(prefix + "KEYWORD_GHOUL_E4", string.Format("<style=cKeywordName>Enraged: Gorge</style><style=cSub>Make a small leap, then slam for <style=cIsDamage>{0}% damage</style>.</style>",
                1200f));

            Language.Add(prefix + "KEYWORD_GHOUL_E5", string.Format("<style=cKeywordName>Enraged: Binge</style><style=cSub>Overcome by hunger, your tendrils flail for <style=cIsDamage>4x{0}% damage</style> and <style=cIsHealing>20% Nourish</style>.</style>",
                280f));


            Language.Add(prefix + "KEYWORD_GHOUL_E6", string.Format("<style=cKeywordName>Enraged: TBD</style><style=cSub>Upon reaching your target, launch them forward dealing <style=cIsDamage>{0}% damage</style> to them and nearby enemies on impact.",
                600f));

            // Defines the Lacerating keyword named in the Tantilize description and in
            // KEYWORD_GHOUL_E2.
            Language.Add(prefix + "KEYWORD_GHOUL_BLEED", "<style=cKeywordName>Lacerating</style><style=cSub>This attack bleeds on hit, critical hits inflict Hemmorage</style>");
            #endregion

            // Interaction tokens: NAME, INTERACTION_PROMPT and INTERACTION_SUBTITLE share the
            // ESSENCE_PICKUP key stem.
            Language.Add(prefix + "ESSENCE_PICKUP_NAME", "Mutagenic Mass");
            Language.Add(prefix + "ESSENCE_PICKUP_INTERACTION_PROMPT", "Consume Mutation");
            Language.Add(prefix + "ESSENCE_PICKUP_INTERACTION_SUBTITLE", "Evolve Beyond...");

            Language.Add(prefix + "TEST_ITEM_NAME", "TestingItem");
            Language.Add(prefix + "TEST_ITEM_DESCRIPTION", "TestyTestTest");

            // Item text uses the same prefix as the prefix field in GhoulItems, with each item
            // given a NAME and a DESCRIPTION key that share one stem.
            Language.Add(prefix + "DEFAULT_ENRAGED_ITEM_NAME", "Wyrm Fragment");
            Language.Add(prefix + "DEFAULT_ENRAGED_ITEM_DESCRIPTION", "Fracured stone hide of a once great Wyrm, twisting flesh into rough appendages.");

            Language.Add(prefix + "SLAM_ITEM_NAME", "Chitosan Flesh");
            Language.Add(prefix + "SLAM_ITEM_DESCRIPTION", "Carapace from a beast of the Red Plane, its chitinous shell perfect for blunt force.");

            Language.Add(prefix + "ONE_EYE_KING_ITEM_NAME", "Lord's Visage");
            Language.Add(prefix + "ONE_EYE_KING_ITEM_DESCRIPTION", "The presence of [their eminence] radiates from within, invoke it's power as your own.");

            Language.Add(prefix + "VULTURE_ITEM_NAME", "Vulture Bone");
            Language.Add(prefix + "VULTURE_ITEM_DESCRIPTION", "The presence of [their eminence] radiates from within, invoke it's power as your own.");

            Language.Add(prefix + "THIRD_EYE_ITEM_NAME", "Third Eye");
            Language.Add(prefix + "THIRD_EYE_ITEM_DESCRIPTION", "Parasytic growth causing propetual pain in the host, let it fuel you.");
            #endregion
        }
    }
}
