/*
 * Plays the card's prize celebration for a completed pattern and stops it on cancel. Initiate
 * builds the corner and jackpot animations and a particle effect before handing over to the base
 * setup. PlayAnimaPattern picks one animation by pattern id and stores it as
 * currentPrizeAnimation. CancelAnima returns the mascot to its default pose before the base cancel
 * runs.
 */
using DG.Tweening;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.components.prizes;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.prizes;
using UnityEngine;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.bat.components.card {
	public class BatCardPatterns: ZENMERIACardPatterns {
		private PrizeCornersAnimation prizeCornersAnima;
		private PrizeJackAnimation prizeJackAnima;
		private ZalrotorParticle particlePrize;

		public override void Initiate(GameObject prizeAlpha) {

			// Both animations are created as children of this card, so they move and hide with it.
			prizeCornersAnima = AddGameObject(transform, "CornerAnima", BatAssetController.ME, "CornerBingo").AddComponent<PrizeCornersAnimation>();
			prizeJackAnima = AddGameObject(transform, "JackAnima", BatAssetController.ME, "Jackpot").AddComponent<PrizeJackAnimation>();

			GameObject particleGo = GameObject.Instantiate(BatAssetController.ME.GetAsset<GameObject>("particle_bingo_x"));
			particlePrize = particleGo.AddComponent<ZalrotorParticle>().Initiate(this.transform, 36);
			// Offset from the card centre; the z of -5 places the effect in front of the card on
			// the depth axis.
			particlePrize.transform.localPosition = new Vector3 (-1.6f, 1.2f, -5);

			// The base setup runs last, after the animation and particle fields it may use are
			// set.
			base.Initiate(prizeAlpha);
		}

		#region OVERRIDE

		override public void PlayAnimaPattern(string patternId) {
			prizeAlphaButton.gameObject.SetActive(true);

			// Only BINGO also starts the particles and a mascot animation; JACKPOT plays only its
			// own animation.
			if (patternId == BatPatternGroups.BINGO.id) {
				currentPrizeAnimation = prizeCornersAnima;
				prizeCornersAnima.Play();

				particlePrize.gameObject.SetActive(true);
				particlePrize.PlayParticles();
				BatView.ME.mascot.PlayAnima ("bat_prize1");
			} else if (patternId == BatPatternGroups.QUADRUPLE_BINGO.id) {
			
			} else if (patternId == BatPatterns.JACKPOT.id) {
				currentPrizeAnimation = prizeJackAnima;
				prizeJackAnima.Play();
			}
			// Runs after every branch, including an unmatched id.
			prizeAlphaButton.Enable(false, 0.8f);
		}

		override public void PlayAnimaBingo() {
		}

		override public void CancelAnima(PrizeAnimation pa) {
			// The tweens are killed before the position and rotation are reset, so a running tween
			// cannot move the mascot away from its default pose again.
			BatView.ME.mascot.MascotGameObject.transform.DOKill(false);
			BatView.ME.mascot.transform.localPosition = BatView.ME.mascotDefLocalPosition;
			BatView.ME.mascot.transform.localEulerAngles = BatView.ME.mascotDefLocalRotation;
			base.CancelAnima(pa);
			particlePrize.ForceStopParticles();
		}

		#endregion
	}
}
