/*
 * Drives the login screen as a set of combinable state flags. Initiate reads the starting state,
 * SignUp and origin from the carry, adds the object and state components and wires the buttons;
 * click handlers then add flags such as FACEBOOK, EMAIL or SMS, or reset to a single base flag.
 * Send and confirm clicks pass the entered email or phone, and then the code, to
 * CredentialsServices. The public update methods show failure text, a countdown that reloads the
 * game when it runs out, the account list and the replace dialog. phone, countryCode and
 * inputValue are captured on send and reused on confirm, so send must run first.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.fb;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.components.login;
using com.zalrotor.zenmeria.domain.navigation;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.zenmeria.components;

namespace com.zalrotor.zenmeria.controllers.login
{
    public class LoginScreenController : SecondaryScreenController
    {
        /// <summary>
        /// Upper bound in seconds for a countdown: above it updateTimeout shows the
        /// "timeoutnotpossible" text and hides the sign-in options instead of counting.
        /// </summary>
        private const uint TIMEOUT_MAX_SECONDS = 10000000;

        /// <summary>
        /// Added in Initiate before setActions, which reads every button and field from it.
        /// </summary>
        internal LoginScreenGetObjects  objects;
        /// <summary>
        /// Holds the flag value that is read and written through the state property.
        /// </summary>
        internal LoginScreenStates states;

        /// <summary>
        /// Instance registered in Awake and cleared in OnDestroy.
        /// </summary>
        public static LoginScreenController ME;

        internal SignUp signup;

        /// <summary>
        /// Email entered at send time for the EMAIL flow; replaceConfirmBtnClick overwrites it on
        /// the FACEBOOK path.
        /// </summary>
        internal string inputValue;
        internal string phone;
        internal string countryCode;

        /// <summary>
        /// Code read from codeInput when confirm is clicked; also overwritten on the FACEBOOK
        /// replace path.
        /// </summary>
        private string codeValue;

        /// <summary>
        /// Set to "EMAIL", "PHONE" or "UID" by the send and replace handlers.
        /// </summary>
        private string type;

        /// <summary>
        /// Running countdown tween; it is killed before a new one starts and when the screen is
        /// destroyed.
        /// </summary>
        private Tween updateTimeoutTween;

        /// <summary>
        /// Last non-null timeout received, kept so OnApplicationPause can restart the countdown on
        /// resume.
        /// </summary>
        private Timeout currentTimeout;

        /// <summary>
        /// Rebuilt by UpdateAccountList and walked by OnChoice.
        /// </summary>
        private List<AccountsLogin> accountsList;

        public override void OnDestroy()
        {
            // Stops the countdown and removes the Facebook status handler added in setActions
            // before the base teardown runs.
            updateTimeoutTween?.Kill();
            FBController.ME.onChangeFBStatus -= onChangeFbStatus;
            base.OnDestroy();
            ME = null;
        }

        public void Awake()
        {
            ME = Singleton.enforce(ME, this);
        }

        /// <summary>
        /// The setter logs every change. The value is a flag set, so handlers test bits with &amp;
        /// and add them with |=.
        /// </summary>
        public LoginScreenStates.State state
        {
            get
            {
                return states.state;
            }
            set
            {
                states.state = value;
                Utils.print("current STATE = " + value);
            }
        }
        public override void Initiate(Carry carry)
        {
            NavigatorServices.MEE.releaseLoad();

            // carry.carry holds the initial state in slot 0, the SignUp in slot 1 and the origin
            // in slot 2. Missing slots fall back to null, START and "SIGN_IN".
            signup = carry?.carry?.Length > 1 ? (SignUp)carry.carry[1] : null;

            objects = gameObject.AddComponent<LoginScreenGetObjects>();
            states = gameObject.AddComponent<LoginScreenStates>();
            // setActions must follow the AddComponent calls because it wires objects' buttons. The
            // state is set last, so the first change finds both components in place.
            setActions();

            state = (LoginScreenStates.State)(carry?.carry?[0] ?? LoginScreenStates.State.START);

            LoginController.ME.origin = carry?.carry?.Length > 2 ? carry.carry[2].ToString() : "SIGN_IN";
        }

        private void btnFacebookClick()
        {
            FBController.ME.connect();
            // Adds the FACEBOOK flag to the flags already set; for example, START becomes
            // START|FACEBOOK.
            state |= LoginScreenStates.State.FACEBOOK;
        }

        private void btnEmailClick()
        {
            state |= LoginScreenStates.State.EMAIL;
        }

        /// <summary>
        /// Clears all inputs, then keeps only the first base flag present, in the order BLOCKED,
        /// TIMEOUT, START, dropping any sub-flags; for example, TIMEOUT|EMAIL becomes TIMEOUT. If
        /// none of the three is present, the login screen is released.
        /// </summary>
        private void backBtnClick()
        {
            objects.input.text = "";
            objects.smsInput.text = "";
            objects.smsText.text = "";
            if ((state & LoginScreenStates.State.BLOCKED) == LoginScreenStates.State.BLOCKED)
            {
                state = LoginScreenStates.State.BLOCKED;
            }
            else if ((state & LoginScreenStates.State.TIMEOUT) == LoginScreenStates.State.TIMEOUT)
            {
                state = LoginScreenStates.State.TIMEOUT;
            }
            else if ((state & LoginScreenStates.State.START) == LoginScreenStates.State.START)
            {
                state =  LoginScreenStates.State.START;
            }
            else
            {
                NavigatorServices.MEE.releaseSecondary(com.zalrotor.zenmeria.domain.navigation.Screens.LOGIN);
            }
        }

        /// <summary>
        /// Works like backBtnClick but keeps only SMS, else EMAIL, else START, so a state that
        /// contains SMS becomes just SMS.
        /// </summary>
        private void backBtn2Click()
        {
            objects.input.text = "";
            objects.smsInput.text = "";
            objects.smsText.text = "";
            if ((state & LoginScreenStates.State.SMS) == LoginScreenStates.State.SMS)
            {
                state = LoginScreenStates.State.SMS;
            }
            else if ((state & LoginScreenStates.State.EMAIL) == LoginScreenStates.State.EMAIL)
            {
                state =  LoginScreenStates.State.EMAIL;
            }
            else if ((state & LoginScreenStates.State.START) == LoginScreenStates.State.START)
            {
                state =  LoginScreenStates.State.START;
            }
            else
            {
                NavigatorServices.MEE.releaseSecondary(com.zalrotor.zenmeria.domain.navigation.Screens.LOGIN);
            }
        }

        private void sendInputBtnClick()
        {
            Utils.print("sendBtn Up Event! \nInputValue: " + inputValue);
            // EMAIL takes precedence when both EMAIL and SMS are set; if neither is set, the
            // method throws.
            type = (state & LoginScreenStates.State.EMAIL) == LoginScreenStates.State.EMAIL ? "EMAIL" : ((state & LoginScreenStates.State.SMS) == LoginScreenStates.State.SMS ? "PHONE" : null);
            if (type == null)
            {
                throw new ZalrotorException("type is null");
            }
            if ((state & LoginScreenStates.State.SMS) == LoginScreenStates.State.SMS)
            {
                objects.smsInput.onValueChanged.RemoveAllListeners();
                phone = objects.smsInput.text;
                countryCode = objects.smsCountryInput.text;
                // phone and countryCode stay in fields because confirmBtnClick rebuilds the same
                // payload from them.
                CredentialsServices.ME.dispatch(type, ValdedexUtils.phoneToPayload(countryCode, phone));
            }
            else
            {
                inputValue = objects.input.text;
                CredentialsServices.ME.dispatch(type, inputValue);
            }
            // A new send clears an earlier FAILED flag and leaves the other flags as they are.
            if ((state & LoginScreenStates.State.FAILED) == LoginScreenStates.State.FAILED)
            {
                state &= (~LoginScreenStates.State.FAILED);
            }
        }

        /// <summary>
        /// Verifies the code against the identifier saved by sendInputBtnClick. Here SMS is tested
        /// before EMAIL, the reverse of the send order.
        /// </summary>
        private void confirmBtnClick()
        {

            codeValue = objects.codeInput.GetComponent<InputField>().text;
            if ((state & LoginScreenStates.State.SMS) == LoginScreenStates.State.SMS)
            {
                CredentialsServices.ME.verify("PHONE", ValdedexUtils.phoneToPayload(countryCode, phone), codeValue);
            }
            else if ((state & LoginScreenStates.State.EMAIL) == LoginScreenStates.State.EMAIL)
            {
                CredentialsServices.ME.verify("EMAIL", inputValue, codeValue);
            }
            else
            {
                throw new ZalrotorException("confirmation code: not email nor phone");
            }
        }

        private void btnSmsClick()
        {
            state |= LoginScreenStates.State.SMS;

        }

        private void btnNewPlayerClick()
        {
            NavigatorServices.MEE.releaseSecondary(com.zalrotor.zenmeria.domain.navigation.Screens.LOGIN);
            // The login screen is released before the sign-up flow starts.
            CredentialsServices.ME.signUp();
        }

        /// <summary>
        /// Also serves as the OK button handler. With a "SIGN_IN" origin it returns to START; any
        /// other origin closes the screen.
        /// </summary>
        private void replaceCancelBtnClick()
        {
            if (LoginController.ME.origin == "SIGN_IN")
            {
                state = LoginScreenStates.State.START;
            }
            else
            {
                NavigatorServices.MEE.releaseSecondary(com.zalrotor.zenmeria.domain.navigation.Screens.LOGIN);
            }
        }

        /// <summary>
        /// Picks the credential type from the flags in the order EMAIL, SMS, FACEBOOK and throws if
        /// none is set. Only the type is passed to replace.
        /// </summary>
        private void replaceConfirmBtnClick()
        {
            if ((state & LoginScreenStates.State.EMAIL) == LoginScreenStates.State.EMAIL)
            {
                type = "EMAIL";
            }
            else if ((state & LoginScreenStates.State.SMS) == LoginScreenStates.State.SMS)
            {
                type = "PHONE";
            }
            else if ((state & LoginScreenStates.State.FACEBOOK) == LoginScreenStates.State.FACEBOOK)
            {
                type = "UID";
                inputValue = Utils.asString("uid");
                codeValue = Utils.asString("accessToken");
            }
            else
            {
                throw new ZalrotorException("cannot resolve state:"+state);
            }
            CredentialsServices.ME.replace(type);
        }

        private void setActions()
        {
            FBController.ME.onChangeFBStatus += onChangeFbStatus;
            objects.btnFacebook.AddClickEvent(btnFacebookClick);
            objects.btnEmail.AddClickEvent(btnEmailClick);
            objects.backBtn.AddClickEvent(backBtnClick);
            objects.sendInputBtn.AddClickEvent(sendInputBtnClick);
            InputField codeInputField = objects.codeInput.GetComponent<InputField>();
            // The confirm button appears only when the code fills the field's character limit, for
            // example 6 of 6, and hides again on any other length.
            codeInputField.onValueChanged.AddListener(delegate (string a)
            {
                objects.confirmBtn.gameObject.SetActive(false);
                if (codeInputField.text.Length == codeInputField.characterLimit)
                {
                    objects.confirmBtn.gameObject.SetActive(true);
                }
            });
            objects.confirmBtn.AddClickEvent(confirmBtnClick);
            objects.btnSms.AddClickEvent(btnSmsClick);
            // Press feedback: the button moves down 2 units on pointer down and back up 2 units on
            // pointer up.
            objects.btnNewPlayer.AddDownEvent(delegate
            {
                Vector2 anchoredPosition = objects.btnNewPlayer.transform.GetComponent<RectTransform>().anchoredPosition;
                objects.btnNewPlayer.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y - 2f);
            });
            objects.btnNewPlayer.AddUpEvent(delegate
            {
                Vector2 anchoredPosition = objects.btnNewPlayer.transform.GetComponent<RectTransform>().anchoredPosition;
                objects.btnNewPlayer.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y + 2f);
            });
            objects.btnNewPlayer.AddClickEvent(btnNewPlayerClick);
            objects.replaceCancelBtn.AddClickEvent(replaceCancelBtnClick);
            objects.replaceConfirmBtn.AddClickEvent(replaceConfirmBtnClick);
            // The OK button shares the cancel handler; setNotAllowedStatus clears and re-registers
            // it.
            objects.okButton.AddClickEvent(replaceCancelBtnClick);
            objects.backBtn2.AddDownEvent(delegate
            {
                Vector2 anchoredPosition = objects.backBtn2.transform.GetComponent<RectTransform>().anchoredPosition;
                objects.backBtn2.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y - 2f);
            });
            objects.backBtn2.AddUpEvent(delegate
            {
                Vector2 anchoredPosition = objects.backBtn2.transform.GetComponent<RectTransform>().anchoredPosition;
                objects.backBtn2.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y + 2f);
            });
            objects.backBtn2.AddClickEvent(backBtn2Click);
        }

        /// <summary>
        /// Only a disconnect has an effect. It returns to START when the origin is "SIGN_IN" and
        /// otherwise releases the screen, the same as replaceCancelBtnClick.
        /// </summary>
        private void onChangeFbStatus(bool connected)
        {
            if(connected)
            {
                return;
            }

            if (LoginController.ME.origin == "SIGN_IN")
            {
                state = LoginScreenStates.State.START;
            }
            else
            {
                NavigatorServices.MEE.releaseSecondary(com.zalrotor.zenmeria.domain.navigation.Screens.LOGIN);
            }
        }

        /// <summary>
        /// A null timeout is ignored, which leaves the previous timeout and countdown in place.
        /// </summary>
        public void updateTimeout (Timeout timeout)
        {
            if (timeout == null) {
                return;
            }
            currentTimeout = timeout;
            updateTimeout(currentTimeout.secondsToGo);
        }

        /// <summary>
        /// Destroys the existing rows, then adds one AccountsLogin row per identity, stacked
        /// downward from y -300 in steps of 170 (-300, -470, -640). Each row's OnChoice callback
        /// points back to this controller.
        /// </summary>
        public void UpdateAccountList(List<Identity> identities)
        {
            Utils.log("UpdateAccountList");
            accountsList = new List<AccountsLogin>();
            foreach (Transform identityAccount in objects.accounts.transform)
            {
                Destroy(identityAccount.gameObject);
            }
            float y = -300f;
            foreach (Identity account in identities)
            {
                GameObject igo = (GameObject)Instantiate(CommonAssetController.ME.GetAsset<GameObject>("AccountLogin"));
                igo.transform.SetParent(objects.accounts.transform);
                igo.transform.localScale = Statics.VECTOR3_ONE;
                igo.transform.localPosition = new Vector3(50f, y, 0f);
                AccountsLogin accComp = igo.AddComponent<AccountsLogin>();
                accComp.Initiate(account);
                accComp.OnChoice = OnChoice;
                accountsList.Add(accComp);
                y -= 170f;
            }
        }

        /// <summary>
        /// Choosing any row calls OnLoad on every row.
        /// </summary>
        public void OnChoice()
        {
            foreach (AccountsLogin accControl in accountsList)
            {
                accControl.OnLoad();
            }
        }

        /// <summary>
        /// Hides the timer first. Above TIMEOUT_MAX_SECONDS it shows the not-possible text;
        /// otherwise it starts a tick every second that counts the seconds down.
        /// </summary>
        private void updateTimeout(int seconds)
        {
            ((Component)objects.timeoutTimer).gameObject.SetActive(false);

            TimeSpan t = TimeSpan.FromSeconds(seconds);
            double totalSeconds = t.TotalSeconds;

            if (totalSeconds > TIMEOUT_MAX_SECONDS)
            {
                objects.timeoutText.text = Dictio.ME.Get("timeoutnotpossible");
                objects.anotherAccountText.gameObject.SetActive(false);
                objects.facebook.SetActive(false);
                objects.email.SetActive(false);
                objects.sms.SetActive(false);
            }
            else
            {
                objects.timeoutText.text = Dictio.ME.Get("timeoutmsg");
                objects.timeoutTimer.gameObject.SetActive(true);

                float aux = 0;

                // Only one countdown runs at a time, so the previous tween is killed before it is
                // replaced.
                var tween = updateTimeoutTween;
                if (tween != null)
                {
                    tween.Kill();
                }
                // Tweens aux from 0 to 1 over one second and loops totalSeconds times, so each
                // completed step acts as a one-second tick.
                updateTimeoutTween =
                    DOTween.To(() => aux, (temp) => aux = temp, 1f, 1f)
                        .SetLoops((int) totalSeconds)
                        .OnStepComplete(() => {
                            // Each tick removes one second and shows hours:mm'ss; for example,
                            // 3725 seconds shows 1:02'04 after the first tick.
                            totalSeconds -= 1f;
                            t = TimeSpan.FromMilliseconds(totalSeconds * 1000);
                            objects.timeoutTimer.text = string.Format("{0}:{1:D2}'{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds);
                            // When the count reaches zero on the last tick, the game reloads.
                            if (totalSeconds - 0 <= 0.01)
                            {
                                Reload.reload();
                            }
                        });
            }
        }

        /// <summary>
        /// Valid only when both the CODE and FAILED flags are set; any other state throws. The
        /// remaining tries are filled into the invalidCode text.
        /// </summary>
        public void updateCodeFailed(int remainingTries)
        {
            if ((state & LoginScreenStates.State.CODE) == LoginScreenStates.State.CODE && (state & LoginScreenStates.State.FAILED) == LoginScreenStates.State.FAILED)
            {
                objects.inputStatusText.text = Dictio.ME.Get("invalidCode", new KeyValuePair<string, string>("num", remainingTries.ToString()));
            }
            else
            {
                throw new ZalrotorException("invalid states");
            }
        }

        public void updateFailState(CredentialDispatchReply.UndispatchReason failReason)
        {
            // The status text is moved back to y -96 on every call; messages in the CODE state
            // raise it to y 15.
            RectTransform anchor = objects.inputStatusText.GetComponent<RectTransform>();
            anchor.anchoredPosition = new Vector2(0f, -96f);
            switch (failReason)
            {
                case CredentialDispatchReply.UndispatchReason.INVALID_PAYLOAD:
                    // The checks run in sequence, so when several flags are set the last match
                    // wins: CODE over SMS, and SMS over EMAIL.
                    if ((state & LoginScreenStates.State.EMAIL) == LoginScreenStates.State.EMAIL)
                    {
                        objects.inputStatusText.text = Dictio.ME.Get("invalidEmail");
                    }
                    if ((state & LoginScreenStates.State.SMS) == LoginScreenStates.State.SMS)
                    {
                        objects.inputStatusText.text = Dictio.ME.Get("invalidPhone");
                    }
                    if ((state & LoginScreenStates.State.CODE) == LoginScreenStates.State.CODE)
                    {
                        objects.inputStatusText.text = Dictio.ME.Get("invalidCode", new KeyValuePair<string, string>("num", "0"));
                        anchor.anchoredPosition = new Vector2(0f, 15f);
                    }
                    break;
                case CredentialDispatchReply.UndispatchReason.TOO_MANY_TRIES:
                    objects.inputStatusText.text = Dictio.ME.Get("tooManyTries");
                    if ((state & LoginScreenStates.State.CODE) == LoginScreenStates.State.CODE)
                    {
                        anchor.anchoredPosition = new Vector2(0f, 15f);
                    }
                    break;
                case CredentialDispatchReply.UndispatchReason.ALREADY_ASSOCIATED:
                    // This reason is only logged, and the status text is cleared.
                    Utils.log("ALREADY ASSOCIATED credential undispatched reason should not occur");
                    objects.inputStatusText.text = "";
                    break;
                case CredentialDispatchReply.UndispatchReason.BAD_PAYLOAD:
                    if ((state & LoginScreenStates.State.EMAIL) == LoginScreenStates.State.EMAIL)
                    {
                        objects.inputStatusText.text = Dictio.ME.Get("invalidEmailBadPayload");
                    }
                    if ((state & LoginScreenStates.State.SMS) == LoginScreenStates.State.SMS)
                    {
                        objects.inputStatusText.text = Dictio.ME.Get("invalidPhoneBadPayload");
                    }
                    break;
                case CredentialDispatchReply.UndispatchReason.MAY_KNOW_VIA_ANOTHER_ACCOUNT:
                    objects.inputStatusText.text = Dictio.ME.Get("mkvaccountassociated");
                    break;
                // Any reason not listed here throws.
                default:
                    throw new ZalrotorException("CredentialDispatch fail reason type does not exist");
            }
        }

        /// <summary>
        /// Acts only on resume, not on pause: in a TIMEOUT state it restarts the countdown from the
        /// stored timeout's secondsToGo.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause) {
                return;
            }

            if ((state & LoginScreenStates.State.TIMEOUT) == LoginScreenStates.State.TIMEOUT && currentTimeout != null)
            {
                updateTimeout(currentTimeout.secondsToGo);
            }
        }

        /// <summary>
        /// Shows the two-button replace prompt, with cancel and confirm visible and OK hidden.
        /// </summary>
        public void setReplaceStatus()
        {
            objects.replaceText.text = Dictio.ME.Upper("replaceconfirmtext");
            objects.replaceCancelBtn.gameObject.SetActive(true);
            objects.replaceConfirmBtn.gameObject.SetActive(true);
            objects.okButton.gameObject.SetActive(false);
        }
        /// <summary>
        /// The text is mkvaccountassociated when genericMessage is true; otherwise a non-empty type
        /// fills mkvreplacewarn, and an empty one gives replacenotallowed. Only OK is shown, and
        /// its events are cleared and re-added so one click runs replaceCancelBtnClick once. The
        /// type parameter hides the field of the same name.
        /// </summary>
        public void setNotAllowedStatus(bool genericMessage , string type = "")
        {
            objects.replaceText.text = genericMessage? Dictio.ME.Get("mkvaccountassociated"): type.Length>0? Dictio.ME.Get("mkvreplacewarn", new KeyValuePair<string, string>("type", type)): Dictio.ME.Get("replacenotallowed");
            objects.replaceCancelBtn.gameObject.SetActive(false);
            objects.replaceConfirmBtn.gameObject.SetActive(false);
            objects.okButton.gameObject.SetActive(true);
            objects.okButton.RemoveAllEvents();
            objects.okButton.AddClickEvent(replaceCancelBtnClick);
        }
    }
}
