/*
 * Gives a new spawn card named cscWelrerenFeralGhoul for the ghoul's doppelganger master prefab on
 * each call, or null when the source master or that prefab is missing.
 */
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul
{
    // Spawns a hostile feral copy of a player's ghoul.
    public class GhoulFeralSpawnCard : CharacterSpawnCard
    {
        public static GhoulFeralSpawnCard GetSpawnCard(CharacterMaster srcCharacterMaster)
        {
            if (!srcCharacterMaster || !GhoulSurvivor.doppelgangerMasterPrefab)
                return null;

            GhoulFeralSpawnCard spawnCard = ScriptableObject.CreateInstance<GhoulFeralSpawnCard>();
            spawnCard.name = "cscWelrerenFeralGhoul";
            spawnCard.prefab = GhoulSurvivor.doppelgangerMasterPrefab;
            return spawnCard;
        }
    }
}
