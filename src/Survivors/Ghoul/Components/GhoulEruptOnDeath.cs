/*
 * Spawns the blood splat effect at this object's position with no rotation whenever Effect is
 * called, keeping the newest instance in a field.
 */
using GhoulMod.Survivors.Ghoul;
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.Components
{
    public class GhoulEruptOnDeath : MonoBehaviour
    {
        public GameObject bloodSplatObject = GhoulAssets.bloodSplatEffect;
        private GameObject bloodSplatInstance;

        public void Effect()
        {
            Log.Debug("Spawned Blood");
            bloodSplatInstance = Instantiate(bloodSplatObject, transform.position, Quaternion.identity);
        }
    }
}
