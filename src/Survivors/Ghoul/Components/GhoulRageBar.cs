/*
 * Mirrors the weapon component's rage on a HUD slider each frame. The slider's range is the rage
 * threshold and its value the current rage, while a text box shows blocked damage. The fill turns
 * bright red and the animator's isEnraged flag is set while enraged. wep is assigned from outside,
 * and until it is set Update does nothing.
 */
using GhoulMod.Modules;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RoR2;
using RoR2.UI;

namespace GhoulMod.Survivors.Ghoul.Components
{
    public class GhoulRageBar : MonoBehaviour
    {
        public RoR2.UI.HUD targetHud;

        public GhoulWeaponComponent wep;
        public Slider valueSlider;
        public Image fillImage;
        public Animator anim;
        public TextMeshProUGUI textbox;

        private void Start()
        {
            valueSlider = GetComponent<Slider>();
            anim = GetComponent<Animator>();
            fillImage = transform.Find("Fill Area").Find("Fill").GetComponent<Image>();
            textbox = transform.Find("TextBox").GetComponent<TextMeshProUGUI>();
        }
        private void OnDestroy()
        {
        }
        private void Update()
        {
            if(wep)
            {
                // The maximum is set before the value, so the value is clamped against the current
                // threshold.
                valueSlider.maxValue = wep.rageThreshold;
                valueSlider.value = wep.rageValue;
                if(wep.blockedDamage > 0)
                {
                    // Shown as a whole number, so 12.6 blocked damage reads 13; zero or less
                    // clears the text.
                    textbox.text = Mathf.Round(wep.blockedDamage).ToString();
                }
                else textbox.text = "";
                if (wep.isEnraged)
                {
                    fillImage.color = Color.red;
                    anim.SetBool("isEnraged", true);
                }
                else
                {
                    // A darker red (130, 0, 0) marks the bar while not enraged.
                    fillImage.color = new Color32(130, 0, 0, 255);
                    anim.SetBool("isEnraged", false);
                }
            }
            
        }
        void SetDisplay()
        {
         
        }
    }
}
