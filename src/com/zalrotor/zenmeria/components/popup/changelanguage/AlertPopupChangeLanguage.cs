/*
 * Asks the player to confirm a language change and runs whichever callback the caller passed in
 * for the chosen answer. Each button first releases the CHANGE_LANGUAGE popup and then invokes its
 * action.
 */
using System;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;
using com.zalrotor.zenmeria.domain.navigation;
using Object = UnityEngine.Object;

namespace com.zalrotor.zenmeria.components.popup.changelanguage
{
    public class ChangeLanguagePopup : Popup
    {
        public override void Initiate(Carry carry)
        {
            // carry.carry must hold the confirm Action at index 0 and the cancel Action at index
            // 1; any other type makes the cast throw.
            Action confirmAction = (Action)carry.carry[0];
            Action cancelAction = (Action)carry.carry[1];
            
            GameObject holder = transform.FindChild("PopupHolder").gameObject;

            ZalrotorText title = holder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
            title.text = Dictio.ME.Upper("attention");

            ZalrotorText text = AddTextField(new Vector2(480, 250), Dictio.ME.Get("changelanguage"), "HindBold");
            RectTransform txtPos = text.GetComponent<RectTransform>();
            txtPos.anchoredPosition = new Vector2(-0.0f, 25f);

            GenericButton buttonExit = AddGenericButton(GenericButton.ButtonColor.GREEN, Dictio.ME.Upper("change"));
            buttonExit.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -180);
            buttonExit.AddClickEvent(()=>CloseAndExecute(confirmAction));
            buttonExit.Enable();

            GenericButton buttonCancel = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("cancel"));
            buttonCancel.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100, -180);
            buttonCancel.AddClickEvent(()=>CloseAndExecute(cancelAction));
            buttonCancel.Enable();

            // The back action passes no callback, so it closes the popup without running either
            // the confirm or the cancel action.
            AndroidButtonsController.RegisterBackAction(() => CloseAndExecute());
        }

        /// <summary>
        /// The popup is released before the action runs, so the action executes after the navigator
        /// has dropped this popup.
        /// </summary>
        private void CloseAndExecute(Action action = null)
        {
            NavigatorServices.MEE.releasePopup(Screens.CHANGE_LANGUAGE);
            action?.Invoke();
        }
    }
}
