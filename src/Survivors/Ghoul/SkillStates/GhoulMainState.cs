using EntityStates;
using GhoulMod.Modules;
using GhoulMod.Survivors.Ghoul.Components;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class GhoulMainState : GenericCharacterMain
    {
        private GhoulWeaponComponent wep;

        public float enrageMulti = 0.16f;
        public float enrageTimeMulti = 2.25f;
        public float baseMulti = 0.1f;
        private float drainRate;
        private float drainMulti = 1f;
        private float range = GhoulStaticValues.grappleRange;

        public static float enrageHealthCoefficient = 0.9f;

        public bool altSkillRageFilled;
        public static float evolveDamageThreshold = 50f;
        public string preyBodyToken;

        private EntityStateMachine bodyStateMachine;
        private EntityStateMachine weaponStateMachine;

        public override void OnEnter()
        {
            base.OnEnter();
            bodyStateMachine = EntityStateMachine.FindByCustomName(gameObject, "Body");
            weaponStateMachine = EntityStateMachine.FindByCustomName(gameObject, "Weapon");
            wep = base.GetComponent<GhoulWeaponComponent>();
        }

        public override void Update()
        {
            base.Update();
            if (skillLocator.secondary.baseSkill.skillName == "GhoulSwing")
            {
                DefaultGrappleIndicator();
            }
            else if (skillLocator.secondary.baseSkill.skillName == "GhoulAltSwing")
            {
                AltGrappleIndicator();
            }

            if (wep.isEnraged) wep.drainSpeed = drainMulti;
            else wep.drainSpeed = 0.5f; 

#if DEBUG
            if (Input.GetKey(KeyCode.G))
            {
                wep.rageValue = wep.rageThreshold * 1.3f; //for debug purposes
            }
#endif

        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if(skillLocator.FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily").baseSkill.skillName == "GhoulMisc") wep.rageThreshold = base.healthComponent.fullHealth * enrageHealthCoefficient;
            if (skillLocator.FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily").baseSkill.skillName == "GhoulAltMisc") wep.rageThreshold = (1 + damageStat) * evolveDamageThreshold;

            if (wep.rageValue >= wep.rageThreshold && !wep.isEnraged && weaponStateMachine.state.GetType() == typeof(EntityStates.Idle) && skillLocator.FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily").baseSkill.skillName == "GhoulMisc")
            {
                outer.SetInterruptState(new EnrageTransitionIn(), InterruptPriority.PrioritySkill);
            }

            if(!characterBody.HasBuff(GhoulBuffs.feralAffix))
            {
                if (wep.isEnraged)
                {
                    drainRate = wep.rageThreshold * enrageMulti;
                    drainMulti = Mathf.Lerp(0.5f, enrageTimeMulti, 0.08f * base.fixedAge);
                    if (wep.rageValue <= 0f)
                    {
                        outer.SetNextState(new EnrageTransitionOut());
                    }
                }
                else
                {
                    drainMulti = 1f;
                    drainRate = wep.rageThreshold * baseMulti;
                }
            }
            else if(!wep.isEnraged && !characterBody.isPlayerControlled)
            {
                outer.SetNextState(new EnrageTransitionIn());
            }
            
            //drain components
            if(skillLocator.FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily").baseSkill.skillName != "GhoulAltMisc")
            {
                if (wep.graceDelay <= 0f) wep.rageValue -= drainRate * drainMulti * Time.fixedDeltaTime;
                else wep.graceDelay -= Time.fixedDeltaTime;
            }

            wep.rageValue = Mathf.Clamp(wep.rageValue, 0f, wep.rageThreshold);
        }

        public override void ProcessJump()
        {
            if (!hasCharacterMotor)
            {
                return;
            }
            bool isBonusJump = false;
            bool doBoost = false;
            bool hasJumpsLeft = characterMotor.jumpCount < characterBody.maxJumpCount;
            bool hasSfxLocator = sfxLocator != null;
            if (jumpInputReceived && characterBody && hasJumpsLeft)
            {
                int itemCountEffective = characterBody.inventory.GetItemCountEffective(RoR2Content.Items.JumpBoost);
                float horizontalBonus = 1f;
                float verticalBonus = 1f;
                if (characterMotor.jumpCount >= characterBody.baseJumpCount)
                {
                    isBonusJump = true;
                    horizontalBonus = 1.5f;
                    verticalBonus = 1.5f;
                }
                else if (itemCountEffective > 0 && characterBody.isSprinting)
                {
                    float airAcceleration = characterBody.acceleration * characterMotor.airControl;
                    if (characterBody.moveSpeed > 0f && airAcceleration > 0f)
                    {
                        doBoost = true;
                        float boostTime = Mathf.Sqrt(10f * itemCountEffective / airAcceleration);
                        float accelerationTime = characterBody.moveSpeed / airAcceleration;
                        horizontalBonus = (boostTime + accelerationTime) / accelerationTime;
                    }
                }
                ApplyJumpVelocity(characterMotor, characterBody, horizontalBonus, verticalBonus);
                if (hasSfxLocator && !string.IsNullOrEmpty(sfxLocator.jumpSound))
                {
                    Util.PlaySound(sfxLocator.jumpSound, base.gameObject);
                }
                if (hasModelAnimator)
                {
                    if(!wep.isEnraged)
                    {
                        int layerIndex = modelAnimator.GetLayerIndex("Body");
                        if (layerIndex >= 0)
                        {
                            if (characterMotor.jumpCount == 0 || characterBody.baseJumpCount == 1)
                            {
                                modelAnimator.CrossFadeInFixedTime("Jump", smoothingParameters.intoJumpTransitionTime, layerIndex);
                            }
                            else
                            {
                                modelAnimator.CrossFadeInFixedTime("BonusJump", smoothingParameters.intoJumpTransitionTime, layerIndex);
                            }
                        }
                    }
                    else
                    {
                        int layerIndex = modelAnimator.GetLayerIndex("Body, Enraged");
                        if (layerIndex >= 0)
                        {
                            if (characterMotor.jumpCount == 0 || characterBody.baseJumpCount == 1)
                            {
                                modelAnimator.CrossFadeInFixedTime("Jump", smoothingParameters.intoJumpTransitionTime, layerIndex);
                            }
                            else
                            {
                                modelAnimator.CrossFadeInFixedTime("BonusJump", smoothingParameters.intoJumpTransitionTime, layerIndex);
                            }
                        }
                    }

                }
                if (isBonusJump)
                {
                    EffectManager.SpawnEffect(LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/FeatherEffect"), new EffectData
                    {
                        origin = characterBody.footPosition
                    }, transmit: true);
                }
                else if (characterMotor.jumpCount > 0)
                {
                    EffectManager.SpawnEffect(LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/ImpactEffects/CharacterLandImpact"), new EffectData
                    {
                        origin = characterBody.footPosition,
                        scale = characterBody.radius
                    }, transmit: true);
                }
                if (doBoost)
                {
                    EffectManager.SpawnEffect(LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/BoostJumpEffect"), new EffectData
                    {
                        origin = characterBody.footPosition,
                        rotation = Util.QuaternionSafeLookRotation(characterMotor.velocity)
                    }, transmit: true);
                }
                characterMotor.jumpCount++;
                characterBody.TriggerJumpEventGlobally();
            }
        }

        Ray aimRay;
        public void DefaultGrappleIndicator()
        {
            aimRay = new Ray(base.characterBody.corePosition, GetAimRay().direction);
            if (Util.CharacterRaycast(base.gameObject, aimRay, out var hitInfo, range, LayerIndex.world.mask, QueryTriggerInteraction.Collide))
            {
                wep.grapplable = true;
            }
            else if (Util.CharacterRaycast(base.gameObject, aimRay, out var hitInfo3, range, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
            {
                if (hitInfo3.transform.GetComponent<CharacterBody>() && !hitInfo3.transform.GetComponent<CharacterBody>().isBoss)
                {
                    wep.grapplable = true;
                }
                else wep.grapplable = false;
            }
            else wep.grapplable = false;

            if (wep.isEnraged && Util.CharacterSpherecast(base.gameObject, aimRay, 7f, out var hitInfo2, 15f, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
            {
                if (hitInfo2.transform.GetComponent<CharacterBody>())
                {
                    wep.enemyDetected = true;
                }
            }
            else if (Util.CharacterSpherecast(base.gameObject, aimRay, 4f, out var hitInfo4, 25f, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
            {
                if (hitInfo4.transform.GetComponent<CharacterBody>())
                {
                    wep.enemyDetected = true;
                }
            }
            else wep.enemyDetected = false;
        }

        public void AltGrappleIndicator()
        {
            aimRay = new Ray(base.characterBody.corePosition, GetAimRay().direction);
            if (Util.CharacterRaycast(base.gameObject, aimRay, out var hitInfo3, range, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
            {
                wep.grapplable = true;
            }
            else wep.grapplable = false;

            if (Util.CharacterSpherecast(base.gameObject, aimRay, 4f, out var hitInfo4, 25f, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
            {
                if (hitInfo4.transform.GetComponent<CharacterBody>())
                {
                    wep.enemyDetected = true;
                }
            }
            else wep.enemyDetected = false;
        }
    }
}
