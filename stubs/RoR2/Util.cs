// Stand-in for the game's RoR2.Util: sounds, rolls, rotations and casts that skip the caster's own colliders.
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public static class Util
    {
        public static uint PlaySound(string soundString, GameObject gameObject) => AkSoundEngine.PostEvent(soundString, gameObject);

        /// <summary>
        /// attackSpeedStat is ignored here; the game also passes the attack speed to the sound
        /// engine for the event.
        /// </summary>
        public static uint PlayAttackSpeedSound(string soundString, GameObject gameObject, float attackSpeedStat) => PlaySound(soundString, gameObject);

        public static Vector3 GetCorePosition(GameObject bodyObject)
        {
            CharacterBody body = bodyObject.GetComponent<CharacterBody>();
            return body ? body.corePosition : bodyObject.transform.position;
        }

        /// <summary>
        /// effectiveMaster is ignored here, so no luck applies; the game rerolls by the master's
        /// luck.
        /// </summary>
        public static bool CheckRoll(float percentChance, CharacterMaster effectiveMaster = null) => Random.Range(0f, 100f) < percentChance;

        public static Quaternion QuaternionSafeLookRotation(Vector3 forward) => forward == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(forward);

        // Turns the aim by the bonus yaw (about up) and pitch (about the aim's right); the random spread range is not applied.
        public static Vector3 ApplySpread(Vector3 aimDirection, float minSpread, float maxSpread, float spreadYawScale, float spreadPitchScale, float bonusYaw = 0f, float bonusPitch = 0f)
        {
            Vector3 right = Vector3.Cross(Vector3.up, aimDirection);
            return Quaternion.AngleAxis(bonusYaw, Vector3.up) * (Quaternion.AngleAxis(-bonusPitch, right) * aimDirection);
        }

        public static bool HasEffectiveAuthority(GameObject gameObject)
        {
            NetworkIdentity identity = gameObject ? gameObject.GetComponent<NetworkIdentity>() : null;
            return NetworkServer.active || (identity && identity.hasAuthority);
        }

        public static GameObject FindNetworkObject(NetworkInstanceId networkInstanceId) => NetworkServer.FindLocalObject(networkInstanceId);

        public static bool CharacterRaycast(GameObject bodyObject, Ray ray, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return FirstOtherHit(bodyObject, Physics.RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool CharacterSpherecast(GameObject bodyObject, Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return FirstOtherHit(bodyObject, Physics.SphereCastAll(ray, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        private static bool FirstOtherHit(GameObject bodyObject, RaycastHit[] hits, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (RaycastHit hit in hits.OrderBy(h => h.distance))
            {
                if (bodyObject && hit.collider.transform.IsChildOf(bodyObject.transform)) continue;
                hitInfo = hit;
                return true;
            }
            return false;
        }
    }
}
