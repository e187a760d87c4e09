/*
 * Runs a settings panel that slides in from the left, with buttons for volume, feedback, support,
 * language, external pages and account status. Awake finds each named child, attaches buttons,
 * images and localized labels, builds the nested LanguageSelector and FeedbackDisplay hidden, and
 * then deactivates the panel. OpenMenu refreshes the account text, activates the panel and slides
 * the container to x 0 while fading in a backdrop; ExitMenu slides it back to hiddenX and
 * deactivates it once the tween completes. The feedback and language sub-panels are toggled
 * through the commentOpen and languageOpen flags, sliding between x 0 and -640. Reload rewrites
 * every label from Dictio and snaps the panels back to their hidden positions.
 */
namespace com.zalrotor.zenmeria.components.hud {
    using airong.dp;
    using airong.utils.view;
    using components.hud.feedback;
    using components.hud.language;
    using controllers;
    using DG.Tweening;
    using com.zalrotor.domain.controllers;
    using com.zalrotor.domain.domain.dictio;
    using com.zalrotor.domain.domain.valdedex;
    using com.zalrotor.domain.navigation;
    using com.zalrotor.domain.ui.d2;
    using UnityEngine;
    using UnityEngine.UI;

    public class SettingsController : SecondaryScreenController {

        private Transform container;

        private ZalrotorButton volumeButton;
        private ZalrotorButton leaveCommentButton;
        private ZalrotorButton supportButton;
        private ZalrotorButton languageButton;
        private ZalrotorButton fanpageButton;
        private ZalrotorButton studioButton;

        private ZalrotorButton exitButton;
        private ZalrotorButton shadowExitButton;
        private Image bottomImage;

        private LanguageSelector languageSelector;
        private FeedbackDisplay feedbackDisplay;

        private ZalrotorButton statusButton;
        private GameObject statusCredentials;
        private GameObject statusChange;
        private ZalrotorText statusText;

        /// <summary>
        /// Anchored x the container rests at while hidden; set to -320 in Awake and used by Start,
        /// Reload and ExitMenu.
        /// </summary>
        private float hiddenX;
        private Vector3 localPosition;

        /// <summary>
        /// Serves as tween duration in seconds and, in OpenMenu and ExitMenu, as the backdrop's
        /// alpha.
        /// </summary>
        private const float TIME = 0.2f;

        #region Unity Methods

        public void Awake() {
            container = transform.FindChild("Container");
            // Background
            container.FindChild("TopBackground").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgmenu2"));
            container.FindChild("BottomBackground").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgmenu1"));
            container.FindChild("ShadowBorder").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgmenu_shadow"), false);

            localPosition = container.GetComponent<RectTransform>().localPosition;
            hiddenX = -320f;
            // Button1
            volumeButton = container.FindChild("VolumeButton").gameObject.AddComponent<ZalrotorButton>();
            volumeButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("volume").ToUpper();
            // Must come after volumeButton is assigned, since SetVolume reads that button's Image
            // child to pick the icon.
            SetVolume(false);
            volumeButton.SetSprites(new Sprite[]{ CommonAssetController.ME.GetSprite("btmenu1"), CommonAssetController.ME.GetSprite("btmenu1_hit")});
            volumeButton.AddClickEvent(VolumeChange);
            volumeButton.Enable(true, 0.1f );
            // Button2
            leaveCommentButton = container.FindChild("LCButton").gameObject.AddComponent<ZalrotorButton>();
            leaveCommentButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("leaveComment").ToUpper();
            leaveCommentButton.transform.FindChild("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite( CommonAssetController.ME.GetSprite("iconfeedback"));
            leaveCommentButton.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("btmenu1"), CommonAssetController.ME.GetSprite("btmenu1_hit") });
            leaveCommentButton.AddClickEvent(LeaveComment);
            leaveCommentButton.Enable(true, 0.8f );
            // Button3
            supportButton = container.FindChild("SupportButton").gameObject.AddComponent<ZalrotorButton>();
            supportButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("support").ToUpper();
            supportButton.transform.FindChild("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconsupport"));
            supportButton.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("btmenu2"), CommonAssetController.ME.GetSprite("btmenu2_hit") });
            supportButton.AddClickEvent(OpenSupport);
            supportButton.Enable(true, 0.8f );
            // Button4
            languageButton = container.FindChild("LanguageButton").gameObject.AddComponent<ZalrotorButton>();
            languageButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("language").ToUpper();
            languageButton.transform.FindChild("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconlanguage"));
            languageButton.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("btmenu2"), CommonAssetController.ME.GetSprite("btmenu2_hit") });
            languageButton.AddClickEvent(OpenLanguageScreen);
            languageButton.Enable(true, 0.8f );
            // Button5
            fanpageButton = container.FindChild("FanpageButton").gameObject.AddComponent<ZalrotorButton>();
            fanpageButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("fanpage").ToUpper();
            fanpageButton.transform.FindChild("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconfanpage"));
            fanpageButton.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("btmenu2"), CommonAssetController.ME.GetSprite("btmenu2_hit") });
            fanpageButton.AddClickEvent(OpenFanpage);
            fanpageButton.Enable(true, 0.8f );
            // Button6
            studioButton = container.FindChild("StudioButton").gameObject.AddComponent<ZalrotorButton>();
            studioButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("studio").ToUpper();
            studioButton.transform.FindChild("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconstudio"));
            studioButton.SetSprites(new Sprite[] { CommonAssetController.ME.GetSprite("btmenu2"), CommonAssetController.ME.GetSprite("btmenu2_hit") });
            studioButton.AddClickEvent(OpenStudioPage);
            studioButton.Enable(true, 0.8f );
            // StatusButton
            statusButton = container.FindChild("status").gameObject.AddComponent<ZalrotorButton>();
            statusButton.AddClickEvent(statusButtonClick);
            statusCredentials = statusButton.transform.FindChild("credentials").gameObject;
            statusCredentials.transform.FindChild("bg").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("btaccount1"));
            statusText = statusCredentials.transform.FindChild("text").gameObject.AddComponent<ZalrotorText>();
            statusChange = statusButton.transform.FindChild("change").gameObject;
            statusChange.transform.FindChild("bg").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("btaccount2"));
            statusChange.transform.FindChild("text").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Upper("change");
            statusButton.Enable(true, 0.8f );

            // Close Button
            exitButton = transform.FindChild("BottomButton").gameObject.AddComponent<ZalrotorButton>();
            exitButton.AddClickEvent(ExitMenu);
            exitButton.Enable(true, 0.8f);

            // ShadowBorder already carries the shadow image; adding a button here lets a tap on
            // the shadow close the menu too.
            shadowExitButton = container.FindChild("ShadowBorder").gameObject.AddComponent<ZalrotorButton>();
            shadowExitButton.AddClickEvent(ExitMenu);
            shadowExitButton.Enable(true, 0.8f );

            bottomImage = transform.FindChild("BottomButton").GetComponent<Image>();

            languageSelector = transform.FindChild("LanguageSelector").gameObject.AddComponent<LanguageSelector>();
            languageSelector.gameObject.SetActive(false);
            
            feedbackDisplay = transform.FindChild("FeedbackDisplay").gameObject.AddComponent<FeedbackDisplay>();
            feedbackDisplay.gameObject.SetActive(false);

            // The panel ends inactive, so Unity defers Start until the panel is first activated.
            gameObject.SetActive(false);
        }

        public void Start()
        {
            // A zero-length tween snaps the container to the hidden position.
            container.GetComponent<RectTransform>().DOAnchorPosX(hiddenX, 0f, true);
        }
        
        #endregion

        /// <summary>
        /// Meant for after a language change: it hides the panel, fetches every label again, and
        /// snaps both the language selector and the container off-screen with zero-length tweens.
        /// </summary>
        public void Reload() {
            gameObject.SetActive(false);
            volumeButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("volume").ToUpper();
            leaveCommentButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("leaveComment").ToUpper();
            supportButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("support").ToUpper();
            languageButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("language").ToUpper();
            fanpageButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("fanpage").ToUpper();
            studioButton.transform.FindChild("Text").GetComponent<Text>().text = Dictio.ME.Get("studio").ToUpper();
            languageSelector.setButtonText(Dictio.ME.Upper("apply"));
            languageSelector.GetComponent<RectTransform>().DOAnchorPosX(-640f, 0f, true);
            container.GetComponent<RectTransform>().DOAnchorPosX(hiddenX, 0f, true);
        }

        private void VolumeChange() {
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            SetVolume(true);
        }

        private void LeaveComment() {
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            OpenFeedback();
        }

        /// <summary>
        /// True while the feedback panel is slid in; OpenFeedback and CloseFeedback are the only
        /// writers.
        /// </summary>
        bool commentOpen = false;

        private void OpenFeedback() {

            if (!commentOpen) {
                feedbackDisplay.gameObject.SetActive(true);
                // Input focus is given to the feedback panel only after its slide-in completes.
                feedbackDisplay.GetComponent<RectTransform>().DOAnchorPosX(0, TIME, true).SetEase(Ease.OutSine).OnComplete(() => { feedbackDisplay.SetFocus(); });
                commentOpen = true;
            } else {
                // A second tap on the feedback button closes the panel with a slower 0.5 s slide.
                CloseFeedback(0.5f);
            }
        }

        public void CloseFeedback(float closeTime = 0.2f) {
            // The panel is deactivated only when the slide-out finishes, while the flag is cleared
            // at once, so a tap during the slide-out opens it again.
            feedbackDisplay.GetComponent<RectTransform>().DOAnchorPosX(-640, closeTime, true).SetEase(Ease.OutSine).OnComplete(() => {
                feedbackDisplay.gameObject.SetActive(false);
            });
            commentOpen = false;
        }

        private void OpenSupport() {
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            // Opens the support page externally and then closes the settings menu.
            Application.OpenURL("http://studio.example/support.html");
            ExitMenu();
        }

        /// <summary>
        /// True while the language selector is slid in; it is cleared by CloseLanguageScreen, which
        /// ExitMenu also calls.
        /// </summary>
        bool languageOpen = false;

        private void OpenLanguageScreen() {
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            if (!languageOpen) {
                languageSelector.gameObject.SetActive(true);
                languageSelector.GetComponent<RectTransform>().DOAnchorPosX(0, TIME, true).SetEase(Ease.OutSine);
                languageOpen = true;
            } else {
                // As with feedback, a second tap closes with a 0.5 s slide instead of the default
                // 0.2 s.
                CloseLanguageScreen(0.5f);
            }
        }

        public void CloseLanguageScreen(float closeTime = 0.2f)
        {
            languageSelector.GetComponent<RectTransform>().DOAnchorPosX(-640, closeTime, true).SetEase(Ease.OutSine).OnComplete(() => {
                languageSelector.gameObject.SetActive(false);
            });
            languageOpen = false;
        }

        private void OpenFanpage() {
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            // The app link is opened first; the web page is opened as well only if no more than
            // one second of timeSinceLevelLoad passed across that call.
            float timer = Time.timeSinceLevelLoad;
            Application.OpenURL("fb://ExampleGamePage/");
            if (Time.timeSinceLevelLoad - timer <= 1f)
                Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
        }

        private void OpenStudioPage() {
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            Application.OpenURL("https://studio.example");
        }

        public void OpenMenu() {
            // Account text is rebuilt on every opening, so credential changes made elsewhere show
            // up.
            SetStatus();
            gameObject.SetActive(true);
            container.GetComponent<RectTransform>().DOAnchorPosX(0, TIME, true);
            // The backdrop starts as fully transparent black and fades to alpha TIME, 0.2, over
            // TIME seconds.
            bottomImage.color = ColorUtils.ColorRGB(0, 0, 0, 0);
            bottomImage.DOFade(TIME, TIME);
        }

        private void ExitMenu() {
            // Deactivation waits for the slide-out, so the panel stays visible while it moves.
            container.GetComponent<RectTransform>().DOAnchorPosX(hiddenX, TIME, true).OnComplete( () => { gameObject.SetActive(false); } );
            // The backdrop is set to alpha 0.2 before fading to 0, and the completion callback
            // sets it to transparent again.
            bottomImage.color = ColorUtils.ColorRGB(0, 0, 0, TIME);
            bottomImage.DOFade(0, TIME).OnComplete( () => { bottomImage.color = ColorUtils.ColorRGB(0, 0, 0, 0); } );
            // Only the language selector is closed with the menu; the feedback panel keeps its
            // state.
            if (languageOpen)
                CloseLanguageScreen(TIME);
        }

        /// <summary>
        /// With change false it loads the saved effect volume; with change true it advances one
        /// step and saves the result.
        /// </summary>
        private void SetVolume(bool change) {
            if (!change) SoundController.ME.CurrentVolume = zenmeria.domain.settings.SettingsController.ME.fxVolume; // the volume the player chose
            if (change)
                if (SoundController.ME.CurrentVolume > 0.76f)
                    SoundController.ME.CurrentVolume = 0f;
                else
                    SoundController.ME.CurrentVolume += 0.25f;
            if (change) zenmeria.domain.settings.SettingsController.ME.fxVolume = SoundController.ME.CurrentVolume;

            // The icon suffix is four times the volume: 0.5 gives "iconvolume2" and 1.0 gives
            // "iconvolume4"; a saved volume off the quarter steps produces a suffix with decimals.
            string volumeLevel = (4f * SoundController.ME.CurrentVolume).ToString();
            Sprite sprite = CommonAssetController.ME.GetSprite("iconvolume" + volumeLevel);
            GameObject volumeImage = volumeButton.transform.FindChild("Image").gameObject;
            (volumeImage.GetComponent<ZalrotorImage>() ?? volumeImage.AddComponent<ZalrotorImage>()).SetSprite(sprite);
        }
        
        /// <summary>
        /// Incoming Carry data is ignored.
        /// </summary>
        public override void Initiate(Carry carry) {
        }

        #region account methods

        /// <summary>
        /// Joins first name, email and phone with newlines, each only when shouldDisplayIdentity
        /// allows that field.
        /// </summary>
        private void SetStatus() {
            statusText.text = "";
            if (CredentialsServices.ME.shouldDisplayIdentity("UID"))
                statusText.text += CredentialsServices.ME.identity.firstName.ToUpper();

            if (CredentialsServices.ME.shouldDisplayIdentity("EMAIL")) {
                if (statusText.text.Length > 0)
                    statusText.text += "\n";
                statusText.text += CredentialsServices.ME.identity.email.ToUpper();
                // Text beyond the first name is cut at 15 characters, newline included: with a
                // 3-letter name and a 20-letter email, 3 + 1 + 20 = 24 and 24 - 3 = 21 ≥ 15, so 18
                // characters are kept plus "...". The phone line is appended after this cut and is
                // never shortened.
                if(CredentialsServices.ME.identity.firstName != null && statusText.text.Length - CredentialsServices.ME.identity.firstName.Length >= 15)
                    statusText.text = statusText.text.Substring(0, CredentialsServices.ME.identity.firstName.Length + 15) + "...";
            }

            if (CredentialsServices.ME.shouldDisplayIdentity("PHONE")) {
                if (statusText.text.Length > 0)
                    statusText.text += "\n";
                statusText.text += CredentialsServices.ME.identity.phone.ToUpper();
            }

            // The credentials box shows only when some identity text was added, and the change box
            // only when signing in is possible.
            statusCredentials.SetActive(statusText.text.Length > 0);
            statusChange.SetActive(CredentialsServices.ME.canSignIn);
        }

        private void statusButtonClick() {
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            // Apart from the click sound, the button does nothing while the change box is hidden.
            if (!statusChange.activeSelf)
                return;
            // Opens the login screen with "SETTINGS" in the Carry, then slides this menu closed.
            NavigatorServices.MEE.trigger(zenmeria.domain.navigation.Screens.LOGIN, new Carry(null, null, "SETTINGS"));
            ExitMenu();
        }

        #endregion
    }
}
