/*
 * Shows one segment of a reward wheel. Awake attaches image wrappers to child objects found by
 * fixed names, gives each its sprite and hides them all. Assigning Item maps a level-up reward to
 * a WheelItemState through GetItemState. The State setter then shows only that state's image, plus
 * the value text for coins or energy, and keeps it in currentSelected. PlaySelected blinks the
 * shine overlay, FadeImage dims the chosen segment and Reset undoes both, so State must be set
 * before FadeImage is called.
 */
using DG.Tweening;
using UnityEngine;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.error;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
    /// <summary>
    /// A component on one wheel segment; every image it drives sits on a child object looked up by
    /// name in Awake.
    /// </summary>
    public class WheelItem : ZENMERIAComponent
    {
        /// <summary>
        /// Thirteen states, each matched by exactly one case in the State setter; DAUBER shows the
        /// ItemPack child.
        /// </summary>
        public enum WheelItemState
        {
            CHIP, ENERGY, KEY, GIFT, GIFT_SPECIAL, DAUBER,
            POWERUP_COIN, POWERUP_ENERGY, POWERUP_DARUMA, POWERUP_DICE, POWERUP_SNOWBALL, POWERUP_KATANA,
            SKIN
        }

        ZalrotorImage mItemChip;
        ZalrotorImage mItemEnergy;
        ZalrotorImage mItemKey;
        ZalrotorImage mItemGift;
        ZalrotorImage mItemGiftSpecial;
        ZalrotorImage mItemPack;
        ZalrotorImage mItemPowerupCoins;
        ZalrotorImage mItemPowerupEnergy;
        ZalrotorImage mItemPowerupDaruma;
        ZalrotorImage mItemPowerupDice;
        ZalrotorImage mItemPowerupSnowball;
        ZalrotorImage mItemPowerupKatana;
        ZalrotorImage mItemSkin;
        ZalrotorImage mItemSelected;
        ZalrotorText mTextValue;
        /// <summary>
        /// Transform of the image that State made visible, or null after Reset; FadeImage tweens
        /// its alpha and the next Reset restores it.
        /// </summary>
        Transform currentSelected;


        WheelItemState state;
        /// <summary>
        /// Every child named here must exist under this transform, and MonkeyAssetController.ME
        /// must already be available, because both are dereferenced at once. The power-up children
        /// are numbered: ItemPowerup0 to ItemPowerup5 get the coin, plus, daruma, dice, snowball
        /// and katana sprites in that order.
        /// </summary>
        public void Awake() {
            mItemChip = transform.FindChild("ItemChip").gameObject.AddComponent<ZalrotorImage>();
            mItemChip.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_chip"),true);
            mItemEnergy = transform.FindChild("ItemEnergy").gameObject.AddComponent<ZalrotorImage>();
            mItemEnergy.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_energy"),true);
            mItemKey = transform.FindChild("ItemKey").gameObject.AddComponent<ZalrotorImage>();
            mItemKey.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_key"), true);
            mItemGift = transform.FindChild("ItemGift").gameObject.AddComponent<ZalrotorImage>();
            mItemGift.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_gift"), true);
            mItemGiftSpecial = transform.FindChild("ItemGiftSpecial").gameObject.AddComponent<ZalrotorImage>();
            mItemGiftSpecial.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_gift_special"), true);
            mItemPack = transform.FindChild("ItemPack").gameObject.AddComponent<ZalrotorImage>();
            mItemPack.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_pack"), true);
            mItemPowerupCoins = transform.FindChild("ItemPowerup0").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupCoins.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_pwr_coin"), true);
            mItemPowerupEnergy = transform.FindChild("ItemPowerup1").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupEnergy.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_pwr_plus"), true);
            mItemPowerupDaruma = transform.FindChild("ItemPowerup2").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupDaruma.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_pwr_daruma"), true);
            mItemPowerupDice = transform.FindChild("ItemPowerup3").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupDice.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_pwr_dice"), true);
            mItemPowerupSnowball = transform.FindChild("ItemPowerup4").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupSnowball.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_pwr_snowball"), true);
            mItemPowerupKatana = transform.FindChild("ItemPowerup5").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupKatana.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_pwr_katana"), true);
            mItemSkin = transform.FindChild("ItemSkin").gameObject.AddComponent<ZalrotorImage>();
            mItemSkin.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_skin"), true);
            mItemSelected = transform.FindChild("ItemSelected").gameObject.AddComponent<ZalrotorImage>();
            mItemSelected.SetSprite(MonkeyAssetController.ME.GetSprite("wheel_segment_shine"), true);
            mTextValue = transform.FindChild("ItemValue").gameObject.AddComponent<ZalrotorText>();
            // Hides every image and the text, so the segment shows nothing until State or Item is
            // set.
            Reset();
        }

        /// <summary>
        /// The alpha is snapped to 0 before the shine is shown, so it never flashes at full opacity
        /// first. Four loops of a 0.2 second fade give about 0.8 seconds of blinking. With
        /// DOTween's default restart loops, each pass jumps back to 0 and fades up to 1 again.
        /// </summary>
        public void PlaySelected()
        {
            mItemSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(0, 0);
            mItemSelected.gameObject.SetActive(true);
            mItemSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(1f, 0.2f).
                SetLoops(4);
        }

        /// <summary>
        /// Hides the shine and tweens the current segment's alpha to value over 0.2 seconds; for
        /// example, 0.5 half-dims it. currentSelected is non-null only after State has been set.
        /// </summary>
        public void FadeImage(float value)
        {
            mItemSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(0, 0);
            mItemSelected.gameObject.SetActive(false);
            currentSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(value, 0.2f);
        }


        LevelUpItem item;
        public LevelUpItem Item
        {
            set
            {
                item = value;
                // State runs Reset, which blanks the value text, so the text must be written after
                // this line. A MoneyItem with coins 25 becomes CHIP and shows "25". One with coins
                // 0 and powers 15 becomes ENERGY and shows "15". Every other state leaves the text
                // empty and hidden.
                State = GetItemState(item);
                switch (State)
                {
                    case WheelItemState.CHIP:
                        var moneyItem = (MoneyItem)item;
                        mTextValue.text = moneyItem.money.coins.ToString();
                        break;
                    case WheelItemState.ENERGY:
                        var powerItem = (MoneyItem)item;
                        mTextValue.text = powerItem.money.powers.ToString();
                        break;
                }
            }
        }

        public WheelItemState State
        {
            get { return state; }
            set
            {
                state = value;
                // Reset must run before the switch. It restores the previous segment's alpha to 1
                // and clears currentSelected, which the chosen case then assigns again.
                Reset();
                switch (state)
                {
                    case WheelItemState.CHIP:
                        mItemChip.gameObject.SetActive(true);
                        mTextValue.gameObject.SetActive(true);
                        currentSelected = mItemChip.transform;
                        break;
                    case WheelItemState.ENERGY:
                        mItemEnergy.gameObject.SetActive(true);
                        mTextValue.gameObject.SetActive(true);
                        currentSelected = mItemEnergy.transform;
                        break;
                    case WheelItemState.GIFT:
                        mItemGift.gameObject.SetActive(true);
                        currentSelected = mItemGift.transform;
                        break;
                    case WheelItemState.GIFT_SPECIAL:
                        mItemGiftSpecial.gameObject.SetActive(true);
                        currentSelected = mItemGiftSpecial.transform;
                        break;
                    case WheelItemState.KEY:
                        mItemKey.gameObject.SetActive(true);
                        currentSelected = mItemKey.transform;
                        break;
                    case WheelItemState.DAUBER:
                        mItemPack.gameObject.SetActive(true);
                        currentSelected = mItemPack.transform;
                        break;
                    case WheelItemState.POWERUP_COIN:
                        mItemPowerupCoins.gameObject.SetActive(true);
                        currentSelected = mItemPowerupCoins.transform;
                        break;
                    case WheelItemState.POWERUP_ENERGY:
                        mItemPowerupEnergy.gameObject.SetActive(true);
                        currentSelected = mItemPowerupEnergy.transform;
                        break;
                    case WheelItemState.POWERUP_DARUMA:
                        mItemPowerupDaruma.gameObject.SetActive(true);
                        currentSelected = mItemPowerupDaruma.transform;
                        break;
                    case WheelItemState.POWERUP_SNOWBALL:
                        mItemPowerupSnowball.gameObject.SetActive(true);
                        currentSelected = mItemPowerupSnowball.transform;
                        break;
                    case WheelItemState.POWERUP_DICE:
                        mItemPowerupDice.gameObject.SetActive(true);
                        currentSelected = mItemPowerupDice.transform;
                        break;
                    case WheelItemState.POWERUP_KATANA:
                        mItemPowerupKatana.gameObject.SetActive(true);
                        currentSelected = mItemPowerupKatana.transform;
                        break;
                    case WheelItemState.SKIN:
                        mItemSkin.gameObject.SetActive(true);
                        currentSelected = mItemSkin.transform;
                        break;  
                    // Every enum member has a case, so this is reached only for a value cast from
                    // an integer outside the enum.
                    default:
                        throw new ZalrotorException("Invalid WheelItemState: " + state);
                }
            }
        }

        /// <summary>
        /// Turns every image off rather than only the previous one, so it works whatever was shown
        /// before. The alpha restore has a duration of 0, so it is instant. It runs before
        /// currentSelected is dropped, so a segment dimmed by FadeImage is opaque again when it
        /// next appears.
        /// </summary>
        public void Reset()
        {
            mItemChip.gameObject.SetActive(false);
            mItemEnergy.gameObject.SetActive(false);
            mItemGift.gameObject.SetActive(false);
            mItemGiftSpecial.gameObject.SetActive(false);
            mItemKey.gameObject.SetActive(false);
            mItemPack.gameObject.SetActive(false);
            mItemPowerupCoins.gameObject.SetActive(false);
            mItemPowerupEnergy.gameObject.SetActive(false);
            mItemPowerupDaruma.gameObject.SetActive(false);
            mItemPowerupDice.gameObject.SetActive(false);
            mItemPowerupSnowball.gameObject.SetActive(false);
            mItemPowerupKatana.gameObject.SetActive(false);
            mItemSkin.gameObject.SetActive(false);
            mItemSelected.gameObject.SetActive(false);
            mTextValue.text = "";
            mTextValue.gameObject.SetActive(false);
            if(currentSelected != null)
            currentSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(1, 0);
            currentSelected = null;
        }

        /// <summary>
        /// Chooses the state by testing the runtime type in a fixed order. The first match wins, so
        /// a type that passes an earlier test never reaches a later branch. GIFT is never returned
        /// here, so that segment appears only when State is set directly.
        /// </summary>
        public static WheelItemState GetItemState(LevelUpItem item)
        {
            if (item is DauberItem)
            {
                return WheelItemState.DAUBER;
            }
            else if (item is SpecialItem)
            {
                return WheelItemState.GIFT_SPECIAL;
            }
            else if (item is NewGameKeyItem)
            {
                return WheelItemState.KEY;
            }
            else if (item is MoneyItem)
            {
                var moneyItem = (MoneyItem)item;
                // Any coin amount above zero wins over powers. Coins 25 gives CHIP, while coins 0
                // gives ENERGY, even when powers is also 0.
                return moneyItem.money.coins > 0 ? WheelItemState.CHIP : WheelItemState.ENERGY;
            }
            else if (item is PowerItem)
            {
                var powerItem = (PowerItem)item;
                // Only flags 3007 to 3012 are mapped here, each to one of the six power-up states
                // in enum order; any other flag throws a ZalrotorException naming the power.
                switch (powerItem.power.flag)
                {
                    case 3007: return WheelItemState.POWERUP_COIN;
                    case 3008: return WheelItemState.POWERUP_ENERGY;
                    case 3009: return WheelItemState.POWERUP_DARUMA;
                    case 3010: return WheelItemState.POWERUP_DICE;
                    case 3011: return WheelItemState.POWERUP_SNOWBALL;
                    case 3012: return WheelItemState.POWERUP_KATANA;
                    default: throw new ZalrotorException("Invalid PowerItem: " + powerItem.power);
                }
            }
            else if (item is SkinItem)
            {
                // A null item fails every is test and falls through to the final throw. There,
                // item.GetType() raises a NullReferenceException instead of the ZalrotorException
                // that any other unlisted type gets.
                return WheelItemState.SKIN;
            }
            else throw new ZalrotorException("TODO ITEM: " + item.GetType());
        }
    }
}
