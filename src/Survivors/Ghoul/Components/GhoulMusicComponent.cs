/*
 * For the body with authority, mutes stage music with a high-priority silent track override and
 * plays the song event. After 231 seconds of Update time the component removes itself, and
 * OnDestroy stops the song and removes the override together.
 */
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace GhoulMod.Survivors.Ghoul.Components
{
    public class GhoulMusicComponent : MonoBehaviour
    {
        private float duration = 231f;
        private float stopwatch = 0f;
        private uint songID;

        MusicTrackOverride musicTrackOverride;

        private void Awake()
        {
            if (!this.GetComponent<CharacterBody>().hasAuthority) return;
            musicTrackOverride = gameObject.AddComponent<MusicTrackOverride>();
            musicTrackOverride.track = Addressables.LoadAssetAsync<MusicTrackDef>("RoR2/Base/Common/MusicTrackDefs/muNone.asset").WaitForCompletion();
            // A priority of 90000 lets this silent track outrank overrides with a lower priority.
            musicTrackOverride.priority = 90000;
            songID = Util.PlaySound("Play_Ghoul_Unravel_Song", gameObject);
        }

        public void Update()
        {
            stopwatch += Time.deltaTime;
            if (stopwatch >= duration)
            {
                // Destroying only this component, not the object, leads into OnDestroy, which ends
                // the song.
                Destroy(this);
            }
        }

        private void OnDestroy()
        {
            AkSoundEngine.StopPlayingID(songID);
            Destroy(musicTrackOverride);
        }


    }
}
