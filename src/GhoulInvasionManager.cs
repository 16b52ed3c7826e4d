/*
 * Schedules feral-ghoul invasions and rewards players who kill the invaders. Each physics tick
 * checks whether an invasion is due, either because the run stopwatch has entered a new 300-second
 * cycle or because the registered ghoul's rage is full. When one is due, it spawns one hostile
 * copy of every player ghoul through the director and groups the copies into one combat squad. A
 * global death hook watches for those copies dying for good. If the killer is at full rage, the
 * registered ghoul's rage is cleared and a droplet offering two choices from the ghoul drop table
 * is launched. SetGhoul must supply the ghoul before the rage trigger can fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using EntityStates.ImpMonster;
using GhoulMod.Survivors.Ghoul.Components;
using R2API;
using GhoulMod.Survivors.Ghoul;

public class GhoulInvasionManager : MonoBehaviour
{
    /// <summary>
    /// Length of one invasion cycle, in seconds of run stopwatch time.
    /// </summary>
    private readonly float invasionInterval = 300f;
    public int lastStageCount = -1;


    /// <summary>
    /// The cycle index at which the last invasion happened or was suppressed. An invasion only
    /// fires by timer when the current index moves past it.
    /// </summary>
    private int previousInvasionCycle;

    /// <summary>
    /// Base scene names where invasions never start. They are compared against
    /// SceneDef.baseSceneName, so variants of the same base scene are covered.
    /// </summary>
    public List<string> restrictedStages = new List<string>()
    {
        {"moon"},
        {"moon2"},
        {"limbo"},
        {"bazaar"},
        {"voidstage"},
        {"arena"},
        {"mysteryspace"},
        {"meridian"},
        {"voidraid"}
    };
    private Run run;

    private GhoulWeaponComponent _ghoul;

    /// <summary>
    /// One generator shared by every manager and every drop, so successive drops draw their options
    /// from one continuing sequence.
    /// </summary>
    private static readonly Xoroshiro128Plus treasureRng = new Xoroshiro128Plus(0UL);

    public int currentStageCount;

    public static event Action<DamageReport> onFeralGhoulDeath;

    private PickupDropTable dropTable;
    /// <summary>
    /// The scene of the last invasion. hasSpawnedThisStage compares against it to allow at most one
    /// invasion per stage.
    /// </summary>
    private SceneDef lastSpawnSceneDef;

    private void Start()
    {
        // The run is captured once here, and FixedUpdate and GetCurrentInvasionCycle read it every
        // tick.
        this.run = Run.instance;
        this.dropTable = ScriptableObject.CreateInstance<GhoulItemDropTable>();

    }
    private void OnEnable()
    {
        // Subscribed on enable and removed in OnDisable, so a disabled manager never receives
        // deaths.
        GlobalEventManager.onCharacterDeathGlobal += OnCharacterDeathGlobal;
    }

    private void OnDisable()
    {
        GlobalEventManager.onCharacterDeathGlobal -= OnCharacterDeathGlobal;
    }

    private void FixedUpdate()
    {

        var currInvasionCycle = GetCurrentInvasionCycle();

        // The order matters. hasSpawnedThisStage runs first and keeps resyncing the cycle while on
        // an invaded stage. The rage threshold is read only after isRageFull has confirmed that
        // _ghoul exists, and a threshold of zero or less never triggers by rage alone.
        if(!hasSpawnedThisStage() && !isRestrictedStage() && (previousInvasionCycle < currInvasionCycle || (isRageFull(_ghoul) && _ghoul.rageThreshold > 0)))
        {
            // The scene and cycle are recorded before spawning, so the next tick already sees this
            // stage as invaded.
            lastSpawnSceneDef = SceneCatalog.mostRecentSceneDef;
            previousInvasionCycle = currInvasionCycle;
            PerformInvasion();
        }
      
        currentStageCount = run.stageClearCount;
    }
    public void SetGhoul(GhoulWeaponComponent ghoul)
    {
        _ghoul = ghoul;
    }
    private void OnCharacterDeathGlobal(DamageReport damageReport)
    {
        CharacterBody body = damageReport.victimBody;
        Inventory inventory = damageReport.victimMaster?.inventory;
        if (!inventory) return;
        // Drops happen only on a feral copy's final death: any pending revive from extra-life
        // items, the extra-life buff or the heal-and-revive equipment blocks the drop. The killer
        // must exist and be at full rage.
        if (body.HasBuff(GhoulBuffs.feralAffix) 
            && inventory.GetItemCountEffective(RoR2Content.Items.ExtraLife) == 0
            && inventory.GetItemCountEffective(DLC1Content.Items.ExtraLifeVoid) == 0
            && !body.HasBuff(DLC2Content.Buffs.ExtraLifeBuff)
            && body.equipmentSlot.equipmentIndex != DLC2Content.Equipment.HealAndRevive.equipmentIndex
            && damageReport.attacker
            && isRageFull(damageReport.attacker.GetComponent<GhoulWeaponComponent>())
            ) {

            _ghoul.rageValue = 0;
            ItemDrop(GhoulAssets.essenceObject, damageReport.victim.transform.position);
        }

    }

    /// <summary>
    /// Server-only. On clients it logs a warning and returns without dropping anything.
    /// </summary>
    public void ItemDrop(GameObject drop, Vector3 position)
    {
        if (!NetworkServer.active)
        {
            Debug.LogWarning("[Server] function 'System.Void RoR2.OptionChestBehavior::ItemDrop()' called on client");
            return;
        }
        var createPickupInfo = new GenericPickupController.CreatePickupInfo
        {
            pickerOptions = PickupPickerController.GenerateOptionsFromDropTable(2, dropTable, treasureRng),
            position = position,
            rotation = Quaternion.identity,
            prefabOverride = drop,

        };

        // The droplet is launched straight up at 20 units per second from the victim's position.
        PickupDropletController.CreatePickupDroplet(createPickupInfo, createPickupInfo.position, Vector3.up * 20f);
    }

    private bool isRageFull(GhoulWeaponComponent wep)
    {
        // A missing component counts as not full. Rage equal to the threshold already counts as
        // full, so 100 of 100 is full.
        if(wep && wep.rageValue >= wep.rageThreshold)
            return true;
        return false;
    }

    private int GetCurrentInvasionCycle()
    {
        // Floors the elapsed time into a cycle index. For example, 650 s / 300 = 2.17 gives cycle
        // 2, and cycle 3 begins at 900 s.
        return Mathf.FloorToInt(run.GetRunStopwatch() / invasionInterval);
    }

    private bool isRestrictedStage()
    {
        if (restrictedStages.Contains(SceneCatalog.GetSceneDefForCurrentScene().baseSceneName))
        {
            return true;
        }

        return false;
    }

    public bool hasSpawnedThisStage() 
    {
        if (SceneCatalog.mostRecentSceneDef == lastSpawnSceneDef)
        {
            // Keeps the stored cycle at the current one for as long as this stage stays invaded. A
            // cycle boundary crossed during the stage therefore doesn't trigger an invasion the
            // moment the next stage loads.
            previousInvasionCycle = GetCurrentInvasionCycle();
            return true;
        }

        return false;
    }


    public static void PerformInvasion()
    {

        // Reverse buffers the master list, so masters spawned by CreateDoppelganger during the
        // loop don't change the sequence being walked.
        foreach (CharacterMaster master in CharacterMaster.readOnlyInstancesList.Reverse())
        {
            // Only human-controlled player masters whose body carries the ghoul name token get a
            // copy.
            if (master.teamIndex == TeamIndex.Player &&
                master.playerCharacterMasterController &&
                master.GetBody() &&
                master.GetBody().baseNameToken == "WELREREN_GHOUL_NAME")
            {
                CreateDoppelganger(master);
            }
        }
    }
    private static void CreateDoppelganger(CharacterMaster srcCharacterMaster)
    {

        SpawnCard card = GhoulFeralSpawnCard.GetSpawnCard(srcCharacterMaster);
        if (!card)
        {
            return;
        }

        Transform spawnTarget;
        DirectorCore.MonsterSpawnDistance spawnDistance;

        // With a teleporter present, copies spawn at standard range around it. Otherwise they
        // spawn at far range around the player.
        if (TeleporterInteraction.instance)
        {
            spawnTarget = TeleporterInteraction.instance.transform;
            spawnDistance = DirectorCore.MonsterSpawnDistance.Standard;
        }
        else
        {
            spawnTarget = srcCharacterMaster.GetBody().coreTransform;
            spawnDistance = DirectorCore.MonsterSpawnDistance.Far;
        }

        var directorPlacementRule = new DirectorPlacementRule
        {
            spawnOnTarget = spawnTarget,
            placementMode = DirectorPlacementRule.PlacementMode.NearestNode
        };
        DirectorCore.GetMonsterSpawnDistance(spawnDistance, out directorPlacementRule.minDistance, out directorPlacementRule.maxDistance);
        var directorSpawnRequest = new DirectorSpawnRequest(card, directorPlacementRule, null);
        directorSpawnRequest.teamIndexOverride = TeamIndex.Monster;
        directorSpawnRequest.ignoreTeamMemberLimit = true;
        CombatSquad doppelgangerSquad = null;
        // The squad is created lazily by the first successful spawn. Each copy gets the feral
        // buff, which OnCharacterDeathGlobal looks for, and one random item from the mutation
        // tier.
        directorSpawnRequest.onSpawnedServer += (result) =>
        {
            if (!doppelgangerSquad)
            {
                doppelgangerSquad = Instantiate(LegacyResourcesAPI.Load<GameObject>("Prefabs/NetworkedObjects/Encounters/ShadowCloneEncounter")).GetComponent<CombatSquad>();
            }

            result.spawnedInstance.GetComponent<CharacterMaster>().GetBody().AddBuff(GhoulBuffs.feralAffix);
            result.spawnedInstance.GetComponent<CharacterMaster>().inventory.GiveRandomItems(1, new ItemTier[] { GhoulItems.mutationTier.tier });
            doppelgangerSquad.AddMember(result.spawnedInstance.GetComponent<CharacterMaster>());
        };
        DirectorCore.instance.TrySpawnObject(directorSpawnRequest);
        // The squad is networked only if the spawn callback ran during TrySpawnObject. When no
        // copy was placed, it stays null and nothing is spawned.
        if (doppelgangerSquad)
        {
            NetworkServer.Spawn(doppelgangerSquad.gameObject);
        }
        // The card is destroyed once the spawn request has used it, so a new one is fetched for
        // each copy.
        UnityEngine.Object.Destroy(card);
    }

}
