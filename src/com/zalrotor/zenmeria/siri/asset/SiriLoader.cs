/*
 * Runs the Siri loading screen. Awake sets the background, sea, tree and localized logo sprites,
 * spawns a looping butterfly animation near the lower right, and writes the upper-cased "loading"
 * text into the label. Start relies on Awake having created loadLabel. It makes the label fade in
 * and out forever and launches a coroutine that flies the butterfly across the screen and back on
 * a repeating cycle. OnDestroy stops that coroutine and kills the tweens so nothing keeps
 * animating the destroyed objects.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.main.i18n;
using com.zalrotor.zenmeria.ui.d2;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.gamedata;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 1591
namespace com.zalrotor.zenmeria.siri.asset
{
	public class SiriLoader : ZENMERIALoaderScreenController
	{
		
		//components
		private ZalrotorText loadLabel;
		private ZalrotorMovieClip butterfly;
		private Sequence butterSequence;
		
		/// <summary>
		/// Load progress is ignored, so the screen shows only the looping label and butterfly.
		/// </summary>
		public override void LoadValueChanged(float value)
		{
			
		}
		
		/// <summary>
		/// A half turn about Y mirrors the butterfly to face the way it now flies.
		/// TurnButterflyBack does the same rotation, so the pair restores the original facing.
		/// </summary>
		private void TurnButterflyAround() => butterfly.transform.Rotate(new Vector3(0f, 1f, 0f), 180);

		private void TurnButterflyBack() 
		{
			butterfly.transform.Rotate(new Vector3(0f, 1f, 0f), 180);
		}

		public void Awake()
		{
			setSprite("BG1", "loader_siri1");
			setSprite("BG2", "loader_siri2");
			setSprite("sea", "mar_loader_sprite");
			setSprite("coconutTree", "coqueiro_loader_srite");
			
			butterfly = GameObject.Find("Butterfly").AddComponent<ZalrotorMovieClip>();
			butterfly.AddMovie(CommonAssetController.ME.GetSprites("lobby_butterfly"), 24f, true);
			butterfly.transform.localPosition = new Vector3(500f - RandomUtils.generateRandom(100), -400f - RandomUtils.generateRandom(100) ,0);
			butterfly.Play();
			setSprite("Logo", "logo_siri_" + ZENMERIALocaleManager.ME.myAssetLocale.language, true);

			loadLabel = transform.FindChild("Label").gameObject.AddComponent<ZalrotorText>();
			loadLabel.text = Dictio.ME.Get("loading").ToUpper();
		}

		public void Start()
		{
			// With a loop count of -1 and Yoyo looping, the label fades to zero over 0.6 s and
			// back, endlessly.
			loadLabel.gameObject.GetComponent<Text>().DOFade(0, 0.6f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
			StartCoroutine(ButterflySequence());

		}

		private IEnumerator ButterflySequence()
		{
			while (true)
			{
				var rand1 = (-RandomUtils.generateRandomInRange(300f, 500f));
				var rand2 = (-RandomUtils.generateRandomInRange(300f, 500f));

				// Each pass lasts 10 s. The butterfly moves 5 s left to x = -541 while bouncing to
				// a random Y given by the negated range call, turns, moves 5 s right to x = 540
				// with a new random Y, then turns back.
				butterSequence = DOTween.Sequence()
					.Append(butterfly.transform.DOLocalMoveX(-541, 5).SetEase(Ease.Linear))
					.Join(butterfly.transform.DOLocalMoveY(rand1, 5).SetEase(Ease.InOutBounce))
					.AppendCallback(TurnButterflyAround)
					.Append(butterfly.transform.DOLocalMoveX(540, 5).SetEase(Ease.Linear))
					.Join(butterfly.transform.DOLocalMoveY(rand2, 5).SetEase(Ease.InOutBounce))
					.AppendCallback(TurnButterflyBack);
				
				// The 10.5 s wait is longer than the 10 s sequence, so each new pass starts only
				// after the previous one has finished.
				yield return new WaitForSeconds(10.5f);
			}
			
		}

		public override void OnDestroy()
		{
			StopAllCoroutines();
			butterSequence?.Kill();
			base.OnDestroy();
			// The fade loop on the label's Text never ends by itself, so it has to be killed here.
			loadLabel.gameObject.GetComponent<Text>().DOKill();
		}


	}
}
