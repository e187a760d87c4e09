/*
 * Runs a prize-wheel overlay from setup to close. Awake builds the screen once, and InitBonus puts
 * the session items into the wheel slots in child order. Spin asks LevelController for a result,
 * stored in pActualSpin, and turns the item container until the winning slot stops under the
 * pointer. EndSpin and Step2End then hand off to ShowPrize, which picks a text, model and sound
 * path by item state. Each path ends in an out method that calls checkAndClose, which either
 * re-arms the button for a respin or updates stats and closes.
 */
using System.Collections.Generic;
using System.Linq;

using com.zalrotor.effects;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.flags;
using com.zalrotor.airong.user;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.animation.utils;
using com.zalrotor.domain.adapters;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.managers.post.context;
using com.zalrotor.domain.ui;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.error;

using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.server;
using com.zalrotor.zenmeria.bat.server.processor;

using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.zenmeria.components.ui.menu.splash;

using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.server;
using com.zalrotor.zenmeria.domain.level;

using DG.Tweening;
using Ucss;
using UnityEngine;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.bat.components.bonus.wheel
{
    public class BonusWheelScreenController : ZENMERIAComponent
    {

        /// <summary>
        /// ShowBagPrize switches this to MESSAGE when a skin is won.
        /// </summary>
        public AlertType changeBatAlert;

        private GameObject mBaloonsContainer;
        private GameObject mWheelItemsContainer;

        private Transform pointer;

        /// <summary>
        /// Holds one entry per child of WheelItems, in child order, so a slot's list index matches
        /// both the session item order and pActualSpin.index.
        /// </summary>
        private List<WheelItem> mWheelItems;

        private LevelUpSession mSession;
        /// <summary>
        /// Holds the result of the latest spin and is null until Spin runs, so ShowPrize and
        /// everything it chains to depend on a spin having happened.
        /// </summary>
        private LevelUpSpin pActualSpin;

        private ZalrotorMovieClip mSpinButton;

        private ZalrotorText label;
        private Vector3 labelLocalPosition;

        private GameObject coinPrize;
        private GameObject energyPrize;

        /// <summary>
        /// These are the sorting orders: background 42, glow 43, wheel 46 and pointer 47. The coin
        /// model uses 48 directly so it draws above the pointer.
        /// </summary>
        private const int CANVAS_BG_LEVEL = 42;
        private const int GLOW_PARTICLE = 43;
        private const int WHEEL_BASE_LEVEL = 46;
        private const int WHEEL_POINTER_LEVEL = 47;

        private GameObject wheelGameObject;
        private ZalrotorImage iconCoin;
        private ZalrotorImage iconEnergy;


        private PowerBonus powerBonus;
        private SkinPrize skinPrize;

        private ZalrotorButton wheelButton;

        private ZalrotorParticle wheelButtonShine;

        private ZalrotorImage wheelButtonLight;

        /// <summary>
        /// Holds the player's powers as read when InitBonus runs.
        /// </summary>
        private int playerCurrentEnergy;

        private GameObject particleShineContainer;

        private PrizeAnimationWheel prize;

        /// <summary>
        /// Counts tween update ticks during one spin so the tick sound can be thinned out.
        /// </summary>
        private int spinCounter;

        private void Awake()
        {
            // Adds a black backdrop at 0.7 alpha behind the whole screen.
            Image background = transform.gameObject.AddComponent<Image>();
            background.color = ColorUtils.ColorHEX(0, .7f);

            setChildSprite(this, "TopBG", BatAssetController.ME, "wheel_screen_bg_b");
            ZalrotorImage botBG = setChildSprite(this, "BottomBG", BatAssetController.ME, "wheel_screen_bg_a");
            // The bottom background gets its own canvas with override sorting so it draws at order
            // 42 whatever its place in the hierarchy.
            Canvas cnv = botBG.gameObject.AddComponent<Canvas>();
            cnv.overrideSorting = true;
            cnv.sortingOrder = CANVAS_BG_LEVEL;

            // Each child of the glow group gets a particle component at order 43. The group stays
            // hidden until InitBonus turns it on.
            this.particleShineContainer = GameObject.Instantiate(BatAssetController.ME.GetAsset<GameObject>("particle_group_glow")).gameObject;
            for (int k = 0; k < this.particleShineContainer.transform.childCount; k++)
            {
                ZalrotorParticle ap = this.particleShineContainer.transform.GetChild(k).gameObject.AddComponent<ZalrotorParticle>();
                ap.PlayParticles(false, 0f);
                GameObjectUtils.SetOrderInLayer(ap.transform, GLOW_PARTICLE);
            }
            this.particleShineContainer.SetActive(false);

            transform.FindChild("Wheel/WheelBase").gameObject.AddComponent<ZalrotorImage>().SetSprite(BatAssetController.ME.GetSprite("wheel_base"), true);
            this.wheelGameObject = transform.FindChild("Wheel").gameObject;
            Canvas wheelCanvas = wheelGameObject.AddComponent<Canvas>();
            // The wheel now has its own canvas, so it needs its own GraphicRaycaster for clicks to
            // reach WheelButton inside it.
            wheelCanvas.gameObject.AddComponent<GraphicRaycaster>();
            wheelCanvas.overrideSorting = true;
            wheelCanvas.sortingOrder = WHEEL_BASE_LEVEL;

            this.pointer = transform.FindChild("Pointer");
            this.pointer.gameObject.AddComponent<ZalrotorImage>().SetSprite(BatAssetController.ME.GetSprite("wheel_pointer"), true);
            Canvas pointerCanvas = pointer.gameObject.AddComponent<Canvas>();
            pointerCanvas.overrideSorting = true;
            pointerCanvas.sortingOrder = WHEEL_POINTER_LEVEL;

            this.wheelButton = transform.FindChild("Wheel/WheelButton").gameObject.AddComponent<ZalrotorButton>(); ;
            this.wheelButtonShine = wheelButton.transform.Find("btn_shine").gameObject.AddComponent<ZalrotorParticle>();
            this.wheelButtonShine.Initiate(this.wheelButton.transform, WHEEL_POINTER_LEVEL);
            wheelButton.transform.Find("btA").gameObject.AddComponent<ZalrotorImage>().SetSprite(BatAssetController.ME.GetSprite("bttn_A"), true);
            this.wheelButtonLight = wheelButton.transform.Find("btB").gameObject.AddComponent<ZalrotorImage>().SetSprite(BatAssetController.ME.GetSprite("bttn_B"), true);
            // A click on the wheel button starts Spin.
            this.wheelButton.AddClickEvent(new UnityEngine.Events.UnityAction(Spin));

            // The button light starts fully transparent; enableSpinButton pulses it later.
            wheelButtonLight.image.DOFade(0f, 0f);

            this.mBaloonsContainer = transform.FindChild("Baloons").gameObject;

            GameObject wheelBase = this.wheelGameObject;
            mWheelItemsContainer = wheelBase.transform.FindChild("WheelItems").gameObject;
            mWheelItems = new List<WheelItem>();
            // Adds one WheelItem per container child; the child order fixes the slot indices.
            for (int k = 0; k < mWheelItemsContainer.transform.childCount; k++)
            {
                GameObject go = mWheelItemsContainer.transform.GetChild(k).gameObject;
                mWheelItems.Add(go.AddComponent<WheelItem>());
            }

            // GameObject.Find searches the whole scene for this object, not only the children of
            // this screen.
            Transform prizeTransform = GameObject.Find("WheelPrizeContainer").transform;
            this.prize = prizeTransform.gameObject.AddComponent<PrizeAnimationWheel>();
            prizeTransform.transform.localPosition = Statics.VECTOR3_ZERO;
            prizeTransform.transform.localRotation = Quaternion.identity;

            this.label = GameObject.Find("BonusLabel/Label").gameObject.AddComponent<ZalrotorText>();
            label.setShadow(new Vector2(2, -2), ColorUtils.ColorHEX(0, 1f));
            this.labelLocalPosition = label.transform.localPosition;

            // The coin model hangs under the prize container at sorting order 48, scaled by 100
            // and tipped 270 degrees on X.
            this.coinPrize = GameObject.Instantiate(CommonAssetController.ME.GetAsset<GameObject>("Chip_ingame"));
            this.coinPrize.transform.SetParent(prizeTransform.transform);
            this.coinPrize.gameObject.GetComponent<Renderer>().sortingOrder = 48;
            this.coinPrize.transform.localScale = new Vector3(100, 100, 100);
            this.coinPrize.transform.localPosition = new Vector3(0, 2.3f, -.35f);
            this.coinPrize.transform.localRotation = Quaternion.Euler(270, 0, 0);
            GameObjectUtils.AddShadersToObject(this.coinPrize.transform, true);


            // The scale of 17 set here does not last: Awake ends with resetPositions, which sets
            // the energy model to 20.
            this.energyPrize = GameObject.Instantiate(CommonAssetController.ME.GetAsset<GameObject>("EnergyIcon"));
            this.energyPrize.transform.SetParent(prizeTransform.transform);
            this.energyPrize.transform.localScale = new Vector3(17, 17, 17);
            this.energyPrize.transform.localPosition = new Vector3(3.6f, 2.3f, -.35f);
            this.energyPrize.transform.localRotation = Quaternion.Euler(0, 0, 0);
            GameObjectUtils.AddShadersToObject(this.energyPrize.transform, true);


            // Both added components share this object's transform, so these assignments put the
            // screen itself at its local origin.
            powerBonus = base.gameObject.AddComponent<PowerBonus>();
            powerBonus.transform.localPosition = new Vector3(0, 0, 0);

            skinPrize = base.gameObject.AddComponent<SkinPrize>();
            skinPrize.transform.localPosition = new Vector3(0, 0, 0);

            // The flat coin and energy icons start hidden; playSimplePrize fades them in.
            this.iconCoin = base.AddImage(CommonAssetController.ME, "iconchip", true);
            this.iconCoin.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            this.iconCoin.gameObject.SetActive(false);

            this.iconEnergy = base.AddImage(CommonAssetController.ME, "iconenergy", true);
            this.iconEnergy.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            this.iconEnergy.gameObject.SetActive(false);

            // Applies the resting state: both models hidden and the label cleared and hidden.
            resetPositions();
        }

        /// <summary>
        /// Writes the k-th session item into mWheelItems[k]. More items than wheel children throws
        /// an index error, and with fewer items the leftover slots keep what they had.
        /// </summary>
        public void InitBonus(LevelUpSession session)
        {
            this.mSession = session;
            int k = 0;
            foreach (LevelUpItem item in this.mSession.items)
            {
                mWheelItems[k++].Item = item;
            }
            // Turns back on the glow and button that ResetScreen hid.
            this.particleShineContainer.SetActive(true);
            this.playerCurrentEnergy = ZENMERIAMainStats.ME.powers;
            this.wheelButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clears the label, puts it back at the position saved in Awake and hides it.
        /// </summary>
        private void resetLabel()
        {
            label.text = "";
            label.lineSpacing = 0f;
            label.transform.localPosition = this.labelLocalPosition;
            label.gameObject.SetActive(false);
        }

        /// <summary>
        /// Puts both prize models back where Awake placed them, with the energy model at scale 20,
        /// and hides them.
        /// </summary>
        private void resetPositions()
        {
            coinPrize.transform.localScale = new Vector3(100, 100, 100);
            coinPrize.transform.localPosition = new Vector3(0, 2.3f, -.35f);
            coinPrize.transform.localRotation = Quaternion.Euler(270, 0, 0);
            coinPrize.gameObject.SetActive(false);

            energyPrize.transform.localScale = new Vector3(20, 20, 20);
            energyPrize.transform.localPosition = new Vector3(3.6f, 2.3f, -.35f);
            energyPrize.transform.localRotation = Quaternion.Euler(0, 0, 0);
            energyPrize.gameObject.SetActive(false);

            resetLabel();

            // This transform is the screen's own (see Awake), so this re-zeroes the screen.
            powerBonus.transform.localPosition = new Vector3(0, 0, 0);
            iconCoin.gameObject.SetActive(false);
        }

        /// <summary>
        /// Chooses the reveal by the won item's state; GIFT and GIFT_SPECIAL share a path, as do
        /// the six power-up states. An unmatched state throws before collect is reached.
        /// </summary>
        private void ShowPrize()
        {
            switch (WheelItem.GetItemState(pActualSpin.item))
            {
                case WheelItem.WheelItemState.DAUBER:
                    this.ShowDauberPrize();
                    this.prize.PlayDauber();
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_daub_outfit"), fadeDuration: 0.2f);
                    break;
                case WheelItem.WheelItemState.GIFT:
                case WheelItem.WheelItemState.GIFT_SPECIAL:
                    this.prize.PlayGift();
                    this.playGiftPrize();
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_chips2"), fadeDuration: 0.2f);
                    break;
                case WheelItem.WheelItemState.POWERUP_FLASHLIGHT:
                case WheelItem.WheelItemState.POWERUP_SPIDER:
                case WheelItem.WheelItemState.POWERUP_STALACTITE:
                case WheelItem.WheelItemState.POWERUP_MUSHROOM:
                case WheelItem.WheelItemState.POWERUP_SLOTBALL:
                case WheelItem.WheelItemState.POWERUP_CRYSTAL:
                    this.ShowPowerUpPrize();
                    this.prize.PlayPowerup();
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_energy"), fadeDuration: 0.2f);
                    break;
                case WheelItem.WheelItemState.CHIP:
                    this.playSimplePrize(GetPrizeValue(pActualSpin.item), WheelItem.WheelItemState.CHIP);
                    this.prize.PlayChips();
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_chips1"), fadeDuration: 0.2f);
                    break;
                case WheelItem.WheelItemState.ENERGY:
                    this.playSimplePrize(GetPrizeValue(pActualSpin.item), WheelItem.WheelItemState.ENERGY);
                    this.prize.PlayEnergy();
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_energy"), fadeDuration: 0.2f);
                    break;
                case WheelItem.WheelItemState.KEY:
                    this.ShowKeyPrize();
                    this.prize.PlayKey();
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_key"), fadeDuration: 0.2f);
                    break;
                case WheelItem.WheelItemState.SKIN:
                    this.ShowBagPrize();
                    this.prize.PlaySkin();
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_chips2"), fadeDuration: 0.2f);
                    break;
                default:
                    throw new ZalrotorException("Invalid Prize: " + pActualSpin.item);
            }
            // Runs as soon as the reveal starts, while the text and model tweens are still
            // running.
            LevelController.ME.collect();
        }

        //MONEY
        private void playGiftPrize()
        {
            // Shows the coin amount first, but only when coins are above zero. Step2Gift runs when
            // that fade completes, and the coin model appears at once.
            MoneyItem money = ((MoneyItem)pActualSpin.item);

            if (money.money.coins > 0)
            {
                this.playTextPrize("+" + money.money.coins, 1, 146, new TweenCallback(Step2Gift));
            }

            coinPrize.gameObject.SetActive(true);
        }
        /// <summary>
        /// Second gift stage: swaps the coin model for the energy model and shows the powers amount
        /// 3.4 s later, then hands off to textCoinsOut.
        /// </summary>
        private void Step2Gift()
        {
            MoneyItem money = ((MoneyItem)this.pActualSpin.item);
            this.playTextPrize("+" + money.money.powers, 3.4f, 146, new TweenCallback(textCoinsOut));

            this.coinPrize.gameObject.SetActive(false);
            this.energyPrize.gameObject.SetActive(true);
        }

        /// <summary>
        /// Uses a larger font with 0.6 line spacing for the localized message, and starts the skin
        /// display after 0.4 s.
        /// </summary>
        private void ShowBagPrize()
        {
            this.label.lineSpacing = .6f; this.label.fontSize = 65;
            this.playTextPrize(Dictio.ME.Upper("newSkin"), 1.1f, 170, new TweenCallback(this.skinUpOut));
            SkinItem skinItens = ((SkinItem)pActualSpin.item);
            this.changeBatAlert = AlertType.MESSAGE;
            this.skinPrize.Show(skinItens.skin.flag, .4f);
        }

        /// <summary>
        /// Turns the power-up state into the power name that PowerBonus shows over the wheel.
        /// ShowPrize only calls this for the six states listed, so one case always matches.
        /// </summary>
        private void ShowPowerUpPrize()
        {
            this.label.lineSpacing = .6f; this.label.fontSize = 65;
            this.playTextPrize(Dictio.ME.Upper("newPowerup"), .3f, 150, new TweenCallback(this.powerUpOut));
            string powerName = "";
            switch (WheelItem.GetItemState(pActualSpin.item))
            {
                case WheelItem.WheelItemState.POWERUP_FLASHLIGHT:
                    powerName = "FlashlightPower";
                    break;
                case WheelItem.WheelItemState.POWERUP_SPIDER:
                    powerName = "SpiderPower";
                    break;
                case WheelItem.WheelItemState.POWERUP_STALACTITE:
                    powerName = "StalactitePower";
                    break;
                case WheelItem.WheelItemState.POWERUP_MUSHROOM:
                    powerName = "MushroomPower";
                    break;
                case WheelItem.WheelItemState.POWERUP_SLOTBALL:
                    powerName = "SlotPower";
                    break;
                case WheelItem.WheelItemState.POWERUP_CRYSTAL:
                    powerName = "CrystalPower";
                    break;
            }
            this.powerBonus.Show(powerName, this.wheelGameObject.transform);
        }

        /// <summary>
        /// Returns the coin count as text when it is positive and the powers count otherwise; coins
        /// 0 and powers 5 gives "5".
        /// </summary>
        private string GetPrizeValue(LevelUpItem item)
        {
            string value = "";
            MoneyItem money = ((MoneyItem)item);
            if (money != null)
            {
                value = (money.money.coins > 0 ? money.money.coins : money.money.powers).ToString();
            }
            return value;
        }

        /// <summary>
        /// Shows the label and fades its Text to full alpha over 0.6 s after the delay, then runs
        /// the callback. So the callback fires at delay + 0.6 s; a delay of 1 fires at 1.6 s.
        /// </summary>
        private void playTextPrize(string value, float delay, int posY, TweenCallback callBack)
        {
            label.text = value;
            label.gameObject.SetActive(true);
            label.GetComponent<Text>().DOFade(1f, .6f).SetDelay(delay).OnComplete(callBack);
        }

        /// <summary>
        /// Each icon is first snapped to alpha 0 and then faded in over 0.4 s, so it appears even
        /// if the last textCoinsOut left it faded out.
        /// </summary>
        private void playSimplePrize(string value, WheelItem.WheelItemState type)
        {
            this.playTextPrize("+" + value, 1, 146, new TweenCallback(textCoinsOut));
            if (type == WheelItem.WheelItemState.CHIP)
            {
                this.iconCoin.GetComponent<Image>().DOFade(0f, 0f);
                this.iconCoin.gameObject.SetActive(true);
                this.iconCoin.GetComponent<Image>().DOFade(1f, .4f);

                this.coinPrize.gameObject.SetActive(true);
            }
            else
            {
                this.iconEnergy.GetComponent<Image>().DOFade(0f, 0f);
                this.iconEnergy.gameObject.SetActive(true);
                this.iconEnergy.GetComponent<Image>().DOFade(1f, .4f);

                this.energyPrize.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The marker prize ends through keyOut, the same as the key prize.
        /// </summary>
        private void ShowDauberPrize()
        {

            this.label.lineSpacing = .6f; this.label.fontSize = 65;
            this.playTextPrize(Dictio.ME.Upper("newMarker"), .5f, 146, new TweenCallback(keyOut));
        }

        private void ShowKeyPrize()
        {
            this.label.lineSpacing = .6f; this.label.fontSize = 65;
            this.playTextPrize(Dictio.ME.Upper("unlockGame"), .5f, 146, new TweenCallback(keyOut));
        }

        /// <summary>
        /// Fades the label out after 2.4 s and schedules the close or respin 4.5 s after this
        /// callback.
        /// </summary>
        private void keyOut()
        {
            this.label.GetComponent<Text>().DOFade(0f, .4f).SetDelay(2.4f);
            this.checkAndClose(4.5f);
        }
        /// <summary>
        /// The icon fades start after 2.1 s. Their OnPlay hooks hide the 3D models right then, so
        /// model and icon leave together. Both icons are faded whichever one is shown.
        /// </summary>
        private void textCoinsOut()
        {
            this.label.GetComponent<Text>().DOFade(0f, .6f).SetDelay(2.1f);
            this.iconCoin.GetComponent<Image>().DOFade(0f, .6f).SetDelay(2.1f).OnPlay(() => this.coinPrize.gameObject.SetActive(false));
            this.iconEnergy.GetComponent<Image>().DOFade(0f, .6f).SetDelay(2.1f).OnPlay(() => this.energyPrize.gameObject.SetActive(false));
            this.checkAndClose(4.5f);
        }
        /// <summary>
        /// Fades the label after 2.6 s and hides the power display on the same 4.5 s schedule as
        /// the close.
        /// </summary>
        private void powerUpOut()
        {
            this.label.GetComponent<Text>().DOFade(0f, .4f).SetDelay(2.6f);
            this.powerBonus.Hide(4.5f);
            this.checkAndClose(4.5f);
        }
        /// <summary>
        /// Same timing as powerUpOut, for the skin display.
        /// </summary>
        private void skinUpOut()
        {
            this.label.GetComponent<Text>().DOFade(0f, .4f).SetDelay(2.6f);
            this.skinPrize.Hide(4.5f);
            this.checkAndClose(4.5f);
        }

        /// <summary>
        /// A pending respin re-arms the button and clears the prize visuals after the delay;
        /// otherwise the screen closes. Invoke looks methods up by their string names, so renaming
        /// enableSpinButton or resetPrize silently stops these calls.
        /// </summary>
        private void checkAndClose(float delay)
        {
            if (pActualSpin.pendingRespin)
            {
                this.Invoke("enableSpinButton", delay);
                this.Invoke("resetPrize", delay);
            }
            else
            {
                this.close(delay);
            }
        }

        /// <summary>
        /// Stats update at once, the visuals reset at delay + 0.1 s and the screen closes at delay
        /// + 1 s; with 4.5 that is 4.6 s and 5.5 s.
        /// </summary>
        private void close(float delay)
        {
            ZENMERIAHudServices.ME.updateStats();
            this.Invoke("resetPrize", delay + .1f);
            this.Invoke("Close", delay + 1f);
        }

        /// <summary>
        /// Undoes the 0.3 dimming that Step2End put on every slot, and resets the prize animation.
        /// </summary>
        private void resetPrize()
        {
            resetPositions();
            this.prize.reset();
            foreach (WheelItem item in this.mWheelItems)
                item.FadeImage(1f);
        }

        /// <summary>
        /// Resets the tick counter, then kills every tween on the button light, including the
        /// endless pulse from enableSpinButton, before fading it out and stopping the shine.
        /// </summary>
        private void Spin()
        {
            this.spinCounter = 0;
            this.wheelButtonLight.image.DOKill(false);
            this.wheelButtonLight.image.DOFade(0, .1f).OnComplete(new TweenCallback(() => wheelButtonLight.gameObject.SetActive(false)));
            this.wheelButtonShine.StopParticles();

            this.pActualSpin = LevelController.ME.spin();

            // The container turns to -3600 minus the winning slot's own angle, which leaves that
            // slot at a net angle of 0 in the wheel's frame. A slot at 72 degrees gives a target
            // of -3672: ten full turns plus 72 degrees. FastBeyond360 makes the tween do the full
            // turns instead of the shortest path.
            float lastRotation = this.mWheelItems[this.pActualSpin.index].transform.localRotation.eulerAngles.z;

            BatMascotController.ME.playAnima("Wheel_dance");

            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wheel_button"));

            this.mWheelItemsContainer.transform.DORotate(new Vector3(0, 0, -3600 - lastRotation), 6, RotateMode.FastBeyond360).SetEase(Ease.InOutCubic).OnComplete(EndSpin).OnUpdate(() =>
            {
                spinCounter++;
                // Plays the tick on update ticks 1, 11, 21 and so on up to 171, so each spin gives
                // at most 18 clicks.
                if (spinCounter % 10 == 1 && spinCounter < 180)
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wheel_spin"), pitch: 2);
            });
        }

        /// <summary>
        /// Public because checkAndClose calls it by name through Invoke. Spin kills the looping
        /// light sequence, which runs a cycle of about 2 s: 0.1 s wait, 1.2 s fade in, 0.2 s wait,
        /// 0.5 s fade out.
        /// </summary>
        public void enableSpinButton()
        {
            Utils.print("enable spin called");
            wheelButton.Enable(false, .8f);
            wheelButtonLight.gameObject.SetActive(true);
            this.wheelButtonShine.PlayParticles(true, 0f);

            Sequence mySequenceButton = DOTween.Sequence();
            mySequenceButton.Append(wheelButtonLight.image.DOFade(0, 0f)).AppendInterval(0.1F).Append(wheelButtonLight.image.DOFade(1, 1.2f)).AppendInterval(0.2F).Append(wheelButtonLight.image.DOFade(0, 0.5f)).SetLoops(-1);
        }

        /// <summary>
        /// Highlights the winning slot, then waits 0.5 s before dimming the slots and revealing the
        /// prize.
        /// </summary>
        private void EndSpin()
        {
            this.pointer.DOKill(true);

            this.mWheelItems[this.pActualSpin.index].PlaySelected();
            this.Invoke("Step2End", .5f);

            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wheel_stop"));
        }

        /// <summary>
        /// Every slot, the winner included, drops to 0.3 opacity; resetPrize brings them back to 1.
        /// </summary>
        private void Step2End()
        {
            foreach (WheelItem item in mWheelItems)
                item.FadeImage(.3f);
            ShowPrize();
        }

        /// <summary>
        /// Invoked by name from close, so its name must stay as it is.
        /// </summary>
        public void Close()
        {
            BatView.ME.CloseWheelBonus();
        }

        /// <summary>
        /// Hides the glow and the spin button; InitBonus turns both back on.
        /// </summary>
        public void ResetScreen()
        {
            this.particleShineContainer.SetActive(false);
            this.wheelButton.gameObject.SetActive(false);
        }
    }
}
