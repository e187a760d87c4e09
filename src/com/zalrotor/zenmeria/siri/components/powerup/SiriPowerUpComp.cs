/*
 * Shows and runs Siri's six power-ups on the card. SetPowerUp maps a type to an icon, which
 * appears at the spot where the power-up was triggered; 2.5 s later the icon asks the round
 * controller to call the power-up. DispatchPowerUp then branches on the controller's power-up: sun
 * and shell complete after a delay or at once, leaf and cloud fly items to the drawn slots and
 * mark them, and rocket and claw continue only when OnRocketColumnChosen or OnSlotClawChosen
 * receives the chosen column or slot. Each branch ends in OnPowerUpComplete, and Reset cancels
 * pending Invokes, coroutines, icons and flying items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.siri.components.card;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.engine.powerups;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.powerup
{
	public class SiriPowerUpComp : PowerUpComp
	{
		/// <summary>
		/// This sort order is shared with RocketArrow's particle, so every power-up effect draws at
		/// the same layer order.
		/// </summary>
		public const int POWERUP_LAYER_ORDER = 45;

		private static readonly Vector3 ICON_SCALE = new Vector3(0.25f, 0.25f, 0.25f);
		private static readonly Vector3 SHELL_STANDBY_SCALE = new Vector3(0.15f, 0.15f, 0.15f);
		/// <summary>
		/// These are the local positions of the parked shell and of the shell on the extra-balls
		/// panel. ParkShell and OnShellPanel move the shell between them.
		/// </summary>
		private static readonly Vector3 SHELL_STANDBY_POSITION = new Vector3(-1.48f, 2.6f, -13f);
		private static readonly Vector3 SHELL_PANEL_POSITION = new Vector3(0f, 3.3f, -13f);

		/// <summary>
		/// This is set even when the type then turns out to be unknown and SetPowerUp throws.
		/// </summary>
		public Type currentType;
		/// <summary>
		/// True from the moment a claw slot is chosen until FinishClaw or Reset. DispatchClaw also
		/// clears it.
		/// </summary>
		public bool onUseClaw { get; private set; }
		/// <summary>
		/// True while the cloud draws are falling, until FinishCloud or Reset.
		/// </summary>
		public bool onUseCloud { get; private set; }

		private ZalrotorParticle particlePowerUp;
		/// <summary>
		/// The icon currently shown. It is null once removed, or once the shell takes the icon
		/// over.
		/// </summary>
		private PowerupIcon powerUp;
		/// <summary>
		/// The shell icon, kept after its power-up is called until FinishShell destroys it. Reset
		/// leaves it in place.
		/// </summary>
		private GameObject shell;
		/// <summary>
		/// The arrow picked for the rocket. FinishRocket or Reset hides it and clears this field.
		/// </summary>
		private RocketArrow chosenArrow;
		/// <summary>
		/// Leaves and clouds created here, kept so Reset can destroy any still on screen. Only
		/// Reset removes entries.
		/// </summary>
		private readonly List<GameObject> flyingItems = new List<GameObject>();

		private SiriPowerUpController controller { get { return SiriPowerUpController.ME; } }

		private void Start()
		{
			// One shine particle is created and reused for every icon. It stays hidden until
			// ShowPowerUp.
			GameObject particle = Instantiate(SiriAssetController.ME.GetAsset<GameObject>("particle_shine_powerup"));
			particlePowerUp = particle.AddComponent<ZalrotorParticle>().Initiate(transform);
			particle.transform.localPosition = new Vector3(0, 0, -1);
			particle.transform.localScale = Statics.VECTOR3_ONE;
			GameObjectUtils.SetOrderInLayer(particle.transform, POWERUP_LAYER_ORDER);
			particlePowerUp.gameObject.SetActive(false);
		}

		#region show and call

		public override void SetPowerUp(Type type)
		{
			currentType = type;
			// Each known type maps to its icon asset name. Any other type throws
			// ZalrotorException.
			if (type == SiriPowerUpController.SUN) ShowPowerUp(PowerupIcon.SUN);
			else if (type == SiriPowerUpController.CLAW) ShowPowerUp(PowerupIcon.CLAW);
			else if (type == SiriPowerUpController.CLOUD) ShowPowerUp(PowerupIcon.CLOUD);
			else if (type == SiriPowerUpController.LEAF) ShowPowerUp(PowerupIcon.LEAF);
			else if (type == SiriPowerUpController.ROCKET) ShowPowerUp(PowerupIcon.ROCKET);
			else if (type == SiriPowerUpController.SHELL) ShowPowerUp(PowerupIcon.SHELL);
			else throw new ZalrotorException("UNKNOWN POWER UP ALERT: " + type);
		}

		private void ShowPowerUp(string type)
		{
			// Only one icon is shown at a time, so any previous icon is destroyed first.
			RemovePowerUpIcon();

			GameObject go = Instantiate(CommonAssetController.ME.GetAsset<GameObject>(type));
			powerUp = go.AddComponent<PowerupIcon>();
			powerUp.mStringPowerup = type;
			go.transform.SetParent(transform);
			// The icon starts turned 160 degrees about y, then swings to 200 and back endlessly,
			// beginning half a second after it starts its 0.4 s grow.
			go.transform.Rotate(new Vector3(0, 160, 0));
			go.transform.localPosition = TriggerPosition();
			go.transform.localScale = Statics.VECTOR3_ZERO;
			go.transform.DOScale(ICON_SCALE, 0.4f);
			go.transform.DORotate(new Vector3(0, 200, 0), 1.5f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f);

			// The shine plays at the icon's x and y, at z -13.
			particlePowerUp.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -13);
			particlePowerUp.gameObject.SetActive(true);
			particlePowerUp.PlayParticles(false);

			SoundController.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("ActivePowerUp"), 1, 0);
			// Invoke looks methods up by name, so renaming CallPowerup breaks this without a
			// compile error.
			Invoke("CallPowerup", 2.5f);
		}

		private void CallPowerup()
		{
			// The icon is captured before the round controller's call. It is not shrunk if it has
			// meanwhile become the shell, which stays on screen.
			GameObject icon = powerUp != null ? powerUp.gameObject : null;
			SiriRoundController.ME.CallPowerUp();
			if (icon != null && icon != shell)
				icon.transform.DOScale(Statics.VECTOR3_ZERO, 0.4f);
		}

		public override void DispatchPowerUp()
		{
			// Unless the controller allows a call, nothing happens here, and onUsingPowerup is not
			// set either.
			if (!controller.canCallPowerUp)
				return;

			SiriRoundController.ME.onUsingPowerup = true;
			SiriPowerUp power = controller.powerup;

			if (power is SunPowerUp)
			{
				controller.callPowerUp();
				// The sun has no card effect here; it completes 1.5 s later through
				// DispatchCallbackPowerup.
				Invoke("DispatchCallbackPowerup", 1.5f);
			}
			else if (power is ShellPowerUp)
			{
				controller.callPowerUp();
				// The icon moves into shell and powerUp is cleared, so RemovePowerUpIcon no longer
				// destroys it. The shell is then parked at once.
				shell = powerUp.gameObject;
				powerUp = null;
				ParkShell();
				OnPowerUpComplete();
			}
			else if (power is LeafPowerUp)
				DispatchLeaf();
			else if (power is CloudPowerUp)
				DispatchCloud();
			else if (power is RocketPowerUp)
				SiriCardd.ME.OnRocketCollumnChoice();
			else if (power is ClawPowerUp)
				DispatchClaw();
		}

		/// <summary>
		/// Named target of the sun and leaf Invokes; renaming it breaks them silently.
		/// </summary>
		private void DispatchCallbackPowerup()
		{
			OnPowerUpComplete();
		}

		#endregion

		#region leaf

		private void DispatchLeaf()
		{
			controller.callPowerUp();
			// The leaf marks one draw: the controller's last power-up result after the call above.
			SiriDraw draw = controller.lastPowerup.draw;
			SiriCarddSlot slot = SiriCardd.ME.getSlot(draw.number);

			// The leaf flies from the trigger spot to the slot and spins once on the way. The mark
			// gets the same 0.8 s delay as the flight.
			GameObject leaf = FlyTo("leaf_power", SlotPosition(slot), 0);
			leaf.transform.DORotate(new Vector3(0, 0, 360), 0.8f, RotateMode.FastBeyond360);
			MarkPowerUpSlot(slot, draw, 0.8f);

			SoundController.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("p_leaf"));
			// Completion waits 2 s, which is longer than FlyTo's flight and shrink.
			Invoke("DispatchCallbackPowerup", 2f);
		}

		#endregion

		#region cloud

		private void DispatchCloud()
		{
			onUseCloud = true;
			controller.callPowerUp();

			// The clouds start 1.2 s apart. With three draws, the delays are 0, 1.2 and 2.4.
			float delay = 0;
			foreach (SiriDraw draw in controller.lastPowerup.draws)
			{
				SiriCarddSlot slot = SiriCardd.ME.getSlot(draw.number);
				GameObject cloud = Instantiate(SiriAssetController.ME.GetAsset<GameObject>("cloud_power"));
				StartCoroutine(RainCloud(new CloudArgs(draw, cloud, SlotPosition(slot), slot, delay)));
				delay += 1.2f;
			}

			SoundController.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("p_cloud"));
			// After the loop, delay holds count × 1.2. With three draws that is 3.6, so
			// FinishCloud runs at 5.1 s, 1.5 s after the last cloud starts.
			Invoke("FinishCloud", delay + 1.5f);
		}

		/// <summary>
		/// Each cloud waits, hidden, at the trigger spot until its turn. It then grows while flying
		/// for 0.6 s to its slot, marks the slot on arrival, and shrinks away after 0.5 s.
		/// </summary>
		private IEnumerator RainCloud(CloudArgs args)
		{
			// The cloud is registered first, so Reset destroys it even if this coroutine is
			// stopped partway.
			flyingItems.Add(args.cloud);
			args.cloud.transform.SetParent(transform);
			GameObjectUtils.SetOrderInLayer(args.cloud.transform, POWERUP_LAYER_ORDER);
			args.cloud.transform.localPosition = TriggerPosition();
			args.cloud.transform.localScale = Statics.VECTOR3_ZERO;

			yield return new WaitForSeconds(args.delay);

			args.cloud.transform.DOScale(ICON_SCALE, 0.3f);
			args.cloud.transform.DOLocalMove(args.pos, 0.6f);

			// This waits for the 0.6 s move to end, so the mark comes as the cloud arrives.
			yield return new WaitForSeconds(0.6f);

			MarkPowerUpSlot(args.slot, args.draw, 0.3f);
			args.cloud.transform.DOScale(Statics.VECTOR3_ZERO, 0.4f).SetDelay(0.5f);
		}

		private void FinishCloud()
		{
			onUseCloud = false;
			OnPowerUpComplete();
			// FinishCloud is the only completion here that asks the round controller to check
			// power-ups again.
			SiriRoundController.ME.CheckPowerUp();
		}

		#endregion

		#region rocket

		public void OnRocketColumnChosen(RocketArrow arrow)
		{
			// Stored so that FinishRocket can hide this arrow 2 s later.
			chosenArrow = arrow;
			controller.callPowerUp(arrow.column);
			SiriDraw draw = controller.lastPowerup.draw;
			// The slot marked is the one holding the number of lastPowerup.draw after the column
			// call above.
			MarkPowerUpSlot(SiriCardd.ME.getSlot(draw.number), draw, 0.8f);

			SoundController.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("p_rocket"));
			Invoke("FinishRocket", 2f);
		}

		private void FinishRocket()
		{
			// This needs chosenArrow to still be set. A Reset before this point cancels this
			// Invoke and hides the arrow itself.
			chosenArrow.Hide();
			chosenArrow.gameObject.SetActive(false);
			chosenArrow = null;
			OnPowerUpComplete();
		}

		#endregion

		#region claw

		private void DispatchClaw()
		{
			// The claw flag stays false until a slot is actually chosen.
			onUseClaw = false;
			// While the round is on extras, DisableBuyExtra(false) runs before the mascot takes
			// over.
			if (SiriRoundController.ME.onExtra)
				SiriRoundController.ME.DisableBuyExtra(false);
			SiriMascotController.ME.OnPowerupClaw();
		}

		public void OnSlotClawChosen(SiriCarddSlot slot)
		{
			// Set before the mascot's animation, so onUseClaw is already true while the claw
			// moves.
			onUseClaw = true;
			SiriCardd.ME.HideBorder();
			// The mascot gets the slot's world position. Whenever it invokes the callback, the
			// controller is called with the slot number, that slot is marked, and FinishClaw is
			// scheduled 1.5 s later.
			SiriMascotController.ME.OnClawChosen(slot.transform.position, () =>
			{
				controller.callPowerUp(slot.number);
				MarkPowerUpSlot(slot, controller.lastPowerup.draw, 0.3f);
				SoundController.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("p_claw"));
				Invoke("FinishClaw", 1.5f);
			});
		}

		private void FinishClaw()
		{
			onUseClaw = false;
			OnPowerUpComplete();
		}

		#endregion

		#region shell

		// The shell waits aside while it pays the extra balls of the round
		public override void StandBy()
		{
			// Any icon still shown is destroyed first, then the existing shell is parked. shell
			// must already be set, or ParkShell throws.
			RemovePowerUpIcon();
			ParkShell();
		}

		private void ParkShell()
		{
			// Killing first stops OnShellPanel's endless swing and any earlier move, so the new
			// tweens are not overridden.
			shell.transform.DOKill();
			shell.transform.DOLocalMove(SHELL_STANDBY_POSITION, 0.6f);
			shell.transform.DOScale(SHELL_STANDBY_SCALE, 0.5f);
		}

		// On the extra balls the shell takes the big ball's place: the extras it pays cost nothing
		public void OnShellPanel()
		{
			shell.transform.DOKill();
			shell.transform.DOLocalMove(SHELL_PANEL_POSITION, 0.6f);
			shell.transform.DOScale(ICON_SCALE, 0.5f);
			// The swing starts only after the 0.6 s move has ended.
			shell.transform.DORotate(new Vector3(0, 200, 0), 1.5f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetDelay(0.6f);
			SoundController.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("p_shell1"));
		}

		public void FinishShell()
		{
			// shell is cleared at once. The local copy makes the shrink callback destroy this
			// object even if a new shell is set in the meantime.
			GameObject finished = shell;
			shell = null;
			finished.transform.DOKill();
			finished.transform.DOScale(Statics.VECTOR3_ZERO, 0.5f).OnComplete(() => Destroy(finished));
			SoundController.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("p_shell2"));
		}

		#endregion

		#region common

		public void Reset()
		{
			// Every pending Invoke (CallPowerup and the finish methods) and every falling cloud is
			// cancelled, so nothing completes after a reset.
			CancelInvoke();
			StopAllCoroutines();
			onUseClaw = onUseCloud = false;

			// The shell is left alone here, so it survives a Reset.
			RemovePowerUpIcon();
			particlePowerUp.gameObject.SetActive(false);

			foreach (GameObject item in flyingItems)
				Destroy(item);
			flyingItems.Clear();

			if (chosenArrow != null)
			{
				chosenArrow.Hide();
				chosenArrow.gameObject.SetActive(false);
				chosenArrow = null;
			}
		}

		private void RemovePowerUpIcon()
		{
			if (powerUp == null)
				return;
			powerUp.transform.DOKill();
			Destroy(powerUp.gameObject);
			powerUp = null;
		}

		// where the last power-up was triggered on the card
		private Vector3 TriggerPosition()
		{
			return SiriCardd.ME.powerUpPosition[SiriCardd.ME.lastPUPActivePos];
		}

		// a slot (line, column) stands at the spot (2 * line + 1, 2 * column + 1) of the 11x11 power-up grid
		private Vector3 SlotPosition(SiriCarddSlot slot)
		{
			BingoTuple tuple = SiriCardd.ME.GetSlotPosition(slot);
			return SiriCardd.ME.powerUpPosition[SiriCardd.ME.shellPositions[tuple.first * 2 + 1, tuple.second * 2 + 1]];
		}

		/// <summary>
		/// The item starts at the trigger spot at icon size. After the given delay it travels to
		/// target in 0.8 s, then shrinks to zero after a 0.3 s pause. It stays in flyingItems for
		/// Reset.
		/// </summary>
		private GameObject FlyTo(string asset, Vector3 target, float delay)
		{
			GameObject item = Instantiate(SiriAssetController.ME.GetAsset<GameObject>(asset));
			flyingItems.Add(item);
			item.transform.SetParent(transform);
			GameObjectUtils.SetOrderInLayer(item.transform, POWERUP_LAYER_ORDER);
			item.transform.localPosition = TriggerPosition();
			item.transform.localScale = ICON_SCALE;
			DOTween.Sequence()
				.Append(item.transform.DOLocalMove(target, 0.8f).SetDelay(delay))
				.Append(item.transform.DOScale(Statics.VECTOR3_ZERO, 0.4f).SetDelay(0.3f));
			return item;
		}

		private void MarkPowerUpSlot(SiriCarddSlot slot, SiriDraw draw, float delay)
		{
			// A MISSING slot keeps its state; any other slot is set to SHOW_PATTERN before
			// marking. powerupForCheck ties the slot to the power-up result that marked it.
			if (slot.State != CarddSlot.SlotState.MISSING)
				slot.State = CarddSlot.SlotState.SHOW_PATTERN;
			slot.powerupForCheck = controller.lastPowerup;
			slot.MarkSlot(draw, true, delay);
		}

		#endregion
	}
}
