/*
 * Runs the slot-ball power-up as a chain of timed spins driven by the controller's last power-up,
 * a SlotballPowerUp. DispatchPowerup shows the remaining spins and starts the first Spin after one
 * second. Each spin either yields a number, which is checked against unmarked card slots and
 * animated as a win or a loss, or yields null, which is a wild prize. A wild prize waits for the
 * player's pick through OnSlotWildChosen. After each result, the power-up decides whether Spin
 * runs again or the end animation plays. Two seconds after the end animation, ClosePowerUp clears
 * activePowerUp, runs the callback and asks BatRoundController to check power-ups.
 */
using UnityEngine;
using UnityEngine.Events;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.components.card;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.bat.engine.powerups;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.bat.components.powerup {
    public class PowerUpSlotBall : ZalrotorComponent {
        /// <summary>
        /// Stays true from a wild spin until OnSlotWildChosen receives the player's choice.
        /// </summary>
        public bool pendingWildPrize { get; private set; }
        /// <summary>
        /// True from DispatchPowerup until ClosePowerUp.
        /// </summary>
        public bool activePowerUp { get; private set; }

        private UnityAction mCallbackAction;
        private BatDraw mCurrentBatDraw;
        private TextMesh mTextSpinNumber;
        private TextMesh mTextSlot0;
        private TextMesh mTextSlot1;
        private ZalrotorAnimator mSlotAnimator;

        public void Awake () {
            mTextSpinNumber = transform.Find("SlotPowerAnim/Slot/NumberSpins").GetComponent<TextMesh>();
            mTextSlot0 = transform.Find("SlotPowerAnim/Slot/NumberText1").GetComponent<TextMesh>();
            mTextSlot1 = transform.Find("SlotPowerAnim/Slot/NumberText2").GetComponent<TextMesh>();

            mSlotAnimator = TransformChildAddComponent<ZalrotorAnimator>(transform, "SlotPowerAnim");
            mSlotAnimator.Initiate(BatAssetController.ME.GetAsset<RuntimeAnimatorController>("SlotPowerStart"));

            pendingWildPrize = false;
            activePowerUp = false;
        }

        public void DispatchPowerup (UnityAction callbackAction) {
            activePowerUp = true;
            mCallbackAction = callbackAction;
            gameObject.SetActive(true);

            mTextSpinNumber.text = ((SlotballPowerUp)BatPowerUpController.ME.lastPowerup).pendingSpins.ToString();
            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerSlot"), 1f);
            Invoke("Spin", 1f);
        }

        private void Spin () {
            SlotballPowerUp powerup = (SlotballPowerUp)BatPowerUpController.ME.lastPowerup;
            // A null result means a wild spin. Any other result is a draw to match against the
            // card.
            mCurrentBatDraw = powerup.spin();

            if (mCurrentBatDraw != null) {
                bool win = false;
                BatCarddSlot stopSlot = null;
                // Only slots not yet MARKED can win. If several slots match, the last one in
                // iteration order becomes stopSlot.
                foreach (var slot in BatCardd.ME.slotList) {
                    if (slot.State == CarddSlot.SlotState.MARKED) continue;
                    if (slot.number != mCurrentBatDraw.number) continue;
                    win = true;
                    stopSlot = slot;
                }


                // The completion lambda reads mCurrentBatDraw when the animation ends, which is
                // still this spin's draw because the next Spin is scheduled only from
                // CompleteSpinAnim.
                mSlotAnimator.PlayFromBeginning(win ? "SlotPowerSpinWin" : "SlotPowerSpinLose", () => CompleteSpinAnim(mCurrentBatDraw, win, stopSlot));
                // The two digit reels are filled 0.2 s into the spin animation.
                Invoke("SetNumber", 0.2f);
            } else {
                pendingWildPrize = true;
                mSlotAnimator.PlayFromBeginning("SlotPowerSpinWild", () => CompleteSpinWild());
            }

            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerSlotSpin"), 1f);
            // Refreshed after spin() so the counter shows the value the power-up holds after this
            // spin.
            mTextSpinNumber.text = powerup.pendingSpins.ToString();
        }

        private void SetNumber () {
            // The tens digit goes in the first reel and the units digit in the second. For
            // example, 47 shows "4" and "7". Numbers of 100 or more would put two digits in the
            // first reel.
            mTextSlot0.text = (mCurrentBatDraw.number / 10).ToString();
            mTextSlot1.text = (mCurrentBatDraw.number % 10).ToString();
        }

        private void CompleteSpinWild () {
            BatView.ME.instructionsComp.infoHeader.ActiveHeader(Dictio.ME.Upper("ChooseOneNumber"), 0xe74acc , 0);
            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerSlotPrize2"), 1f);
        }

        /// <summary>
        /// On a win, the chosen slot is set to Clicked and marked with no delay. A loss only plays
        /// a sound. Either way, pendingSpin() decides whether there is another Spin or the normal
        /// ending.
        /// </summary>
        private void CompleteSpinAnim (BatDraw batDraw, bool win, BatCarddSlot carddSlot) {
            SlotballPowerUp powerup = (SlotballPowerUp)BatPowerUpController.ME.lastPowerup;

            if (win) {
                carddSlot.State = CarddSlot.SlotState.Clicked;
                carddSlot.MarkSlot(batDraw, true, 0f);
                SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerSlotPrize1"), 1f);
            } else {
                SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerSlotPrize0"), 1f);
            }
            Invoke(powerup.pendingSpin() ? "Spin" : "CompletePowerUp", 0.5f);
        }

        /// <summary>
        /// Receives the player's choice after a wild spin. The controller converts the chosen
        /// slot's number into a prize draw, and every card slot with that draw's number is marked.
        /// Then there is either another Spin or the wild ending.
        /// </summary>
        public void OnSlotWildChosen (BatCarddSlot slot) {
            BatView.ME.instructionsComp.infoHeader.DesactiveHeader();
            pendingWildPrize = false;

            SlotballPowerUp powerup = (SlotballPowerUp)BatPowerUpController.ME.lastPowerup;
            BatDraw prize = powerup.pickupNumber(slot.number);

            var crds = BatCardd.ME.slotList;
            var height0 = crds.GetUpperBound(0);
            var height1 = crds.GetUpperBound(1);
            // Walks the full bounds of the slot array, so the card size is not assumed here.
            for (var h0 = crds.GetLowerBound(0); h0 <= height0; ++h0) {
                for (var h1 = crds.GetLowerBound(1); h1 <= height1; ++h1) {
                    var carddSlot = crds[h0, h1];
                    if (carddSlot.number != prize.number) continue;

                    carddSlot.State = CarddSlot.SlotState.Clicked;
                    carddSlot.MarkSlot(prize, true, 0f);
                }
            }

            Invoke(powerup.pendingSpin() ? "Spin" : "CompletePowerUpWild", 0.5f);
        }

        /// <summary>
        /// The callback runs before the object is hidden and before CheckPowerUp is called. It is
        /// invoked without a null check.
        /// </summary>
        private void ClosePowerUp () {
            activePowerUp = false;
            mCallbackAction.Invoke();
            gameObject.SetActive(false);
            BatRoundController.ME.CheckPowerUp();
        }

        private void CompletePowerUp () {
            mSlotAnimator.Play("SlotPowerEnd");
            Invoke("ClosePowerUp", 2f);
        }

        private void CompletePowerUpWild () {
            mSlotAnimator.Play("SlotPowerEndWild");
            Invoke("ClosePowerUp", 2f);
        }
    }
}
