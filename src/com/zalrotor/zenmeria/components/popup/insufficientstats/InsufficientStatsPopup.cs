/*
 * Shows a popup telling the player they have run out of either chips or power, with Close and
 * Store buttons and an icon for the missing resource. Initiate reads which resource is short from
 * the carry, builds the layout and, when a matching bonus is pending, adds a countdown label and
 * sets updateBonusTime. Update does nothing until that flag is set, then turns frame time into
 * whole-second decrements of secondsToGo and rewrites the label.
 */
namespace com.zalrotor.zenmeria.components.popup.insufficientstats {

    using System;
    using com.zalrotor.airong.utils;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using com.zalrotor.domain.domain.dictio;
    using com.zalrotor.domain.ui.d2;
    using com.zalrotor.zenmeria.domain.navigation;
    using main;
    using com.zalrotor.zenmeria.controllers;
    using com.zalrotor.domain.navigation;
    using com.zalrotor.airong.utils.view;
    using com.zalrotor.zenmeria.domain.bonus;

    public class InsufficientStatsPopup : Popup {
        private Transform mHolder;
        private ZalrotorText timeText;
        private string initTextBonusTime;
        private bool updateBonusTime;
        /// <summary>
        /// Seconds until the bonus arrives, taken from the first matching bonus entry and
        /// decremented by Update; timer holds the fraction of a second carried between frames.
        /// </summary>
        private int secondsToGo;
        private float timer;

        public override void Initiate(Carry carry) {
            if (carry == null) {
                Utils.logError("insuficient stats carry not available (chips or powerups?)", false);
                return;
            }

            // The carry payload is expected to be an object array whose first element is a string;
            // "coins" selects chips, and any other value is treated as power for the title, icon,
            // store tab and bonus search.
            var nochips = (string)((object[])carry.carry)[0];

            mHolder = transform.FindChild("PopupHolder");

            // style this popup
            mHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 430);

            var background = mHolder.FindChild("Background").gameObject.GetComponent<Image>();
            background.color = ColorUtils.ColorHEX(0xFE8492, 1f);

            var title = mHolder.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
            title.text = nochips == "coins" ? Dictio.ME.Get("outOfChips") : Dictio.ME.Get("outOfPower");

            var btn = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("close"));
            btn.transform.localPosition = new Vector3( -((btn.Size.x / 2) + 10), -120, 0);
            btn.AddUpEvent(ClosePopup);
            btn.Enable(false);

            var store = AddGenericButton(GenericButton.ButtonColor.GREEN, Dictio.ME.Upper("store"));
            store.transform.localPosition = new Vector3(store.Size.x / 2 + 10, -120, 0);
            store.AddUpEvent(() => {
                NavigatorServices.MEE.releasePopup(Screens.INSUFFICIENT_STATS);
                Screens.STORE_SCREEN.trigger(new Carry(nochips == "coins"));
            });
            store.Enable(false);

            var chipIcon = nochips == "coins" ? AddImage(CommonAssetController.ME, "iconchip") : AddImage(CommonAssetController.ME, "iconenergy");
            var rect = chipIcon.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(0, 65);
            rect.sizeDelta = new Vector2(120, 120);

            // Without bonus data the popup stays static: no countdown label is made and Update
            // keeps returning early.
            if (BonusController.ME.bonus == null) return;

            bool found = false;

            // Takes the first bonus entry that grants the missing resource; for example, if entry
            // 0 gives only power and entry 1 gives coins, a chips shortage counts down with
            // secondsToGo(1).
            for (int i = 0; i < BonusController.ME.bonus.moneys.Count; i++) {
                if (nochips == "coins" && BonusController.ME.bonus.moneys[i].coins > 0) {
                    secondsToGo = BonusController.ME.bonus.secondsToGo(i);
                    found = true;
                    break;
                }
                if (nochips != "coins" && BonusController.ME.bonus.moneys[i].powers > 0) {
                    secondsToGo = BonusController.ME.bonus.secondsToGo(i);
                    found = true;
                    break;
                }
            }

            if (!found) return;

            initTextBonusTime = Dictio.ME.Get("timeBonusIn") + " ";
            timeText = AddTextField(new Vector2(500, 50), initTextBonusTime, "HindMedium", 0xB7404E);
            timeText.transform.localPosition = new Vector3(0, -190);
            updateBonusTime = true;
            // The back-button action is registered only on this path, after a countdown has been
            // set up.
            AndroidButtonsController.RegisterBackAction(ClosePopup);
        }

        private void Update() {
            if (!updateBonusTime) return;
            timer += Time.deltaTime;
            // Subtracting 1 instead of resetting keeps the leftover fraction, so a frame ending at
            // 1.2 starts the next second at 0.2.
            if (timer > 1) {
                secondsToGo--;
                --timer;
            }
            if (timeText.text == initTextBonusTime + TimeSpan.FromSeconds(secondsToGo)) return;
            // Sixty seconds or more show hours and minutes, e.g. 3725 seconds shows "01:02"; the
            // seconds are dropped in this range.
            if (secondsToGo >= 60) {
                timeText.text = initTextBonusTime + TimeSpan.FromSeconds(secondsToGo).Hours.ToString("00") + ":" + TimeSpan.FromSeconds(secondsToGo).Minutes.ToString("00");
                return;
            }
            // Under a minute only the seconds count shows, unpadded, e.g. 42 shows "42"; at zero
            // or below the label switches to the bonus-available text.
            if (secondsToGo > 0) {
                timeText.text = initTextBonusTime + TimeSpan.FromSeconds(secondsToGo).Seconds;
                return;
            }
            timeText.text = Dictio.ME.Get("timeBonusAvailable");
        }

        private void ClosePopup() {
            NavigatorServices.MEE.releasePopup(Screens.INSUFFICIENT_STATS);
        }
    }
}
