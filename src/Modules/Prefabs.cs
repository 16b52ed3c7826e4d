/*
 * Builds and wires a character's body prefab. CreateBodyPrefab clones the game's base body, copies
 * the BodyInfo stats onto it and swaps its model for the plug-in's own. SetupCharacterModel then
 * fills the model's renderer infos and gives it a hurt box group with one main hurt box. Hitbox
 * groups are added to the model so melee states can find them by name. State machines are rebuilt
 * by clearing every existing one and adding new ones, each registered with the network state
 * machine and, optionally, with the death and stun behaviours.
 */
using System;
using System.Collections.Generic;
using EntityStates;
using GhoulMod.Modules.Characters;
using R2API;
using RoR2;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GhoulMod.Modules
{
    internal static class Prefabs
    {
        // A copy of the game's base body with the stats of bodyInfo and a copy of modelPrefab as its model.
        public static GameObject CreateBodyPrefab(GameObject modelPrefab, BodyInfo bodyInfo)
        {
            // The clone is named bodyInfo.bodyName, which is the name that body-catalog lookups
            // and CreateSurvivor's cachedName go by.
            GameObject newBodyPrefab = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody"), bodyInfo.bodyName);

            CharacterBody bodyComponent = newBodyPrefab.GetComponent<CharacterBody>();
            bodyComponent.baseNameToken = bodyInfo.bodyNameToken;
            bodyComponent.subtitleNameToken = bodyInfo.subtitleNameToken;
            bodyComponent.portraitIcon = bodyInfo.characterPortrait;
            bodyComponent.bodyColor = bodyInfo.bodyColor;
            bodyComponent.defaultCrosshairPrefab = bodyInfo.crosshair;

            // Every stat is overwritten, so BodyInfo fields left unset give zero health, regen,
            // armor and jumps.
            bodyComponent.baseMaxHealth = bodyInfo.maxHealth;
            bodyComponent.baseRegen = bodyInfo.healthRegen;
            bodyComponent.baseArmor = bodyInfo.armor;
            bodyComponent.baseDamage = bodyInfo.damage;
            bodyComponent.baseAttackSpeed = bodyInfo.attackSpeed;
            bodyComponent.baseCrit = bodyInfo.crit;
            bodyComponent.baseMoveSpeed = bodyInfo.moveSpeed;
            bodyComponent.baseAcceleration = bodyInfo.acceleration;
            bodyComponent.baseJumpPower = bodyInfo.jumpPower;
            bodyComponent.baseJumpCount = bodyInfo.jumpCount;

            // the base body's own model goes
            ModelLocator modelLocator = newBodyPrefab.GetComponent<ModelLocator>();
            // Checked first in case the base body has no model base.
            if (modelLocator.modelBaseTransform)
            {
                Object.DestroyImmediate(modelLocator.modelBaseTransform.gameObject);
            }

            // The new empty ModelBase is parented without keeping its world position, so it sits
            // at the body's origin.
            Transform modelBase = new GameObject("ModelBase").transform;
            modelBase.SetParent(newBodyPrefab.transform, false);

            // The model is a fresh instance under ModelBase, so the bundle's asset itself is not
            // changed.
            GameObject model = Object.Instantiate(modelPrefab, modelBase);
            // Both locator fields are pointed at the new objects, so the body finds the new model
            // rather than the destroyed one.
            modelLocator.modelBaseTransform = modelBase;
            modelLocator.modelTransform = model.transform;

            return newBodyPrefab;
        }

        // The model's CharacterModel with one renderer info per custom info, and its main hurt box.
        public static CharacterModel SetupCharacterModel(GameObject bodyPrefab, CustomRendererInfo[] customInfos)
        {
            // Requires the model placed by CreateBodyPrefab, and that model needs a ChildLocator.
            GameObject model = bodyPrefab.GetComponent<ModelLocator>().modelTransform.gameObject;
            ChildLocator childLocator = model.GetComponent<ChildLocator>();

            CharacterModel characterModel = model.GetComponent<CharacterModel>();
            // A CharacterModel already present on the model is reused instead of adding a second
            // one.
            if (!characterModel)
            {
                characterModel = model.AddComponent<CharacterModel>();
            }
            characterModel.body = bodyPrefab.GetComponent<CharacterBody>();

            List<CharacterModel.RendererInfo> rendererInfos = new List<CharacterModel.RendererInfo>();
            // Each named child must exist in the ChildLocator and carry a Renderer; each custom
            // info becomes one renderer info, in the order given.
            foreach (CustomRendererInfo info in customInfos)
            {
                rendererInfos.Add(new CharacterModel.RendererInfo
                {
                    renderer = childLocator.FindChild(info.childName).GetComponent<Renderer>(),
                    defaultMaterial = info.material
                });
            }
            // Replaces any renderer infos the model had before.
            characterModel.baseRendererInfos = rendererInfos.ToArray();

            SetupHurtBoxGroup(bodyPrefab, model, childLocator);

            return characterModel;
        }

        private static void SetupHurtBoxGroup(GameObject bodyPrefab, GameObject model, ChildLocator childLocator)
        {
            // The hurt box group is added unconditionally, unlike the CharacterModel.
            HurtBoxGroup hurtBoxGroup = model.AddComponent<HurtBoxGroup>();

            // The model must have a child named MainHurtbox.
            HurtBox mainHurtbox = childLocator.FindChild("MainHurtbox").gameObject.AddComponent<HurtBox>();
            mainHurtbox.gameObject.layer = LayerIndex.entityPrecise.intVal;
            mainHurtbox.healthComponent = bodyPrefab.GetComponent<HealthComponent>();
            mainHurtbox.isBullseye = true;
            mainHurtbox.hurtBoxGroup = hurtBoxGroup;

            // The group holds only this one box, which is also its main box.
            hurtBoxGroup.hurtBoxes = new HurtBox[] { mainHurtbox };
            hurtBoxGroup.mainHurtBox = mainHurtbox;
        }

        public static GameObject CreateDisplayPrefab(AssetBundle assetBundle, string displayPrefabName, GameObject prefab)
        {
            // The display clone is named after the body with a Display suffix, and the false
            // argument keeps it out of network registration.
            return PrefabAPI.InstantiateClone(assetBundle.LoadAsset<GameObject>(displayPrefabName), prefab.name + "Display", false);
        }

        // A HitBox on each named child of the model and a HitBoxGroup of them on the model.
        public static void SetupHitBoxGroup(GameObject modelPrefab, string hitBoxGroupName, params string[] hitboxChildNames)
        {
            // Works on the model prefab passed in, not on the body.
            ChildLocator childLocator = modelPrefab.GetComponent<ChildLocator>();

            List<HitBox> hitBoxes = new List<HitBox>();
            foreach (string childName in hitboxChildNames)
            {
                Transform hitBoxTransform = childLocator.FindChild(childName);
                // A missing child is logged and skipped, so the group holds only the hitboxes
                // found; for example, three names with one missing give two hitboxes.
                if (!hitBoxTransform)
                {
                    Log.Error("missing hitbox child: " + childName);
                    continue;
                }
                hitBoxes.Add(hitBoxTransform.gameObject.AddComponent<HitBox>());
            }

            // The group is added even when no hitbox was found; BaseMeleeAttack looks it up by
            // this group name.
            HitBoxGroup hitBoxGroup = modelPrefab.AddComponent<HitBoxGroup>();
            hitBoxGroup.hitBoxes = hitBoxes.ToArray();
            hitBoxGroup.groupName = hitBoxGroupName;
        }

        /// <summary>
        /// Removes every state machine and empties the network, death and stun lists that
        /// referenced them, so the Add methods below start from nothing.
        /// </summary>
        public static void ClearEntityStateMachines(GameObject bodyPrefab)
        {
            foreach (EntityStateMachine machine in bodyPrefab.GetComponents<EntityStateMachine>())
            {
                Object.DestroyImmediate(machine);
            }

            // The network state machine must be present; the death and stun components are
            // optional.
            bodyPrefab.GetComponent<NetworkStateMachine>().stateMachines = new EntityStateMachine[0];

            CharacterDeathBehavior deathBehavior = bodyPrefab.GetComponent<CharacterDeathBehavior>();
            if (deathBehavior)
            {
                deathBehavior.idleStateMachine = new EntityStateMachine[0];
            }

            SetStateOnHurt setStateOnHurt = bodyPrefab.GetComponent<SetStateOnHurt>();
            if (setStateOnHurt)
            {
                setStateOnHurt.idleStateMachine = new EntityStateMachine[0];
            }
        }

        // The machine that dies and gets stunned with the body.
        public static void AddMainEntityStateMachine(GameObject bodyPrefab, string machineName, Type mainStateType, Type initialStateType)
        {
            // Defaults to GenericCharacterMain when no main state is given.
            EntityStateMachine entityStateMachine = CreateEntityStateMachine(bodyPrefab, machineName, mainStateType ?? typeof(GenericCharacterMain), initialStateType);

            CharacterDeathBehavior deathBehavior = bodyPrefab.GetComponent<CharacterDeathBehavior>();
            if (deathBehavior)
            {
                // Replaces whatever machine death was routed to before.
                deathBehavior.deathStateMachine = entityStateMachine;
            }

            SetStateOnHurt setStateOnHurt = bodyPrefab.GetComponent<SetStateOnHurt>();
            if (setStateOnHurt)
            {
                setStateOnHurt.targetStateMachine = entityStateMachine;
            }
        }

        // A machine set idle when the body is hurt into a stun (addToHurt) or dies (addToDeath).
        public static void AddEntityStateMachine(GameObject bodyPrefab, string machineName, Type mainStateType, Type initialStateType, bool addToHurt, bool addToDeath)
        {
            // Defaults to Idle when no main state is given.
            EntityStateMachine entityStateMachine = CreateEntityStateMachine(bodyPrefab, machineName, mainStateType ?? typeof(Idle), initialStateType);

            SetStateOnHurt setStateOnHurt = bodyPrefab.GetComponent<SetStateOnHurt>();
            if (addToHurt && setStateOnHurt)
            {
                // Appended, so machines added earlier stay on the list.
                setStateOnHurt.idleStateMachine = Append(setStateOnHurt.idleStateMachine, entityStateMachine);
            }

            CharacterDeathBehavior deathBehavior = bodyPrefab.GetComponent<CharacterDeathBehavior>();
            if (addToDeath && deathBehavior)
            {
                deathBehavior.idleStateMachine = Append(deathBehavior.idleStateMachine, entityStateMachine);
            }
        }

        // A missing initial state starts in the main state.
        private static EntityStateMachine CreateEntityStateMachine(GameObject bodyPrefab, string machineName, Type mainStateType, Type initialStateType)
        {
            EntityStateMachine entityStateMachine = bodyPrefab.AddComponent<EntityStateMachine>();
            entityStateMachine.customName = machineName;
            entityStateMachine.mainStateType = new SerializableEntityStateType(mainStateType);
            entityStateMachine.initialStateType = new SerializableEntityStateType(initialStateType ?? mainStateType);

            NetworkStateMachine networkMachine = bodyPrefab.GetComponent<NetworkStateMachine>();
            // Every new machine is added to the network state machine's list, and appending keeps
            // the ones added earlier.
            networkMachine.stateMachines = Append(networkMachine.stateMachines, entityStateMachine);

            return entityStateMachine;
        }

        private static EntityStateMachine[] Append(EntityStateMachine[] machines, EntityStateMachine machine)
        {
            // Copies the array to a list and back, returning a new array one entry longer; the
            // array passed in is left as it was.
            List<EntityStateMachine> list = new List<EntityStateMachine>(machines);
            list.Add(machine);
            return list.ToArray();
        }
    }
}
