/*
 * Shows a purchase-validation wait screen: a title, a tinted panel, an image animated with the
 * popconnect sprite sequence, and a status text below it. It adds no button and registers no back
 * action.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.zenmeria.domain.navigation;
using Object = UnityEngine.Object;

namespace com.zalrotor.zenmeria.components.popup.payment
{
	public class PaymentWaitPopup : Popup {
		private GameObject mHolder;
		private ZalrotorText labelReconect;

		public override void Initiate(Carry carry) {
			mHolder = transform.FindChild("PopupHolder").gameObject;
			mHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 430);

			ZalrotorText title = mHolder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
			title.text = Dictio.ME.Get("purchase");

			Image panel = mHolder.transform.FindChild("Background").gameObject.GetComponent<Image>();
			panel.color = ColorUtils.ColorHEX(0xABCCC2);

			ZalrotorImage image = AddImage(CommonAssetController.ME, "poperror1");
			ZalrotorMovieClip movie = image.gameObject.AddComponent<ZalrotorMovieClip>();
			// The frames come from CommonAssetController's popconnect sprites, which must be
			// loaded before the popup opens.
			movie.AddMovie(CommonAssetController.ME.GetSprites("popconnect"), 24.0f);
			movie.Play();

			labelReconect = AddTextField(new Vector2(500, 50),
				Dictio.ME.Get("purchasevalidation"),
				"HindBold",
				0x431302);
			// The label sits at y -120 in local space, below the animated image.
			labelReconect.transform.localPosition = new Vector3(0, -120, 0);
		}
	}
}
