// Stand-in for the game's RoR2 effects: EffectManager (no visuals), EffectData and effect prefab components.
using UnityEngine;

namespace RoR2
{
    public static class EffectManager
    {
        /// <summary>
        /// SpawnEffect and SimpleMuzzleFlash show nothing in this stub and ignore transmit, unlike
        /// the game, which instantiates the effect prefab and can send it to clients.
        /// </summary>
        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit)
        {
        }

        public static void SimpleMuzzleFlash(GameObject effectPrefab, GameObject obj, string muzzleName, bool transmit)
        {
        }
    }

    public class EffectData
    {
        public Vector3 origin;
        public Quaternion rotation = Quaternion.identity;
        public float scale = 1f;
    }

    public class EffectComponent : MonoBehaviour
    {
        public bool applyScale;
        public bool noEffectData;
        public bool parentToReferencedTransform;
        public string soundName;
    }

    public class ParticleSystemColorFromEffectData : MonoBehaviour
    {
    }

    public struct Wave
    {
        public float amplitude;
        public float frequency;
        public float cycleOffset;
    }

    public class ShakeEmitter : MonoBehaviour
    {
        public bool amplitudeTimeDecay;
        public float duration;
        public float radius;
        public bool scaleShakeRadiusWithLocalScale;
        public Wave wave;
    }
}
