/*
 * Drives this survivor's crosshair from flags on the weapon component. The ring and centre dot
 * fade toward red while an enemy is detected and back to white otherwise, and the ring swaps to a
 * spinning grapple texture while grappling is possible and a secondary charge remains. Start finds
 * the child images and reaches the weapon component and skill locator through the parent
 * CrosshairController's HUD target body; FixedUpdate then polls them every physics step.
 */
namespace GhoulMod.Survivors.Ghoul.Components
{
    using R2API;
    using R2API.Networking.Interfaces;
    using RoR2;
    using RoR2.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class GhoulCrosshairController : MonoBehaviour
    {
        public CrosshairController crosshairController { get; set; }
        public GhoulWeaponComponent wep;
        public Transform ring;
        public RawImage ringImage;
        public Transform dot;
        public SkillLocator sl;

        private void Start()
        {
            ring = this.transform.Find("Ring");
            ringImage = ring.GetComponent<RawImage>();
            dot = this.transform.Find("Center");
            crosshairController = GetComponentInParent<CrosshairController>();
            wep = crosshairController.hudElement.targetCharacterBody.gameObject.GetComponent<GhoulWeaponComponent>();
            sl = crosshairController.hudElement.targetCharacterBody.gameObject.GetComponent<SkillLocator>();
            // Tints the ring red at once so a grapple-ready state shows before the first fade
            // step.
            if (wep.grapplable && sl.secondary.stock > 0) ring.GetComponent<RawImage>().color = Color.red;
        }
        private void FixedUpdate()
        {
            if (ring.GetComponent<RawImage>())
            {
                if (wep.enemyDetected)
                {
                    // The lerp moves a fixed share of the remaining distance per step: with a 0.02
                    // s step t is 0.3 for the ring and 0.5 for the dot, so the colour eases in
                    // rather than snapping.
                    ring.GetComponent<RawImage>().color = Color32.Lerp(ring.GetComponent<RawImage>().color, Color.red, Time.deltaTime * 15);
                    dot.GetComponent<RawImage>().color = Color32.Lerp(dot.GetComponent<RawImage>().color, Color.red, Time.deltaTime * 25);
                }
                else
                {
                    ring.GetComponent<RawImage>().color = Color32.Lerp(ring.GetComponent<RawImage>().color, Color.white, Time.deltaTime * 15);
                    dot.GetComponent<RawImage>().color = Color32.Lerp(dot.GetComponent<RawImage>().color, Color.white, Time.deltaTime * 15);
                }

                if (wep.grapplable && sl.secondary.stock > 0 && ringImage)
                {
                    ringImage.texture = GhoulAssets.grappleCrosshair;
                    // Spins at 140 degrees per second, scaled by the physics step.
                    ring.transform.Rotate(0, 0, 140 * Time.fixedDeltaTime, Space.Self);
                }
                else
                {
                    ringImage.texture = GhoulAssets.defaultCrosshair;
                    // Turns back toward upright by at most 25 degrees per step, so a spun ring
                    // settles within a few steps once grappling ends.
                    ring.transform.rotation = Quaternion.RotateTowards(ring.transform.rotation, Quaternion.identity, 25);
                }
            }
        }
    }
}
