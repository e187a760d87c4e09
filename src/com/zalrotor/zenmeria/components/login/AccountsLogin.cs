/*
 * Builds an account-choice panel on top of a prefab. Awake attaches text, button, image and
 * animation components to named children and gives them sprites. Initiate then fills the labels
 * from an Identity and shows one button for each contact method that identity has. Each button
 * first invokes OnChoice, then adds the matching flag to LoginScreenController's state; the
 * Facebook button also calls FBController's connect in between. Awake must have run before
 * Initiate, because Initiate uses the fields that Awake sets.
 */
namespace com.zalrotor.zenmeria.components.login {
    using com.zalrotor.domain.controllers;
    using com.zalrotor.domain.domain.debug;

    using com.zalrotor.domain.domain.fb;
    using com.zalrotor.domain.domain.valdedex;
    using com.zalrotor.domain.ui.d2;

    using com.zalrotor.zenmeria.components.general;
    using com.zalrotor.zenmeria.controllers;
    using com.zalrotor.zenmeria.controllers.login;
    using com.zalrotor.zenmeria.engine;

    using DG.Tweening;
    using System;

    using UnityEngine;

    using UnityEngine.Events;
    using UnityEngine.UI;

    public class AccountsLogin : ZENMERIAComponent {

        private ZalrotorText labelName, labelPhone, labelEmail;
        private ZalrotorButton btFacebook, btEmail, btSms;

        /// <summary>
        /// Invoked by every button's click handler before the login state changes, so the owner
        /// reacts to the choice first.
        /// </summary>
        public Action OnChoice;

        private ZalrotorMovieClip loading;

        private void Awake() {
            this.transform.Find("bg").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("timeout_account"), true);

            // Each lookup assumes the prefab has a child with that name. A missing child makes the
            // lookup return null, and the chained AddComponent call then throws.
            this.labelName = this.transform.FindChild("labelName").gameObject.AddComponent<ZalrotorText>();
            this.labelPhone = this.transform.FindChild("labelPhone").gameObject.AddComponent<ZalrotorText>();
            this.labelEmail = this.transform.FindChild("labelEmail").gameObject.AddComponent<ZalrotorText>();

            this.btFacebook = this.transform.FindChild("btFacebook").gameObject.AddComponent<ZalrotorButton>();
            this.btFacebook.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("bt_timeout") });

            ZalrotorImage aiIconfb = this.btFacebook.transform.Find("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconfacebook"), true);
            // The icon stops receiving raycasts, so presses fall through to the button graphic
            // beneath it.
            aiIconfb.image.raycastTarget = false;

            this.btEmail = this.transform.FindChild("btEmail").gameObject.AddComponent<ZalrotorButton>();
            this.btEmail.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("bt_timeout") });

            ZalrotorImage aiEmail = this.btEmail.transform.Find("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconemail"), true);
            aiEmail.image.raycastTarget = false;


            this.btSms = this.transform.FindChild("btSms").gameObject.AddComponent<ZalrotorButton>();
            this.btSms.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("bt_timeout") });

            ZalrotorImage aiIconSMS = this.btSms.transform.Find("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconsms"), true);
            aiIconSMS.image.raycastTarget = false;

            this.loading = this.transform.FindChild("loading").gameObject.AddComponent<ZalrotorMovieClip>();
            this.loading.AddMovie(CommonAssetController.ME.GetSprites("bt_loading"), 12, true);
        }

        public void Initiate(Identity identity) {
            this.labelName.text = identity.firstName;
            this.labelEmail.text = identity.email;
            this.labelPhone.text = identity.phone;

            // A button is shown only when the identity has that contact method, so the panel shows
            // anywhere from zero to three buttons.
            this.btFacebook.gameObject.SetActive(identity.hasFacebook);
            this.btEmail.gameObject.SetActive(identity.hasEmail);
            this.btSms.gameObject.SetActive(identity.hasPhone);


            this.btFacebook.Enable(false, 0.8f);
            this.btEmail.Enable(false, 0.8f);
            this.btSms.Enable(false, 0.8f);

            this.btFacebook.AddClickEvent(delegate {
                this.OnChoice();
                FBController.ME.connect();
                // The bitwise OR adds the FACEBOOK flag to any states already set rather than
                // replacing them; the email and SMS handlers do the same with their own flags.
                LoginScreenController.ME.state |= LoginScreenStates.State.FACEBOOK;
            } );

            this.btEmail.AddClickEvent(delegate {
                this.OnChoice();
                LoginScreenController.ME.state |= LoginScreenStates.State.EMAIL;
            } );

            this.btSms.AddClickEvent(delegate {
                this.OnChoice();
                LoginScreenController.ME.state |= LoginScreenStates.State.SMS;
            } );

            // The loading animation built in Awake starts hidden each time the panel is initiated.
            this.loading.gameObject.SetActive(false);
        }

        public void OnLoad() {
        }
    }
}
