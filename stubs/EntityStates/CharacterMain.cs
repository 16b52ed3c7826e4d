// Stand-in for the game's EntityStates character states: the main state that turns held skill buttons into skills, and the spawn state.
using RoR2;
using UnityEngine;

namespace EntityStates
{
    public class AnimationSmoothingParameters
    {
        public float intoJumpTransitionTime = 0.05f;
    }

    public class BaseCharacterMain : BaseState
    {
        protected Animator modelAnimator;
        protected bool hasModelAnimator;
        protected bool hasCharacterMotor;
        protected bool hasCharacterDirection;
        protected AnimationSmoothingParameters smoothingParameters = new AnimationSmoothingParameters();

        public override void OnEnter()
        {
            base.OnEnter();
            modelAnimator = GetModelAnimator();
            hasModelAnimator = modelAnimator;
            hasCharacterMotor = characterMotor;
            hasCharacterDirection = characterDirection;
        }
    }

    /// <summary>
    /// Only moves, turns, jumps and fires skills here; the game's GenericCharacterMain also handles
    /// sprinting and animator parameters, which this stub leaves out.
    /// </summary>
    public class GenericCharacterMain : BaseCharacterMain
    {
        protected bool jumpInputReceived;

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!isAuthority) return;
            InputBankTest bank = inputBank;
            jumpInputReceived = bank && bank.jump.justPressed;
            HandleMovements();
            PerformInputs();
            jumpInputReceived = false;
        }

        public virtual void HandleMovements()
        {
            InputBankTest bank = inputBank;
            Vector3 move = bank ? bank.moveVector : Vector3.zero;
            if (hasCharacterMotor) characterMotor.moveDirection = move;
            if (hasCharacterDirection) characterDirection.moveVector = move;
            // While the aim timer runs the body faces its aim, flattened.
            if (hasCharacterDirection && bank && characterBody && characterBody.aimTimer > 0f) characterDirection.forward = new Vector3(bank.aimDirection.x, 0f, bank.aimDirection.z);
            ProcessJump();
        }

        public virtual void ProcessJump()
        {
            if (!hasCharacterMotor || !jumpInputReceived || !characterBody) return;
            if (characterMotor.jumpCount >= characterBody.maxJumpCount) return;
            ApplyJumpVelocity(characterMotor, characterBody, 1f, 1f);
            characterMotor.jumpCount++;
        }

        public static void ApplyJumpVelocity(CharacterMotor characterMotor, CharacterBody characterBody, float horizontalBonus, float verticalBonus, bool vault = false)
        {
            Vector3 velocity = characterMotor.moveDirection * characterBody.moveSpeed * horizontalBonus;
            velocity.y = characterBody.jumpPower * verticalBonus;
            if (characterMotor.Motor) characterMotor.Motor.ForceUnground();
            characterMotor.velocity = velocity;
        }

        // Held skill1..skill4 buttons (justPressed for mustKeyPress skills) fire primary..special.
        protected virtual void PerformInputs()
        {
            SkillLocator locator = skillLocator;
            InputBankTest bank = inputBank;
            if (!locator || !bank) return;
            HandleSkill(locator.primary, bank.skill1);
            HandleSkill(locator.secondary, bank.skill2);
            HandleSkill(locator.utility, bank.skill3);
            HandleSkill(locator.special, bank.skill4);
        }

        private void HandleSkill(GenericSkill skill, InputBankTest.ButtonState button)
        {
            if (!skill || !skill.skillDef) return;
            bool pressed = skill.skillDef.mustKeyPress ? button.justPressed : button.down;
            if (pressed && CanExecuteSkill(skill)) skill.ExecuteIfReady();
        }

        public virtual bool CanExecuteSkill(GenericSkill skillSlot) => true;
    }

    public class GenericCharacterSpawnState : BaseState
    {
        public float duration = 2f;
    }
}
