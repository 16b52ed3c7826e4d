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
                var mesh = GetModelTransform().GetComponent<ModelSkinController>();

                if (Helpers.isLocalUserGhoul && mesh.skins[mesh.currentSkinIndex].nameToken.Contains("MASTERY"))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
