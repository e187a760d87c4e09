/*
 * Drives the round-start button. Awake positions it, gives it two sprites and a click that starts
 * a round, and attaches text to its coin, energy and play labels. SetBtPlayValue fills in the
 * costs, then ChangeDisplay switches between the cost values and the play text every two seconds.
 * EnableButtons and DisableButtons scale the button in or out over 0.2 seconds and start or stop
 * that switching.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.controllers
{
public class PlayButtonController : ZENMERIAComponent {
	private readonly Vector2 PLAY_BUTTON_POS = new Vector2(33.0f,-70.0f);
	private ZalrotorButton playButton;
	private ZalrotorImage coin, energy;
	private ZalrotorText labelCoin, labelEnergy, labelPlay;
	private GameObject valuesContainer;

	public void Awake()
	{
		GetComponent<RectTransform> ().anchoredPosition = PLAY_BUTTON_POS;
		playButton = gameObject.AddComponent<ZalrotorButton> ();
		playButton.SetSprites (new Sprite[]{CommonAssetController.ME.GetSprite("btplay"), CommonAssetController.ME.GetSprite("btplay_hit")});
		playButton.AddClickEvent (RoundController.MEE.StartRound);
		playButton.Enable (true, 0.8f);

		valuesContainer = transform.Find("values").gameObject;

		coin = setChildSprite (valuesContainer, "coin", CommonAssetController.ME, "iconchip", true);
		labelCoin = TransformChildAddComponent<ZalrotorText> (valuesContainer, "valueCoin");
		
		energy = setChildSprite (valuesContainer, "energy", CommonAssetController.ME, "iconenergy", true);
		labelEnergy = TransformChildAddComponent<ZalrotorText> (valuesContainer, "valueEnergy");

		labelPlay = TransformChildAddComponent<ZalrotorText> (this, "playtext");
		labelPlay.text = Dictio.ME.Upper ("play");
		// The play text starts hidden, so the cost values show first.
		labelPlay.gameObject.SetActive (false);
	}

	public void SetBtPlayValue(int coins, int energy)
	{
		// Costs are shown negated, so 50 coins reads "-50".
		labelCoin.text = (coins*-1).ToString();
		labelEnergy.text = (energy*-1).ToString();

		// With power-ups available, both rows show and the coin row moves up. Otherwise the energy
		// row is hidden and the coin row moves down into its place.
		if (PowerUpServices.MEE.available () ) {
			this.energy.gameObject.SetActive (true);
			labelEnergy.gameObject.SetActive (true);
			coin.transform.localPosition = new Vector3 (-61.2f, 38);
			labelCoin.transform.localPosition = new Vector3 (16, 30);
		} else {
			this.energy.gameObject.SetActive (false);
			labelEnergy.gameObject.SetActive (false);
			coin.transform.localPosition = new Vector3 (-61.2f, 15.5f);
			labelCoin.transform.localPosition = new Vector3 (16, 7.5f);
		}

		// Cancelling first keeps a single repeating timer and restarts the cycle on the cost
		// values.
		CancelInvoke ("ChangeDisplay");
		labelPlay.gameObject.SetActive (false);
		valuesContainer.SetActive (true);
		
		// The switching starts only if the button is active.
		if(playButton.isActiveAndEnabled)
			InvokeRepeating ("ChangeDisplay", 2.0f, 2.0f);
	}

	private void ChangeDisplay()
	{
		if (labelPlay.isActiveAndEnabled) {
			labelPlay.gameObject.SetActive (false);
			valuesContainer.SetActive (true);
		}
		else {
			labelPlay.gameObject.SetActive (true);
			valuesContainer.SetActive (false);
		}
	}

	public void EnableButtons()
	{
		playButton.gameObject.SetActive (true);
		playButton.gameObject.transform.localScale = Statics.VECTOR3_ZERO;
		// The click is re-enabled and the cycle restarted only when the scale-in has finished.
		playButton.gameObject.transform.DOScale (Statics.VECTOR3_ONE, 0.2f).OnComplete (() => { 
			playButton.enabled = true;
			CancelInvoke ("ChangeDisplay");
			InvokeRepeating ("ChangeDisplay", 2.0f, 2.0f);
		});
	}

	public void DisableButtons()
	{
		CancelInvoke ("ChangeDisplay");
		playButton.enabled = false;
		// The button is deactivated only after it has shrunk to zero.
		playButton.gameObject.transform.DOScale (Statics.VECTOR2_ZERO, 0.2f).OnComplete (() => playButton.gameObject.SetActive (false));
	}
}
}
