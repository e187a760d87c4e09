/*
 * Shows and runs the Monkey game's powerups on screen. Start builds hidden visuals for energy,
 * dice, daruma, coin, snowball and katana. SetPowerUp records the type and spawns an icon, and
 * timed Invoke calls then hand control back to MonkeyRoundController. DispatchPowerUp branches on
 * the controller's current powerup: it either calls it at once or opens a player step (dice click,
 * snowball target, katana swipes). Later callbacks mark matching MonkeyCardd slots with staggered
 * delays, and most paths end in OnPowerUpComplete, often followed by
 * MonkeyRoundController.CheckPowerUp.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.ui.d3;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.monkey.components.card;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.engine.powerups;
using com.zalrotor.zenmeria.monkey.main;
using UnityEngine;
using com.zalrotor.domain.domain.dictio;
using DG.Tweening;

namespace com.zalrotor.zenmeria.monkey.components.powerup
{
	/// <summary>
	/// Overrides DispatchPowerUp, SetPowerUp and StandBy from PowerUpComp. Those overrides and the
	/// public callbacks rely on the objects that Start builds, so they must not run before Start.
	/// </summary>
	public class MonkeyPowerupComp : PowerUpComp
	{
		#region vars

		/// <summary>
		/// Set to true when ShowPowerUp spawns the energy icon, and cleared only in HideEnergy.
		/// </summary>
		public bool onEnergyPowerup { get; private set; }

		#region energy

		private GameObject energyPlus;
		private MeshAnimate energyUpgrade;
		/// <summary>
		/// Frame sequences for the energy meter, one per stage. UpdateEnergy reads them at index -
		/// 1, so valid stage indices are 1 to 3. Each sequence begins on the last frame of the
		/// previous one, so the stages chain without a jump.
		/// </summary>
		private readonly List<int[]> progressEnergy = new List<int[]> { new int[]{0,1,2,3,4,5,6,7}, new int[]{7,8,9,10,11,12,13,14,15},new int[]{15,16,17}  };
		/// <summary>
		/// Loop frames paired with progressEnergy by position; the third stage passes null as its
		/// loop list.
		/// </summary>
		private readonly List<int[]> loopEnergy = new List<int[]> { new int[]{4,5,7}, new int[]{ 10,11,12,13,14,15 }, null };
		private GameObject energyStart;
		private ZalrotorText energyLabel;

		#endregion

		#region Katana

		private KatanaPower katana;
		private List<KatanaPower> katanaList;
		/// <summary>
		/// Keyed "x_y" for the 5 by 5 card grid; CreateKatana fills it and DispatchKatana reads it.
		/// </summary>
		private Dictionary<string,Vector3> katanaPositions;
		public bool onUseKatana { get; private set; }
		/// <summary>
		/// Counts swipes in the current katana play; it is reset by DispatchKatana and by Reset.
		/// </summary>
		private int countSwipes;
		/// <summary>
		/// Set to the number of draws given to DispatchKatana; when countSwipes reaches it, the
		/// katana play ends.
		/// </summary>
		private int totalSwipes;

		#endregion

		#region Dice

		private GameObject dice;
		private ZalrotorAnimator diceAnimations;
		private ZalrotorButton diceClick;
		public bool onUseDice { get; private set; }

		private  bool wildDice;
		/// <summary>
		/// True only while the current type matches the dice constant and the sun face was rolled:
		/// OnDiceSun sets wildDice and DiceWildDraw clears it.
		/// </summary>
		public bool monkeyDiceWild { get { return this.currentType == MonkeyPowerUpController.DICE && this.wildDice; } }

		#endregion

		#region Daruma

		private GameObject daruma;
		private ZalrotorText darumaLabel, darumaWinLabel;
		/// <summary>
		/// Stored by DispatchDaruma and written to the start label there, then to the win label in
		/// CollectDaruma.
		/// </summary>
		private int darumaNumber;

		#endregion

		#region coin

		public bool onCoinPowerup { get; private set; }
		private List<GameObject> coinsList;
		/// <summary>
		/// Parking spots for coin icons. StandBy picks one with countCoins, so the first coin goes
		/// to x -0.97, the second to -1.48 and the third to -1.99.
		/// </summary>
		private List<Vector3> coinsPosition;
		/// <summary>
		/// Incremented when a coin finishes moving in StandBy, decremented in RemoveCoin's
		/// completion, and zeroed in Reset.
		/// </summary>
		public int countCoins { get; private set; }
		private ZalrotorParticle particleCoinIdle;
		private ZalrotorParticle particleFinish;

		#endregion

		#region SnowBall

		private SnowBallComp snowBallcomp;
		public bool onUseSnowBall { get; private set; }

		#endregion

		/// <summary>
		/// Sorting order given through GameObjectUtils.SetOrderInLayer to every visual this
		/// component builds.
		/// </summary>
		public const int POWERUP_LAYER_ORDER = 45;
		/// <summary>
		/// Holds the last type passed to SetPowerUp; OnSlotDiceChosen compares it with
		/// typeof(DicePowerUp).
		/// </summary>
		public Type currentType;
		private ZalrotorParticle particlePowerUp;
		PowerupIcon powerUp;
		GameObject powerupGameObject;
		/// <summary>
		/// Draws stored by OnDiceNumber so that OnCompleteDiceNumber can mark them after the shake
		/// animation finishes.
		/// </summary>
		private List<MonkeyDraw> diceNumbersDraws;

		#endregion

		#region initiate

		/// <summary>
		/// Builds every powerup visual hidden under this transform. The shine particle is built
		/// last and reused by each ShowPowerUp.
		/// </summary>
		private void Start ()
		{
			this.CreateEnergyPlus();
			this.CreateDice();
			this.CreateDaruma();
			this.CreateCoin();
			this.CreateSnowBall();
			this.CreateKatana();

			GameObject particle = Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("particle_shine_powerup"));
			this.particlePowerUp = particle.AddComponent<ZalrotorParticle>().Initiate (this.transform);
			particle.transform.localPosition = new Vector3 (0, 0, -1);
			particle.transform.localScale = Statics.VECTOR3_ONE;
			particle.transform.SetParent (this.transform);
			GameObjectUtils.SetOrderInLayer (particle.transform, POWERUP_LAYER_ORDER);

			// Kept off until ShowPowerUp moves it to the new icon's x and y and plays it.
			this.particlePowerUp.gameObject.SetActive (false);
		}

		#region Klines

		/// <summary>
		/// Precomputes a katana spot for each card cell. The inner y loop advances x by 1.35, and
		/// each new x row drops y by 1.08. For example, key "2_3" gives (-2.75 + 3 × 1.35, 0.19 - 2
		/// × 1.08, -14) = (1.30, -1.97, -14).
		/// </summary>
		private void CreateKatana()
		{
			float posX= -2.75f;
			float posY = 0.19f;
			this.katanaPositions = new Dictionary<string, Vector3>();
			for (int x = 0; x < 5; x++) 
			{
				for (int y = 0; y < 5; y++) 
				{
					this.katanaPositions.Add(x.ToString()+"_"+y.ToString(), new Vector3 (posX, posY, -14));
					posX+= 1.35f;
				}

				posX= -2.75f;
				posY-= 1.08f;
			}
			this.onUseKatana = false;
		}
		#endregion

		#region EnergyPlus

		private void CreateEnergyPlus()
		{
			this.energyPlus = (GameObject)Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("Energy_power"));
			this.energyPlus.SetActive(false);
			this.energyPlus.transform.SetParent(this.transform);
			GameObjectUtils.SetOrderInLayer (this.energyPlus.transform, POWERUP_LAYER_ORDER);
			this.energyPlus.transform.localPosition = new Vector3(0, -1.35f, -9f);
			// The start piece stays visible until the first UpdateEnergy hides it, and
			// CompleteEnergy shows it again.
			this.energyStart = this.energyPlus.transform.FindChild("power_energy_start").gameObject;

			this.energyUpgrade = this.energyPlus.transform.FindChild("power_energy_idle").gameObject.AddComponent<MeshAnimate>();
			this.energyUpgrade.AddMovie(MonkeyAssetController.ME, "energy_power_", 24);

			this.energyLabel = this.energyPlus.transform.FindChild("Canvas/Text").gameObject.AddComponent<ZalrotorText>();
			this.energyLabel.gameObject.SetActive (false);
		}
		#endregion

		#region Dice

		private void CreateDice()
		{
			this.dice = (GameObject)Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("dicepower"));
			// The animator sits on a child of the dice; the click button is added to the dice root
			// itself.
			this.diceAnimations = this.dice.transform.FindChild("").gameObject.AddComponent<ZalrotorAnimator>();
			this.dice.transform.SetParent(this.transform);
			GameObjectUtils.SetOrderInLayer (this.dice.transform, POWERUP_LAYER_ORDER);
			this.dice.transform.localPosition = new Vector3(0, 3, -10);
			this.dice.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
			this.dice.transform.Rotate(new Vector3(10, 180, 0));
			this.dice.gameObject.SetActive(false);
			this.diceClick = this.dice.AddComponent<ZalrotorButton>();
			// The button disables itself before calling the controller, so repeated taps reach it
			// only once per dispatch; DispatchDice enables it again.
			this.diceClick.AddClickEvent(delegate {
				this.diceClick.Disable();
				MonkeyPowerUpController.ME.callPowerUp();
			});
			this.onUseDice = false;
		}

		#endregion

		#region Daruma

		private void CreateDaruma()
		{
			this.daruma = Instantiate (MonkeyAssetController.ME.GetAsset<GameObject> ("daruma"));
			// darumaLabel, under daruma1, shows the number during the start animation;
			// darumaWinLabel, under daruma, shows it during the win animation.
			this.darumaLabel = this.daruma.transform.FindChild ("daruma_start/daruma1/Canvas/Text").gameObject.AddComponent<ZalrotorText>();
			this.darumaWinLabel= this.daruma.transform.FindChild ("daruma_start/daruma/Canvas/Text").gameObject.AddComponent<ZalrotorText>();
			this.daruma.transform.SetParent (this.transform);
			GameObjectUtils.SetOrderInLayer (this.daruma.transform, POWERUP_LAYER_ORDER);
			this.daruma.transform.localPosition = new Vector3(0f, 0f, -33f);
			this.daruma.transform.localScale = new Vector3(0.255f, 0.255f, 0.36f);
			this.daruma.gameObject.SetActive (false);
		}
		#endregion

		#region Coin

		/// <summary>
		/// Coin icons are created per use by ShowPowerUp; this only prepares the list and the three
		/// parking spots.
		/// </summary>
		private void CreateCoin()
		{
			this.coinsList = new List<GameObject> ();
			this.coinsPosition = new List<Vector3>();
			this.coinsPosition.Add (new Vector3(-0.97f, 2.6f, -13));
			this.coinsPosition.Add (new Vector3(-1.48f, 2.6f, -13f));
			this.coinsPosition.Add (new Vector3(-1.99f, 2.6f, -13));
		}
		#endregion

		#region SnowBall

		private void CreateSnowBall()
		{
			this.snowBallcomp = Instantiate (MonkeyAssetController.ME.GetAsset<GameObject> ("snowball_power")).gameObject.AddComponent<SnowBallComp>();
			this.snowBallcomp.transform.SetParent (this.transform);
			GameObjectUtils.SetOrderInLayer (this.snowBallcomp.transform, POWERUP_LAYER_ORDER);
			this.snowBallcomp.transform.localPosition = new Vector3 (0f, -1.5f, -10f);
			this.snowBallcomp.gameObject.SetActive (false);
			this.onUseSnowBall = false;
		}

		#endregion

		#endregion

		#region Functions

		#region Katana

		/// <summary>
		/// Spawns one KatanaPower per draw. Each one scans the 5 by 5 slotList for the slot with
		/// that draw's number, moves to the matching katanaPositions entry and initiates on that
		/// slot. A draw with no matching slot leaves its katana at (0, 0, -14) and not initiated,
		/// yet it still counts toward totalSwipes.
		/// </summary>
		public void DispatchKatana(List<MonkeyDraw> draws)
		{
			this.onUseKatana = true;
			countSwipes = 0;
			this.katanaList = new List<KatanaPower>();
			this.totalSwipes = draws.Count;

            SoundController.ME.FadeChangeMusic(MonkeyAssetController.ME.GetAsset<AudioClip>("p_katana_trilha"), MonkeyRoundController.MUSIC_FADE_TIME, MonkeyRoundController.GAME_MUSIC_VOLUME);

            for (int dr = 0; dr < draws.Count; dr++) 
			{
				// The katana field is overwritten on each pass; katanaList keeps every instance
				// made in this play.
				this.katana = ((GameObject)Instantiate (MonkeyAssetController.ME.GetAsset<GameObject> ("swordpower"))).gameObject.AddComponent<KatanaPower> ();
				this.katana.transform.SetParent (this.transform);
				GameObjectUtils.SetOrderInLayer (this.katana.transform, POWERUP_LAYER_ORDER);
				this.katana.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
				this.katana.transform.localPosition = new Vector3 (0, 0, -14);
				this.katanaList.Add (katana);
				MonkeyDraw drawFinded = draws[dr];
				for (int x = 0; x < 5; x++) 
				{
					 
					for (int y = 0; y < 5; y++) 
					{
						if (drawFinded.number == MonkeyCardd.ME.slotList[x,y].number)
						{
							Utils.print ("Katan Position: " + MonkeyCardd.ME.slotList [x,y].transform.localPosition);
							this.katana.transform.localPosition = this.katanaPositions [x.ToString()+"_"+y.ToString()];
							this.katana.Initiate (MonkeyCardd.ME.slotList [x, y], drawFinded);
                            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_katana1"));
						}
					}
				}
				// Every katana reports to the same handler, so swipes are counted across all of
				// them.
				this.katana.onKatanaSwipe = this.OnKatanaSwipe;

            }

            MonkeyView.ME.instructionsComp.infoHeader.ActiveHeader (Dictio.ME.Upper("CutObjects"), 0x369e3b, 0);
		}

		private void OnKatanaSwipe()
		{
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_katana2"));

            countSwipes++;
            // This is countSwipes >= totalSwipes. With 3 draws, the third swipe hides the header,
            // clears onUseKatana and schedules OnFinishKatana 1 second later.
            if (countSwipes.CompareTo (totalSwipes) >= 0) 
			{
				MonkeyView.ME.instructionsComp.infoHeader.DesactiveHeader ();
                this.onUseKatana = false;
                // Invoke looks the method up by its name string, so renaming OnFinishKatana stops
                // this call without a compile error.
                Invoke("OnFinishKatana", 1f);
            }
		}

        /// <summary>
        /// Completes the powerup, then asks the round controller to check powerups; snowball and
        /// dice end with the same pair of calls.
        /// </summary>
        private void OnFinishKatana()
        {
            this.OnPowerUpComplete();
            MonkeyRoundController.ME.CheckPowerUp();
        }
		#endregion

		#region dice

		/// <summary>
		/// Restores the 0.4 scale, because HideDicePowerup shrinks the dice to zero, and enables
		/// the click that its handler disabled.
		/// </summary>
		private void DispatchDice()
		{			
			this.onUseDice = true;
			this.dice.gameObject.SetActive(true);
			this.dice.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
			this.diceClick.Enable(false, 0.8f);
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_dice1"));
		}
		#endregion

		#region daruma

		/// <summary>
		/// Shows the daruma with its start animation and number. After 2 seconds,
		/// DispatchCallbackPowerup completes the powerup, while the daruma stays visible until
		/// CollectDaruma or OnCompleteDaruma.
		/// </summary>
		public void DispatchDaruma(int number)
		{
			this.darumaNumber = number;
			this.daruma.gameObject.SetActive (true);
			TransformChildGetComponent<Animator> (this.daruma, "daruma_start").Play ("daruma_start");
			this.darumaLabel.text = this.darumaNumber.ToString();
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_daruma1"));

            Invoke("DispatchCallbackPowerup",2f);
		}

		/// <summary>
		/// Plays the win animation with the same number. After 3.3 seconds, ContinueAfterDaruma
		/// hides the daruma and unpauses the round.
		/// </summary>
		public void CollectDaruma()
		{
			Invoke ("ContinueAfterDaruma", 3.3f);
			TransformChildGetComponent<Animator> (this.daruma, "daruma_start").Play ("win");
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_daruma2"));
            this.darumaWinLabel.text = this.darumaNumber.ToString();
		}

		private void ContinueAfterDaruma()
		{            
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_daruma3"));
            daruma.gameObject.SetActive(false);
			MonkeyRoundController.ME.UnpauseForPowerUp ();
		}
		#endregion

		#region Snowball

		/// <summary>
		/// Shows the mascot's snowball and leaves visible only the targets the controller lists as
		/// available. Tapping a target plays the hit, hides that target and calls the powerup with
		/// its index. The marks arrive later through MarkSnowball.
		/// </summary>
		private void DispatchSnowball()
		{
			this.onUseSnowBall = true;
			MonkeyView.ME.mascot.ShowSnowBall();
			MonkeyView.ME.mascot.PlayAnima("Snowball_in");
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_monkey1"));

            List<int> targets = ((SnowballPowerUp)MonkeyPowerUpController.ME.powerup).getAvailableTargets();
			// There are four targets, 0 to 3. For example, available targets {1, 3} hide targets 0
			// and 2.
			for (int a = 0; a < 4; a++) 
			{
				bool find = false;
				foreach (int targ in targets) 
				{
					if (targ == a) 
					{
						find = true;
						break;
					}
				}
				if (!find) snowBallcomp.HideTarget (a);
			}

			snowBallcomp.gameObject.SetActive (true);
			snowBallcomp.reset ();
			// Assigning rather than adding means each dispatch replaces the previous handler.
			snowBallcomp.OnMarkTarget = delegate(int t) 
			{
				MonkeyView.ME.mascot.PlayAnima("Snowball_hit");
				snowBallcomp.HideTarget(t);
				MonkeyPowerUpController.ME.callPowerUp (t);
                SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_monkey2"));
            };

		}
		#endregion

		#region gerenic common functions

		private void DispatchCallbackPowerup()
		{
			this.OnPowerUpComplete ();
		}

		/// <summary>
		/// Does nothing unless the controller allows a call. Coin and energy call and complete at
		/// once. Daruma and katana only call here and complete later in their own callbacks, while
		/// snowball and dice wait for the player first. Any other powerup type still sets
		/// onUsingPowerup and does nothing more.
		/// </summary>
		public override void DispatchPowerUp ()
		{
			if (!MonkeyPowerUpController.ME.canCallPowerUp)
				return;
			MonkeyRoundController.ME.onUsingPowerup = true;
			
			if (MonkeyPowerUpController.ME.powerup is CoinPowerUp) 
			{
					this.onCoinPowerup = true;
					MonkeyPowerUpController.ME.callPowerUp ();
					this.OnPowerUpComplete ();
			} 
			else if (MonkeyPowerUpController.ME.powerup is EnergyPowerUp) 
			{
					MonkeyPowerUpController.ME.callPowerUp ();
					this.OnPowerUpComplete ();
			} 
			else if (MonkeyPowerUpController.ME.powerup is SnowballPowerUp) 
			{
				DispatchSnowball ();
			} 
			else if (MonkeyPowerUpController.ME.powerup is DarumaPowerUp) 
			{
				MonkeyPowerUpController.ME.callPowerUp ();
			} 
			else if (MonkeyPowerUpController.ME.powerup is DicePowerUp) 
			{
				DispatchDice ();
			} 
			else if (MonkeyPowerUpController.ME.powerup is KatanaPowerUp) 
			{
				MonkeyPowerUpController.ME.callPowerUp ();
			}
		}

		/// <summary>
		/// Maps each powerup type to the icon asset name used by ShowPowerUp. currentType is
		/// assigned before the check, so it already holds an unknown type when the exception is
		/// thrown.
		/// </summary>
		public override void SetPowerUp(Type type)
		{
			this.currentType = type;
			if (typeof(EnergyPowerUp) == type)
				this.ShowPowerUp ("Plus");
			else if (typeof(KatanaPowerUp) == type)
				this.ShowPowerUp ("Katana");
			else if (typeof(DicePowerUp) == type)
				this.ShowPowerUp ("Dice");
			else if (typeof(DarumaPowerUp) == type)
				this.ShowPowerUp ("Daruma");
			else if (typeof(CoinPowerUp) == type)
				this.ShowPowerUp ("Coin");
			else if (typeof(SnowballPowerUp) == type)
				this.ShowPowerUp ("Snowball");
			else
				throw new ZalrotorException("UNKNOWN POWER UP ALERT: " + type);
		}

		/// <summary>
		/// Spawns the icon at the position for the last updated slot and pops it from zero to 0.25
		/// over 0.4 seconds, with the shine beneath it. After 0.5 seconds it starts swinging
		/// endlessly between 160 and 200 degrees. Then it schedules the next step by type: coins
		/// park via StandBy after 3.5 seconds, energy flies to the center after 3.5 seconds, and
		/// everything else calls the round controller after 2.5 seconds.
		/// </summary>
		private void ShowPowerUp(string type)
		{
			this.powerupGameObject = (GameObject)Instantiate (CommonAssetController.ME.GetAsset<GameObject> (type.ToString ()));
			this.powerUp = this.powerupGameObject.AddComponent<PowerupIcon>();
			this.powerUp.mStringPowerup = type;
			this.powerupGameObject.transform.SetParent (transform);
			this.powerupGameObject.transform.localScale = new Vector3 (0.25f, 0.25f, 0.25f);
			this.powerupGameObject.transform.Rotate(new Vector3(0, 160, 0));
			this.powerupGameObject.transform.localPosition = this.RealocatePowerup();
			// The particle takes the icon's x and y but sits at z -13.
			this.particlePowerUp.transform.localPosition = new Vector3 (this.powerupGameObject.transform.localPosition.x, this.powerupGameObject.transform.localPosition.y, -13);
			this.powerupGameObject.transform.localScale = Statics.VECTOR3_ZERO;
			this.powerupGameObject.transform.DOScale(new Vector3 (0.25f, 0.25f, 0.25f), 0.4f);
			this.particlePowerUp.gameObject.SetActive (true);
			this.particlePowerUp.PlayParticles (false);
			// Loops of -1 repeat without end; StandBy kills this tween before moving a coin.
			this.powerUp.gameObject.transform.DORotate (new Vector3(0, 200, 0), 1.5f, RotateMode.Fast).SetLoops (-1, LoopType.Yoyo).SetDelay (0.5f);

			switch (type)
			{
			case "Coin":
				this.coinsList.Add (this.powerUp.gameObject);
				this.Invoke ("StandBy", 3.5f);
				break;
				
			case "Plus":
				this.onEnergyPowerup = true;
				this.Invoke ("GotoCenter", 3.5f);
				break;

			default:
				this.Invoke ("CallPowerup", 2.5f);
				break;
			}
		}

		/// <summary>
		/// Unity's equality check treats a destroyed object as null, so this returns if Reset has
		/// already removed the icon. When the move ends, the icon is replaced by the energy meter,
		/// the center mark is hidden until HideEnergy, and the round controller is called.
		/// </summary>
		private void GotoCenter()
		{
			if (this.powerUp == null)
				return;
			this.powerUp.gameObject.transform.DOLocalMove (new Vector3 (-0.09f, -1.8f, -3.45f), 0.8f, false).OnComplete (delegate {
				Destroy (this.powerUp.gameObject);
				this.energyPlus.gameObject.SetActive (true);
				MonkeyCardd.ME.HideCenterMarked ();
				MonkeyRoundController.ME.CallPowerUp ();
                SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_energy1"));
            });
		}
			
		/// <summary>
		/// Tells the round controller first, then shrinks the icon away over 0.4 seconds if it
		/// still exists.
		/// </summary>
		private void CallPowerup()
		{
			MonkeyRoundController.ME.CallPowerUp ();
			if (this.powerupGameObject != null)
				this.powerupGameObject.transform.DOScale (Statics.VECTOR3_ZERO, 0.4f);
		}

		private Vector3 RealocatePowerup()
		{
			// Keyed by the number of MonkeyCardd's last updated slot, so the icon appears at the
			// spot tied to that slot.
			Vector3 position = MonkeyCardd.ME.powerUpPosition [MonkeyCardd.ME.lastSlotUpdated.number];
			Utils.log (position);
			return position;
		}

		/// <summary>
		/// Plays stage index using progressEnergy and loopEnergy at index - 1. For example, index 2
		/// plays frames 7 to 15 and then loops frames 10 to 15. The loop count is set before Play
		/// is called.
		/// </summary>
		public void UpdateEnergy(int index)
		{
			this.energyStart.gameObject.SetActive(false);
			this.energyUpgrade.loop = -1;
			this.energyUpgrade.Play (progressEnergy [index - 1], false, 12, loopEnergy[index - 1]);
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_energy2"));
        }

		/// <summary>
		/// Always zeroes the swipe count and shows the big ball. The coin list and countCoins are
		/// cleared only when an icon exists, because of the early return.
		/// </summary>
		public void Reset()
		{
			this.countSwipes = 0;
			Utils.log ("RESET POWERUP");
			MonkeyView.ME.bigBall.ShowAnimate ();

			if (this.powerUp == null)
				return;
			
            this.powerUp.gameObject.transform.DOScale (Statics.VECTOR3_ZERO, 0.5f);
			DestroyImmediate(this.powerUp.gameObject);

			if (this.coinsList != null) 
			{
				foreach (GameObject coind in this.coinsList)
					Destroy (coind.gameObject);
			}
			this.countCoins = 0;
			this.coinsList = new List<GameObject>();
		}

		/// <summary>
		/// Parks the current coin icon: it stops the swing, moves to coinsPosition[countCoins] over
		/// 0.6 seconds and shrinks to 0.15. countCoins is read when the move starts and incremented
		/// only on arrival, together with the idle sparkle and the round controller call.
		/// </summary>
		public override void StandBy()
		{
			Utils.print ("INSERT IN STAND BY "+this.countCoins);
			this.powerUp.gameObject.transform.DOKill (false);
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_coin1"));
            powerUp.gameObject.transform.DOLocalMove (this.coinsPosition[countCoins], 0.6f, false).OnComplete (delegate {
				GameObject particleShineCoin = (GameObject)Instantiate (MonkeyAssetController.ME.GetAsset<GameObject> ("sparkle_coin_idle"));
				particleCoinIdle = particleShineCoin.AddComponent<ZalrotorParticle>().Initiate (this.powerUp.transform);
				particleShineCoin.transform.localPosition = new Vector3 (0, 0, -1);
				particleShineCoin.transform.localScale = Statics.VECTOR3_ONE;
				particleShineCoin.transform.SetParent (this.powerUp.transform);
				GameObjectUtils.SetOrderInLayer (particleShineCoin.transform, POWERUP_LAYER_ORDER);
				this.particleCoinIdle.PlayParticles (true);
                this.countCoins++;
                MonkeyRoundController.ME.CallPowerUp ();
			});
			this.powerUp.gameObject.transform.DOScale(new Vector3 (0.15f, 0.15f, 0.15f), 0.5f);
			BallsController.MEE.ShowAnimateBigBall ();
			BallsController.MEE.bigBallBorderDisable ();
		}

		/// <summary>
		/// Removes the most recently parked coin, the one at countCoins - 1, so coins leave last
		/// in, first out. This needs countCoins to be at least 1. When the shrink finishes, the
		/// coin is destroyed and unlisted, and the count drops; onCoinPowerup clears when the count
		/// reaches zero.
		/// </summary>
		public void RemoveCoin()
		{
			Destroy(this.coinsList[this.countCoins-1].transform.GetComponentInChildren<ZalrotorParticle>().gameObject);
			GameObject particleFinishCoin = (GameObject)Instantiate (MonkeyAssetController.ME.GetAsset<GameObject> ("wave1_coin_start"));
			particleFinish = particleFinishCoin.AddComponent<ZalrotorParticle> ().Initiate (this.coinsList[this.countCoins-1].transform);
			particleFinishCoin.transform.localPosition = new Vector3 (0, 0, -1);
			particleFinishCoin.transform.localScale = Statics.VECTOR3_ONE;
			particleFinishCoin.transform.SetParent (this.coinsList[this.countCoins-1].transform);
			GameObjectUtils.SetOrderInLayer (particleFinishCoin.transform, POWERUP_LAYER_ORDER);
            this.particleFinish.PlayParticles(false);
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_coin2"));

            this.coinsList[this.countCoins-1].transform.DOScale(new Vector3(0, 0, 0), 0.8f).OnComplete(delegate 
			{
                Destroy(this.coinsList[this.countCoins - 1]);
                this.coinsList.RemoveAt(this.countCoins - 1);
                if (this.countCoins > 0)
                {
                    this.countCoins--;
                }
                if (this.countCoins == 0)
					this.onCoinPowerup = false;
			});
		}

		/// <summary>
		/// Only hides the meter; unlike HideEnergy, it leaves the flag, the animation and the
		/// center mark untouched.
		/// </summary>
		public void HideEnergyForPatternAnim()
		{
			this.energyPlus.gameObject.SetActive(false);
		}

        public void ShowEnergyAfterPatternAnim()
        {
            this.energyPlus.gameObject.SetActive(true);
        }

        /// <summary>
        /// Tears energy down fully and shows the center mark again that GotoCenter hid.
        /// </summary>
        public void HideEnergy()
		{
			this.onEnergyPowerup = false;
			this.energyPlus.gameObject.SetActive(false);
            this.energyUpgrade.Stop();
            this.energyLabel.transform.localPosition = new Vector3(2,-8.4f,0);
			this.energyLabel.gameObject.SetActive (false);
			MonkeyCardd.ME.ShowCenterMarked ();
        }

		/// <summary>
		/// Shows "+totalEnergy", for example "+5", and raises the label from y -8.4 to 50 over 2
		/// seconds. HideEnergy runs 2 seconds later.
		/// </summary>
		public void CompleteEnergy(int totalEnergy)
		{
            this.energyStart.gameObject.SetActive(true);
            this.energyLabel.gameObject.SetActive (true);
			this.energyLabel.text = "+"+totalEnergy.ToString();
			this.energyLabel.transform.localPosition = new Vector3 (2, -8.4f, 0);
			this.energyLabel.transform.DOLocalMoveY (50, 2f);
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_energy3"));

            this.Invoke("HideEnergy",2f);
        }
        #endregion

        #region Valor Overs

        /// <summary>
        /// The rolled number selects the shake clip, so 4 plays "Shake4". The draws are kept for
        /// OnCompleteDiceNumber, which the clip calls when it finishes.
        /// </summary>
        public void OnDiceNumber(int number, List<MonkeyDraw> draws)
        {
			this.diceNumbersDraws = draws;
			this.diceAnimations.Play (("Shake" + number), this.OnCompleteDiceNumber);
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_dice2"));
        }

        /// <summary>
        /// Locks and marks each matching slot, with each mark and its sound delayed 0.8 seconds
        /// after the previous one. With two matches, the marks come at 0.8 and 1.6 seconds, time
        /// reaches 2.4, and HideDicePowerup runs after 2.4 seconds.
        /// </summary>
        private void OnCompleteDiceNumber()
		{
			float time = 0.8f;
			Utils.log ("OnCompleteDiceNumber: " + this.diceNumbersDraws.Count);
			for(int d= 0; d < this.diceNumbersDraws.Count; d++)
			{
				MonkeyDraw drawFinded = this.diceNumbersDraws [d];
				for (int x = 0; x < 5; x++) 
				{
					for (int y= 0; y < 5; y++) 
					{
						if (MonkeyCardd.ME.slotList [x, y].number == drawFinded.number) 
						{
							Utils.log ("Dice mark: " + drawFinded.number);
							MonkeyCardd.ME.slotList[x,y].State = CarddSlot.SlotState.LOCKED;
							MonkeyCardd.ME.slotList[x,y].MarkSlot(drawFinded, true, time);
                            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_dice3"), 1, time);
                            time+= 0.8f;
						}
					}
				}
			}
			Invoke ("HideDicePowerup", time);
		}

		/// <summary>
		/// After the sun shake, OnCompleteDiceSun asks the player to pick a number;
		/// OnSlotDiceChosen receives that pick.
		/// </summary>
		public void OnDiceSun()
		{
			this.wildDice = true;
			this.diceAnimations.Play ("ShakeSun", OnCompleteDiceSun);
		}

		/// <summary>
		/// Locks and marks each matching slot 1.75 seconds apart. With two matches, the marks come
		/// at 0.8 and 2.55 seconds, time reaches 4.3, and the extra 0.5 schedules OnFinishSnowball
		/// at 4.8 seconds.
		/// </summary>
		public void MarkSnowball(List<MonkeyDraw> draws)
		{
			Utils.log ("NotifySnowballPowerUpDraws");
			float time = 0.8f;
			for(int d= 0; d < draws.Count; d++)
			{
				MonkeyDraw drawFinded = draws [d];
				for (int x = 0; x < 5; x++) 
				{
					for (int y= 0; y < 5; y++) 
					{
						if (MonkeyCardd.ME.slotList [x, y].number == drawFinded.number) 
						{
							Utils.log ("Snowball mark: " + drawFinded.number);
							MonkeyCardd.ME.slotList[x,y].State = CarddSlot.SlotState.LOCKED;
							MonkeyCardd.ME.slotList[x,y].MarkSlot(drawFinded, true, time);
							time+= 1.75f;
						}
					}
				}
			}
			time+= 0.5f;
            Invoke("OnFinishSnowball", time);
            
		}

        private void OnFinishSnowball()
        {
            this.onUseSnowBall = false;
            this.snowBallcomp.gameObject.SetActive(false);
            this.OnPowerUpComplete();
            MonkeyRoundController.ME.CheckPowerUp();
        }

		private void OnCompleteDiceSun()
		{
			
			MonkeyView.ME.instructionsComp.infoHeader.ActiveHeader (Dictio.ME.Upper("ChooseOneNumber"), 0x369e3b, 0);
			if (MonkeyRoundController.ME.onExtra) MonkeyRoundController.ME.DisableBuyExtra(false); // the card's slots take the choice
            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_dice4"));
		}

		/// <summary>
		/// Unity's bool conversion is false for a null or destroyed object.
		/// </summary>
		public void OnCompleteDaruma ()
		{
			if(this.daruma)
				this.daruma.gameObject.SetActive(false);
		}

		/// <summary>
		/// Acts only while a powerup is in use and the current type is dice. The cast needs the
		/// last entry of calledPowerups to be a DicePowerUp, which then receives the chosen slot's
		/// number.
		/// </summary>
		public void OnSlotDiceChosen(MonkeyCarddSlot slot)
		{
			if (MonkeyRoundController.ME.onUsingPowerup && this.currentType == typeof(DicePowerUp)) 
			{
				MonkeyView.ME.instructionsComp.infoHeader.DesactiveHeader ();
				MonkeyCardd.ME.HideBorder ();
				DicePowerUp dicePower = (DicePowerUp)MonkeyPowerUpController.ME.calledPowerups [MonkeyPowerUpController.ME.calledPowerups.Count - 1];
				Utils.log ("dicePower : >>>" + dicePower);
				dicePower.pickupNumber (slot.number);
			}
		}


		/// <summary>
		/// Clears wildDice and locks each slot matching the draw. Time is not advanced here, so
		/// every match is marked at 0.5 seconds and the dice hides 1 second after the call.
		/// </summary>
		public void DiceWildDraw (MonkeyDraw monkeyDraw)
		{
			this.wildDice = false;
			Utils.log("notifyDicePowerUpWildDraw");
			float time = 0.5f;
			for(int x= 0; x < 5; x++)
			{
				for(int y= 0; y < 5; y++)
				{
					if (MonkeyCardd.ME.slotList [x, y].number == monkeyDraw.number) 
					{
						Utils.log ("Dice Sun mark: " + monkeyDraw.number);
						MonkeyCardd.ME.slotList[x,y].State = CarddSlot.SlotState.LOCKED;
						MonkeyCardd.ME.slotList[x,y].MarkSlot(monkeyDraw, true, time);
					}
				}
			}

			Invoke ("HideDicePowerup", time + 0.5f);
		}

		/// <summary>
		/// Plays "Out" and shrinks the dice over 0.3 seconds. Only then does it clear onUseDice,
		/// complete the powerup, hide the dice and ask the round controller to check powerups.
		/// </summary>
		private void HideDicePowerup()
		{
			this.diceAnimations.Play("Out", null);
			this.dice.transform.DOScale(Statics.VECTOR3_ZERO, 0.3f).OnComplete (delegate {
				this.onUseDice = false;
				this.OnPowerUpComplete ();
				this.dice.gameObject.SetActive(false);
				MonkeyRoundController.ME.CheckPowerUp ();
			});
		}

		#endregion

		#endregion
	}
}
