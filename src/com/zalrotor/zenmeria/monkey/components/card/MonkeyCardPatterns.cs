/*
 * Adds the monkey theme's effects to a bingo card's pattern prizes. Initiate builds the particle
 * emitters and prize animations as children of the card before handing off to the base class.
 * PlayAnimaPattern then picks the effect set for a pattern id: it records the prize animation as
 * currentPrizeAnimation, plays it, fires one particle burst, and plays a sound and a mascot
 * animation. CancelAnima restores the mascot's pose, ends the given prize animation and stops the
 * three pattern emitters. PlayAnimaBingo fires only the card-wide burst.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.prizes;
using com.zalrotor.zenmeria.monkey.components.prizes;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.main;
using UnityEngine;

namespace com.zalrotor.zenmeria.monkey.components.card
{
	public class MonkeyCardPatterns : ZENMERIACardPatterns
	{
		/// <summary>
		/// Burst played for a plain bingo. It uses the same cross prefab as particlePrizeCross but
		/// is a separate instance.
		/// </summary>
		private ZalrotorParticle particleCard;

		/// <summary>
		/// Each pattern prize fires one of these three emitters; CORNERS, JACKPOT and YING_YANG
		/// share the X burst.
		/// </summary>
		private ZalrotorParticle particlePrizeCross;
		private ZalrotorParticle particlePrizeX;
		private ZalrotorParticle particlePrizeSquare;

		private PrizeFujiAnimation prizeFujiAnima;
		private PrizeJackAnimation prizeJackAnima;
		private PrizeMonkeyAnimation prizeMonkeyAnima;
		private PrizeYinYangAnimation prizeYinYangAnima;
		private PrizeCornersAnimation prizeCornersAnima;

		public override void Initiate(GameObject prizeAlpha)
		{

			// All four emitters sit at the same local point on the card.
			GameObject ZalrotorParticleCross = GameObject.Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("particle_bingo_cross"));
			particleCard = ZalrotorParticleCross.AddComponent<ZalrotorParticle>().Initiate(this.transform, 36);
			particleCard.transform.localPosition = new Vector3(-1.6f, 1.2f, -5f);

			GameObject prizeAnimaParticle = GameObject.Instantiate (MonkeyAssetController.ME.GetAsset<GameObject>("particle_bingo_cross"));
            particlePrizeCross = prizeAnimaParticle.AddComponent<ZalrotorParticle>().Initiate(this.transform, 36);
			particlePrizeCross.transform.localPosition = new Vector3(-1.6f, 1.2f, -5f);

			GameObject prizeAnimaParticleX = GameObject.Instantiate (MonkeyAssetController.ME.GetAsset<GameObject>("particle_bingo_x"));
            particlePrizeX = prizeAnimaParticleX.AddComponent<ZalrotorParticle>().Initiate(this.transform, 36);
			particlePrizeX.transform.localPosition = new Vector3(-1.6f, 1.2f, -5f);

			GameObject prizeAnimaParticleSquare = GameObject.Instantiate (MonkeyAssetController.ME.GetAsset<GameObject>("particle_bingo_square"));
            particlePrizeSquare = prizeAnimaParticleSquare.AddComponent<ZalrotorParticle>().Initiate(this.transform, 36);
			particlePrizeSquare.transform.localPosition = new Vector3(-1.6f, 1.2f, -5f);

			// Each prize animation is scaled and offset for its own asset so it lines up on the
			// card. The corners animation keeps its own scale and sits further forward, at z -8.
			prizeFujiAnima = AddGameObject (this.transform, "FujiAnima", MonkeyAssetController.ME, "PrizeFuji").gameObject.AddComponent<PrizeFujiAnimation> ();
			prizeFujiAnima.transform.localScale = new Vector3 (0.65f, 0.65f, 0.65f);
			prizeFujiAnima.transform.localPosition = new Vector3 (-1.96f, .65f, -1f);

			prizeJackAnima = AddGameObject (this.transform, "JackAnima", MonkeyAssetController.ME, "PrizeArrow").gameObject.AddComponent<PrizeJackAnimation> ();
			prizeJackAnima.transform.localScale = new Vector3 (0.65f, 0.65f, 0.65f);
			prizeJackAnima.transform.localPosition = new Vector3 (-1.96f, .65f, -1f);

			prizeMonkeyAnima = AddGameObject (this.transform, "MonkeyAnima", MonkeyAssetController.ME, "PrizeMonkey").gameObject.AddComponent<PrizeMonkeyAnimation> ();
			prizeMonkeyAnima.transform.localScale = new Vector3 (0.67f, 0.67f, 0.67f);
			prizeMonkeyAnima.transform.localPosition = new Vector3 (-2.03f, .85f, -1f);

			prizeYinYangAnima = AddGameObject (this.transform, "YinYangAnima", MonkeyAssetController.ME, "PrizeYinYang").gameObject.AddComponent<PrizeYinYangAnimation> ();
			prizeYinYangAnima.transform.localScale = new Vector3 (0.65f, 0.65f, 0.65f);
			prizeYinYangAnima.transform.localPosition = new Vector3 (-1.97f, .65f, -1f);

			prizeCornersAnima = AddGameObject (this.transform, "CornersAnima", MonkeyAssetController.ME, "CornerBingo").gameObject.AddComponent<PrizeCornersAnimation> ();
			prizeCornersAnima.transform.localPosition = new Vector3 (-2f, 2.4f, -8f);


            // The base setup runs only after all the themed children are built.
            base.Initiate(prizeAlpha);
		}

		public override void PlayAnimaPattern (string patternId)
		{
            // The prize button is shown and enabled for any id. If the id matches no branch,
            // currentPrizeAnimation keeps its earlier value.
            prizeAlphaButton.gameObject.SetActive(true);

            if (patternId == MonkeyPatterns.YING_YANG.id)
            {
				currentPrizeAnimation = prizeYinYangAnima;
				prizeYinYangAnima.Play ();
				particlePrizeX.gameObject.SetActive (true);
				particlePrizeX.PlayParticles (false);
				ZalrotorSingleton<com.zalrotor.domain.controllers.SoundController>.ME.PlayFx (MonkeyAssetController.ME.GetAsset<AudioClip> ("prizeYang"), 0.2f);
				MonkeyView.ME.mascot.PlayAnima ("Prize2");

			} else if (patternId == MonkeyPatterns.FUJI.id) {
				currentPrizeAnimation = prizeFujiAnima;
				prizeFujiAnima.Play ();
				particlePrizeCross.gameObject.SetActive (true);
				particlePrizeCross.PlayParticles (false);
				ZalrotorSingleton<com.zalrotor.domain.controllers.SoundController>.ME.PlayFx (MonkeyAssetController.ME.GetAsset<AudioClip> ("prizeFuji"), 0.2f);
				// Only FUJI moves the mascot, so only FUJI schedules ResetMascotPosition, by name,
				// 5.3 seconds later.
				MonkeyView.ME.MascotOnFuji ();
				MonkeyView.ME.mascot.PlayAnima ("Prize1");
				Invoke ("ResetMascotPosition", 5.3f);

			} else if (patternId == MonkeyPatterns.MONKEY.id) {
				currentPrizeAnimation = prizeMonkeyAnima;
				prizeMonkeyAnima.Play ();
				particlePrizeSquare.gameObject.SetActive (true);
				particlePrizeSquare.PlayParticles (false);
				ZalrotorSingleton<com.zalrotor.domain.controllers.SoundController>.ME.PlayFx (MonkeyAssetController.ME.GetAsset<AudioClip> ("prizeMonkey"), 0.2f);
				MonkeyView.ME.mascot.PlayAnima ("Prize3");

			} else if (patternId == MonkeyPatterns.JACKPOT.id) {
				currentPrizeAnimation = prizeJackAnima;
				prizeJackAnima.Play ();
				particlePrizeX.gameObject.SetActive (true);
				particlePrizeX.PlayParticles (false);
				ZalrotorSingleton<com.zalrotor.domain.controllers.SoundController>.ME.PlayFx (MonkeyAssetController.ME.GetAsset<AudioClip> ("jackpot"), 0.2f);
				MonkeyView.ME.mascot.PlayAnima ("Jackpot");

			} else if (patternId == MonkeyPatterns.CORNERS.id) {
				currentPrizeAnimation = prizeCornersAnima;
				prizeCornersAnima.Play ();
				particlePrizeX.gameObject.SetActive (true);
				particlePrizeX.PlayParticles (false);
				ZalrotorSingleton<com.zalrotor.domain.controllers.SoundController>.ME.PlayFx (MonkeyAssetController.ME.GetAsset<AudioClip> ("prize_bingo3"), 0.2f);
				MonkeyView.ME.mascot.PlayAnima ("Firstbingo");
				
			}

			prizeAlphaButton.Enable (false, 0.8f);
		}

		/// <summary>
		/// This is reached only through the Invoke string scheduled for FUJI, so renaming it breaks
		/// that call.
		/// </summary>
		void ResetMascotPosition()
		{
			MonkeyView.ME.MascotFinishPrize ();
		}

		public override void PlayAnimaBingo ()
		{
			// A full bingo gets only the card-wide burst here, with no sound or mascot animation.
			particleCard.PlayParticles (false);
		}

		public override void CancelAnima (PrizeAnimation pa)
		{
			// Kills the tweens on the mascot's game object, then snaps the mascot back to its
			// stored default position and rotation.
			DG.Tweening.ShortcutExtensions.DOKill (MonkeyView.ME.mascot.MascotGameObject.transform, false);
			MonkeyView.ME.mascot.transform.localPosition = MonkeyView.ME.mascotDefLocalPosition;
			MonkeyView.ME.mascot.transform.localEulerAngles = MonkeyView.ME.mascotDefLocalRotation;

			pa.EndAnima ();
			 
			// All three pattern emitters are stopped, whichever one played; the card-wide burst is
			// left running.
			particlePrizeX.ForceStopParticles ();
			particlePrizeCross.ForceStopParticles ();
			particlePrizeSquare.ForceStopParticles ();
		}

	}
}
