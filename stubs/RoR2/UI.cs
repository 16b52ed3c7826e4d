// Stand-in for the game's RoR2.UI: the HUD and its crosshair, character select with its survivor icons, event-system locators, language labels.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.UI;

namespace RoR2.UI
{
    public class HUD : MonoBehaviour
    {
        private static readonly List<HUD> instancesList = new List<HUD>();

        public static readonly ReadOnlyCollection<HUD> readOnlyInstanceList = instancesList.AsReadOnly();

        public static event Action<HUD> onHudTargetChangedGlobal;

        public GameObject mainContainer;
        public CharacterMaster targetMaster;
        private GameObject shownBodyObject;
        private GameObject crosshair;

        public GameObject targetBodyObject => targetMaster ? targetMaster.GetBodyObject() : null;

        private void OnEnable() => instancesList.Add(this);

        private void OnDisable() => instancesList.Remove(this);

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
                element.hud = this;
                element.targetCharacterBody = body;
                controller.hudElement = element;
            }
            onHudTargetChangedGlobal?.Invoke(this);
        }
    }

    public class HudElement : MonoBehaviour
    {
        public HUD hud;
        public CharacterBody targetCharacterBody;

        public GameObject targetBodyObject => targetCharacterBody ? targetCharacterBody.gameObject : null;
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
        public string token { get; set; }
    }
}
