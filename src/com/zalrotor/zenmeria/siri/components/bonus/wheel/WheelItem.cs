/*
 * Shows one wheel segment for a level-up prize item. Awake finds one child image per prize kind
 * plus a shine overlay and a value text, sets their sprites, and hides them all through Reset.
 * Setting Item works out a WheelItemState from the item's runtime type, and setting State shows
 * only that kind's image, keeping it as currentSelected. For chips and energy, the Item setter
 * then writes the amount into the text. PlaySelected flashes the shine, and FadeImage hides the
 * shine and fades the current segment image. Reset restores the segment for reuse.
 */
using com.zalrotor.zenmeria.components;
using com.zalrotor.domain.ui.d2;
using DG.Tweening.Core;
using DG.Tweening;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.domain.level;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel {
	public class WheelItem : ZENMERIAComponent {

		private ZalrotorImage mItemChip;
		private ZalrotorImage mItemEnergy;
		private ZalrotorImage mItemKey;
		private ZalrotorImage mItemGift;
		private ZalrotorImage mItemGiftSpecial;
        private ZalrotorImage mItemPack;
        private ZalrotorImage mItemPowerupClaw;
        private ZalrotorImage mItemPowerupCloud;
        private ZalrotorImage mItemPowerupLeaf;
        private ZalrotorImage mItemPowerupRocket;
        private ZalrotorImage mItemPowerupShell;
        private ZalrotorImage mItemPowerupSun;
        private ZalrotorImage mItemSkin;
        private ZalrotorImage mItemSelected;


		private ZalrotorText mTextValue;
        /// <summary>
        /// The image of the visible segment, set by the State setter and cleared by Reset;
        /// FadeImage needs a State to have been set first, because it fades this image.
        /// </summary>
        private Transform currentSelected;

		private WheelItemState state;

		private LevelUpItem item;

        /// <summary>
        /// The kinds a segment can show; DAUBER displays the ItemPack image. Only CHIP and ENERGY
        /// show the value text.
        /// </summary>
        public enum WheelItemState
        {
            CHIP,
            ENERGY,
            KEY,
            GIFT,
            GIFT_SPECIAL,
            DAUBER,
            POWERUP_CLAW,
            POWERUP_CLOUD,
            POWERUP_LEAF,
            POWERUP_ROCKET,
            POWERUP_SHELL,
            POWERUP_SUN,
            SKIN
        }

        /// <summary>
        /// Every child looked up here must exist under this object, and the Reset at the end hides
        /// them all until State is set.
        /// </summary>
        public void Awake()
        {

            mItemChip = transform.FindChild("ItemChip").gameObject.AddComponent<ZalrotorImage>();
            mItemChip.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_chip"));
            mItemEnergy = transform.FindChild("ItemEnergy").gameObject.AddComponent<ZalrotorImage>();
            mItemEnergy.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_energy"));
            mItemKey = transform.FindChild("ItemKey").gameObject.AddComponent<ZalrotorImage>();
            mItemKey.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_key"));
            mItemGift = transform.FindChild("ItemGift").gameObject.AddComponent<ZalrotorImage>();
            mItemGift.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_gift"));
            mItemGiftSpecial = transform.FindChild("ItemGiftSpecial").gameObject.AddComponent<ZalrotorImage>();
            mItemGiftSpecial.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_gift_special"));
            mItemPack = transform.FindChild("ItemPack").gameObject.AddComponent<ZalrotorImage>();
            mItemPack.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_pack"));
            mItemPowerupClaw = transform.FindChild("ItemPowerupClaw").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupClaw.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_pwr_claw"));
            mItemPowerupCloud = transform.FindChild("ItemPowerupCloud").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupCloud.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_pwr_cloud"));
            mItemPowerupLeaf = transform.FindChild("ItemPowerupLeaf").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupLeaf.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_pwr_leaf"));
            mItemPowerupRocket = transform.FindChild("ItemPowerupRocket").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupRocket.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_pwr_rocket"));
            mItemPowerupShell = transform.FindChild("ItemPowerupShell").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupShell.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_pwr_shell"));
            mItemPowerupSun = transform.FindChild("ItemPowerupSun").gameObject.AddComponent<ZalrotorImage>();
            mItemPowerupSun.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_pwr_sun"));
            mItemSkin = transform.FindChild("ItemSkin").gameObject.AddComponent<ZalrotorImage>();
            mItemSkin.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_skin"));
            mItemSelected = transform.FindChild("ItemSelected").gameObject.AddComponent<ZalrotorImage>();
            mItemSelected.SetSprite(SiriAssetController.ME.GetSprite("wheel_segment_shine"));
            mTextValue = transform.FindChild("ItemValue").gameObject.AddComponent<ZalrotorText>();

            Reset();
        }

        /// <summary>
        /// The shine is set to alpha 0 at once and then faded to 1 over 0.2 s for four loops, about
        /// 0.8 s of flashing that ends fully visible.
        /// </summary>
        public void PlaySelected() {
            mItemSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(0, 0);
            mItemSelected.gameObject.SetActive(true);
            mItemSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(1, 0.2f).SetLoops(4);
        }

        /// <summary>
        /// Hides the shine at alpha 0 and fades the selected segment to the given alpha over 0.2 s,
        /// for example 0.5 to dim it.
        /// </summary>
        public void FadeImage(float value)
        {
            mItemSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(0, 0f);
            mItemSelected.gameObject.SetActive(false);
            currentSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(value, 0.2f);
        }

        #region Setters & Getters

        /// <summary>
        /// Write-only. It stores the item, derives and applies the state, then fills the text for
        /// money items.
        /// </summary>
        public LevelUpItem Item
        {
			set
            {
                item = value;
                // State has to be set before the text is written, because the State setter runs
                // Reset, which blanks the text.
                State = GetItemState (item);

                // A money item with coins above zero shows its coin count; any other money item
                // shows its powers count. For example, coins 0 and powers 5 shows ENERGY with "5".
                switch (State) {
				case WheelItemState.CHIP:
                    var chip = (MoneyItem) item;
					mTextValue.text = chip.money.coins.ToString();
					break;
				case WheelItemState.ENERGY:
                    var p = (MoneyItem) item;
					mTextValue.text = p.money.powers.ToString();
					break;
				}
		}

		}

		/// <summary>
		/// Setting a state always runs Reset first, so exactly one segment image ends up visible.
		/// </summary>
		public WheelItemState State
		{
			get { return state;	}
            set
            {
				state = value;
				Reset ();

                switch (state) {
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
                    case WheelItemState.POWERUP_CLAW:
                        mItemPowerupClaw.gameObject.SetActive(true);
                        currentSelected = mItemPowerupClaw.transform;
                        break;
                    case WheelItemState.POWERUP_CLOUD:
                        mItemPowerupCloud.gameObject.SetActive(true);
                        currentSelected = mItemPowerupCloud.transform;
                        break;
                    case WheelItemState.POWERUP_LEAF:
                        mItemPowerupLeaf.gameObject.SetActive(true);
                        currentSelected = mItemPowerupLeaf.transform;
                        break;
                    case WheelItemState.POWERUP_ROCKET:
                        mItemPowerupRocket.gameObject.SetActive(true);
                        currentSelected = mItemPowerupRocket.transform;
                        break;
                    case WheelItemState.POWERUP_SHELL:
                        mItemPowerupShell.gameObject.SetActive(true);
                        currentSelected = mItemPowerupShell.transform;
                        break;
                    case WheelItemState.POWERUP_SUN:
                        mItemPowerupSun.gameObject.SetActive(true);
                        currentSelected = mItemPowerupSun.transform;
                        break;
                    case WheelItemState.SKIN:
                        mItemSkin.gameObject.SetActive(true);
                        currentSelected = mItemSkin.transform;
                        break;
                    // A value outside the enum, such as one made by casting an integer, throws
                    // here instead of leaving the segment blank.
                    default:
                        throw new airong.error.ZalrotorException("Invalid WheelItemState: " + state);
                }
            }
        }

        /// <summary>
        /// Hides every image, the shine and the text, and empties the text. An image dimmed by
        /// FadeImage gets alpha 1 back before currentSelected is cleared, so a reused segment is
        /// not left faded.
        /// </summary>
        public void Reset() {
            mItemChip.gameObject.SetActive(false);
            mItemEnergy.gameObject.SetActive(false);
            mItemGift.gameObject.SetActive(false);
            mItemGiftSpecial.gameObject.SetActive(false);
            mItemKey.gameObject.SetActive(false);
            mItemPack.gameObject.SetActive(false);
            mItemPowerupClaw.gameObject.SetActive(false);
            mItemPowerupCloud.gameObject.SetActive(false);
            mItemPowerupLeaf.gameObject.SetActive(false);
            mItemPowerupRocket.gameObject.SetActive(false);
            mItemPowerupShell.gameObject.SetActive(false);
            mItemPowerupSun.gameObject.SetActive(false);
            mItemSkin.gameObject.SetActive(false);
            mItemSelected.gameObject.SetActive(false);

            mTextValue.text = "";
            mTextValue.gameObject.SetActive(false);


            if (currentSelected != null)
                currentSelected.gameObject.GetComponent<UnityEngine.UI.Image>().DOFade(1, 0f);
            currentSelected = null;
        }

        #endregion

        #region STATIC

        /// <summary>
        /// Type checks run in this order and the first match wins; any item that matches none of
        /// them ends at the throw at the bottom.
        /// </summary>
        public static WheelItemState GetItemState(LevelUpItem item) {
            if (item is DauberItem) {
				return WheelItemState.DAUBER;

            // PRIZE BONUS WHEEL
            } else if (item is SpecialItem) {
				return WheelItemState.GIFT_SPECIAL;

            // PRIZE BONUS WHEEL
            } else if (item is SkinItem) {
            
                return WheelItemState.SKIN;

            // SLOT WHEEL ITEMS
            } else if (item is NewGameKeyItem) {
				return WheelItemState.KEY;
			} else if (item is MoneyItem) {
                var money = (MoneyItem) item;
				// Zero or negative coins both give ENERGY.
				return money.money.coins > 0 ? WheelItemState.CHIP : WheelItemState.ENERGY;
			}else if (item is PowerItem) {

                PowerItem power = (PowerItem)item;
                // Each listed flag value maps to one power-up state as written; any other flag
                // throws with the power in the message.
                switch (power.power.flag)
                {
                    case 3002:
                        return WheelItemState.POWERUP_CLAW;
                    case 3003:
                        return WheelItemState.POWERUP_CLOUD;
                    case 3001:
                        return WheelItemState.POWERUP_LEAF;
                    case 3004:
                        return WheelItemState.POWERUP_ROCKET;
                    case 3005:
                        return WheelItemState.POWERUP_SHELL;
                    case 3006:
                        return WheelItemState.POWERUP_SUN;
                    default:
                        throw new airong.error.ZalrotorException("Invalid PowerItem: " + power.power);
                }
            }
            throw new airong.error.ZalrotorException("UNKNOWN WHEEL ITEM: " + item);
        }
        #endregion
    }
}
