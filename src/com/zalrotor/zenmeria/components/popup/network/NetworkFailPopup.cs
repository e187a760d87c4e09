/*
 * Shows a connection-failed popup with an animated error image and a Try Again button that starts
 * a reconnect attempt. Each string falls back to StaticDictio while Dictio.ME reports isNull, so
 * the popup still has text when the dictionary is not loaded. The button and the reconnect label
 * share one position and only one of them is active at a time.
 */
namespace com.zalrotor.zenmeria.components.popup.network {

    using com.zalrotor.airong.utils.view;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using com.zalrotor.domain.domain.dictio;
    using com.zalrotor.domain.domain.valdedex;
    using com.zalrotor.domain.navigation;
    using com.zalrotor.domain.ui.d2;
    using com.zalrotor.zenmeria.controllers;
    using com.zalrotor.zenmeria.domain.navigation;

    public class NetworkFailPopup : Popup {

        private GameObject mHolder;
        private GenericButton buttonTryAgain;
        private ZalrotorText labelReconnect;

        public override void Initiate(Carry carry) {
            mHolder = transform.FindChild("PopupHolder").gameObject;

            // style this popup
            mHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 430);


            var title = mHolder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
            title.text = Dictio.ME.isNull ? StaticDictio.ME.Upper("connectionfailed") : Dictio.ME.Get("connectionfailed");
            var background = mHolder.transform.FindChild("Background").gameObject.GetComponent<Image>();
            background.color = ColorUtils.ColorHEX(0xABCCC2, 1f);

            var img = AddImage(CommonAssetController.ME, "poperror1");
            // The image is animated by a ZalrotorMovieClip playing the "popconnect" sprites at 24
            // frames per second, looping.
            var movie = img.gameObject.AddComponent<ZalrotorMovieClip>();

            movie.AddMovie(CommonAssetController.ME.GetSprites("popconnect"), 24f, true);
            movie.Play();

            buttonTryAgain = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.isNull ? StaticDictio.ME.Upper("tryagain") : Dictio.ME.Upper("tryagain"));
            buttonTryAgain.transform.localPosition = new Vector3(0, -120);

            buttonTryAgain.AddDownEvent(closeClickHandler);
            buttonTryAgain.Enable(false);


            labelReconnect = AddTextField(new Vector2(500, 50), Dictio.ME.isNull ? StaticDictio.ME.Upper("reconnect") : Dictio.ME.Get("reconnect"), "HindBold", 0x431302);
            labelReconnect.transform.localPosition = new Vector3(0, -120);

            // Starts in the waiting state: button visible, reconnect label hidden until the player
            // presses.
            buttonTryAgain.gameObject.SetActive(true);
            labelReconnect.gameObject.SetActive(false);
        }

        /// <summary>
        /// Bound to the press-down event; swaps the button for the reconnect label so the button is
        /// gone while NetworkHealthController attempts to reconnect.
        /// </summary>
        private void closeClickHandler() {
            buttonTryAgain.gameObject.SetActive(false);
            labelReconnect.gameObject.SetActive(true);
            NetworkHealthController.ME.retrieve();
        }


    }
}
