/*
 * Clinging lasts duration seconds after the base cling setup, with the Riding animator flag on.
 * The authority then switches to EndClingState, which clears the flag, plays the dismount and goes
 * straight to GhoulMainState.
 */
using UnityEngine;
using EntityStates;
using RoR2;
using GhoulMod.Survivors.Ghoul.Components;

namespace GhoulMod.Survivors.Ghoul.SkillStates.Cling
{
    public class EndClingState : BaseState
    {
        public override void OnEnter()
        {
            base.OnEnter();
            GetModelAnimator().SetBool("Riding", false);
            PlayAnimation("FullBody, Underride", "RidingDismount");
            outer.SetState(new GhoulMainState());
        }
    }

    public class GhoulClingState : ClingBaseState
    {
        public float duration = 1f;
        public override void OnEnter()
        {
            base.OnEnter();
            PlayAnimation("FullBody, Underride", "Riding", "RidingClimb.playbackRate", 0.4f);
            GetModelAnimator().SetBool("Riding", true);

        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // With duration at 1, the switch happens on the first fixed step at or after 1 s.
            if (isAuthority && fixedAge >= duration)
            {
                outer.SetState(new EndClingState());
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }
    }
}
