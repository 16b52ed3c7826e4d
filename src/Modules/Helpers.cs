/*
 * Finds the local player by scanning every player master controller for the one with authority. It
 * checks whether that player's chosen body prefab carries a GhoulWeaponComponent. It also defines
 * a network message that heals a player-controlled body by a whole-number percentage. The
 * properties re-scan the instance list on every read and cache nothing.
 */
using RoR2;
using UnityEngine.Networking;
using UnityEngine;

using R2API.Networking.Interfaces;
using GhoulMod.Survivors.Ghoul.Components;

namespace GhoulMod.Modules
{
    internal class Helpers
    {

        /// <summary>
        /// Looks at bodyIndexPreference, the body the user has chosen, rather than any body
        /// currently spawned. It returns true only when that prefab has the component and the
        /// controller has authority.
        /// </summary>
        public static bool isLocalUserGhoul
        {
            get
            {
                foreach (PlayerCharacterMasterController instance in PlayerCharacterMasterController.instances)
                {
                    if (instance != null && instance.networkUser != null)
                    {
                        GameObject bodyPrefab = BodyCatalog.GetBodyPrefab(instance.networkUser.bodyIndexPreference);
                        if (bodyPrefab && bodyPrefab.GetComponent<GhoulWeaponComponent>() != null)
                        {
                            if (instance.hasAuthority)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        public static PlayerCharacterMasterController getLocalPlayer
        {
            get
            {
                // Returns the first controller with authority, or null when none has it.
                foreach (PlayerCharacterMasterController instance in PlayerCharacterMasterController.instances)
                {
                    if (instance.hasAuthority) return instance;
                }
                return null;
            }
        }
        public static NetworkUser getLocalUser
        {
            get
            {
                foreach (PlayerCharacterMasterController instance in PlayerCharacterMasterController.instances)
                {
                    if (instance.hasAuthority) return instance.networkUser;
                }
                return null;
            }
        }


        internal class SyncHeal : INetMessage, ISerializableObject
        {
            NetworkInstanceId netId;
            int healFraction;

            /// <summary>
            /// The empty constructor lets a message be created first and then filled in by
            /// Deserialize.
            /// </summary>
            public SyncHeal()
            {

            }
            public SyncHeal(NetworkInstanceId netId, int healFraction)
            {
                this.netId = netId;
                this.healFraction = healFraction;
            }

            /// <summary>
            /// Fields must be read in the same order Serialize writes them: the network id, then
            /// the int.
            /// </summary>
            public void Deserialize(NetworkReader reader)
            {
                netId = reader.ReadNetworkId();
                healFraction = reader.ReadInt32();
            }

            public void OnReceived()
            {
                GameObject bodyObject = Util.FindNetworkObject(netId);
                if (!bodyObject) return;
                // Rejects bodies that have a CharacterBody that is not player-controlled. An
                // object with no CharacterBody but with a HealthComponent is still healed.
                if (bodyObject.GetComponent<CharacterBody>() && !bodyObject.GetComponent<CharacterBody>().isPlayerControlled) return;

                HealthComponent healthComponent = bodyObject.GetComponent<HealthComponent>();
                // healFraction is a percentage, so 25 becomes 0.25 of max health.
                if (healthComponent) healthComponent.HealFraction(healFraction * .01f, default(ProcChainMask));
            }

            public void Serialize(NetworkWriter writer)
            {
                writer.Write(netId);
                writer.Write(healFraction);
            }
        }
    }
}
