/*
 * Decides whether the current Ghoul skill state should use the mastery-skin variant. That is true
 * only when Helpers.isLocalUserGhoul is set and the model's active skin has a name token
 * containing "MASTERY".
 */
using EntityStates;
using GhoulMod.Modules;
using GhoulMod.Survivors.Ghoul.Components;
using RoR2;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class GhoulBaseSkillState : BaseSkillState
    {
        public bool isSkinKaneki
        {
            get
            {
                var skinController = GetModelTransform().GetComponent<ModelSkinController>();

                if (Helpers.isLocalUserGhoul && skinController.skins[skinController.currentSkinIndex].nameToken.Contains("MASTERY"))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
