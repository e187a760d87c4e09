/*
 * Switches the login screen's layout between states by toggling, moving and filling UI elements
 * that LoginScreenController.ME exposes through objects, along with the phone, country code, input
 * value and signup it holds. Assigning the state property drives everything: it stores the flag
 * set, calls reset to hide and clear all elements, then runs the setter of each set flag in bit
 * order, and several of those setters reset again first. The SMS state also hooks live number
 * formatting into the phone field, and the blocked and timeout states list the stored identity.
 * LoginScreenController.ME must exist before any assignment, since every member reads through it.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.unity;
using com.zalrotor.airong.unity.ui.tween;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.ui.d2.vo;
using com.zalrotor.domain.services.processhalt;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.domain.login;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.zenmeria.profiles;

namespace com.zalrotor.zenmeria.controllers.login
{
    public class LoginScreenStates : MonoBehaviour
    {
        /// <summary>
        /// Flags, so states combine with |, and the setter tests each bit on its own; EMAIL | CODE,
        /// for example, is the email code-entry screen.
        /// </summary>
        [Flags]
        public enum State
        {
            NONE = 0,
            START = 1 << 0,
            BLOCKED = 1 << 1,
            TIMEOUT = 1 << 2,
            FACEBOOK = 1 << 3,
            EMAIL = 1 << 4,
            SMS = 1 << 5,
            CODE = 1 << 6,
            FAILED = 1 << 7,
            REPLACE = 1 << 8,
            ACCOUNT_CONFIRMED = 1 << 9
        }
        /// <summary>
        /// Backing field for state. It is assigned before any layout setter runs because
        /// setCodeState reads the combined flags back through state.
        /// </summary>
        State statee;
        /// <summary>
        /// These read through LoginScreenController.ME with ?., so they give null when the
        /// controller is absent. A null objects makes reset throw on its first line, and the string
        /// values are guarded with ?? "" where they are displayed.
        /// </summary>
        LoginScreenGetObjects objects { get { return LoginScreenController.ME?.objects;}}
        static string inputValue { get { return LoginScreenController.ME?.inputValue;}}
        static string smsPhone { get { return LoginScreenController.ME?.phone;}}
        static string smsCountryCode { get { return LoginScreenController.ME?.countryCode;}}
        SignUp signup { get { return LoginScreenController.ME?.signup;}}

        public State state 
        {
            get
            {
                return statee;
            }
            set
            {
                // Example EMAIL | CODE | FAILED: reset, store, then EMAIL resets again and builds
                // the email form, CODE turns it into a read-only echo with a code field, and
                // FAILED recolours the status text red last. The order of these checks is the
                // order in which the layouts stack.
                reset ();
                statee = value;

                if ((statee & State.START) == State.START)
                    setStartState ();
                if ((statee & State.BLOCKED) == State.BLOCKED)
                {
                    // BLOCKED and TIMEOUT both fill the credentials text. With both set,
                    // checkCredentials runs twice and gives the same text, because it clears the
                    // text first.
                    setBlockedState ();
                    checkCredentials ();
                }
                if ((statee & State.TIMEOUT) == State.TIMEOUT)
                {
                    setTimeoutState ();
                    checkCredentials ();
                }

                // FACEBOOK, EMAIL, SMS, REPLACE and ACCOUNT_CONFIRMED reset again before building,
                // so anything START, BLOCKED or TIMEOUT set in the same assignment is wiped. CODE
                // and FAILED do not reset, so they layer onto what EMAIL or SMS built.
                if ((statee & State.FACEBOOK) == State.FACEBOOK)
                {
                    reset ();
                    setFacebookState ();
                }
                if ((statee & State.EMAIL) == State.EMAIL)
                {
                    reset ();
                    setEmailState ();
                }
                if ((statee & State.SMS) == State.SMS)
                {
                    reset ();
                    setSmsState ();
                }
                if ((statee & State.CODE) == State.CODE)
                    setCodeState ();
                if ((statee & State.FAILED) == State.FAILED)
                    setFailedState ();
                if ((statee & State.REPLACE) == State.REPLACE)
                {
                    reset ();
                    setReplaceState ();
                }
                if ((statee & State.ACCOUNT_CONFIRMED) == State.ACCOUNT_CONFIRMED)
                {
                    reset ();
                    setAccountConfirmed ();
                }
            }
        }

        /// <summary>
        /// Returns every element to a hidden baseline: inputs become editable and empty with dark
        /// 0x323232 text, the facebook group goes back to (150, 33) with its button visible, and
        /// the centre box background is shown. Setters build on this baseline. The email and sms
        /// groups are not repositioned here, so they keep any offsets setBlockedState gave them.
        /// </summary>
        void reset ()
        {
            objects.blocked.gameObject.SetActive (false);
            objects.timeout.gameObject.SetActive (false);
            objects.credentials.gameObject.SetActive (false);
            objects.centerBoxTitle.gameObject.SetActive (false);
            objects.anotherAccountText.gameObject.SetActive (false);
            objects.inputStatusText.gameObject.SetActive (false);
            objects.siri1.gameObject.SetActive (false);
            objects.siri2.gameObject.SetActive (false);
            objects.siri3.gameObject.SetActive (false);
            objects.siri4.gameObject.SetActive (false);

            objects.facebookLoading.Stop ();
            objects.facebookLoading.gameObject.SetActive (false);
            objects.facebook.SetActive (false);
            // Undoes the lower position that setFacebookState moves the group to.
            objects.facebook.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (150, 33);
            objects.btnFacebook.gameObject.SetActive (true);
            objects.email.SetActive (false);
            objects.sms.SetActive (false);

            objects.btnNewPlayer.gameObject.SetActive (false);
            objects.sendInputBtn.gameObject.SetActive (false);
            objects.backBtn.gameObject.SetActive (false);
            objects.confirmBtn.gameObject.SetActive (false);
            objects.backBtn2.gameObject.SetActive (false);

            objects.input.gameObject.SetActive (false);
            objects.input.interactable = true;
            objects.input.text = "";
            // The colours restored here undo the green 0x006633 that setCodeState gives the
            // read-only fields.
            objects.input.transform.FindChild("Text").gameObject.GetComponent<Text>().color = ColorUtils.ColorHEX (0x323232, 1f);
            objects.inputChecked.gameObject.SetActive (false);

            objects.smsInput.gameObject.SetActive (false);
            objects.smsInput.GetComponent<InputField>().interactable = true;
            objects.smsInput.GetComponent<InputField>().text = "";
            objects.smsText.text = "";
            objects.smsText.color = ColorUtils.ColorHEX (0x323232, 1f);
            objects.smsInputChecked.gameObject.SetActive (false);

            objects.smsCountryInput.gameObject.SetActive (false);
            objects.smsCountryInput.text = "";
            objects.smsCountryInput.transform.FindChild("Text").gameObject.GetComponent<Text>().color = ColorUtils.ColorHEX (0x323232, 1f);
            objects.smsCountryInput.transform.FindChild("Plus").gameObject.GetComponent<Text>().color = ColorUtils.ColorHEX (0x323232, 1f);

            objects.codeInput.SetActive (false);
            objects.replaceContainer.SetActive (false);
            objects.bgCenterBox.gameObject.SetActive (true);
            objects.accounts.gameObject.SetActive (false);
        }

        /// <summary>
        /// Home layout: shows the title, siri1 and the three sign-in groups.
        /// </summary>
        void setStartState ()
        {
            objects.centerBoxTitle.gameObject.SetActive (true); 
            objects.centerBoxTitle.text = Dictio.ME.Upper ("alreadyplayer");


            objects.siri1.gameObject.SetActive (true);
            // siriContainer is placed by each setter that shows a siri element, because reset
            // leaves its position unchanged.
            objects.siriContainer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-176, -35);

            if (CredentialsServices.ME.suggestSignIn("UID"))
                objects.facebook.SetActive (true);
            if (CredentialsServices.ME.suggestSignIn("EMAIL"))
                objects.email.SetActive (true);
            if (CredentialsServices.ME.suggestSignIn("PHONE"))
                objects.sms.SetActive (true);

            objects.facebook.SetActive (true);
            objects.email.SetActive (true);
            objects.sms.SetActive (true);

            // The new-player button appears only when the player has not been welcomed and a
            // signup exists with newPlayerEnabled; a null signup keeps it hidden.
            if (!CredentialsServices.ME.welcomed && signup != null && signup.newPlayerEnabled)
                objects.btnNewPlayer.gameObject.SetActive (true);
        }

        /// <summary>
        /// Facebook sign-in in progress: the group shifts down to (150, -27), its button is hidden
        /// and the loading clip plays. reset stops the clip and restores both the position and the
        /// button.
        /// </summary>
        void setFacebookState ()
        {
            objects.centerBoxTitle.gameObject.SetActive (true); 
            objects.centerBoxTitle.text = Dictio.ME.Upper ("alreadyplayer");

            objects.siri1.gameObject.SetActive (true);
            objects.siriContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2 (-176, -35);

            objects.facebook.SetActive (true);
            objects.facebook.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2 (150, -27);
            objects.facebookLoading.gameObject.SetActive (true);
            objects.facebookLoading.Play ();
            objects.btnFacebook.gameObject.SetActive (false);
        }

        /// <summary>
        /// Email entry switches the shared input to the email content type with a 40 character cap.
        /// setCodeState later reuses this same input to echo the address.
        /// </summary>
        void setEmailState ()
        {
            objects.centerBoxTitle.gameObject.SetActive (true); 
            objects.centerBoxTitle.text = Dictio.ME.Upper ("reguremail");

            objects.siri2.gameObject.SetActive (true);
            objects.siriContainer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 66);

            objects.sendInputBtn.gameObject.SetActive (true);
            objects.backBtn.gameObject.SetActive (true);

            objects.input.gameObject.SetActive (true);
            objects.input.transform.FindChild("Placeholder").gameObject.GetComponent<Text> ().text = Dictio.ME.Get("email");
            objects.input.contentType = InputField.ContentType.EmailAddress;
            objects.input.characterLimit = 40;
            objects.input.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -25);
        }

        void setSmsState ()
        {
            objects.centerBoxTitle.gameObject.SetActive (true); 
            objects.centerBoxTitle.text = Dictio.ME.Upper ("regurphone");

            objects.siri2.gameObject.SetActive (true);
            objects.siriContainer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 66);
            objects.sendInputBtn.gameObject.SetActive (true);
            objects.backBtn.gameObject.SetActive (true);

            objects.smsInput.gameObject.SetActive (true);
            objects.smsInput.transform.FindChild("Placeholder").gameObject.GetComponent<Text> ().text = Dictio.ME.Get("phone");
            objects.smsInput.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (60, -25);
            objects.smsInput.interactable = true;
            // Removing before adding keeps a single OnSmsInputChange subscription however often
            // the SMS state is entered. UnityEvent accepts duplicates, so without this each entry
            // would add another call per keystroke.
            objects.smsInput.onValueChanged.RemoveListener (OnSmsInputChange);
            objects.smsInput.onValueChanged.AddListener (OnSmsInputChange);

            objects.smsCountryInput.gameObject.SetActive (true);
            objects.smsCountryInput.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-190, -25);
            // Prefills the country field with Echo.ME.countryCode as text, which OnSmsInputChange
            // later parses back to an integer.
            objects.smsCountryInput.text = Echo.ME.countryCode.ToString();
            objects.smsCountryInput.interactable = true;
        }

        /// <summary>
        /// Ignores str and reads both fields directly. Country text that int.TryParse rejects, such
        /// as an empty field, stops here with no formatting. For example, country "55" passes 55
        /// and the raw phone text to PhoneFormatHelper, and its callback fills smsText.
        /// </summary>
        void OnSmsInputChange(string str)
        {
            Utils.print ("SMS input called");
            int countryCode;
            if (!int.TryParse (objects.smsCountryInput.text, out countryCode))
                return;
            PhoneFormatHelper.ME.retrieve (countryCode, objects.smsInput.text, OnSmsCallback);
        }

        /// <summary>
        /// Shows the formatted number from PhoneFormatHelper in smsText.
        /// </summary>
        void OnSmsCallback (PhoneFormat pf)
        {
            objects.smsText.text = pf.text;
        }

        /// <summary>
        /// Code entry layered on EMAIL or SMS. The title and status keys follow the same
        /// precedence: EMAIL wins, then SMS, and with neither both lookups get an empty key. The
        /// address or number entered earlier is shown again as a green, non-editable field, and the
        /// code box opens below it.
        /// </summary>
        void setCodeState ()
        {
            objects.centerBoxTitle.text = Dictio.ME.Upper((state & State.EMAIL) == State.EMAIL ? "emailconfirm" : ((state & State.SMS) == State.SMS ? "phoneconfirm" : ""));
            objects.inputStatusText.gameObject.SetActive (true);
            objects.inputStatusText.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, 15);
            objects.inputStatusText.color = ColorUtils.ColorHEX (0x3D1802, 1f);
            objects.inputStatusText.text = Dictio.ME.Get( (state & State.EMAIL) == State.EMAIL ? "codehandedon": ((state & State.SMS) == State.SMS ? "phonecodehandedon" : "") );

            objects.siri2.gameObject.SetActive(false);
            objects.siri3.gameObject.SetActive(true);
            objects.siriContainer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-118, -125);

            objects.sendInputBtn.gameObject.SetActive (false);
            objects.backBtn.gameObject.SetActive (false);
            objects.backBtn2.gameObject.SetActive (true);

            // SMS echoes the country code and phone held by the controller; any other state echoes
            // inputValue in the plain input. Null values show as empty fields.
            if ((state & State.SMS) == State.SMS)
            {
                objects.smsCountryInput.gameObject.SetActive(true);
                objects.smsCountryInput.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-190, 90);
                objects.smsCountryInput.transform.FindChild("Text").gameObject.GetComponent<Text>().color = ColorUtils.ColorHEX (0x006633, 1f);
                objects.smsCountryInput.transform.FindChild("Plus").gameObject.GetComponent<Text>().color = ColorUtils.ColorHEX (0x006633, 1f);
                objects.smsCountryInput.interactable = false;
                objects.smsCountryInput.text = smsCountryCode ??  "";

                objects.input.gameObject.SetActive(false);
                objects.smsInput.gameObject.SetActive(true);
                objects.smsInput.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (60, 90);
                objects.smsText.color = ColorUtils.ColorHEX (0x006633, 1f);
                objects.smsInput.interactable = false;
                objects.smsInput.text = smsPhone ??  "";
            }
            else
            {
                objects.smsInput.gameObject.SetActive(false);
                objects.smsCountryInput.gameObject.SetActive(false);
                objects.input.gameObject.SetActive(true);
                objects.input.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 90);
                objects.input.interactable = false;
                objects.input.transform.FindChild("Text").gameObject.GetComponent<Text>().color = ColorUtils.ColorHEX (0x006633, 1f);
                objects.input.text = inputValue ??  "";
            }

            objects.codeInput.SetActive(true);
            objects.codeInput.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (101, -58);
            objects.codeInput.transform.FindChild("Placeholder").gameObject.GetComponent<Text>().text = Dictio.ME.Get("code");
        }



        /// <summary>
        /// Blocked: shows the blocked notice and the three sign-in groups in the lower area, with
        /// facebook and email side by side at y -390 and sms beneath them at -490.
        /// </summary>
        void setBlockedState ()
        {
            objects.blocked.gameObject.SetActive (true);
            objects.facebook.gameObject.SetActive (true);
            objects.facebook.GetComponent<RectTransform> ().anchoredPosition = new Vector2(-140, -390); 
            objects.email.gameObject.SetActive (true);
            objects.email.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (140, -390); 
            objects.sms.gameObject.SetActive (true);
            objects.sms.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -490); 
            objects.anotherAccountText.gameObject.SetActive (true);
        }

        /// <summary>
        /// Timeout: hides the centre box background that reset always shows, opens the accounts
        /// list and sets the waiting text.
        /// </summary>
        void setTimeoutState ()
        {
            objects.timeout.gameObject.SetActive (true);
            objects.timeout.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-50, 150);
            objects.siri4.gameObject.SetActive (true);
            objects.siriContainer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (150, 130);

            objects.bgCenterBox.gameObject.SetActive (false);
            objects.anotherAccountText.gameObject.SetActive (false);
            objects.accounts.gameObject.SetActive (true);
            objects.timeoutWait.text = Dictio.ME.Get ("waiting");
        }

        /// <summary>
        /// Only shows inputStatusText and turns it red. Its text stays whatever was last set, for
        /// example by setCodeState earlier in the same assignment.
        /// </summary>
        void setFailedState ()
        {
            objects.inputStatusText.gameObject.SetActive (true);
            objects.inputStatusText.color = ColorUtils.ColorHEX (0xE60000, 1f);
        }

        void setReplaceState (bool notAllowed = false)
        {
            objects.replaceContainer.SetActive (true);
        }

        /// <summary>
        /// Reuses the replace container as a confirmation: the cancel and confirm buttons are
        /// hidden, and the OK button releases the secondary LOGIN screen through NavigatorServices.
        /// </summary>
        void setAccountConfirmed()
        {
            objects.replaceText.text = Dictio.ME.Upper ("accountconfirmed");
            objects.replaceCancelBtn.gameObject.SetActive (false);
            objects.replaceConfirmBtn.gameObject.SetActive (false);
            objects.okButton.gameObject.SetActive (true);
            // Clearing the events first keeps exactly one click handler when this state is entered
            // repeatedly.
            objects.okButton.RemoveAllEvents ();
            objects.okButton.AddClickEvent (() => {NavigatorServices.MEE.releaseSecondary(domain.navigation.Screens.LOGIN);});
            objects.replaceContainer.SetActive (true);
        }

        /// <summary>
        /// Builds the identity block part by part, adding each part when shouldDisplayIdentity
        /// returns false for its key. With all three added, the text is the first name, then the
        /// email and then the phone on separate lines. When the name is skipped, the text starts
        /// with a newline.
        /// </summary>
        void checkCredentials()
        {
            objects.credentials.gameObject.SetActive (true);
            objects.credentials.text = "";
            if (!CredentialsServices.ME.shouldDisplayIdentity("UID"))
                objects.credentials.text += CredentialsServices.ME.identity.firstName;
            if (!CredentialsServices.ME.shouldDisplayIdentity("EMAIL"))
                objects.credentials.text += "\n" + CredentialsServices.ME.identity.email;
            if (!CredentialsServices.ME.shouldDisplayIdentity("PHONE"))
                objects.credentials.text += "\n" + CredentialsServices.ME.identity.phone;
        }
    }
}
