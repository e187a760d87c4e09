/*
 * Sets up the in-game shuffle and dauber buttons and the "new" badge shown on the dauber button.
 * Shuffle asks the round controller for new cards. The dauber button opens or closes the current
 * view's dauber panel. The badge appears, scaling in from zero, while any dauber slot on that
 * panel reports onLabel.
 */
using cg = com.zalrotor.domain.ui.d2;

using DG.Tweening;
using UnityEngine;
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.main.games;
using System.Linq;

using com.zalrotor.domain.domain.dictio;

namespace com.zalrotor.zenmeria.components.gamesettings
{
	using zenmeria = com.zalrotor.zenmeria.main.games;
	public abstract class GameSettingsPanel<V, Ac> : ZENMERIAComponent where V : zenmeria.View where Ac : AssetController
	{
		protected ZalrotorText labelBetValue;
		protected ZalrotorText labelBet;
		protected ZalrotorButton btShuffle;
		protected ZalrotorButton btDauber;
		protected ZalrotorImage dauberIcon;
		protected ZalrotorText label;
		protected abstract Ac assetController { get; }
		/// <summary>
		/// Casts the shared View instance, so V must match the view that is actually running.
		/// </summary>
		protected V view { get { return (V)zenmeria.View.MEE; } }

		protected void Awake()
		{
			btShuffle = transform.FindChild ("BtShuffle").gameObject.AddComponent<ZalrotorButton>();
			btShuffle.transform.FindChild ("CardIcon").gameObject.AddComponent<ZalrotorImage>()
				.SetSprite(CommonAssetController.ME.GetSprite("bticon1"));
			btDauber = transform.FindChild("BtDauber").gameObject.AddComponent<ZalrotorButton>();
			dauberIcon = btDauber.transform.FindChild("Dauber").gameObject.AddComponent<ZalrotorImage>();

			btShuffle.AddClickEvent (ChangeCards);
			btDauber.AddClickEvent (ChangeDauber);

			btShuffle.SetSprites (new []{ assetController.GetSprite ("btcard1") });
			// Two sprites for the dauber button against one for shuffle.
			btDauber.SetSprites (new []{ assetController.GetSprite ("btcard1"), assetController.GetSprite ("btcard2")  });
			dauberIcon.SetSprite (CommonAssetController.ME.GetSprite ("bticon2"));

			Enable ();

			// The badge is parented to the dauber button at the same offset and scale DauberSlot
			// uses, and stays hidden until CheckNewsDaubers finds a new dauber.
			label = Object.Instantiate (CommonAssetController.ME.GetAsset<GameObject>("NewItemLabel").AddComponent<ZalrotorText>());
			label.transform.SetParent (btDauber.transform);
			label.transform.localPosition = new Vector3(-25, 20, 0);
			label.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			label.text = Dictio.ME.Get ("new").ToLower();
			label.gameObject.SetActive (false);
		}

		public void Enable()
		{
			btShuffle.Enable ();
			btDauber.Enable ();
		}

		/// <summary>
		/// Hides the badge first, then shows it again with a 0.3 second scale-in only when some
		/// dauber slot has onLabel set.
		/// </summary>
		public void CheckNewsDaubers()
		{
			label.gameObject.SetActive (false);
			if (!view.getDauberPanel ().dauberSlotList.Any (t => t.onLabel) || label.gameObject.activeSelf)
				return;

			label.gameObject.SetActive (true);
			label.transform.localScale = Statics.VECTOR3_ZERO;
			label.transform.DOScale (new Vector3 (0.7f, 0.7f, 0.7f), 0.3f);
		}

		public void Disable()
		{
			btShuffle.Disable();
			btDauber.Disable ();
		}

		protected virtual void ChangeCards()
		{
			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip> ("botao_v2"));
			RoundController.MEE.ChangeCards ();
		}

		protected virtual void ChangeDauber()
		{
			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip> ("botao_v2"));
			// ShowDauberPanel closes the panel if it is already open.
			view.getDauberPanel ().ShowDauberPanel ();
		}
	}
}
