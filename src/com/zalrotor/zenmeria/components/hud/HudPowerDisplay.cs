/*
 * Shows the player's power count on the HUD and whether power use is switched on. Awake builds the
 * background, icon and a hidden label from named children and subscribes to
 * PowerUpServices.ENABLE_STATE; OnDestroy removes that handler. UpdatePowers sets a count target
 * and forces the enable state when the count crosses zero. Update then steps the shown number
 * towards that target frame by frame. SetStatus, reached through the event, swaps sprite, icon
 * tint and a label that hides itself three seconds later.
 */
namespace com.zalrotor.zenmeria.components.hud
{
    using com.zalrotor.airong.utils.view;
    using com.zalrotor.domain.domain.dictio;
    using com.zalrotor.domain.ui.d2;
    using com.zalrotor.domain.utils;
    using com.zalrotor.zenmeria.controllers;
    using com.zalrotor.zenmeria.engine;
    using com.zalrotor.zenmeria.stats;
    using UnityEngine;
    using UnityEngine.UI;

    public class HudPowerDisplay : MonoBehaviour
    {

        private Text mTextPower;

        private ZalrotorImage bg;
        private ZalrotorImage icon;

        private ZalrotorText labelPowerEnable;

        /// <summary>
        /// Unity's Invoke and CancelInvoke find the method by this string, so it must match the
        /// InvokeHideLabel method name.
        /// </summary>
        public const string INVOKE_HIDE_LABEL = "InvokeHideLabel";

        #region unity_methods

        public void Awake()
        {
            bg = gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("hudenergy_on"));
            icon = transform.FindChild("PowerIcon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconenergy"));
            mTextPower = transform.FindChild("PowerText").gameObject.GetComponent<Text>();

            labelPowerEnable = transform.FindChild("PowerLabel").gameObject.AddComponent<ZalrotorText>();
            labelPowerEnable.gameObject.SetActive(false);

            // Paired with the removal in OnDestroy, so the static event holds no handler of a
            // destroyed display.
            PowerUpServices.ENABLE_STATE += enableStatePropagate;
        }

        public void OnDestroy()
        {
            PowerUpServices.ENABLE_STATE -= enableStatePropagate;
        }

        private void enableStatePropagate(bool enabledd)
        {
            // The event's flag is ignored; SetStatus reads the service state itself, and a zero
            // power stat means TurnOff skips the "off" label.
            SetStatus(ZENMERIAMainStats.ME.powers == 0);
        }

        public void SetStatus(bool insuficientPower = false)
        {
            // In the lobby the display is left unchanged.
            if (com.zalrotor.domain.navigation.NavigatorServices.MEE.Primary == domain.navigation.Screens.LOBBY) return;
            if (PowerUpServices.MEE.enabled) TurnOn();
            else TurnOff(insuficientPower);
        }

        internal void UpdatePowersCollectables(int powers, bool ignoreUpdateView)
        {
        }

        /// <summary>
        /// endValue and startValue bound the count tween, t is its 0..1 progress, and lastValue is
        /// the count shown when the last tween or direct set finished.
        /// </summary>
        private float endValue;

        private bool updatePower;

        private float t;

        private float startValue;

        private int lastValue;

        internal void UpdatePowers(int powers, bool animate = true)
        {
            endValue = powers;
            startValue = lastValue;

            // Reaching zero forces power off and leaving zero forces it on; ChangeStatus can still
            // refuse when the service disallows switching.
            if (lastValue != 0 && powers == 0)
            {
                ChangeStatus(false, true);
            }
            if (lastValue == 0 && powers > 0)
            {
                ChangeStatus(true, false);
            }

            if (animate)
            {
                // The counts are whole numbers, so any change starts the tween.
                if (Mathf.Abs(endValue - startValue) > 0.01)
                    updatePower = true;
            }
            else
            {
                // Without animation the number is set at once and becomes the start of the next
                // tween.
                lastValue = powers;
                mTextPower.text = TextUtils.formatNumber(0, powers);
            }
        }

        public void Update()
        {
            if (updatePower)
            {
                float result = Mathf.Lerp(startValue, endValue, t);
                mTextPower.text = TextUtils.formatNumber(0, (int)result);

                // The tween takes about log10 of the change in seconds: 5 to 1005 gives n = 3,
                // about 3 s. A change of 1 gives n = 0, so 0.3 s is used instead.
                float n = Mathf.Log10(Mathf.Abs(startValue - endValue));
                if (t < 1f)
                    t += Time.deltaTime / (n > 0 ? n : 0.3f);
                else
                {
                    // Lerp clamps t to 1, so the frame that ends the tween has already shown
                    // endValue.
                    t = 0;
                    updatePower = false;
                    lastValue = (int)endValue;
                }
            }
        }

        #endregion

        public void ChangeStatus(bool forceEnable = false, bool forceDisable = false)
        {
            if (PowerUpServices.MEE == null)
                return;
            if (!PowerUpServices.MEE.canSwitchEnableState()) return;

            // Order sets precedence: a forced disable or no available powers wins, then a forced
            // enable, otherwise the state toggles.
            if (forceDisable || PowerUpServices.MEE.availableCount() == 0) PowerUpServices.MEE.enabled = false;
            else if (forceEnable) PowerUpServices.MEE.enabled = true;
            else PowerUpServices.MEE.switchEnableState();

            GameEngine.MEE?.NotifyEnergyChange();
        }

        private void TurnOn()
        {
            // Cancelling first stops an older three-second timer from hiding the newly shown label
            // early.
            CancelInvoke(INVOKE_HIDE_LABEL);
            bg.SetSprite(CommonAssetController.ME.GetSprite("hudenergy_on"));
            icon.gameObject.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
            ZENMERIAHudServices.ME.hideEnergyInstructions();
            labelPowerEnable.gameObject.SetActive(true);
            labelPowerEnable.text = Dictio.ME.Upper("poweron");
            labelPowerEnable.color = ColorUtils.ColorHEX(0xFC72FA, 1);
            Invoke(INVOKE_HIDE_LABEL, 3);
        }

        private void TurnOff(bool insuficientPowers)
        {
            CancelInvoke(INVOKE_HIDE_LABEL);
            bg.SetSprite(CommonAssetController.ME.GetSprite("hudenergy_off"));
            icon.gameObject.GetComponent<Image>().color = ColorUtils.ColorHEX(0x000510, 0.8f);
            // The label is hidden at once; when power ran out it stays hidden, otherwise it shows
            // the "off" text.
            InvokeHideLabel();
            if (insuficientPowers) return;
            labelPowerEnable.gameObject.SetActive(true);
            labelPowerEnable.color = ColorUtils.ColorHEX(0xc1c0c1, 1);
            labelPowerEnable.text = Dictio.ME.Upper("poweroff");
            Invoke(INVOKE_HIDE_LABEL, 3);
        }

        private void InvokeHideLabel()
        {
            labelPowerEnable.gameObject.SetActive(false);
        }
    }
}
