/*
 * Adapts the generic skin picker and its slots to the monkey mascot. MonkeySkinComp runs the base
 * skin choice and back handling, then forwards each to the monkey mascot controller so the chosen
 * skin is applied. MonkeySkinSlot builds one selectable slot: a background button, an outfit icon
 * chosen by index, and an enabled flag that decides both the background sprites and whether clicks
 * reach onClickChoice. Initiate must be called before the other slot methods, since it creates bg
 * and currentSkin.
 */
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.components.general;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.components.mascots.skin;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.monkey.components.mascot
{
    public class MonkeySkinComp : SkinComp<MonkeyAssetController, engine.MonkeyGameEngine>
    {

        protected override MonkeyAssetController assetController
        {
            get { return MonkeyAssetController.ME; }
        }

        protected override int[] ZENMERIAFlagInventorySkins
        {
            // Tells the base class which inventory flags mark owned monkey skins.
            get { return stats.ZENMERIAFlagInventory.MONKEY_SKINS; }
        }

        protected override void OnSkinChoice(SkinSlot target)
        {
            base.OnSkinChoice(target);
            // Applies the skin only after the base choice handling has run.
            controllers.MonkeyMascotController.ME.ApplySkin(target.skinId);
        }

        protected override void OnDown()
        {
            base.OnDown();
            controllers.MonkeyMascotController.ME.SkinBackEvent();
        }
    }

    /// <summary>
    /// The enable field starts false, so a slot ignores clicks until Enable is called, even though
    /// Initiate already turns on the button.
    /// </summary>
    public class MonkeySkinSlot : NewItemComponent
    {
        public ZalrotorButton bg;
        private ZalrotorImage currentSkin;
        private Sprite icon;
        public UnityAction<MonkeySkinSlot> onClickChoice;
        public int skinId;
        private bool enable;

        public void Initiate(int index, int skinId)
        {
            this.skinId = skinId;
            bg = transform.FindChild("bg").gameObject.AddComponent<ZalrotorButton>();
            currentSkin = transform.FindChild("skin").gameObject.AddComponent<ZalrotorImage>();
            bg.SetSprites(new Sprite[]
            {
                CommonAssetController.ME.GetSprite("sloton"),
                CommonAssetController.ME.GetSprite("slotoff")
            });
            bg.Enable();
            // Pads single-digit indexes, so index 3 loads "outfit03" and index 12 loads
            // "outfit12".
            string preName = index < 10 ? "outfit0" : "outfit";
            icon = MonkeyAssetController.ME.GetSprite(preName + index);
            currentSkin.SetSprite(icon);
            // Turning off raycasts on the icon lets touches over it reach the bg button
            // underneath.
            currentSkin.GetComponent<Image>().raycastTarget = false;
            bg.AddUpEvent(delegate ()
            {
                ClickChoice();
            });
            // Registers the slot with the new item logic under its skinId, using this transform
            // and fixed offset, zero and 0.8 scale vectors.
            StartControl(skinId, transform, new Vector3(-40, 40, 0), Statics.VECTOR3_ZERO, Statics.VECTOR3_ONE * 0.8f);
        }


        public void OnFocus()
        {
            // Both sprite entries are the select sprite, so a focused slot looks the same whatever
            // the button state.
            bg.SetSprites(new Sprite[]
            {
                CommonAssetController.ME.GetSprite("slotselect"),
                CommonAssetController.ME.GetSprite("slotselect")
            });
        }

        public void OnFocusOut()
        {
            // Leaving focus restores the sprites that Enable or Disable last chose, based on the
            // enable flag.
            if (enable)
                bg.SetSprites(new Sprite[]
                {
                    CommonAssetController.ME.GetSprite("sloton"),
                    CommonAssetController.ME.GetSprite("sloton")
                });
            else
                bg.SetSprites(new Sprite[]
                {
                    CommonAssetController.ME.GetSprite("slotoff"),
                    CommonAssetController.ME.GetSprite("slotoff")
                });
        }


        public void ClickChoice()
        {
            Utils.log("CLICK CHOICE: " + enable);
            // onClickChoice is invoked without a null check, so it must be assigned before any
            // enabled slot is clicked.
            if (enable)
            {
                onClickChoice(this);
            }
        }

        public void Enable()
        {
            enable = true;
            currentSkin.gameObject.GetComponent<Image>().color = new Color(255, 255, 255, 255);
            bg.SetSprites(new Sprite[]
            {
                CommonAssetController.ME.GetSprite("sloton"),
                CommonAssetController.ME.GetSprite("sloton")
            });
        }

        public void Disable()
        {
            enable = false;
            // A locked skin shows its icon tinted black, and Enable restores the icon color when
            // the skin becomes available.
            currentSkin.gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 255);
            bg.SetSprites(new Sprite[]
            {
                CommonAssetController.ME.GetSprite("slotoff"),
                CommonAssetController.ME.GetSprite("slotoff")
            });
        }
    }
}
