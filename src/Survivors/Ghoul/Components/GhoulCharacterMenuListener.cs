/*
 * Swaps the survivor icon in the character select menu to match the skin picked in the local
 * user's loadout. Start finds the loadout panel by a fixed hierarchy path, subscribes a hook on
 * SurvivorIconController.Update, and caches the local user's loadout and this survivor's body
 * index. The hook reads the chosen skin on every icon update before letting the original Update
 * run. OnDestroy removes the hook, so the subscription lasts only as long as this component.
 */
namespace GhoulMod.Survivors.Ghoul.Components
{
    using RoR2.UI;
    using RoR2;
    using UnityEngine;

    class GhoulCharacterMenuListener : MonoBehaviour
    {
        private GameObject loadoutPanel;
        private MPEventSystemLocator eventSystemLocator;
        private UserProfile userProfile;
        private Loadout loadout;
        private BodyIndex survivorIndex;
        public void Start()
        {
            // The path must match the menu hierarchy segment for segment, since Find returns null
            // for any unmatched name.
            loadoutPanel = gameObject.transform.Find("SafeArea/LeftHandPanel (Layer: Main)/SurvivorInfoPanel, Active (Layer: Secondary)/ContentPanel (Overview, Skills, Loadout)/LoadoutScrollContainer/LoadoutScrollPanel/LoadoutPanel").gameObject;
            Hook();
            // The locator sits on the loadout panel, so the profile read below belongs to the user
            // driving this menu.
            eventSystemLocator = loadoutPanel.GetComponent<MPEventSystemLocator>();
            userProfile = null;
            if(eventSystemLocator.eventSystem != null)
            {
                userProfile = eventSystemLocator.eventSystem.localUser?.userProfile;
            }
            loadout = userProfile?.loadout;
            // Icons whose body index differs from this one pass through the hook untouched.
            survivorIndex = BodyCatalog.FindBodyIndex("WelrerenGhoulBody");
        }

        public void Unhook()
        {
            On.RoR2.UI.SurvivorIconController.Update -= SurvivorIconController_Update;
        }

        public void Hook()
        {
            On.RoR2.UI.SurvivorIconController.Update += SurvivorIconController_Update;
        }

        private void SurvivorIconController_Update(On.RoR2.UI.SurvivorIconController.orig_Update orig, SurvivorIconController self)
        {
            if (self && self.survivorIcon && self.survivorBodyIndex == survivorIndex && loadout != null)
            {
                // Skin index to icon: 0 gives base, 1, 2 and 3 share the tokyo icon, 4 gives
                // carnage, and any other index falls back to base; for example skin 2 shows
                // tokyoIcon.
                switch (loadout.bodyLoadoutManager.GetSkinIndex(survivorIndex))
                {
                    case 0:
                        self.survivorIcon.texture = GhoulAssets.baseIcon;
                        break;
                    case 1:
                        self.survivorIcon.texture = GhoulAssets.tokyoIcon;
                        break;
                    case 2:
                        self.survivorIcon.texture = GhoulAssets.tokyoIcon;
                        break;
                    case 3:
                        self.survivorIcon.texture = GhoulAssets.tokyoIcon;
                        break;
                    case 4:
                        self.survivorIcon.texture = GhoulAssets.carnageIcon;
                        break;
                    default :
                        self.survivorIcon.texture = GhoulAssets.baseIcon;
                        break;
                }
            }
            // orig runs for every icon, matched or not, so the controller's own update is never
            // skipped.
            orig(self);
        }


        public void OnDestroy()
        {
            // The hook is a static event, so it must be removed here or it would keep firing for
            // this destroyed listener.
            Unhook();
        }

    }
}
