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
        private float range = 58f;

        public static float enrageHealthCoefficient = 0.9f;

        public bool altSkillRageFilled;
        public static float evolveDamageThreshold = 50f;
        public string preyBodyToken;

        private EntityStateMachine entityStateMachine;
        private EntityStateMachine entityStateMachine2;

        public override void OnEnter()
        {
            base.OnEnter();
            entityStateMachine = EntityStateMachine.FindByCustomName(gameObject, "Body");
            entityStateMachine2 = EntityStateMachine.FindByCustomName(gameObject, "Weapon");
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

            if (wep.rageValue >= wep.rageThreshold && !wep.isEnraged && entityStateMachine2.state.GetType() == typeof(EntityStates.Idle) && skillLocator.FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily").baseSkill.skillName == "GhoulMisc")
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
            bool alpha1 = false;
            bool doBoost = false;
            bool flag = characterMotor.jumpCount < characterBody.maxJumpCount;
            bool flag2 = sfxLocator != null;
            if ((bool)base.characterBody && (bool)base.characterBody.inventory)
            {
                if (base.characterBody.inventory.GetItemCountEffective(DLC3Content.Items.JumpDamageStrike) > 0)
                {
                    int buffCount = base.characterBody.GetBuffCount(DLC3Content.Buffs.JumpDamageStrikeCharge);
                }
            }
            if (jumpInputReceived && characterBody && flag)
            {
                int itemCountEffective = characterBody.inventory.GetItemCountEffective(RoR2Content.Items.JumpBoost);
                float num = 1f;
                float num2 = 1f;
                if (characterMotor.jumpCount >= characterBody.baseJumpCount)
                {
                    alpha1 = true;
                    num = 1.5f;
                    num2 = 1.5f;
                }
                else if ((float)itemCountEffective > 0f && characterBody.isSprinting)
                {
                    float num3 = characterBody.acceleration * characterMotor.airControl;
                    if (characterBody.moveSpeed > 0f && num3 > 0f)
                    {
                        doBoost = true;
                        float num4 = Mathf.Sqrt(10f * (float)itemCountEffective / num3);
                        float num5 = characterBody.moveSpeed / num3;
                        num = (num4 + num5) / num5;
                    }
                }
                ApplyJumpVelocity(characterMotor, characterBody, num, num2);
                if (flag2 && !string.IsNullOrEmpty(sfxLocator.jumpSound))
                {
                    Util.PlaySound(sfxLocator.jumpSound, base.gameObject);
                }
                if (hasModelAnimator)
                {
                    if(!wep.isEnraged)
                    {
                        int num6 = modelAnimator.GetLayerIndex("Body");
                        if (num6 >= 0)
                        {
                            if (characterMotor.jumpCount == 0 || characterBody.baseJumpCount == 1)
                            {
                                modelAnimator.CrossFadeInFixedTime("Jump", smoothingParameters.intoJumpTransitionTime, num6);
                            }
                            else
                            {
                                modelAnimator.CrossFadeInFixedTime("BonusJump", smoothingParameters.intoJumpTransitionTime, num6);
                            }
                        }
                    }
                    else
                    {
                        int num6 = modelAnimator.GetLayerIndex("Body, Enraged");
                        if (num6 >= 0)
                        {
                            if (characterMotor.jumpCount == 0 || characterBody.baseJumpCount == 1)
                            {
                                modelAnimator.CrossFadeInFixedTime("Jump", smoothingParameters.intoJumpTransitionTime, num6);
                            }
                            else
                            {
                                modelAnimator.CrossFadeInFixedTime("BonusJump", smoothingParameters.intoJumpTransitionTime, num6);
                            }
                        }
                    }

                }
                if (alpha1)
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

        Ray mond;
        public void DefaultGrappleIndicator()
        {
            mond = new Ray(base.characterBody.corePosition, GetAimRay().direction);
            if (Util.CharacterRaycast(base.gameObject, mond, out var hitInfo, range, LayerIndex.world.mask, QueryTriggerInteraction.Collide))
            {
                wep.grapplable = true;
            }
            else if (Util.CharacterRaycast(base.gameObject, mond, out var hitInfo3, range, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
            {
                if (hitInfo3.transform.GetComponent<CharacterBody>() && !hitInfo3.transform.GetComponent<CharacterBody>().isBoss)
                {
                    wep.grapplable = true;
                }
                else wep.grapplable = false;
            }
            else wep.grapplable = false;

            if (wep.isEnraged && Util.CharacterSpherecast(base.gameObject, mond, 7f, out var hitInfo2, 15f, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
            {
                if (hitInfo2.transform.GetComponent<CharacterBody>())
                {
                    wep.enemyDetected = true;
                }
            }
            else if (Util.CharacterSpherecast(base.gameObject, mond, 4f, out var hitInfo4, 25f, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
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
            mond = new Ray(base.characterBody.corePosition, GetAimRay().direction);
            if (Util.CharacterRaycast(base.gameObject, mond, out var hitInfo3, range, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
            {
                wep.grapplable = true;
            }
            else wep.grapplable = false;

            if (Util.CharacterSpherecast(base.gameObject, mond, 4f, out var hitInfo4, 25f, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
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
