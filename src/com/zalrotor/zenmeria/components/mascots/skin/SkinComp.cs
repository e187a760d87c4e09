/*
 * Shows a grid of skin slots, one for each id in ZENMERIAFlagInventorySkins, and lets the player
 * pick one. Initiate builds the slots from a prefab and lays them out four per row. UpdateSkins
 * enables only slots whose id is in both the game's skin inventory and FlagsController, then
 * replays the click on the saved skin. OnSkinChoice is the callback all slots share: a first tap
 * selects a slot and saves it to SettingsController, and a second tap on the same slot calls
 * OnDown. Two blurred backgrounds start hidden to the left and slide in or out over 1.5 seconds.
 */
namespace com.zalrotor.zenmeria.components.mascots.skin {
    using com.zalrotor.airong.dp;
    using com.zalrotor.airong.utils;

    using com.zalrotor.domain.controllers;
    using com.zalrotor.domain.domain.dictio;

    using com.zalrotor.domain.domain.stats;

    using com.zalrotor.domain.ui.d2;

    using com.zalrotor.zenmeria.controllers;
    using com.zalrotor.zenmeria.domain.settings;
    using com.zalrotor.zenmeria.engine;

    using DG.Tweening;
    using System.Collections.Generic;

    using UnityEngine;
    using UnityEngine.Events;

    public abstract class SkinComp<Ac, E> : ZENMERIAComponent
        where Ac : AssetController
        where E : GameEngine {
        protected abstract Ac assetController { get; }
        protected abstract int[] ZENMERIAFlagInventorySkins { get; }
        /// <summary>
        /// Casts the shared GameEngine.MEE to the subclass's engine type; if MEE is a different
        /// engine type, the cast throws InvalidCastException.
        /// </summary>
        protected E engine { get { return (E)GameEngine.MEE; } }

        protected GameObject prefabBg;
        protected List<SkinSlot> slotList;

        protected ZalrotorText labelTitle, labelHelperMsg;

        protected ZalrotorImage bg1, bg2;

        /// <summary>
        /// skinId holds the id of the last selected slot; canChange records whether a second tap on
        /// that slot should call OnDown.
        /// </summary>
        private int skinId;
        private bool canChange;

        public void Initiate(string skinSlotName, string skinClothesName) {

            this.bg1 = this.transform.FindChild("BgTop").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgblur1"), true);
            // A zero-duration fade hides the background at once. It is also moved left by
            // CanvasScale.x, so ShowBackground can slide it back in to x = 0.
            this.bg1.image.DOFade(0, 0);

            this.bg1.transform.localPosition = new Vector3(
                -VariantController.ME.CanvasScale.x,
                this.bg1.transform.localPosition.y,
                this.bg1.transform.localPosition.z
                );


            this.bg2 = this.transform.FindChild("BgBottom").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgblur2"), true);
            this.bg2.image.DOFade(0, 0);

            this.bg2.transform.localPosition = new Vector3(
                -VariantController.ME.CanvasScale.x,
                this.bg2.transform.localPosition.y,
                this.bg2.transform.localPosition.z
                );

            // Grid cursor: slots sit 133.34 apart, four to a row, starting at (-200, 200). For
            // example, slots 0 to 3 land at x = -200, -66.66, 66.68 and 200.02, and slot 4 wraps
            // to (-200, 66.66).
            float px = -200;
            float py = 200;

            int n = 0;
            float inc = 133.34f;

            this.prefabBg = this.assetController.GetAsset<GameObject>(skinSlotName);

            this.slotList = new List<SkinSlot>();
            for (int i = 0; i < ZENMERIAFlagInventorySkins.Length; i++) {

                GameObject gItem = Instantiate(this.prefabBg);

                SkinSlot ss = gItem.AddComponent<SkinSlot>();

                this.slotList.Add(ss);

                // The loop index picks the slot's icon, and the flag array entry at that index
                // becomes its skinId.
                ss.Initiate(assetController, skinClothesName, i, ZENMERIAFlagInventorySkins[i]);

                // Slot 0 is marked as used while the grid is built, before any saved choice is
                // restored.
                if (i == 0)
                    ss.SetUsed();
                gItem.transform.SetParent(this.transform);
                gItem.transform.localScale = Statics.VECTOR3_ONE;
                gItem.transform.localPosition = new Vector3(px, py, 0);

                ss.onChoiceClick = this.OnSkinChoice;
                // Slots start out not enabled, so this gives them the off sprites until
                // UpdateSkins enables them.
                ss.OnFocusOut();

                n++;
                if (n == 4) {
                    n = 0;
                    px = -200;
                    py -= inc;
                } else {
                    px += inc;
                }

            }
            this.labelTitle = this.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
            this.labelTitle.text = Dictio.ME.Upper("mascotskintitle");

            this.labelHelperMsg = this.transform.Find("HelperMsg").gameObject.AddComponent<ZalrotorText>();
            this.labelHelperMsg.text = Dictio.ME.Get("mascotskinhelpermsg");
            this.labelHelperMsg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Order matters here. UpdateSkins replays the saved slot's click, which sets canChange to
        /// true, so clearing it afterwards makes the next tap on that slot reselect it instead of
        /// calling OnDown.
        /// </summary>
        public void Reset() {
            this.UpdateSkins();
            this.canChange = false;
        }

        public void ShowBackground() {

            this.bg1.image.DOFade(1, 1.5f);
            // The target keeps the current y and z and moves only x, back to 0.
            this.bg1.transform.DOLocalMove(new Vector3(
                0,
                this.bg1.transform.localPosition.y,
                this.bg1.transform.localPosition.z
                ), 1.5f);

            this.bg2.image.DOFade(1, 1.5f);
            this.bg2.transform.DOLocalMove(new Vector3(
                0,
                this.bg2.transform.localPosition.y,
                this.bg2.transform.localPosition.z
                ), 1.5f);
        }

        public void HideBackground() {
            this.bg1.image.DOFade(0, 1.5f);
            this.bg1.transform.DOLocalMove(new Vector3(
                -VariantController.ME.CanvasScale.x,
                this.bg1.transform.localPosition.y,
                this.bg1.transform.localPosition.z
                ), 1.5f);

            this.bg2.image.DOFade(0, 1.5f);
            this.bg2.transform.DOLocalMove(new Vector3(
                -VariantController.ME.CanvasScale.x,
                this.bg2.transform.localPosition.y,
                this.bg2.transform.localPosition.z
                ), 1.5f);
        }

        private void UpdateSkins() {
            this.DisableAllSkins();
            this.canChange = false;

            int n = 0;
            // A slot is enabled only when its id is in the inventory and FlagsController also
            // contains it. n counts every match, so an id repeated in the inventory is counted
            // more than once.
            foreach (int sid in this.engine.game.skins.inventory) {
                foreach (SkinSlot ss in this.slotList) {
                    if (ss.skinId == sid && FlagsController.ME.contains(sid)) {
                        n++;
                        ss.Enable();
                        ss.itemEnable = true;
                    }
                }
            }

            // Zero or one enabled match turns the helper message on.
            if (n < 2)
                this.labelHelperMsg.gameObject.SetActive(true);

            foreach (SkinSlot ss in this.slotList) {
                // Restores the saved skin through the slot's own ClickChoice. If that slot stayed
                // disabled, the call does nothing and no slot gets focus.
                if (ss.skinId == SettingsController.ME.skin) {
                    ss.ClickChoice();
                    break;
                }
            }
        }

        private void DisableAllSkins() {
            foreach (SkinSlot ss in this.slotList)
                ss.Disable();
        }

        protected virtual void OnSkinChoice(SkinSlot target) {

            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"), 1, 0);

            // A repeat tap on the selected slot while canChange is true goes to OnDown; any other
            // tap selects the target.
            if (this.canChange && this.skinId == target.skinId) {
                this.OnDown();
            } else {

                this.skinId = target.skinId;

                // Every slot loses focus before the target gains it, so only one slot shows the
                // select sprite.
                this.ResetChoices();

                target.OnFocus();
                target.SetUsed();
                SettingsController.ME.skin = this.skinId;
                this.canChange = true;
            }
        }

        private void ResetChoices() {
            foreach (SkinSlot ss in this.slotList)
                ss.OnFocusOut();
        }

        /// <summary>
        /// The base version only clears canChange, so a later tap must select a slot again before
        /// another OnDown.
        /// </summary>
        protected virtual void OnDown() {
            this.canChange = false;
        }
    }
}
