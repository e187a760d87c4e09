/*
 * Builds and runs a dauber picker: a grid of toggles, one per dauber item, in which only items
 * whose code is in the flags can be chosen. DauberPanel holds the selection state and the
 * per-dauber lists that subclasses supply, and ZENMERIADauberPanel builds the toggles in Awake and
 * slides the panel in and out. Choosing a toggle stores the 1-based index in local storage, passes
 * it with its colours to the round controller and marks the slot as used. The chosen particle
 * prefab is then placed on the card at each mark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.general;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.components.dauber
{
	/// <summary>
	/// Shared state for dauber panels; dauberInd is 1-based here, and the abstract lists are
	/// parallel, read with the 0-based index dauberInd - 1.
	/// </summary>
	public abstract class DauberPanel : ZENMERIAComponent
	{
		/// <summary>
		/// Set by ShowDauber and cleared by HideDauber, so ShowDauberPanel can act as an open/close
		/// toggle.
		/// </summary>
		protected bool panelActive = false;

		protected ToggleGroup toggleGroup;
		protected ZalrotorButton closeHit;
		/// <summary>
		/// The toggle GameObject last chosen; choosing it a second time closes the panel instead of
		/// reselecting it.
		/// </summary>
		protected GameObject currentDauber;

		protected int dauberInd;
		/// <summary>
		/// Maps the 1-based dauber number, the same number used as the toggle's name, to its sprite
		/// name.
		/// </summary>
		public Dictionary<int, string> dauberList;

		protected List<Toggle> list;
		public List<DauberSlot> dauberSlotList;
		protected GameObject itensContainer;

		protected ZalrotorText labelHelperMsg;

		protected ZalrotorParticle markParticle;

		public abstract string dauberKey { get;}
		public abstract List<string> dauberNameList { get; }
		public abstract List<string> dauberParticleNameList { get; }
		public abstract List<int> dauberNumberColor { get; }
		public abstract List<int> dauberNumberMarkedColor { get; }
		/// <summary>
		/// Item codes looked up in FlagsController; its length sets how many toggles are built.
		/// </summary>
		protected abstract int[] ZENMERIAFlagInvetoryDauberItems { get; }
		public abstract void ShowDauberPanel();
		public abstract void ChangeDauberParticle(int dauberInd);
		public abstract void PlayMark(BingoTuple slotPos);

		public string DauberSprite
		{
			get { return dauberList [dauberInd]; }
		}

		/// <summary>
		/// Converts the stored 1-based index to 0-based, so dauber 1 gives 0.
		/// </summary>
		public int DauberIndex
		{
			get { return (dauberInd - 1); }
		}
	}

	public abstract class ZENMERIADauberPanel<Ac, V> : DauberPanel where Ac : AssetController where V : zenmeria.main.games.View
	{
		protected abstract Ac assetController { get; }
		protected abstract V view { get; }
		protected abstract void CheckNewDaubers ();
		protected abstract void EnableDauberOnView ();
		protected abstract void DisableDauberOnView ();

		/// <summary>
		/// Hit, Shadow, Bg and HelperMsg children must exist in the prefab, or FindChild returns
		/// null and AddComponent throws; the panel ends hidden and parked at y 300, the start point
		/// of the first slide-in.
		/// </summary>
		protected void Awake()
		{
			closeHit = transform.FindChild("Hit").gameObject.AddComponent<ZalrotorButton>();
			closeHit.AddClickEvent (HideDauber);
			closeHit.Enable (true, 0f);

			ZalrotorImage sh =  transform.FindChild ("Shadow").gameObject.AddComponent<ZalrotorImage> ();
			sh.SetSprite(CommonAssetController.ME.GetSprite("dauberpannel_shadow"));
			sh.GetComponent<Image> ().preserveAspect = false;
			sh.GetComponent<Image> ().raycastTarget = false;

			ZalrotorImage bg =  transform.FindChild ("Bg").gameObject.AddComponent<ZalrotorImage> ();
			bg.SetSprite (CommonAssetController.ME.GetSprite ("dauberpannel"));
			bg.transform.localPosition = new Vector3 (0f, 374, 0);
			bg.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(540, 250);

			toggleGroup = gameObject.AddComponent<ToggleGroup>();

			labelHelperMsg = transform.Find ("HelperMsg").gameObject.AddComponent<ZalrotorText> ();
			labelHelperMsg.text = Dictio.ME.Get ("dauberhelpermsg");
			labelHelperMsg.gameObject.SetActive (false);

			CreateItens ();
			HideDauber();

			transform.localPosition = new Vector3 (0f, 300f, 0f);
		}

		/// <summary>
		/// Builds one toggle per item code in a five-column grid 100 units apart, for example i = 7
		/// gives x = -200 + 100*2 = 0 and y = 430 - 100*1 = 330, and fills dauberList with keys
		/// starting at 1.
		/// </summary>
		void CreateItens()
		{
			dauberSlotList = new List<DauberSlot> ();
			list = new List<Toggle> ();
			dauberList = new Dictionary<int, string> ();

			for (int i = 0; i < ZENMERIAFlagInvetoryDauberItems.Length; i++) {
				list.Add(createToggle(index: i,
					toggleName: (i+1).ToString(),
					iconTexture: dauberNameList[i],
					dauberCode: ZENMERIAFlagInvetoryDauberItems[i],
					togglePosition: new Vector3(-200 + (100*(i%5)), 430 - (100* Mathf.FloorToInt(i/5)), 0f))
				);

				dauberList.Add (i + 1, (dauberNameList [i]));
			}

			// Runs the new-dauber check one second later through Unity's string-based Invoke, so
			// renaming InvokeCheckDaubers breaks it silently.
			Invoke ("InvokeCheckDaubers", 1);
		}

		void InvokeCheckDaubers()
		{
			CheckNewDaubers ();
		}

		Toggle createToggle(int index, string toggleName, string iconTexture, int dauberCode, Vector3 togglePosition)
		{
			Toggle t = (UnityEngine.Object.Instantiate (CommonAssetController.ME.GetAsset<GameObject>("DauberItem")).gameObject.AddComponent<Toggle>());

			t.name = toggleName;
			t.gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("dauberselect"));
			(t.transform.FindChild ("Icon").gameObject.AddComponent<ZalrotorImage>())
				.SetSprite (CommonAssetController.ME.GetSprite ("dauber_off")).name = "icon";
			DauberSlot dberSlot = t.gameObject.AddComponent<DauberSlot>();

			this.InitToggleFields(t, togglePosition);

			// Flags holding the dauber code mean the item is owned and can be picked.
			if (FlagsController.ME.contains(dauberCode))
				dberSlot.itemEnable = true;

			this.dauberSlotList.Add (dberSlot);
			dberSlot.StartControl (dauberCode, t.gameObject.transform, new Vector3 (-25, 20,0), Statics.VECTOR3_ZERO, new Vector3 (0.5f, 0.5f, 0.5f));

			// The first slot is marked used from the start.
			if(index == 0) {
				dberSlot.SetUsed ();
			}

			if (FlagsController.ME.contains(dauberCode)) {
				t.transform.FindChild ("icon").gameObject.GetComponent<ZalrotorImage> ()
					.SetSprite (this.assetController.GetSprite (iconTexture));
				t.interactable = true;
			}

			return t;
		}

		/// <summary>
		/// graphic is the toggle's own Image, so the Fade transition shows the selection frame only
		/// on the active toggle; the shared group keeps at most one on, and the toggle stays
		/// non-interactable until its item is owned.
		/// </summary>
		private void InitToggleFields (Toggle t, Vector3 togglePosition)
		{
			t.transition = Selectable.Transition.None;
			t.toggleTransition = Toggle.ToggleTransition.Fade;
			t.graphic = t.GetComponent<Image>();
			t.group = this.toggleGroup;
			t.transform.SetParent (this.transform);
			t.transform.localPosition = togglePosition;
			t.transform.localScale = Statics.VECTOR3_ONE;
			t.onValueChanged.AddListener(ChangeDauber);
			t.interactable = false;
		}

		/// <summary>
		/// Fires for every toggle that changes; the off events are ignored, so a switch between
		/// toggles is handled once, by the toggle turning on.
		/// </summary>
		private void ChangeDauber(bool active)
		{
			if(!active)
				return;

			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip> ("botao_v2"));
			if(this.currentDauber == this.toggleGroup.ActiveToggles().ElementAt(0).gameObject) {
				HideDauber();
				return;
			}
			
			currentDauber = toggleGroup.ActiveToggles().ElementAt(0).gameObject;
			// The toggle's name is its 1-based position, set in CreateItens, so parsing it gives
			// the dauber number back.
			dauberInd = int.Parse(currentDauber.name);

			int index = dauberInd-1;

			ZalrotorSingleton<ZalrotorLocalStorage>.ME.SetInt (dauberKey, dauberInd);
			RoundController.MEE.ChangeDauber(dauberInd, dauberNumberColor[index], dauberNumberMarkedColor[index]);
			list[index].gameObject.GetComponent<DauberSlot> ().SetUsed ();
			CheckNewDaubers ();
		}

		/// <summary>
		/// Replaces the mark particle with the prefab for 1-based dauberInd and attaches it to the
		/// card pattern found by scene path, at z -5 with sorting order 45.
		/// </summary>
		public override void ChangeDauberParticle(int dauberInd)
		{
			if (markParticle != null) {
				GameObject.Destroy (markParticle);
				markParticle = null;
			}

			GameObject p = UnityEngine.Object.Instantiate (assetController.GetAsset<GameObject>(dauberParticleNameList[dauberInd-1]));
			Transform cardRef = GameObject.Find ("CanvasGameMiddle/Card/CardPattern").transform;

			markParticle = p.AddComponent<ZalrotorParticle>().Initiate(cardRef, 0);
			markParticle.transform.localScale = new Vector3 (1f,1f,1f);
			markParticle.transform.localPosition = new Vector3(0, 0, -5);
			(markParticle.transform).SetOrderInLayer(45);
		}

		/// <summary>
		/// Needs markParticle from ChangeDauberParticle first; second is the column and first the
		/// row, so (row 1, column 2) gives x = -7.75 + 5.76 = -1.99 and y = 6.48 - 2.65 = 3.83.
		/// </summary>
		public override void PlayMark(BingoTuple slotPos)
		{
			Vector3 pos = new Vector3 (-7.75f + (2.88f * slotPos.second), 6.48f - (2.65f * slotPos.first), -5f);
			markParticle.transform.localPosition = pos;
			markParticle.PlayParticles (false);
		}

		public override void ShowDauberPanel()
		{
			if(this.panelActive)
				HideDauber();
			else
			{
				// Restores the saved dauber, 1 when nothing is stored, and switching its toggle on
				// runs ChangeDauber.
				this.dauberInd = ZalrotorSingleton<ZalrotorLocalStorage>.ME.GetInt(dauberKey, 1);
				this.ShowDauber();
				this.list[dauberInd-1].isOn = true;
			}
		}

		/// <summary>
		/// Refreshes the owned toggles, then tweens the panel down to y 0 with an overshoot and
		/// routes the HUD exit to HideDauber while the play buttons are off.
		/// </summary>
		private void ShowDauber()
		{
			int dauberSlotsCount = 0;
			for (int i = 0; i < ZENMERIAFlagInvetoryDauberItems.Length; i++) {
				if (FlagsController.ME.contains (ZENMERIAFlagInvetoryDauberItems [i])) {
					list [i].transform.FindChild ("icon").gameObject.GetComponent<ZalrotorImage> ().SetSprite (this.assetController.GetSprite (dauberNameList[i]));
					list [i].interactable = true;
					dauberSlotsCount++;
					list[i].gameObject.GetComponent<DauberSlot>().itemEnable = true;
				}
			}

			// With fewer than two owned daubers, every toggle from index 5 on, meaning all rows
			// after the first, is hidden and the helper message is shown.
			if (dauberSlotsCount < 2) {
				for (int i = list.Count - 1; i >= 5; i--)
					list [i].gameObject.SetActive (false);
				
				labelHelperMsg.gameObject.SetActive (true);
			} else {
				labelHelperMsg.gameObject.SetActive (false);
			}

			this.EnableDauberOnView ();
			this.gameObject.SetActive(true);
			this.closeHit.Enable(true, 1.2f);
			this.panelActive = true;

			// Killing running tweens first stops a pending hide or show from fighting the new
			// move.
			transform.DOKill ();
			transform.DOLocalMoveY (0, 0.5f).SetEase (Ease.OutBack);
			ZENMERIAHudServices.ME.setExitHandler (HideDauber);

			zenmeria.main.games.View.MEE.playButtonController.DisableButtons ();
		}

		private void HideDauber()
		{
			this.DisableDauberOnView();
			this.closeHit.Disable();
			this.panelActive = false;

			transform.DOKill ();

			// Parks the panel at y 400 so the next ShowDauber slides it down from there.
			transform.localPosition = new Vector3 (transform.localPosition.x, 400, transform.localPosition.z);

			this.gameObject.SetActive(false);
			ZENMERIAHudServices.ME.setExitHandler(null);
			zenmeria.main.games.View.MEE.playButtonController.EnableButtons();
		}

		/// <summary>
		/// Unhooks ChangeDauber from each toggle before the base cleanup.
		/// </summary>
		public override void OnDestroy ()
		{
			foreach(Toggle t in list)
				t.onValueChanged.RemoveListener(ChangeDauber);
			base.OnDestroy ();
		}
	}

	/// <summary>
	/// A separate component type so each dauber toggle's slot can be fetched with
	/// GetComponent&lt;DauberSlot&gt;.
	/// </summary>
	public class DauberSlot : NewItemComponent
	{
		public DauberSlot()
		{
		}
	}
}
