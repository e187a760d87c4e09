/*
 * Builds a 3D glass container of physics balls and a diamond, plus a 2D big-bonus panel showing
 * the pot's coin and power amounts. Awake creates everything under one holder object.
 * GetRandomBall picks the balls nearest the pipe point and animates them into it, deleting each
 * one. If more balls are requested than remain, GetDiamond runs afterwards and ends in
 * FillContainer, which slides the glass out, spawns newContainerBalls and slides it back. The
 * balls list and newContainerBalls are shared between these steps, so a direct GetDiamond call
 * refills with whatever count was last set, which is zero initially.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using com.zalrotor.airong.base_.behaviours.coroutineholder;
using com.zalrotor.airong.models;
using com.zalrotor.airong.network;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.tutorial;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.platforms;
using com.zalrotor.domain.ui;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.base_.custom.table;
using com.zalrotor.zenmeria.components.base_.custom.table.firstandnexts;
using com.zalrotor.zenmeria.constants;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.bonus;
using com.zalrotor.zenmeria.domain.cards;
using com.zalrotor.zenmeria.models;
using com.zalrotor.zenmeria.settings;
using com.zalrotor.zenmeria.tutorial.steps;

namespace com.zalrotor.zenmeria.components.popup.timebonus {
	public class TimeBonusBalls : NativeShake
	{
		private ZalrotorText mTextChipBonus;
		private ZalrotorText mTextPowerBonus;

		private GameObject m3DHolder;
		private GameObject glass;
		private Transform diamond;
		private TimeBonusDiamondPrize diamondPrize;
		
		/// <summary>
		/// Shares its x with GLASS_X_IN, so it is the suction target when the glass sits in its
		/// shown position.
		/// </summary>
		private readonly Vector3 pipePoint = new Vector3(GLASS_X_IN, -0.82f, -0.729f);
		private readonly Vector3 diamondPipePoint = new Vector3(7.107f, 6.150f, 0.08f);
		private readonly List<string> ballTypes = new List<string>
		{
			"TimeBonusChipBall",
			"TimeBonusPowerBall",
			"TimeBonusEspecialBall"
		};

		/// <summary>
		/// Live set of balls in the container: RemoveBall takes from it, FillContainer adds to it,
		/// and shake and slide animations act on every entry.
		/// </summary>
		private List<GameObject> balls;
		/// <summary>
		/// Written only by GetRandomBall when the request exceeds the ball count, and read by
		/// FillContainer. With 5 balls and 8 requested it becomes 28 - 3 = 25.
		/// </summary>
		private int newContainerBalls;
		/// <summary>
		/// Captured in Awake before any animation, so GetDiamond can put the diamond back exactly
		/// where it started.
		/// </summary>
		private Vector3 diamondInit;
		private Quaternion diamondinitRot;

		private GameObject showDiamond;

		private ZalrotorImage bgBigBonus;
		private ZalrotorImage chipIcon;
		private ZalrotorImage powerIcon;
		private ZalrotorText titleText;
		
		/// <summary>
		/// GLASS_TIME is the slide duration. The X constants are the shown and hidden x positions
		/// of the glass and of the display diamond.
		/// </summary>
		private const float GLASS_TIME = 1.25f;
		private const float GLASS_X_IN = -1.06f;
		private const float GLASS_X_OUT = -5.5f;
		private const float DIAMOND_X_IN = 1.74f;
		private const float DIAMOND_X_OUT = 5.5f;

		public void Awake()
		{
			transform.FindChild("BackgroundFooter").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("daily_base2"), true);

			bgBigBonus = transform.FindChild("BackgroundBigBonus").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bigbonus"), true);
			chipIcon = bgBigBonus.transform.FindChild("ChipIcon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconchip"), true);
			powerIcon = bgBigBonus.transform.FindChild("PowerIcon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconenergy"), true);
			titleText = bgBigBonus.transform.FindChild("TitleText").gameObject.AddComponent<ZalrotorText>();
			titleText.text = Dictio.ME.Get("bigBonus").ToUpper();

			mTextChipBonus = bgBigBonus.transform.FindChild("ChipText").gameObject.AddComponent<ZalrotorText>();
			mTextChipBonus.text = "---";
			mTextPowerBonus = bgBigBonus.transform.FindChild("PowerText").gameObject.AddComponent<ZalrotorText>();
			mTextPowerBonus.text = "---";

			m3DHolder = new GameObject("TimeBonus3DHolder");

			//GLASS
			glass = Instantiate(CommonAssetController.ME.GetAsset<GameObject>("TimeBonusBallHolder"));
			// Every 3D object is parented to m3DHolder, so OnDestroy can clean them all up through
			// that one object.
			glass.transform.SetParent(m3DHolder.transform);
			glass.transform.AddShadersToObject();
			glass.GetComponent<Renderer>().sortingOrder = 105;
			// Kinematic, so the balls collide with the glass but physics never pushes the glass.
			glass.AddComponent<Rigidbody>().isKinematic = true;
			Renderer[] childs = glass.transform.FindChild("special_holder").GetComponentsInChildren<Renderer>();
			foreach(Renderer child in childs)
				child.sortingOrder = 105;

			diamond = glass.transform.FindChild("special_holder/Diamond");
			diamondInit = diamond.transform.position;
			diamondinitRot = diamond.transform.rotation;

			//SPAWN INITIAL BALLS
			balls = new List<GameObject>();
			// Lays out moneysBeforePot balls in rows of five, 0.5 apart. Integer division picks
			// the row: i = 7 gives x = -2.1 + 0.5*2 = -1.1 and y = -1.5 - 0.5*1 = -2.0.
			for (int i = 0; i < BonusController.ME.bonus.moneysBeforePot; ++i) 
			{
				GameObject ball = Instantiate(CommonAssetController.ME.GetAsset<GameObject>( RandomUtils.getRandom(ballTypes) ));
				ball.transform.SetParent(m3DHolder.transform);
				ball.transform.position = new Vector3(-2.1f + 0.5f * (i % 5), -1.5f - 0.5f * (i / 5), -0.87f);
				ball.GetComponent<Renderer>().sortingOrder = 105;
				ball.AddComponent<SphereCollider>();
				ball.AddComponent<Rigidbody>();
				ball.transform.AddShadersToObject();
				balls.Add(ball);
			}
			
			// The mesh is flipped before the MeshCollider is added, so the collider is built with
			// inward-facing triangles and holds the balls inside. It is flipped back afterwards so
			// rendering keeps the original winding.
			InvertMesh(glass.GetComponent<MeshFilter>().mesh);
			glass.AddComponent<MeshCollider>();
			InvertMesh(glass.GetComponent<MeshFilter>().mesh);

			//DIAMOND
			diamondPrize = Instantiate<GameObject>(CommonAssetController.ME.GetAsset<GameObject>("TimeBonusDiamondHolder")).AddComponent<TimeBonusDiamondPrize>();
			// Set before parenting. SetParent keeps the world position by default, so this is
			// effectively a world position.
			diamondPrize.transform.localPosition = new Vector3(0f,0.5f,0f);
			diamondPrize.transform.SetParent(m3DHolder.transform);
			
			showDiamond = Instantiate<GameObject>(CommonAssetController.ME.GetAsset<GameObject>("TimeBonusDiamond"));
			showDiamond.transform.SetParent(m3DHolder.transform);
			showDiamond.GetComponentInChildren<Renderer>().sortingOrder = 105;
			showDiamond.transform.localScale = new Vector3(2f, 2f, 2f);
			showDiamond.transform.AddShadersToObject();
			// Spins the display diamond once every 10 seconds, linearly and forever (-1 loops).
			showDiamond.transform.FindChild("Diamond").DOLocalRotate(new Vector3(0f,360f,0f), 10f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
			showDiamond.transform.position = new Vector3(DIAMOND_X_IN, -1.6f, 0);
			showDiamond.transform.Rotate(new Vector3(5f, 0f, 0f));
		}

		/// <summary>
		/// Gives each ball a random sideways push of up to ±300 and an upward push of 90 to 350, so
		/// shaken balls always rise.
		/// </summary>
		public override void OnShake()
		{
			base.OnShake();
			for(int i = 0; i < balls.Count; i++)
			{
				Rigidbody rb = balls[i].GetComponent<Rigidbody>();
				float forceX = RandomUtils.generateRandomInRange(-300f, 300f);
				float forceY = RandomUtils.generateRandomInRange(90f, 350f);
				rb.AddRelativeForce(new Vector3(forceX, forceY, 0f));
			}
		}

		public void InitiateBonus(Bonus bonus)
		{
			mTextChipBonus.text = bonus.pot.coins.ToString();
			mTextPowerBonus.text = bonus.pot.powers.ToString();
		}

		/// <summary>
		/// The first ballsNum balls fill the selection. Each later ball replaces the first selected
		/// ball, in list order, that is farther from pipePoint than it is. All balls also get a
		/// 3-second shake aimed toward the pipe.
		/// </summary>
		public void GetRandomBall(int ballsNum = 1)
		{
			ParticleSystem suction = glass.transform.Find("special_holder/air_suction").GetComponent<ParticleSystem>();
			List<GameObject> selectedBalls = new List<GameObject>();

			bool doDiamond = false;
			// Asking for more balls than exist means the container will be emptied and then the
			// diamond taken.
			if(ballsNum > balls.Count)
            {
				doDiamond = true;
				newContainerBalls = 28 - (ballsNum - balls.Count);
            }

			foreach (GameObject ball in balls)
			{
				Vector3 velocity = (pipePoint - ball.transform.localPosition);
				ball.transform.DOShakePosition(3f, velocity.normalized * 0.05f);

				if (selectedBalls.Count < ballsNum)
				{
					selectedBalls.Add(ball);
				}
				else
				{
					for (int i = 0; i < selectedBalls.Count; ++i)
					{
						if (Vector3.Distance(pipePoint, ball.transform.localPosition) < Vector3.Distance(pipePoint, selectedBalls[i].transform.localPosition))
						{
							selectedBalls[i] = ball;
							break;
						}
					}
				}
			}

			suction.gameObject.SetActive(true);

			if (selectedBalls.Count > 0)
			{
				for (int i = 0; i < selectedBalls.Count; ++i)
				{
					// Each ball first moves in straight lines to a point one unit below the pipe
					// at about 6 units per second, then rises into the pipe at about 10 units per
					// second. Durations are computed from positions at this moment.
					Vector3 sideY = new Vector3(pipePoint.x, pipePoint.y-1f, pipePoint.z);
					// Copied per iteration so each closure removes its own ball rather than
					// reading the shared loop variable.
					int index = i;
					DOTween.Sequence()
						.Append(selectedBalls[i].transform.DOMoveX(sideY.x, (Vector3.Distance(sideY, selectedBalls[i].transform.localPosition) / 6f)).SetEase(Ease.Linear))
						.Join(selectedBalls[i].transform.DOMoveY(sideY.y, (Vector3.Distance(sideY, selectedBalls[i].transform.localPosition) / 6f)).SetEase(Ease.Linear))
						.Append(selectedBalls[i].transform.DOMove(pipePoint, Vector3.Distance(pipePoint, selectedBalls[i].transform.localPosition) / 10f).SetEase(Ease.Linear))
						.AppendCallback(() => RemoveBall(selectedBalls[index]))
						.SetDelay(0.5f + 0.4f * i)
						.AppendCallback(() => suction.gameObject.SetActive(false))
						.Play();

					// Scheduled separately from the ball sequences. The last ball's start delay
					// plus one second, for example i = 2 gives 0.5 + 0.8 + 1 = 2.3 seconds.
					if (doDiamond && i == selectedBalls.Count - 1) DOTween.Sequence().AppendCallback(GetDiamond).SetDelay(0.5f + (0.4f * i + 1));
				}
			}
			else
            {
				// Only reached with no balls selected. If the request went past an empty
				// container, the diamond goes at once.
				if (doDiamond) GetDiamond();
			}
		}

		/// <summary>
		/// Tweens are killed before Destroy, so the shake or move tweens stop acting on the
		/// destroyed transform.
		/// </summary>
		private void RemoveBall(GameObject ball)
        {
			balls.Remove(ball);
			ball.transform.DOKill();
			Destroy(ball);
		}

		/// <summary>
		/// Shakes the diamond for one second, then sucks it to diamondPipePoint (local space) while
		/// shrinking to 0.75. It then restores scale, position and rotation, hides it, waits 0.5
		/// seconds and refills the container.
		/// </summary>
		public void GetDiamond()
		{
			ParticleSystem suction = glass.transform.Find("special_holder/air_suction").GetComponent<ParticleSystem>();
			suction.gameObject.SetActive(true);
			DOTween.Sequence()
				.Append(diamond.DOShakeRotation(1f, new Vector3(0f, 5f, 5f)))
				.Append(diamond.DOLocalMove(diamondPipePoint, 1f).SetEase(Ease.InCubic))
				.Join(diamond.DOScale(0.75f, 1f).SetEase(Ease.InSine))
				.AppendCallback(() => {
					diamond.localScale = Statics.VECTOR3_ONE;
					diamond.position = diamondInit;
					diamond.rotation = diamondinitRot;
					diamond.gameObject.SetActive(false);
					suction.gameObject.SetActive(false);
				})
				.AppendInterval(0.5f)
				.AppendCallback(FillContainer);
		}

		/// <summary>
		/// The glass slides out over 1.25 seconds. The diamond reappears and the new balls spawn
		/// near GLASS_X_OUT (-5.7 + 0.4 per column). After 0.5 seconds, everything slides back in
		/// together.
		/// </summary>
		private void FillContainer()
		{
			DOTween.Sequence()
				.Append(glass.transform.DOLocalMoveX(GLASS_X_OUT, GLASS_TIME))
				.AppendCallback(() =>
				{
					diamond.gameObject.SetActive(true);
					for (int i = 0; i < newContainerBalls; ++i)
					{
						GameObject ball = Instantiate(CommonAssetController.ME.GetAsset<GameObject>(RandomUtils.getRandom(ballTypes)));
						ball.transform.SetParent(m3DHolder.transform);
						ball.transform.position = new Vector3(-5.7f + 0.4f * (i % 5), -1.5f - 0.5f * (i / 5), -0.87f);
						ball.GetComponent<Renderer>().sortingOrder = 105;
						ball.AddComponent<SphereCollider>();
						ball.AddComponent<Rigidbody>();
						ball.transform.AddShadersToObject();
						balls.Add(ball);
					}
				})
				.AppendInterval(0.5f)
				.AppendCallback(() =>
				{
					foreach(GameObject ball in balls)
						ball.transform.DOLocalMoveX((GLASS_X_IN + (ball.transform.localPosition.x - glass.transform.localPosition.x)), 1.15f);
				})
				.Join(glass.transform.DOLocalMoveX(GLASS_X_IN, GLASS_TIME));
		}

		public void ShowDiamond()
		{
		}

		private void ResetDiamond()
		{
			diamond.transform.position = diamondInit;
			diamond.transform.rotation = diamondinitRot;
			diamond.transform.localScale = Statics.VECTOR3_ONE;
		}

		/// <summary>
		/// Moves balls, glass, display diamond and panel together. Balls keep their offset from the
		/// glass, and the panel's anchored x goes to -11 when shown and 365 when hidden.
		/// </summary>
		public void SetVisibilityBottomItems(bool isVisible)
		{
			if (isVisible)
			{
				DOTween.Sequence()
					.AppendCallback(() =>
					{
						foreach(GameObject ball in balls)
							ball.transform.DOLocalMoveX((GLASS_X_IN + (ball.transform.localPosition.x - glass.transform.localPosition.x)), 1.15f);
					})
					.Join(glass.transform.DOLocalMoveX(GLASS_X_IN, GLASS_TIME))
					.Join(showDiamond.transform.DOLocalMoveX(DIAMOND_X_IN, GLASS_TIME))
					.Join(bgBigBonus.GetComponent<RectTransform>().DOAnchorPosX(-11, GLASS_TIME));
			}
			else 
			{
				DOTween.Sequence()
					.AppendCallback(() =>
					{
						foreach(GameObject ball in balls)
							ball.transform.DOLocalMoveX((GLASS_X_OUT + (ball.transform.localPosition.x - glass.transform.localPosition.x)), 1.15f);
					})
					.Join(glass.transform.DOLocalMoveX(GLASS_X_OUT, GLASS_TIME))
					.Join(showDiamond.transform.DOLocalMoveX(DIAMOND_X_OUT, GLASS_TIME))
					.Join(bgBigBonus.GetComponent<RectTransform>().DOAnchorPosX(365, GLASS_TIME));
			}
		}

		/// <summary>
		/// Reversing the whole index array reverses each triangle's vertex order, which flips its
		/// facing. For example, [0,1,2,3,4,5] becomes [5,4,3,2,1,0].
		/// </summary>
		private void InvertMesh(Mesh mesh)
		{
			mesh.triangles = mesh.triangles.Reverse().ToArray();
		}

		/// <summary>
		/// m3DHolder is never parented to this object, so it has to be torn down here. Its tweens
		/// are killed first so nothing animates destroyed objects.
		/// </summary>
		public void OnDestroy()
		{
			if (m3DHolder != null)
			{
				ZalrotorComponent.KillAllTween(m3DHolder.transform);
				Destroy(m3DHolder);
			}
		}
	}
}
