/*
 * Builds the power-up screen: a grid of pins, one per Siri power-up, with a 3D model of each owned
 * power-up placed over its pin, plus nine filler pins below. Initiate instantiates the models
 * under a root holder object, CreatePins lays out and links the pins, and FillWithEmptyPins adds
 * the fillers and starts a coroutine that cycles through owned power-ups every six seconds,
 * showing each in the detail panel. Touching a model or a pin stops that cycle; owned models show
 * their details, locked pins show where the power-up can be earned. mPowerupIcons, POWERUP_FLAGS
 * and PowerupIcon.POWERUP_LIST are read by the same index, so their orders must match.
 */
namespace com.zalrotor.zenmeria.components.popup.powerup {
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using com.zalrotor.airong.dp;
    using com.zalrotor.airong.utils;
    using com.zalrotor.airong.utils.view;
    using main;
    using com.zalrotor.domain.controllers;
    using com.zalrotor.domain.domain.dictio;
    using com.zalrotor.domain.domain.stats;
    using com.zalrotor.domain.navigation;
    using com.zalrotor.domain.ui.d2;
    using com.zalrotor.zenmeria.components.powerup;
    using com.zalrotor.zenmeria.controllers;
    using com.zalrotor.zenmeria.stats;

    public class PowerupScreenController : SecondaryScreenController {
        /// <summary>
        /// Filled in POWERUP_LIST order by Initiate; CreatePins and PowerupUpdateActive read it by
        /// position, so it must be filled before either runs.
        /// </summary>
        private readonly List<PowerupIcon> mPowerupIcons = new List<PowerupIcon>();
        /// <summary>
        /// Owned power-ups only; the auto-cycle coroutine walks this list, and when it is empty the
        /// no-powers text is shown instead.
        /// </summary>
        private readonly List<PowerupIcon> mPowerupActiveIcons = new List<PowerupIcon>();
        private readonly List<PowerupInfoPin> mPowerupEmptyIcon = new List<PowerupInfoPin>();
        private const int MAX_ITEMS = 6;
        private const int MAX_COLLUMNS_NUM = 3;
        private const int INIT_X_POS = 100;
        private const int INIT_Y_POS = -50;
        private const int VERTICAL_PADDING = 150;
        private const int HORIZONTAL_PADDING = 210;
        private const int RANDOM_PADDING = 30;
        // the flag of each of PowerupIcon.POWERUP_LIST's Siri power-ups, in that list's order
        private static readonly int[] POWERUP_FLAGS = { ZENMERIAFlagInventory.SIRI_PW_LEAF, ZENMERIAFlagInventory.SIRI_PW_SUN, ZENMERIAFlagInventory.SIRI_PW_CLAW, ZENMERIAFlagInventory.SIRI_PW_CLOUD, ZENMERIAFlagInventory.SIRI_PW_ROCKET, ZENMERIAFlagInventory.SIRI_PW_SHELL };
        private GameObject mPowerups3DHolder;
        private GameObject mSelectedPowerupIcon;
        private PowerupDetailPanel detailPanel;
        private ZalrotorText noPowersMessage;

        public static PowerupScreenController ME;

        /// <summary>
        /// The 3D holder is created as a root object rather than a child of this screen, so it has
        /// to be destroyed explicitly or it would outlive the screen.
        /// </summary>
        public override void OnDestroy() {
            Destroy(mPowerups3DHolder);
            ME = null;
            base.OnDestroy();
        }

        public void Awake() {
            ME = Singleton.enforce(ME, this);
        }

        public override void Initiate(Carry carry) {
            transform.FindChild("TopBackground").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgpower2"));
            transform.FindChild("BottomBackground").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgpower1"));
            detailPanel = transform.FindChild("PowerupDetailPanel").gameObject.AddComponent<PowerupDetailPanel>();
            transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Upper("poweruptitle");
            noPowersMessage = transform.FindChild("NoPower").gameObject.AddComponent<ZalrotorText>();

            mPowerups3DHolder = new GameObject() {name = "Powerups3DHolder"};
            // With no parent, localPosition is the world position of the holder, and every model
            // is placed relative to it.
            mPowerups3DHolder.transform.localPosition = new Vector3(-3.05f, 2.74f, 0f);

            var i = 0;
            mPowerupIcons.Clear();
            mPowerupActiveIcons.Clear();
            // Relies on POWERUP_LIST and POWERUP_FLAGS having at least SIRI_POWERS.Length entries.
            for (; i < ZENMERIAFlagInventory.SIRI_POWERS.Length; i++)
            {
                var powerup3D = Instantiate(CommonAssetController.ME.GetAsset<GameObject>(PowerupIcon.POWERUP_LIST[i]));
                powerup3D.transform.position = new Vector3(0.88f, 1.6f, 0);
                var powerupIcon = powerup3D.AddComponent<PowerupIcon>();
                powerupIcon.setInfo(PowerupIcon.POWERUP_LIST[i], PowerupIcon.POWERUP_LIST[i] + "Desc", i);
                powerupIcon.SetCallback(CallbackPowerupTouch, true);
                mPowerupIcons.Add(powerupIcon);
                powerupIcon.mStringPowerup = PowerupIcon.POWERUP_LIST[i];

                powerup3D.transform.SetParent(mPowerups3DHolder.transform);
                powerup3D.transform.localScale = new Vector3(0.22f, 0.22f, 0.22f);
                powerup3D.transform.Rotate(new Vector3(0, 180, 0));

                // Owned power-ups get a canvas holding a PowerUpLabel named "labelnew";
                // PowerupUpdateActive later finds it by the path "Canvas/labelnew", so these names
                // must stay in step.
                if (FlagsController.ME.contains(POWERUP_FLAGS[i])) {
                    mPowerupActiveIcons.Add(powerupIcon);
                    var canvas = new GameObject() {name = "Canvas"};
                    var component = canvas.AddComponent<Canvas>();
                    component.sortingOrder = VERTICAL_PADDING;
                    canvas.transform.SetParent(powerup3D.transform);
                    canvas.transform.localScale = Statics.VECTOR3_ONE;

                    var newitemText = new GameObject();
                    var powerupLabel = newitemText.AddComponent<PowerUpLabel>();

                    newitemText.transform.SetParent(canvas.transform);
                    newitemText.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    newitemText.transform.localPosition = new Vector3(1.48f, 8f, -0.5f);
                    powerupLabel.name = "labelnew";
                    powerupLabel.StartControl(POWERUP_FLAGS[i], newitemText.transform, Statics.VECTOR3_ZERO, Statics.VECTOR3_ZERO, Statics.VECTOR3_ONE / 2f);
                    powerupLabel.itemEnable = true;
                }
                else {
                    // hide them
                    powerup3D.gameObject.SetActive(false);
                }
            }
            // CreatePins must run after this loop because it positions mPowerupIcons[i] by index.
            CreatePins();
        }

        /// <summary>
        /// Lays pins in rows of three from (100, -50) with column steps of 210 and row steps of
        /// 150, so pins 0 to 5 sit at x 100, 310, 520 and y -50, -200, each then moved by a random
        /// offset of up to 30 either way.
        /// </summary>
        private void CreatePins() {
            var y = INIT_Y_POS;
            var x = INIT_X_POS;

            mPowerupEmptyIcon.Clear();
            transform.FindChild("PowersHolder").transform.localPosition = new Vector3(-306, 165, 0);

            for (var i = 0; i < ZENMERIAFlagInventory.SIRI_POWERS.Length; i++) {
                var powerupPin = Instantiate(CommonAssetController.ME.GetAsset<GameObject>("PowerupPin")).gameObject.AddComponent<PowerupInfoPin>();
                powerupPin.transform.SetParent(transform.FindChild("PowersHolder").transform);
                powerupPin.State = i;
                mPowerupEmptyIcon.Add(powerupPin);
                var button = powerupPin.gameObject.AddComponent<ZalrotorButton>();
                // The lambda reads powerupPin.State at click time, which holds this pin's index i,
                // and names the Siri game as the source.
                button.AddClickEvent(() => LockedPowerUpWarning(powerupPin.State, Dictio.ME.Get("siri")));
                button.Enable(true, 0.8f);

                var rect = powerupPin.GetComponent<RectTransform>();
                rect.localScale = Statics.VECTOR3_ONE;

                if (i != 0) {
                    if (i % 3 == 0) {
                        y -= VERTICAL_PADDING;
                        x = INIT_X_POS;
                    }
                    else {
                        x += HORIZONTAL_PADDING;
                    }
                }

                rect.localPosition = new Vector3(x + RandomUtils.generateRandomInRange(-RANDOM_PADDING, RANDOM_PADDING), y + RandomUtils.generateRandomInRange(-RANDOM_PADDING, RANDOM_PADDING), 0);
                // The 3D model goes to the pin's position divided by 100 to match holder units,
                // e.g. a pin at (310, -50) puts the model at (3.1, -0.5).
                mPowerupIcons[i].gameObject.transform.localPosition = new Vector3(rect.localPosition.x / 100, rect.localPosition.y / 100, 0);

                // For an owned power-up the pin is hidden, leaving the model in its place.
                if (FlagsController.ME.contains(POWERUP_FLAGS[i])) {
                    powerupPin.gameObject.SetActive(false);
                }
            }

            FillWithEmptyPins();
        }

        /// <summary>
        /// Adds nine filler pins in three rows of three at y -345, -495 and -645, with the same
        /// columns and jitter; they are tied to no power-up and clicking one shows the generic
        /// message.
        /// </summary>
        private void FillWithEmptyPins() {
            var i = 0;
            var y = -345;
            var x = INIT_X_POS;

            for (; i < 9; i++)
            {
                var powerupPin = Instantiate(CommonAssetController.ME.GetAsset<GameObject>("PowerupPin")).gameObject.AddComponent<PowerupInfoPin>();
                var button = powerupPin.gameObject.AddComponent<ZalrotorButton>();
                powerupPin.transform.SetParent(transform.FindChild("PowersHolder").transform);
                powerupPin.State = INIT_X_POS;
                mPowerupEmptyIcon.Add(powerupPin);
                button.AddClickEvent(() => LockedPowerUpWarning(INIT_X_POS));
                button.Enable(true, 0.8f);

                var rect = powerupPin.GetComponent<RectTransform>();
                rect.localScale = Statics.VECTOR3_ONE;

                if (i != 0) {
                    if (i % 3 == 0) {
                        y -= VERTICAL_PADDING;
                        x = INIT_X_POS;
                    }
                    else {
                        x += HORIZONTAL_PADDING;
                    }
                }

                rect.localPosition = new Vector3(x + RandomUtils.generateRandomInRange(-RANDOM_PADDING, RANDOM_PADDING), y + RandomUtils.generateRandomInRange(-RANDOM_PADDING, RANDOM_PADDING), 0);
            }

            // The cycle starts only after every pin exists.
            StartCoroutine(AutomaticPinsMovement());
        }

        /// <summary>
        /// Marks each owned power-up active in turn, refreshes the detail panel, starts its
        /// rotation and waits six seconds, looping over the list until a touch handler calls
        /// StopAllCoroutines; with no owned power-ups the loop is skipped and the no-powers text is
        /// set.
        /// </summary>
        private IEnumerator AutomaticPinsMovement() {
            while (mPowerupActiveIcons.Count > 0) {
                foreach (var mPowerupActiveIcon in mPowerupActiveIcons) {
                    mPowerupActiveIcon.iconActive = true;
                    PowerupUpdateActive();
                    mPowerupActiveIcon.StartRotation();
                    yield return new WaitForSeconds(6);
                }
            }
            noPowersMessage.text = Dictio.ME.Get("nopowers");

        }

        /// <summary>
        /// Touch on an owned model: plays the click sound, stops the auto-cycle and refreshes with
        /// onclick true so a shown new label is marked used, then asks the main object to recheck
        /// new labels if it has set that callback.
        /// </summary>
        private void CallbackPowerupTouch() {
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            StopAllCoroutines();
            PowerupUpdateActive(true);
            if (ZENMERIAMain.ME.checkExistNewLabel != null) ZENMERIAMain.ME.checkExistNewLabel();
        }

        /// <summary>
        /// Touch on a pin: stops the cycle and the rotation of each model whose isActive is set,
        /// removes the displayed copy and shows the earn-it message; a non-empty gameName picks the
        /// message naming the game, otherwise the generic one. id 5 switches the text to black for
        /// that panel background.
        /// </summary>
        private void LockedPowerUpWarning(int id, string gameName = "") {
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            StopAllCoroutines();

            foreach (var mPowerUp in mPowerupIcons) {
                if (mPowerUp.isActive) mPowerUp.StopRotation();
            }
            if (mSelectedPowerupIcon != null) Destroy(mSelectedPowerupIcon);

            noPowersMessage.gameObject.SetActive(true);
            detailPanel.SetBg(id);
            noPowersMessage.color = id == 5 ? Color.black : Color.white;
            noPowersMessage.text = gameName.Length > 0 ? Dictio.ME.Get("getpowerfrom", new KeyValuePair<string, string>("gamename", gameName)) : Dictio.ME.Get("getpowerfromother");
        }

        /// <summary>
        /// Stops rotation on the first MAX_ITEMS icons and, for each whose iconActive is set, fills
        /// the panel and rebuilds the displayed copy; each pass destroys the previous copy, so when
        /// several are flagged the last in list order stays.
        /// </summary>
        private void PowerupUpdateActive(bool onclick = false) {
            noPowersMessage.gameObject.SetActive(false);
            detailPanel.gameObject.SetActive(true);
            for (int i = 0; i < MAX_ITEMS; i++) {
                mPowerupIcons[i].StopRotation();
                if (!mPowerupIcons[i].iconActive) continue;
                detailPanel.changeInfo(mPowerupIcons[i].powerName + "Title", mPowerupIcons[i].powerDesc, mPowerupIcons[i].powerType);
                if (mSelectedPowerupIcon != null) Destroy(mSelectedPowerupIcon);
                mSelectedPowerupIcon = Instantiate(CommonAssetController.ME.GetAsset<GameObject>(mPowerupIcons[i].powerName));
                mSelectedPowerupIcon.transform.SetParent(mPowerups3DHolder.transform);
                mSelectedPowerupIcon.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
                mSelectedPowerupIcon.transform.Rotate(new Vector3(0, 180, 0));
                mSelectedPowerupIcon.transform.localPosition = new Vector3(0.86f, 1.61f, 0);

                var canvas = new GameObject() { name = "Canvas" };
                var component = canvas.AddComponent<Canvas>();
                component.sortingOrder = 180;
                canvas.transform.SetParent(mSelectedPowerupIcon.transform);
                canvas.transform.localScale = Statics.VECTOR3_ONE;
                var newItemText = Instantiate(CommonAssetController.ME.GetAsset<GameObject>("NewItemLabel")).AddComponent<ZalrotorText>();
                newItemText.transform.SetParent(canvas.transform);
                newItemText.transform.localPosition = new Vector3(-15.1f, 30f, -0.5f);
                newItemText.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
                newItemText.text = Dictio.ME.Get("new").ToLower();
                var labelnew = mPowerupIcons[i].gameObject.transform.FindChild("Canvas/labelnew").GetComponent<PowerUpLabel>();
                // The "new" text shows only while the model's label is still on; on a touch it is
                // marked used and hidden at once.
                if (labelnew != null && labelnew.onLabel) {
                    newItemText.gameObject.SetActive(true);
                    if (onclick) {
                        labelnew.SetUsed();
                        newItemText.gameObject.SetActive(false);
                    }
                }
                else newItemText.gameObject.SetActive(false);
            }
        }
    }
}
