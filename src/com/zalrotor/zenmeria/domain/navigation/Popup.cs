/*
 * Abstract base for popup components. On Awake it colors the background and title, adds a
 * decoration image, and adds a button on the popup's own game object. Subclasses call
 * EnableCloseBg to wire that button to release the popup through NavigatorServices and switch it
 * on after two seconds, or call DisableCloseBg to switch it off.
 */
using UnityEngine;
using com.zalrotor.airong.views;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.ui;
using com.zalrotor.domain.ui.navigation;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.components;

namespace com.zalrotor.zenmeria.domain.navigation {

    public abstract class Popup : ZENMERIAComponent {
        private ZalrotorButton closeButton;

        protected Vector2 Size {
            get {
                // Looks up the background rect on every access, so it throws if the PopupHolder or
                // Background child is missing.
                return transform.FindChild("PopupHolder").transform.FindChild("Background")
                    .GetComponent<RectTransform>().rect.size;
            }
        }

        public void Awake() {
            transform.FindChild("PopupHolder/Background").GetComponent<UnityEngine.UI.Image>().color = ColorUtils.ColorHEX(
                0xFCD47D, 1f);

            transform.FindChild("PopupHolder/Title").GetComponent<UnityEngine.UI.Text>().color = ColorUtils.ColorHEX(
                0x431302, 1f);

            transform.FindChild("PopupHolder/BackgroundDecoration").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgpop"), true);

            // closeButton exists only after Awake has run, so EnableCloseBg and DisableCloseBg
            // must not be called before that.
            closeButton = this.gameObject.AddComponent<ZalrotorButton>();

        }

        public abstract void Initiate(Carry carry);

        protected void EnableCloseBg(NonPrimaryScreen npscreen)
        {
            closeButton.AddDownEvent(() => NavigatorServices.MEE.releasePopup(npscreen));
            // Invoke finds DoEnableCloseBg by its name string, so renaming that method breaks the
            // delayed enable.
            this.Invoke("DoEnableCloseBg", 2f);
        }

        protected void DisableCloseBg()
        {
            closeButton.Disable();
        }

        private void DoEnableCloseBg()
        {
            closeButton.Enable(false, 0.8f);
        }
    }

}
