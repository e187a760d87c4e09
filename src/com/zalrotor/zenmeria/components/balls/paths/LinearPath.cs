/*
 * Uses the same counting scheme as CircularPath, but the route is a single waypoint, so each
 * UpdatePath replaces the whole route with the next landing slot. Slots form a 7 by 3 grid from
 * posX and posY at depth posZ, listed row by row from the top, after one extra point one unit
 * above the first slot.
 */
using DG.Tweening;
using UnityEngine;
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.components.balls.paths {
	public class LinearPath: Path {
		public Vector3[] currentPath;

		private readonly Vector3[] waypoints = {
			new Vector3(-2, 8.5f, 3)
		};

		/// <summary>
		/// Reading the static posX and posY here works although they are declared below, since
		/// static fields are set before any instance exists.
		/// </summary>
		private readonly Vector3[] finalDestiny = {
			new Vector3(posX[0], posY[0]+1, posZ),
			new Vector3(posX[0], posY[0], posZ),
			new Vector3(posX[1], posY[0], posZ),
			new Vector3(posX[2], posY[0], posZ),
			new Vector3(posX[3], posY[0], posZ),
			new Vector3(posX[4], posY[0], posZ),
			new Vector3(posX[5], posY[0], posZ),
			new Vector3(posX[6], posY[0], posZ),
			new Vector3(posX[0], posY[1], posZ),
			new Vector3(posX[1], posY[1], posZ),
			new Vector3(posX[2], posY[1], posZ),
			new Vector3(posX[3], posY[1], posZ),
			new Vector3(posX[4], posY[1], posZ),
			new Vector3(posX[5], posY[1], posZ),
			new Vector3(posX[6], posY[1], posZ),
			new Vector3(posX[0], posY[2], posZ),
			new Vector3(posX[1], posY[2], posZ),
			new Vector3(posX[2], posY[2], posZ),
			new Vector3(posX[3], posY[2], posZ),
			new Vector3(posX[4], posY[2], posZ),
			new Vector3(posX[5], posY[2], posZ),
			new Vector3(posX[6], posY[2], posZ)
		};

		private static readonly float[] posX = {
			-1.8f,
			-0.3f,
			1.1f,
			2.6f,
			4.0f,
			5.4f,
			6.8f
		};

		private static readonly float[] posY = {
			11.3f,
			9.8f,
			8.2f
		};

		public static readonly int posZ = 10;

		public PathType pathType = PathType.CatmullRom;
		public int updateCount, ballCount;
		private readonly int totalUpdates;

		public LinearPath(int totalUpdates) {
			this.totalUpdates = totalUpdates;
			CreatePath();
		}

		public Vector3[] CreatePath() {
			ballCount = 0;
			updateCount = totalUpdates;
			currentPath = waypoints;
			return waypoints;
		}

		public void UpdatePath() {
			// With totalUpdates 22 the first call yields (6.8, 8.2, 10) and the last yields (-1.8,
			// 12.3, 10); calling more times than totalUpdates indexes -1 and throws.
			currentPath[currentPath.Length-1] = finalDestiny[updateCount-1];
			ballCount++;
			LogDestiny();
			updateCount--;
		}

		private void LogPath() {
			string cPath = "";
			for(int i= 0; i < currentPath.Length; i++)
				cPath += "\n" + currentPath[i].ToString() + " ";
		}

		private void LogDestiny() {
			string dest = "" + currentPath[currentPath.Length-1].ToString();
		}

		/// <summary>
		/// Returns a copy one shorter, skipping entries that Unity's approximate Vector3 equality
		/// matches to remove. If none match, the last entry is dropped; extra matches leave zero
		/// vectors at the end.
		/// </summary>
		private Vector3[] RemovePath(Vector3[] indices, Vector3 remove){
			Vector3[] newIndices = new Vector3[indices.Length - 1];
			for (int i = 0, j = 0; i < indices.Length; i++){
				if (indices[i] != remove && j < newIndices.Length){
					newIndices[j] = indices[i];
					j += 1;
				}
			}
			return newIndices;
		}

	}
}
