/*
 * A block variant that runs the inherited block with a duration of 4 and, when it ends, passes the
 * damage it stored to a BlockCounter attack.
 */
using EntityStates;
using GhoulMod.Modules;
using GhoulMod.Survivors.Ghoul;
using GhoulMod.Survivors.Ghoul.Components;
using GhoulMod.Survivors.Ghoul.SkillStates;
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class AltBlock : BlockStart
    {
        public override void OnEnter()
        {
            float blockDuration = BlockStart.baseDuration;
            // The static value is swapped only while base.OnEnter runs, then restored, so other
            // block states keep the previous value.
            BlockStart.baseDuration = 4;
            base.OnEnter();
            BlockStart.baseDuration = blockDuration;
        }

        public override EntityState NextSkill()
        {
            return new BlockCounter
            {
                blockedDamage = this.storedDamage
            };
        }
    }
}
