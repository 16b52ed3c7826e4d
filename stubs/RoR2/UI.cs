// Stand-in for the game's RoR2.UI: the HUD and its crosshair, character select with its survivor icons, event-system locators, language labels.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RoR2.UI
{
    public class HUD : MonoBehaviour
    {
        public static event Action<HUD> onHudTargetChangedGlobal;

        public GameObject mainContainer;
        public CharacterMaster targetMaster;
        private GameObject shownBodyObject;
        private GameObject crosshair;

        public GameObject targetBodyObject => targetMaster ? targetMaster.GetBodyObject() : null;

        // When the target's body changes, the HUD shows that body's crosshair and tells the listeners.
        private void Update()
        {
            GameObject bodyObject = targetBodyObject;
            if (bodyObject == shownBodyObject) return;
            shownBodyObject = bodyObject;
            if (crosshair) Destroy(crosshair);
            CharacterBody body = bodyObject ? bodyObject.GetComponent<CharacterBody>() : null;
            if (body && body.defaultCrosshairPrefab)
            {
                crosshair = Instantiate(body.defaultCrosshairPrefab, mainContainer.transform);
                HudElement element = crosshair.GetComponent<HudElement>() ?? crosshair.AddComponent<HudElement>();
                CrosshairController controller = crosshair.GetComponent<CrosshairController>() ?? crosshair.AddComponent<CrosshairController>();
                element.targetCharacterBody = body;
                controller.hudElement = element;
            }
            onHudTargetChangedGlobal?.Invoke(this);
        }
    }

    public class HudElement : MonoBehaviour
    {
        public CharacterBody targetCharacterBody;
    }

    public class CrosshairController : MonoBehaviour
    {
        public HudElement hudElement;
    }

    public class CharacterSelectController : MonoBehaviour
    {
        private void Awake() => global::On.RoR2.UI.CharacterSelectController.Wrap_Awake(s => { })(this);
    }

    public class SurvivorIconController : MonoBehaviour
    {
        public RawImage survivorIcon;
        public SurvivorDef survivorDef;

        public BodyIndex survivorBodyIndex => survivorDef ? BodyCatalog.FindBodyIndex(survivorDef.bodyPrefab) : BodyIndex.None;

        private void Update() => global::On.RoR2.UI.SurvivorIconController.Wrap_Update(s => { })(this);
    }

    public class MPEventSystem : MonoBehaviour
    {
        public LocalUser localUser;
    }

    public class MPEventSystemLocator : MonoBehaviour
    {
        public MPEventSystem eventSystem;
    }

    public class LanguageTextMeshController : MonoBehaviour
    {
        /// <summary>
        /// This stub only stores the token. In the game, setting it also resolves the token through
        /// the language and updates the label's text.
        /// </summary>
        public string token { get; set; }
    }
}
