/*
 * One skin slot: a background button and a skin icon, tied to a single skinId. It starts disabled
 * and ignores clicks until Enable is called. While enabled, it forwards clicks to onChoiceClick.
 * The focus methods swap the background sprites to show selection.
 */
namespace com.zalrotor.zenmeria.components.mascots.skin {
    using com.zalrotor.airong.utils;

    using com.zalrotor.domain.ui.d2;

    using com.zalrotor.zenmeria.components.general;
    using com.zalrotor.zenmeria.controllers;

    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class SkinSlot : NewItemComponent {
        public ZalrotorButton bg;
        private ZalrotorImage currentSkin;
        private Sprite icon;

        /// <summary>
        /// Assigned by the owning grid. ClickChoice calls it without a check, so it must be set
        /// before the slot is enabled.
        /// </summary>
        public UnityAction<SkinSlot> onChoiceClick;

        public int skinId;

        private bool enable = false;

        public void Initiate(com.zalrotor.domain.controllers.AssetController ac, string skinName, int index, int skinId) {

            this.skinId = skinId;

            this.bg = this.transform.FindChild("bg").gameObject.AddComponent<ZalrotorButton>();
            this.currentSkin = this.transform.FindChild("skin").gameObject.AddComponent<ZalrotorImage>();



            this.bg.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("sloton"), CommonAssetController.ME.GetSprite("slotoff") });
            this.bg.Enable(true, 0.1f);

            // Adding the char '0' pads single-digit indices: with skinName "skin", index 3 looks
            // up "skin03" and index 12 looks up "skin12".
            string partName = index < 10 ? skinName + '0' : skinName;

            this.icon = ac.GetSprite(partName + index);

            this.currentSkin.SetSprite(icon, true);

            // The icon ignores raycasts so presses reach the bg button under it.
            this.currentSkin.GetComponent<Image>().raycastTarget = false;

            // Releases on bg go through ClickChoice, so a disabled slot ignores them.
            this.bg.AddUpEvent(this.ClickChoice);

            this.StartControl(skinId, this.transform, new Vector3(-40, 40, 0), Statics.VECTOR3_ZERO, new Vector3(0.8f, 0.8f, 0.8f));
        }
        public void OnFocus() {
            this.bg.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("slotselect"), CommonAssetController.ME.GetSprite("slotselect") });
        }

        public void OnFocusOut() {
            // The unfocused look follows the enabled state: sloton when enabled, slotoff
            // otherwise.
            if (this.enable)
                this.bg.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("sloton"), CommonAssetController.ME.GetSprite("sloton") });
            else
                this.bg.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("slotoff"), CommonAssetController.ME.GetSprite("slotoff") });
        }

        public void ClickChoice() {
            if (this.enable)
                this.onChoiceClick(this);
        }

        public void Enable() {
            this.enable = true;
            this.currentSkin.gameObject.GetComponent<Image>().color = new Color(255, 255, 255, 255);

            this.bg.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("sloton"), CommonAssetController.ME.GetSprite("sloton") });


        }

        public void Disable() {
            this.enable = false;
            // A disabled slot draws its icon with a black tint on the off background.
            this.currentSkin.gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 255);

            this.bg.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("slotoff"), CommonAssetController.ME.GetSprite("slotoff") });
        }
    }
}
