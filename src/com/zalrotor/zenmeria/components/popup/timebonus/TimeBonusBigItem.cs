/*
 * Drives one row of the time-bonus list: a countdown that shows either a chip and power reward or
 * a spinning diamond, moving through the charging, ready and collected states. Awake adds the
 * image, text and button components to named child objects and hides everything that is
 * state-specific. Initiate must run before the first state change, because the State setter reads
 * isPot to choose between the plain and diamond backgrounds. Update counts the timer down and
 * switches the row to READY at zero. The owning list supplies Index and ButtonCollectHandler,
 * which decide whether this row shows the collect button.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.components.popup.timebonus
{
    public class TimeBonusBigItem : ZENMERIAComponent
    {
        /// <summary>
        /// Position of the row in its owning list. Only index 0 can show the collect button, so the
        /// list renumbers rows after a collection.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Starts at CHARGING because that is the enum's default value, so Update treats a new row
        /// as charging even before the State setter has run.
        /// </summary>
        private BonusState mState;
        /// <summary>
        /// Whole seconds left until READY. Update lowers it by one for each elapsed second.
        /// </summary>
        private int mSecondsToGo;
        /// <summary>
        /// Set by Initiate. It selects the diamond visuals in Initiate and in the State setter, and
        /// the owning list reads it to pick the pot animation when collecting.
        /// </summary>
        public bool isPot;

        private GameObject mChipReward;
        private GameObject mPowerReward;
        public GameObject mDiamond;
        private ZalrotorText mDiamondText;

        private ZalrotorImage mImageDefaultBg;
        private ZalrotorImage mImageDefaultDiamondBg;
        private ZalrotorImage mImageReadyBg;
        private ZalrotorImage mImageReadyDiamondBg;
        private ZalrotorImage mImageCollectedBg;
        private ZalrotorImage mImageCollectedTag;
        private ZalrotorText mTextChipReward;
        private ZalrotorText mTextPowerReward;
        private ZalrotorText mTextTime;
        private ZalrotorButton mButtonCollect;

        public UnityEngine.Events.UnityAction ButtonCollectHandler { get; set; }

        /// <summary>
        /// Every lookup here uses a fixed child path, so the prefab must contain all of these
        /// children or FindChild returns null and the call that follows fails.
        /// </summary>
        public void Awake()
        {
            GameObject bg = transform.FindChild("Background").gameObject;
            mImageDefaultBg = bg.transform.FindChild("ChargingBg").gameObject.AddComponent<ZalrotorImage>();
            mImageDefaultBg.SetSprite(CommonAssetController.ME.GetSprite("bar1"), true);
            mImageDefaultDiamondBg = bg.transform.FindChild("ChargingDiamondBg").gameObject.AddComponent<ZalrotorImage>();
            mImageDefaultDiamondBg.SetSprite(CommonAssetController.ME.GetSprite("bar_bonus"), true);
            // The state backgrounds all start hidden except the plain charging bar. The State
            // setter later hides them all and shows only the one for the current state.
            mImageDefaultDiamondBg.gameObject.SetActive(false);
            mImageReadyBg = bg.transform.FindChild("ReadyBg").gameObject.AddComponent<ZalrotorImage>();
            mImageReadyBg.SetSprite(CommonAssetController.ME.GetSprite("bar2"), true);
            mImageReadyBg.gameObject.SetActive(false);
            mImageReadyDiamondBg = bg.transform.FindChild("ReadyDiamondBg").gameObject.AddComponent<ZalrotorImage>();
            mImageReadyDiamondBg.SetSprite(CommonAssetController.ME.GetSprite("bar2"), true);
            mImageReadyDiamondBg.gameObject.SetActive(false);
            mImageCollectedBg = bg.transform.FindChild("CollectedBg").gameObject.AddComponent<ZalrotorImage>();
            mImageCollectedBg.SetSprite(CommonAssetController.ME.GetSprite("bar3"), true);
            mImageCollectedBg.gameObject.SetActive(false);

            mChipReward = transform.FindChild("ChipReward").gameObject;
            mChipReward.transform.FindChild("Icon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconchip"), true);
            mTextChipReward = mChipReward.transform.FindChild("Text").gameObject.AddComponent<ZalrotorText>();
            mChipReward.SetActive(false);
            mPowerReward = transform.FindChild("PowerReward").gameObject;
            mPowerReward.transform.FindChild("Icon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconenergy"), true);
            mTextPowerReward = mPowerReward.transform.FindChild("Text").gameObject.AddComponent<ZalrotorText>();
            mPowerReward.SetActive(false);

            mDiamond = transform.FindChild("TimeBonusDiamond/Diamond").gameObject;
            mDiamond.SetActive(false);
            mDiamondText = transform.FindChild("TimeBonusDText").gameObject.AddComponent<ZalrotorText>();
            mDiamondText.text = Dictio.ME.Get("bigBonus").ToUpper();
            mDiamondText.gameObject.SetActive(false);

            GameObject button = transform.FindChild("ButtonCollect").gameObject;
            mButtonCollect = button.AddComponent<ZalrotorButton>();
            mButtonCollect.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("button_ready"), CommonAssetController.ME.GetSprite("btcollect_hit") });
            mButtonCollect.transform.FindChild("Text").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Get("collect").ToUpper();
            mButtonCollect.gameObject.SetActive(false);

            mImageCollectedTag = transform.FindChild("CollectedTag").gameObject.AddComponent<ZalrotorImage>();
            mImageCollectedTag.SetSprite(CommonAssetController.ME.GetSprite("icon_collected"), true);
            mImageCollectedTag.gameObject.SetActive(false);

            mTextTime = transform.FindChild("TextTime").gameObject.AddComponent<ZalrotorText>();
            mTextTime.gameObject.SetActive(false);
        }

        /// <summary>
        /// Keeps the countdown and sets up the reward display. A pot row shows only the diamond and
        /// its label and ignores money. A plain row shows the chip and power rewards that are above
        /// zero.
        /// </summary>
        public void Initiate(StatsMoney money, int secondsToGo, bool isPot = false)
        {
            this.mSecondsToGo = secondsToGo;
            this.isPot = isPot;
            if (isPot)
            {
                // Spins the diamond a full turn on Y every 10 seconds, linearly, and loops without
                // end (-1). ClearDiamond kills this tween.
                mDiamond.transform.DOLocalRotate(new Vector3(0, 360, 0), 10, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
                mDiamond.SetActive(true);
                mDiamondText.gameObject.SetActive(true);
            }
            else
            {
                if (money.coins > 0)
                {
                    mChipReward.SetActive(true);
                    mTextChipReward.text = money.coins.ToString();
                    // Chip sound for a coins-only reward. The power branch below overwrites it, so
                    // a reward with both uses the power sound. If both amounts are zero,
                    // collectSound stays unassigned.
                    collectSound = "bt_daily_collect1";
                }
                if (money.powers > 0)
                {
                    mPowerReward.SetActive(true);
                    mTextPowerReward.text = money.powers.ToString();
                    collectSound = "bt_daily_collect2";
                    if (money.coins == 0)
                    {
                        // With no chip reward shown, the power reward moves to x = 10 so it does
                        // not sit beside an empty slot.
                        mPowerReward.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(10, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// The getter is protected internal so the owning list can read the state. Every
        /// assignment, even to the same value, resets the backgrounds, the button and the timer
        /// text, then enables only what the new state needs.
        /// </summary>
        public BonusState State
        {
            protected internal get { return mState; }
            set
            {
                mState = value;
                HideAllBgs();
                mButtonCollect.gameObject.SetActive(false);
                mTextTime.gameObject.SetActive(false);
                switch (value)
                {
                    case BonusState.CHARGING:
                        if (isPot)
                            mImageDefaultDiamondBg.gameObject.SetActive(true);
                        else
                            mImageDefaultBg.gameObject.SetActive(true);
                        mTextTime.gameObject.SetActive(true);
                        mTextChipReward.color = ColorUtils.ColorHEX(0x001b36, 1);
                        mTextPowerReward.color = ColorUtils.ColorHEX(0x001b36, 1);
                        break;
                    case BonusState.READY:
                        // The button is checked first. It appears only for the row at index 0. The
                        // other ready rows wait until the list renumbers them.
                        VerifyCollectButton();
                        if (isPot)
                            mImageReadyDiamondBg.gameObject.SetActive(true);
                        else
                            mImageReadyBg.gameObject.SetActive(true);
                        mTextChipReward.color = ColorUtils.ColorHEX(0xffffff, 1);
                        mTextPowerReward.color = ColorUtils.ColorHEX(0xffffff, 1);
                        break;
                    case BonusState.COLLECTED:
                        mImageCollectedTag.gameObject.SetActive(true);
                        mImageCollectedBg.gameObject.SetActive(true);
                        mTextChipReward.color = ColorUtils.ColorHEX(0x75355d, 1);
                        mTextPowerReward.color = ColorUtils.ColorHEX(0x75355d, 1);
                        break;
                    // Covers enum values outside the three defined states, such as a cast integer.
                    default: throw new ZalrotorException("Invalid State: " + value);
                }
            }
        }

        /// <summary>
        /// Shows and wires the collect button only when this row is READY and first in the list.
        /// The list calls it again after moving a new row to index 0. Each call registers
        /// ButtonCollectHandler on the button through AddDownEvent.
        /// </summary>
        public void VerifyCollectButton()
        {
            if (State == BonusState.READY && Index == 0)
            {
                mButtonCollect.gameObject.SetActive(true);
                mButtonCollect.AddDownEvent(ButtonCollectHandler);
                mButtonCollect.Enable(false, 0.8f);
            }
        }

        private void HideAllBgs()
        {
            mImageDefaultBg.gameObject.SetActive(false);
            mImageReadyBg.gameObject.SetActive(false);
            mImageCollectedBg.gameObject.SetActive(false);
            mImageDefaultDiamondBg.gameObject.SetActive(false);
            mImageReadyDiamondBg.gameObject.SetActive(false);
        }

        private float timer;
        /// <summary>
        /// timer carries the fractional remainder, so 1.3 seconds of frames takes one second off
        /// and leaves 0.3 toward the next. At most one second is removed per frame.
        /// </summary>
        public void Update()
        {
            timer += Time.deltaTime;
            if (timer > 1)
            {
                mSecondsToGo -= 1;
                timer -= 1;
            }
            // The label only changes when the formatted countdown differs from the shown text. For
            // example, 90 seconds formats as 00:01:30. While charging, a new row with an empty
            // label enters this branch on its first frame.
            if ((mTextTime) && State == BonusState.CHARGING && mTextTime.text != TimeSpan.FromSeconds(mSecondsToGo).ToString())
            {
                // A positive count refreshes the charging visuals and the label. At zero or below,
                // the row becomes READY, which hides the timer text and ends the charging updates.
                if (mTextTime && mSecondsToGo > 0)
                {
                    State = BonusState.CHARGING;
                    mTextTime.gameObject.SetActive(true);
                    mTextTime.text = TimeSpan.FromSeconds(mSecondsToGo).ToString();
                }
                else
                    State = BonusState.READY;
            }
        }

        /// <summary>
        /// Stops the spin tween started in Initiate and hides the diamond. The list calls it after
        /// a pot row has slid away.
        /// </summary>
        public void ClearDiamond()
        {
            mDiamond.transform.DOKill();
            mDiamond.gameObject.SetActive(false);
        }

        public string collectSound;

        public enum BonusState
        {
            CHARGING,
            READY,
            COLLECTED
        }
    }
}
