/*
 * Binds a login screen's prefab hierarchy to fields and dresses it with art and text when the
 * object wakes. Awake first runs getObjects, which walks child objects by fixed names. It stores
 * GameObjects, fetches the InputFields already on the prefab, attaches wrapper components such as
 * ZalrotorImage, ZalrotorText, ZalrotorButton and ZalrotorMovieClip, and creates GenericButtons
 * through ZENMERIAComponent. resolveProps then assigns sprites from CommonAssetController, text
 * from Dictio and button positions, reading many of the fields the first pass filled. The fields
 * are internal so other classes in the assembly can drive the screen after Awake; nothing here
 * subscribes to input.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.domain.domain.dictio;
using UnityEngine;
using UnityEngine.UI;


namespace com.zalrotor.zenmeria.controllers.login {

	/// <summary>
	/// Holds references only, and every one of them is set during Awake, so readers should not
	/// touch the fields before this object has woken.
	/// </summary>
	public class LoginScreenGetObjects : MonoBehaviour {

		/// <summary>
		/// Direct children of this object; bg's own bg1 and bg2 children get their images in
		/// resolveProps rather than being stored.
		/// </summary>
		internal GameObject bg;
		internal GameObject logo;

		/// <summary>
		/// The centerBox child, which parents the title, the inputs, the status panels and the
		/// created send, back and confirm buttons.
		/// </summary>
		internal GameObject centerBoxContainer;
		internal ZalrotorText centerBoxTitle;

		/// <summary>
		/// Each login option is a child (facebook, email, sms) whose btn child is wrapped as a
		/// ZalrotorButton, while btnNewPlayer wraps the newPlayer child itself.
		/// </summary>
		internal GameObject facebook;
		internal ZalrotorButton btnFacebook;
		internal GameObject email;
		internal ZalrotorButton btnEmail;
		internal GameObject sms;
		internal ZalrotorButton btnSms;
		internal ZalrotorButton btnNewPlayer;

		/// <summary>
		/// Four images under centerBox/siriContainer, matched by the child names siri1 to siri4.
		/// </summary>
		internal GameObject siriContainer;
		internal ZalrotorImage siri1;
		internal ZalrotorImage siri2;
		internal ZalrotorImage siri3;
		internal ZalrotorImage siri4;

		/// <summary>
		/// Fetched from the prefab rather than added; inputChecked wraps its checked child.
		/// </summary>
		internal InputField input;
		internal ZalrotorImage inputChecked;

		/// <summary>
		/// Created at runtime by AddGenericButton, not found in the hierarchy.
		/// </summary>
		internal GenericButton sendInputBtn;
		internal GenericButton backBtn;

		internal InputField smsCountryInput;
		internal ZalrotorImage smsInputChecked;
		/// <summary>
		/// smsText is the Text on smsInput's TextShow child.
		/// </summary>
		internal InputField smsInput;
		internal Text smsText;
		internal ZalrotorButton backBtn2;		
		
		/// <summary>
		/// Kept as a GameObject; its InputField is only fetched in resolveProps to set the
		/// character limit.
		/// </summary>
		internal GameObject codeInput;		
		internal ZalrotorText inputStatusText;
		internal GenericButton confirmBtn;
		
		internal ZalrotorMovieClip facebookLoading;
		/// <summary>
		/// Panels under centerBox; the timeout panel also parents accountsList, stored as accounts.
		/// </summary>
		internal GameObject blocked;
		internal ZalrotorImage blockedIcon;
		internal GameObject timeout;
		internal ZalrotorText timeoutText;
		internal ZalrotorText timeoutTimer;
		internal ZalrotorText timeoutWait;
		internal ZalrotorText credentials;

		/// <summary>
		/// Holds replaceText and three created buttons, confirm, cancel and ok.
		/// </summary>
		internal GameObject replaceContainer;
		internal ZalrotorText replaceText;
		internal GenericButton replaceConfirmBtn;
		internal GenericButton replaceCancelBtn;
		internal GenericButton okButton;


		internal ZalrotorText anotherAccountText;

		/// <summary>
		/// The same object whose image resolveProps sets by looking up centerBox's bg child again.
		/// </summary>
		internal GameObject bgCenterBox;

		internal GameObject accounts;

		/// <summary>
		/// getObjects must run first because resolveProps dereferences the fields it fills, such as
		/// siri1, btnFacebook and replaceContainer; swapping the calls throws
		/// NullReferenceException.
		/// </summary>
		public void Awake(){
			getObjects();
			resolveProps();
		}

		/// <summary>
		/// FindChild looks among immediate children by name, so a renamed or moved prefab child
		/// returns null and the following .gameObject throws. AddComponent adds a new component on
		/// each call, so running this twice would stack duplicate wrappers.
		/// </summary>
		private void getObjects(){
			
			bg = base.transform.FindChild("bgContainer").gameObject;
			logo = base.transform.FindChild("logo").gameObject;
			
			centerBoxContainer = base.transform.FindChild("centerBox").gameObject;

			siriContainer = centerBoxContainer.transform.FindChild("siriContainer").gameObject;
			siri1 = siriContainer.transform.FindChild("siri1").gameObject.AddComponent<ZalrotorImage>();
			siri2 = siriContainer.transform.FindChild("siri2").gameObject.AddComponent<ZalrotorImage>();
			siri3 = siriContainer.transform.FindChild("siri3").gameObject.AddComponent<ZalrotorImage>();
			siri4 = siriContainer.transform.FindChild("siri4").gameObject.AddComponent<ZalrotorImage>();
		
			centerBoxTitle = centerBoxContainer.transform.FindChild("title").gameObject.AddComponent<ZalrotorText>();
			
			facebook = base.transform.FindChild("facebook").gameObject;

			facebookLoading = facebook.transform.FindChild("loading").gameObject.AddComponent<ZalrotorMovieClip>();
			// Gives the loading clip the frame list stored under bt_loading.
			facebookLoading.AddMovie( CommonAssetController.ME.GetSprites("bt_loading"), 12f, true); 
			btnFacebook = facebook.transform.FindChild("btn").gameObject.AddComponent<ZalrotorButton>();

			email = base.transform.FindChild("email").gameObject;
			btnEmail = email.transform.FindChild("btn").gameObject.AddComponent<ZalrotorButton>();

			sms = base.transform.FindChild("sms").gameObject;
			btnSms = sms.transform.FindChild("btn").gameObject.AddComponent<ZalrotorButton>();

			btnNewPlayer = base.transform.FindChild("newPlayer").gameObject.AddComponent<ZalrotorButton>();

			// GetComponent returns null when the child lacks an InputField, and the next line
			// would then throw.
			input = centerBoxContainer.transform.FindChild("input").GetComponent<InputField>();
			inputChecked = input.transform.FindChild("checked").gameObject.AddComponent<ZalrotorImage>();

			smsInput = centerBoxContainer.transform.FindChild("smsInput").GetComponent<InputField>();
			smsText = smsInput.transform.Find("TextShow").GetComponent<Text>();
			smsInputChecked = smsInput.transform.FindChild("checked").gameObject.AddComponent<ZalrotorImage>();
			
			smsCountryInput = centerBoxContainer.transform.FindChild("smsCountryInput").GetComponent<InputField>();
			
			// Every AddGenericButton call goes through its own new ZENMERIAComponent, so centerBox
			// ends with three of them. Send and back mirror each other at x 82 and -82 on y -145,
			// while confirm sits at (158, -150).
			sendInputBtn = centerBoxContainer.AddComponent<ZENMERIAComponent>().AddGenericButton( GenericButton.ButtonColor.GREEN , Dictio.ME.Upper("send"));
			sendInputBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2( 82f , -145f);
			backBtn = centerBoxContainer.AddComponent<ZENMERIAComponent>().AddGenericButton (GenericButton.ButtonColor.YELLOW , Dictio.ME.Upper("back"));
			backBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2( -82f , -145f);
			backBtn2 = base.transform.FindChild("backBtn").gameObject.AddComponent<ZalrotorButton>();

			codeInput = centerBoxContainer.transform.FindChild("codeInput").gameObject; 
			inputStatusText = centerBoxContainer.transform.FindChild("inputStatusText").gameObject.AddComponent<ZalrotorText>();
			confirmBtn = centerBoxContainer.AddComponent<ZENMERIAComponent>().AddGenericButton (GenericButton.ButtonColor.GREEN , Dictio.ME.Upper("confirm"));
			confirmBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2( 158f , -150f);

			anotherAccountText = base.transform.FindChild("anotherAccount").gameObject.AddComponent<ZalrotorText>();

			blocked = centerBoxContainer.transform.FindChild("blocked").gameObject;
			blockedIcon = blocked.transform.FindChild("icon").gameObject.AddComponent<ZalrotorImage>(); 
			timeout = centerBoxContainer.transform.FindChild("timeout").gameObject;
			timeoutText = timeout.transform.FindChild("timeoutText").gameObject.AddComponent<ZalrotorText>();
			timeoutTimer = timeout.transform.FindChild("timeoutTimer").gameObject.AddComponent<ZalrotorText>();
			timeoutWait = timeout.transform.FindChild("timeoutWait").gameObject.AddComponent<ZalrotorText>();
			credentials = centerBoxContainer.transform.FindChild("credentials").gameObject.AddComponent<ZalrotorText>();
			
			bgCenterBox = centerBoxContainer.transform.FindChild("bg").gameObject;

			// Looked up under the timeout panel, not directly under centerBox.
			accounts = timeout.transform.FindChild("accountsList").gameObject;

			replaceContainer = centerBoxContainer.transform.FindChild("replace").gameObject;
			// These three buttons are positioned later, at the end of resolveProps.
			replaceConfirmBtn = replaceContainer.AddComponent<ZENMERIAComponent>().AddGenericButton (GenericButton.ButtonColor.GREEN , Dictio.ME.Upper("confirm"));
			replaceCancelBtn = replaceContainer.AddComponent<ZENMERIAComponent>().AddGenericButton (GenericButton.ButtonColor.YELLOW , Dictio.ME.Upper("cancel"));

			okButton = replaceContainer.AddComponent<ZENMERIAComponent>().AddGenericButton (GenericButton.ButtonColor.YELLOW , Dictio.ME.Upper("ok"));
		}

		/// <summary>
		/// Depends on getObjects having filled the fields; backgrounds are passed false as
		/// SetSprite's second argument, and most other images true.
		/// </summary>
		private void resolveProps(){

			bg.transform.FindChild("bg1").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bglobby2"), false);
			bg.transform.FindChild("bg2").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bglobby1"), false);
			logo.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("login_logo"), true);

			centerBoxContainer.transform.FindChild("bg").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bg_login"), true);

			siri1.SetSprite(CommonAssetController.ME.GetSprite("login_img1"), true);
			siri2.SetSprite(CommonAssetController.ME.GetSprite("input_siri"), true);
			siri3.SetSprite(CommonAssetController.ME.GetSprite("login_img2"), true);
			siri4.SetSprite(CommonAssetController.ME.GetSprite("login_img3"), true);

			facebook.transform.FindChild("bg").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("connect01"), true);
			facebook.transform.FindChild("icon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconfacebook"), true);
			btnFacebook.SetSprites(
				CommonAssetController.ME.GetSprite("btfacebook_idle"),
				CommonAssetController.ME.GetSprite("btfacebook_hit")
			);
			btnFacebook.transform.FindChild("label").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Upper("connectFacebok");
			// The second Enable argument is 0.8 for the three provider buttons, send, back,
			// confirm and the replace buttons, and 0 for btnNewPlayer and backBtn2.
			btnFacebook.Enable(true, 0.8f);
			
			email.transform.FindChild("bg").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("connect01"), true);
			email.transform.FindChild("icon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconemail"), true);
			// Email and sms reuse the facebook idle and hit sprites, so only their icons and
			// labels tell the three options apart.
			btnEmail.SetSprites(
				CommonAssetController.ME.GetSprite("btfacebook_idle"),
				CommonAssetController.ME.GetSprite("btfacebook_hit")
			);
			btnEmail.transform.FindChild("label").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Upper("connectEmail");
			btnEmail.Enable(true, 0.8f);

			sms.transform.FindChild("bg").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("connect01"), true);
			sms.transform.FindChild("icon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconsms"), true);
			btnSms.SetSprites(
				CommonAssetController.ME.GetSprite("btfacebook_idle"),
				CommonAssetController.ME.GetSprite("btfacebook_hit")
			);
			btnSms.transform.FindChild("label").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Upper("connectPhone");
			btnSms.Enable(true, 0.8f);

			// Only one sprite is passed here, unlike the idle and hit pair used by the provider
			// buttons.
			btnNewPlayer.SetSprites(
				CommonAssetController.ME.GetSprite("bt_newplayer1")
			);
			btnNewPlayer.transform.FindChild("label").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Upper("newplayer");
			btnNewPlayer.Enable(true, 0f);

			// Both entry fields share the same background and check sprites.
			input.gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("input_email"), false);
			inputChecked.SetSprite(CommonAssetController.ME.GetSprite("input_email_check"), true);

			smsInput.gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("input_email"), false);
			smsInputChecked.SetSprite(CommonAssetController.ME.GetSprite("input_email_check"), true);
			
			codeInput.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("input_code"), true);
			codeInput.GetComponent<InputField>().characterLimit = 4; // the prefab's limit (art not in the tree): the codes have 4 digits

			backBtn.Enable(true, 0.8f);
			sendInputBtn.Enable(true, 0.8f);
			confirmBtn.Enable(true, 0.8f);  
			
			anotherAccountText.text = Dictio.ME.Get("ctanotheraccount");

			blocked.transform.FindChild("userBlockedText").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Upper("blockedaccount");
			blockedIcon.SetSprite(CommonAssetController.ME.GetSprite("warning"), true);
			// Starting text: the timeout message is filled with times set to "0" and the timer
			// reads zero.
			timeoutText.text = Dictio.ME.Get("timeoutmsg", new System.Collections.Generic.KeyValuePair<string, string>("times", "0"));
			timeoutTimer.text = "00:00'00";
			 
			replaceText = replaceContainer.transform.FindChild("confirmText").gameObject.AddComponent<ZalrotorText>();
			replaceText.text = Dictio.ME.Upper("replaceconfirmtext");

			replaceConfirmBtn.Enable(true, 0.8f);
			// Confirm at x 95 and cancel at -95 flank ok at x 0, all three on y -100 inside
			// replaceContainer.
			replaceConfirmBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2( 95f , -100f);
			replaceCancelBtn.Enable(true, 0.8f);
			replaceCancelBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2( -95f , -100f);
			okButton.Enable(true, 0.8f);
			okButton.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0f , -100f);
			
			// Styled like btnNewPlayer, with the same single sprite and a second Enable argument
			// of 0.
			backBtn2.SetSprites(
				CommonAssetController.ME.GetSprite("bt_newplayer1")
			);
			backBtn2.transform.FindChild("label").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Upper("back");
			backBtn2.Enable(true, 0f);
		}
	}
}
