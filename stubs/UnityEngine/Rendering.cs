// Stand-in for UnityEngine rendering and animation: renderers, materials, textures, sprites, meshes, Animator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        private Texture2D tex;
        // A sprite always has a texture; a blank sprite gets its own one of the same name.
        public Texture2D texture => tex ?? (tex = new Texture2D { name = name });
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        private Dictionary<string, Color> store = new Dictionary<string, Color>();
        private Material owner;

        // A copy made field by field gets its own properties on first use.
        private Dictionary<string, Color> colors
        {
            get
            {
                if (!ReferenceEquals(owner, this))
                {
                    store = new Dictionary<string, Color>(store);
                    owner = this;
                }
                return store;
            }
        }

        public void SetColor(string prop, Color value) => colors[prop] = value;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    // Keeps what is set on it: parameters, layer weights and the last state asked for per layer.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly List<string> layers = new List<string> { "Base Layer" };
        private readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public readonly Dictionary<int, string> Stubs_States = new Dictionary<int, string>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;

        // Layers are known by name from the first time they are looked up.
        public int GetLayerIndex(string layerName)
        {
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }
        public void SetLayerWeight(int layerIndex, float weight) => weights[layerIndex] = weight;

        public void Play(string stateName, int layer = -1) => Stubs_States[Math.Max(layer, 0)] = stateName;
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1) => Play(stateName, layer);
    }
}
