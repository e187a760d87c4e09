/*
 * Builds a bouncing cluster of numbered mini balls. Initiate instantiates one prefab per preset
 * number, scatters each at random inside a small box at one tenth scale and gives it a MiniBall.
 * TurnOn and TurnOff activate or hide the object and start or stop every ball's impulses. Initiate
 * must run before either switch, since both walk the list it creates.
 */
using System.Collections.Generic;
using com.zalrotor.airong.utils;
using DG.Tweening;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.balls.ballsjumping {
	public class BallsJumpingComp: ZENMERIAComponent {
		public static readonly int TOTAL_MINIBALLS = 20;

		private List<MiniBall> miniballs;
		public PathType pathType = PathType.CatmullRom;

		public void Initiate(AssetController ac) {
			gameObject.AddComponent<ReverseNormals>();

			// Only the first TOTAL_MINIBALLS entries are read; raising it past the array length
			// throws.
			int[] preset = { 68, 13, 34, 55, 45, 72, 27, 39,  10,  18, 58, 24,  3, 74,  8, 23,  1, 32, 25, 49, 60 };
			miniballs = new List<MiniBall>();

			for(int index = 0; index < TOTAL_MINIBALLS; index++) {
				int value = preset[index];
				// Numbers below 9 get a zero pad, so 3 loads "bola03" and 68 loads "bola68".
				string file = value >= 9 ? "bola" : "bola0";
				string assetName = file + value;
				GameObject miniball = ac.GetAsset<GameObject>(assetName);
				GameObject miniballInstance = Instantiate(miniball);
				miniballInstance.AddLayerToObject("CanvasFront", true);
				float posX = RandomUtils.generateRandomInRange(-0.32f, 0.34f);
				float posY = RandomUtils.generateRandomInRange(-0.35f, 0.28f);
				float posZ = RandomUtils.generateRandomInRange(-0.2f, 0.2f);
				miniballInstance.transform.parent = transform;
				miniballInstance.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				miniballInstance.transform.localPosition = new Vector3(posX,posY, posZ);
				miniballInstance.name = "miniball_" + value;
				miniballInstance.transform.AddShadersToObject(true);
				miniballs.Add(miniballInstance.AddComponent<MiniBall>());
			}
		}

		public void TurnOn() {
			gameObject.SetActive(true);
			foreach(var miniball in miniballs) {
				miniball.StartForce();
			}
		}

		public void TurnOff() {
			foreach(var miniball in miniballs) {
				miniball.StopJumping();
			}
			gameObject.SetActive(false);
		}
	}
}
