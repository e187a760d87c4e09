/*
 * Runs the feedback form: a text field with send and cancel buttons laid out differently on WebGL.
 * A valid send delivers the text, shows the thanks message and closes the form three seconds
 * later. Clear closes the form, and Reset restores the hidden controls 0.8 seconds after that, so
 * the next opening starts clean. Clear and Reset are called through string-based Invoke.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.converter;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.feedback;
using com.zalrotor.domain.ui;
using com.zalrotor.domain.ui.d2;

using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.main.games;

namespace com.zalrotor.zenmeria.components.hud.feedback
{
	class FeedbackDisplay : ZENMERIAComponent
	{
		ZalrotorButton sendButton;
		ZalrotorButton cancellButton;
		InputField input;
		ZalrotorText errorText;
		ZalrotorText thanksMessage;

		public void Awake()
		{
			ZalrotorText title = transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
			title.text = Dictio.ME.Upper ("leaveComment");

			thanksMessage = transform.FindChild ("Thanks").gameObject.AddComponent<ZalrotorText> ();
			thanksMessage.text = Dictio.ME.Upper ("feedbackThanks");
			thanksMessage.gameObject.SetActive (false);

			// InputField is taken from the prefab, not added, so it must already exist there.
			input = transform.FindChild ("InputField").gameObject.GetComponent<InputField>();
			transform.FindChild ("InputField/Placeholder").gameObject.
				GetComponent<Text> ().text = Dictio.ME.Upper ("feedbackhint");
			errorText = input.transform.FindChild("ErrorMsg").gameObject.AddComponent<ZalrotorText>();
			errorText.text = "";

			sendButton = AddGenericButton (GenericButton.ButtonColor.GREEN, Dictio.ME.Upper ("send"));
			sendButton.AddClickEvent (SendButtonClick);
			sendButton.Enable (true);

			cancellButton = AddGenericButton (GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper ("cancel"));
			cancellButton.AddClickEvent (CancelButtonClick);
			cancellButton.Enable (true);

			if (Application.platform == RuntimePlatform.WebGLPlayer)
			{
				title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 340);
				input.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100);
				sendButton.GetComponent<RectTransform>().anchoredPosition = new Vector3 (-145, -120, 0);
				cancellButton.GetComponent<RectTransform>().anchoredPosition = new Vector3 (145, -120, 0);
			} else {
				sendButton.GetComponent<RectTransform>().anchoredPosition = new Vector3 (-145, 125, 0);
				cancellButton.GetComponent<RectTransform>().anchoredPosition = new Vector3 (145, 125, 0);
			}
		}

		/// <summary>
		/// Selects the field and simulates a pointer click so it takes focus at once, and clears
		/// any old error.
		/// </summary>
		public void SetFocus()
		{
			EventSystem.current.SetSelectedGameObject (input.gameObject, null);
			input.OnPointerClick (new PointerEventData (EventSystem.current));
			errorText.text = "";
		}

		void SendButtonClick()
		{
			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip> ("botao_v2"));
			// Accepts more than ten characters, so exactly ten fail, and rejects text equal to the
			// hint string.
			if (input.text.Length > 10 && input.text != Dictio.ME.Upper ("feedbackhint")) {
				FeedbackController.ME.deliver (input.text);
				thanksMessage.gameObject.SetActive (true);
				cancellButton.gameObject.SetActive (false);
				sendButton.gameObject.SetActive (false);
				input.gameObject.SetActive (false);
				errorText.gameObject.SetActive (false);
				// Leaves the thanks message on screen for three seconds before Clear runs.
				Invoke ("Clear", 3f);
			} else {
				errorText.text = Dictio.ME.Get ("feedbackerror");
			}
		}

		void CancelButtonClick()
		{
			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip> ("botao_v2"));
			Clear ();
		}

		void Clear()
		{
			input.text = "";
			Hud.ME.mSettingsController.CloseFeedback (0.2f);
			// The 0.8 second delay lets the close finish before the controls come back, so they do
			// not flash inside the closing panel.
			Invoke ("Reset", 0.8f);
		}

		void Reset()
		{
			cancellButton.gameObject.SetActive (true);
			sendButton.gameObject.SetActive (true);
			input.gameObject.SetActive (true);
			errorText.gameObject.SetActive (true);
			thanksMessage.gameObject.SetActive (false);
		}
	}
}
