/*
 * Displays one segment of the bonus wheel. It builds one child image per prize kind plus a
 * highlight overlay and a value label, then shows only the image that matches its state. Setting
 * Item maps the item to a state through GetItemState. The State setter hides everything via Reset,
 * enables the matching image and records it in currentSelected. The Item setter then writes the
 * amount into the label for chip and energy prizes. PlaySelected blinks the highlight, and
 * FadeImage hides it and dims the recorded image, so FadeImage needs a state to have been set.
 */
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.domain.level;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.airong.error;

namespace com.zalrotor.zenmeria.bat.components.bonus.wheel
{
    public class WheelItem : ZENMERIAComponent
    {
        /// <summary>
        /// Each value maps to one child image in the State setter. GetItemState never returns GIFT,
        /// so that state is reached only by setting State directly.
        /// </summary>
        public enum WheelItemState
        {
            CHIP,
            ENERGY,
            KEY,
            GIFT,
            GIFT_SPECIAL,
            DAUBER,
            POWERUP_FLASHLIGHT,
            POWERUP_SPIDER,
            POWERUP_STALACTITE,
            POWERUP_MUSHROOM,
            POWERUP_SLOTBALL,
            POWERUP_CRYSTAL,
            SKIN
        }
        private ZalrotorImage mItemChip;
        private ZalrotorImage mItemEnergy;
        private ZalrotorImage mItemKey;
        private ZalrotorImage mItemGift;
        private ZalrotorImage mItemGiftSpecial;
        /// <summary>
        /// Image shown for the DAUBER state.
        /// </summary>
        private ZalrotorImage mItemPack;
        private ZalrotorImage mItemPowerupFlashlight;
        private ZalrotorImage mItemPowerupSpider;
        private ZalrotorImage mItemPowerupStalactite;
        private ZalrotorImage mItemPowerupMushroom;
        private ZalrotorImage mItemPowerupSlotball;
        private ZalrotorImage mItemPowerupCrystal;
        private ZalrotorImage mItemSkin;
        /// <summary>
        /// Highlight overlay blinked by PlaySelected and hidden by FadeImage and Reset.
        /// </summary>
        private ZalrotorImage mItemSelected;
        private ZalrotorText mTextValue;
        /// <summary>
        /// Transform of the image enabled by the last State set, or null after Reset; FadeImage
        /// dims it and Reset restores its alpha.
        /// </summary>
        private Transform currentSelected;

        private WheelItemState state;
        private LevelUpItem item;

        public void Awake()
        {
            // Child names pair with sprite names one to one, and ItemPowerup1 to 6 follow the
            // order of the POWERUP states in the enum.
            mItemChip = setChildSprite(transform, "ItemChip", BatAssetController.ME, "wheel_segment_chip");
            mItemEnergy = setChildSprite(transform, "ItemEnergy", BatAssetController.ME, "wheel_segment_energy");
            mItemKey = setChildSprite(transform, "ItemKey", BatAssetController.ME, "wheel_segment_key");
            mItemGift = setChildSprite(transform, "ItemGift", BatAssetController.ME, "wheel_segment_gift");
            mItemGiftSpecial = setChildSprite(transform, "ItemGiftSpecial", BatAssetController.ME, "wheel_segment_gift_special");
            mItemPack = setChildSprite(transform, "ItemPack", BatAssetController.ME, "wheel_segment_pack");
            mItemPowerupFlashlight = setChildSprite(transform, "ItemPowerup1", BatAssetController.ME, "wheel_segment_pwr_flashlight");
            mItemPowerupSpider = setChildSprite(transform, "ItemPowerup2", BatAssetController.ME, "wheel_segment_pwr_spider");
            mItemPowerupStalactite = setChildSprite(transform, "ItemPowerup3", BatAssetController.ME, "wheel_segment_pwr_stalactite");
            mItemPowerupMushroom = setChildSprite(transform, "ItemPowerup4", BatAssetController.ME, "wheel_segment_pwr_mushroom");
            mItemPowerupSlotball = setChildSprite(transform, "ItemPowerup5", BatAssetController.ME, "wheel_segment_pwr_slot");
            mItemPowerupCrystal = setChildSprite(transform, "ItemPowerup6", BatAssetController.ME, "wheel_segment_pwr_crystal");
            mItemSkin = setChildSprite(transform, "ItemSkin", BatAssetController.ME, "wheel_segment_skin");
            mItemSelected = setChildSprite(transform, "ItemSelected", BatAssetController.ME, "wheel_segment_shine");
            // FindChild returns null when no child named ItemValue exists, and then this line
            // throws.
            mTextValue = transform.FindChild("ItemValue").gameObject.AddComponent<ZalrotorText>();

            // Reset hides every image and the label, so a new segment shows nothing until State or
            // Item is set.
            Reset();
        }
        public void PlaySelected()
        {
            // Alpha is snapped to 0 before activating so the blink starts from invisible.
            mItemSelected.gameObject.GetComponent<Image>().DOFade(0, 0);
            mItemSelected.gameObject.SetActive(true);
            // With the default Restart loop type, four loops of a 0.2 s fade give four 0-to-1
            // flashes, about 0.8 s in all, ending fully visible.
            mItemSelected.gameObject.GetComponent<Image>().DOFade(1, 0.2f).SetLoops(4);


        }
        public void FadeImage(float value)
        {
            // Hides the highlight, then fades the chosen image to value over 0.2 s.
            // currentSelected is null until a State is set, so calling this earlier throws.
            mItemSelected.gameObject.GetComponent<Image>().DOFade(0, 0);
            mItemSelected.gameObject.SetActive(false);
            currentSelected.gameObject.GetComponent<Image>().DOFade(value, 0.2f);
        }

        public LevelUpItem Item
        {
            set
            {
                item = value;
                // State is set first because its setter runs Reset, which clears the label; the
                // text must be written after it.
                State = GetItemState(item);
                switch (State)
                {
                    case WheelItemState.CHIP:
                        // The casts hold because GetItemState returns CHIP and ENERGY only for a
                        // MoneyItem. For example, coins 500 puts "500" in the label.
                        MoneyItem moneyItem = (MoneyItem)item;
                        mTextValue.text = moneyItem.money.coins.ToString();
                        break;
                    case WheelItemState.ENERGY:
                        // For ENERGY the label shows powers rather than coins, because coins were
                        // 0 or less.
                        MoneyItem Item = (MoneyItem)item;
                        mTextValue.text = Item.money.powers.ToString();
                        break;
                }
            }
        }

        public WheelItemState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
                // Reset runs before the new image is enabled. It restores the old image's alpha,
                // hides all images and clears the label.
                Reset();
                switch (state)
                {
                    case WheelItemState.CHIP:
                        mItemChip.gameObject.SetActive(true);
                        // Only CHIP and ENERGY make the value label visible; every other state
                        // leaves it empty and hidden.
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
                    case WheelItemState.POWERUP_FLASHLIGHT:
                        mItemPowerupFlashlight.gameObject.SetActive(true);
                        currentSelected = mItemPowerupFlashlight.transform;
                        break;
                    case WheelItemState.POWERUP_SPIDER:
                        mItemPowerupSpider.gameObject.SetActive(true);
                        currentSelected = mItemPowerupSpider.transform;
                        break;
                    case WheelItemState.POWERUP_STALACTITE:
                        mItemPowerupStalactite.gameObject.SetActive(true);
                        currentSelected = mItemPowerupStalactite.transform;
                        break;
                    case WheelItemState.POWERUP_MUSHROOM:
                        mItemPowerupMushroom.gameObject.SetActive(true);
                        currentSelected = mItemPowerupMushroom.transform;
                        break;
                    case WheelItemState.POWERUP_SLOTBALL:
                        mItemPowerupSlotball.gameObject.SetActive(true);
                        currentSelected = mItemPowerupSlotball.transform;
                        break;
                    case WheelItemState.POWERUP_CRYSTAL:
                        mItemPowerupCrystal.gameObject.SetActive(true);
                        currentSelected = mItemPowerupCrystal.transform;
                        break;
                    case WheelItemState.SKIN:
                        mItemSkin.gameObject.SetActive(true);
                        currentSelected = mItemSkin.transform;
                        break;
                    default:
                        // Every enum value has a case, so this throws only for an integer cast to
                        // WheelItemState that is outside the enum.
                        throw new ZalrotorException("Invalid WheelItemState: " + state);
                }
            }
        }

        /// <summary>
        /// Called from Awake, from the State setter and by outside code. It hides all images and
        /// the highlight, empties and hides the label, and instantly fades the previous selection
        /// back to full alpha.
        /// </summary>
        public void Reset()
        {
            mItemChip.gameObject.SetActive(false);
            mItemEnergy.gameObject.SetActive(false);
            mItemGift.gameObject.SetActive(false);
            mItemGiftSpecial.gameObject.SetActive(false);
            mItemKey.gameObject.SetActive(false);
            mItemPack.gameObject.SetActive(false);
            mItemPowerupFlashlight.gameObject.SetActive(false);
            mItemPowerupSpider.gameObject.SetActive(false);
            mItemPowerupStalactite.gameObject.SetActive(false);
            mItemPowerupMushroom.gameObject.SetActive(false);
            mItemPowerupSlotball.gameObject.SetActive(false);
            mItemPowerupCrystal.gameObject.SetActive(false);
            mItemSkin.gameObject.SetActive(false);
            mItemSelected.gameObject.SetActive(false);
            mTextValue.text = "";
            mTextValue.gameObject.SetActive(false);
            // Alpha is restored before the reference is dropped; otherwise an image dimmed by
            // FadeImage would stay dim when its state is chosen again.
            if (currentSelected != null)
                currentSelected.gameObject.GetComponent<Image>().DOFade(1, 0);
            currentSelected = null;

        }

        /// <summary>
        /// Maps a prize item to its state by runtime type. The if-else chain takes the first type
        /// that matches, so order matters for any type that derives from another one checked here.
        /// </summary>
        public static WheelItemState GetItemState(LevelUpItem item)
        {
            if (item is DauberItem)
                return WheelItemState.DAUBER;
            else if (item is SpecialItem)
                return WheelItemState.GIFT_SPECIAL;
            else if (item is NewGameKeyItem)
                return WheelItemState.KEY;
            else
            {
                if (item is MoneyItem)
                {
                    MoneyItem x = (MoneyItem)item;
                    // A money item with coins above 0 is a chip prize even if it also has powers,
                    // and 0 or fewer coins makes it energy. Example: coins 500 and powers 10 give
                    // CHIP; coins 0 and powers 10 give ENERGY.
                    return x.money.coins > 0 ? WheelItemState.CHIP : WheelItemState.ENERGY;
                }
                else if (item is PowerItem)
                {
                    PowerItem x = (PowerItem)item;
                    // Each listed flag value selects one power-up state; any other flag throws
                    // with the power in the message.
                    switch (x.power.flag)
                    {
                        case 3013:
                            return WheelItemState.POWERUP_FLASHLIGHT;
                        case 3016:
                            return WheelItemState.POWERUP_SPIDER;
                        case 3014:
                            return WheelItemState.POWERUP_STALACTITE;
                        case 3015:
                            return WheelItemState.POWERUP_MUSHROOM;
                        case 3018:
                            return WheelItemState.POWERUP_SLOTBALL;
                        case 3017:
                            return WheelItemState.POWERUP_CRYSTAL;
                        default:
                            throw new ZalrotorException("Invalid PowerItem: " + x.power);
                    }
                }
                else if (item is SkinItem)
                    return WheelItemState.SKIN;
                else throw new ZalrotorException("TODO ITEM: " + item);
            }
        }
    }

}
