/*
 * Runs the loading screen for the monkey game. Awake sets the two background sprites and picks a
 * localized logo. It fills the label with the uppercased "loading" text from the dictionary. It
 * also starts four monkey images bobbing endlessly. Start adds an endless fade pulse to the label
 * text, and OnDestroy stops that fade. Load progress is ignored, so the screen looks the same
 * until the loader controller removes it.
 */
using UnityEngine;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.ui.d2;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.airong.utils;

using DG.Tweening;

using com.zalrotor.zenmeria.main.i18n;
using com.zalrotor.domain.domain.dictio;


namespace com.zalrotor.zenmeria.monkey.asset
{
	public class MonkeyLoader : ZENMERIALoaderScreenController
	{
		
		ZalrotorText loadLabel;
		
		/// <summary>
		/// Left empty, so the screen never shows a percentage or progress bar.
		/// </summary>
		public override void LoadValueChanged (float value)
		{
			
		}
		
		
		public  void Awake()
		{
			setSprite("BG2","loader_monkey2",false);
			setSprite("BG1","loader_monkey1",false);
			
			string logoAssetId = "logo_monkey_" + ZENMERIALocaleManager.ME.myAssetLocale.language;
			
			
			// Only Portuguese and English logos are expected; any other language, for example "es"
			// giving "logo_monkey_es", falls back to "logo_monkey_en".
			if(logoAssetId != "logo_monkey_pt" && logoAssetId != "logo_monkey_en")
			{
				logoAssetId = "logo_monkey_en";
			}
			
			transform.FindChild("Logo").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite(logoAssetId),true);
			setSprite ("Logo",logoAssetId,true);
			
			loadLabel = transform.FindChild ("Label").gameObject.AddComponent <ZalrotorText>();
			
			loadLabel.text =  Dictio.ME.Get("loading").ToUpper();
			
			MoveMonkey(TransformChildAddComponent<ZalrotorImage>(gameObject , "MonkeyA").SetSprite(CommonAssetController.ME.GetSprite("monkey_A"),true).gameObject);
			MoveMonkey(TransformChildAddComponent<ZalrotorImage>(gameObject , "MonkeyB").SetSprite(CommonAssetController.ME.GetSprite("monkey_B"),true).gameObject);
			MoveMonkey(TransformChildAddComponent<ZalrotorImage>(gameObject , "MonkeyC").SetSprite(CommonAssetController.ME.GetSprite("monkey_C"),true).gameObject);
			MoveMonkey(TransformChildAddComponent<ZalrotorImage>(gameObject , "MonkeyD").SetSprite(CommonAssetController.ME.GetSprite("monkey_D"),true).gameObject);
			
		}
		
		private void MoveMonkey(GameObject monkey)
		{
			// Each monkey rises 10 units above its current local y and returns, forever (-1 loops,
			// Yoyo). A random duration of 1 to 3 seconds per monkey keeps the four out of step.
			monkey.transform.DOLocalMoveY(monkey.transform.localPosition.y+10,RandomUtils.generateRandomInRange(1f,3f)).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear); 
		}
		
		public void Start()
		{
			// Fades the label's alpha to 0.3 over one second and back, with no end.
			loadLabel.gameObject.GetComponent<UnityEngine.UI.Text>().DOFade(0.3f,1).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
		}
		
		public override void OnDestroy()
		{
			// Kills the infinite fade on the label's Text so the tween does not keep targeting it
			// after the screen goes away.
			loadLabel.gameObject.GetComponent<UnityEngine.UI.Text>().DOKill();
		}
		
	}
	
}
