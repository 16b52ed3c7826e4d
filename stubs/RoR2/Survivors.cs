// Stand-in for the game's survivors, skins and unlockables: SurvivorDef, SkinDef (+ SkinDefParams), ModelSkinController, UnlockableDef.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RoR2
{
    public class SurvivorDef : ScriptableObject
    {
        public string cachedName;
        public GameObject bodyPrefab;
        public GameObject displayPrefab;
        public UnlockableDef unlockableDef;
        public Color primaryColor;
        public string displayNameToken;
        public string descriptionToken;
        public string outroFlavorToken;
        public string mainEndingEscapeFailureFlavorToken;
        public float desiredSortPosition;
    }

    public class UnlockableDef : ScriptableObject
    {
        public string cachedName;
        public string nameToken;
        public Sprite achievementIcon;
    }

    public class SkinDef : ScriptableObject
    {
        [Serializable]
        public struct MeshReplacement
        {
            public Renderer renderer;
            public Mesh mesh;
        }

        [Serializable]
        public struct GameObjectActivation
        {
            public GameObject gameObject;
            public bool shouldActivate;
        }

        public SkinIndex skinIndex = SkinIndex.None;
        public string nameToken;
        public Sprite icon;
        public GameObject rootObject;
        public SkinDef[] baseSkins = new SkinDef[0];
        public CharacterModel.RendererInfo[] rendererInfos = new CharacterModel.RendererInfo[0];
        public MeshReplacement[] meshReplacements = new MeshReplacement[0];
        public GameObjectActivation[] gameObjectActivations = new GameObjectActivation[0];
        public UnlockableDef unlockableDef;

        // Puts this skin's materials, meshes and activations on a model copied from rootObject.
        public void Apply(GameObject modelObject)
        {
            foreach (SkinDef baseSkin in baseSkins.Where(s => s)) baseSkin.Apply(modelObject);
            CharacterModel.RendererInfo[] infos = rendererInfos.ToArray();
            for (int i = 0; i < infos.Length; i++)
            {
                infos[i].renderer = Match(infos[i].renderer, modelObject);
                if (infos[i].renderer) infos[i].renderer.sharedMaterial = infos[i].defaultMaterial;
            }
            CharacterModel characterModel = modelObject.GetComponent<CharacterModel>();
            if (characterModel && infos.Length > 0) characterModel.baseRendererInfos = infos;
            foreach (MeshReplacement m in meshReplacements)
            {
                Renderer r = Match(m.renderer, modelObject);
                if (r is SkinnedMeshRenderer skinned) skinned.sharedMesh = m.mesh;
                else if (r && r.GetComponent<MeshFilter>()) r.GetComponent<MeshFilter>().sharedMesh = m.mesh;
            }
            foreach (GameObjectActivation a in gameObjectActivations)
            {
                Transform t = a.gameObject ? Match(a.gameObject.transform, modelObject) : null;
                if (t) t.gameObject.SetActive(a.shouldActivate);
            }
        }

        // The component at the same path under modelObject as c has under rootObject.
        private T Match<T>(T c, GameObject modelObject) where T : Component
        {
            if (!c || !rootObject) return c;
            var path = new List<string>();
            Transform t = c.transform;
            for (; t && t != rootObject.transform; t = t.parent) path.Insert(0, t.name);
            if (!t) return c;
            Transform found = path.Count == 0 ? modelObject.transform : modelObject.transform.Find(string.Join("/", path));
            return found ? found.GetComponent<T>() : null;
        }
    }

    public class SkinDefParams : ScriptableObject
    {
        public static SkinDefParams FromSkinDef(SkinDef skinDef)
        {
            SkinDefParams p = CreateInstance<SkinDefParams>();
            p.name = skinDef.name + "Params";
            return p;
        }
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins = new SkinDef[0];
        public int currentSkinIndex = -1;

        public void ApplySkin(int skinIndex)
        {
            if (skinIndex < 0 || skinIndex >= skins.Length || !skins[skinIndex]) return;
            skins[skinIndex].Apply(gameObject);
            currentSkinIndex = skinIndex;
        }
    }
}
