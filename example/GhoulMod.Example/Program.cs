// The start: does the host's part (BepInEx loads the plug-in, the game collects its content) and prints what the plug-in registered.
using System;
using System.IO;
using System.Linq;
using RoR2;
using RoR2.Skills;
using Stubs;

// The plug-in dll is looked for beside this program's own binaries.
string dll = Path.Combine(AppContext.BaseDirectory, "GhoulMod.dll");
Host.LoadPlugins(dll);

// First throws if no survivor has this body name, so a failed registration stops the program here
// rather than printing partial output.
SurvivorDef survivor = SurvivorCatalog.allSurvivorDefs.First(s => s.bodyPrefab.name == "WelrerenGhoulBody");
CharacterBody body = survivor.bodyPrefab.GetComponent<CharacterBody>();
Console.WriteLine($"Survivor: {Language.GetString(survivor.displayNameToken)}, {Language.GetString(body.subtitleNameToken)}");
Console.WriteLine($"Body: {survivor.bodyPrefab.name}");
// The master is found by matching its CharacterMaster's body prefab against the survivor's; First
// throws if none was registered.
Console.WriteLine($"Master: {MasterCatalog.allMasters.First(m => m.GetComponent<CharacterMaster>().bodyPrefab == survivor.bodyPrefab).name}");
// There is one GenericSkill per skill slot, and each slot's family lists the names of its
// variants.
foreach (GenericSkill slot in survivor.bodyPrefab.GetComponents<GenericSkill>())
{
    var skills = slot.skillFamily.variants.Select(v => Language.GetString(v.skillDef.skillNameToken));
    Console.WriteLine($"Skill family {slot.skillFamily.name}: {string.Join(", ", skills)}");
}
// Skins are looked up by the body's catalog index, not by the prefab itself.
var skins = SkinCatalog.GetBodySkinDefs(BodyCatalog.FindBodyIndex(survivor.bodyPrefab)).Select(s => Language.GetString(s.nameToken));
Console.WriteLine($"Skins: {string.Join(", ", skins)}");
// Mutation items are recognised by the name of their tier def; the first check skips items that
// have no tier def.
var mutations = ItemCatalog.allItemDefs.Where(i => i._itemTierDef && i._itemTierDef.name == "GhoulMutationTier").Select(i => Language.GetString(i.nameToken));
Console.WriteLine($"Mutation items: {string.Join(", ", mutations)}");
Console.WriteLine(Host.Errors.Count == 0 ? "Loaded without errors." : $"{Host.Errors.Count} errors while loading.");
