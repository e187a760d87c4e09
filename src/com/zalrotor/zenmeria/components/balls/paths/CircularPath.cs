/*
 * Ball path that keeps a fixed 20-point route. On each UpdatePath it points the last waypoint at
 * the next landing slot from finalDestiny, walking that table from the back. currentPath is the
 * waypoints array itself, not a copy, so the overwrite persists and CreatePath resets only the
 * counters.
 */
using DG.Tweening;
using UnityEngine;
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.components.balls.paths {
	public class CircularPath: Path {
		private readonly Vector3[] waypoints = {
			new Vector3(-3, 9.5f, 8),
			new Vector3(-0.5f, 9.2f, 8),
			new Vector3(-0.3f, 8.5f, 8),
			new Vector3(-1, 8, 8),
			new Vector3(-1.5f, 7, 8),
			new Vector3(-1, 6.7f, 8),
			new Vector3(0, 6.8f, 8),
			new Vector3(0.3f, 7, 8),
			new Vector3(0.2f, 7.3f, 8),
			new Vector3(0.3f, 7.8f, 8),
			new Vector3(0.1f, 9, 8),
			new Vector3(0.1f, 10, 8),
			new Vector3(2, 9.5f, 8),
			new Vector3(2, 8, 8),
			new Vector3(2, 7.5f, 8),
			new Vector3(5.6f, 7.5f, 8),
			new Vector3(7, 9, 8),
			new Vector3(6, 11, 8),
			new Vector3(3.7f, 11.2f, 8),
			new Vector3(3.36f, 9.1f, 8)
		};

		private readonly Vector3[] finalDestiny = {
			new Vector3(-0.2f, 9, 8),
			new Vector3(0.9f, 9, 8),
			new Vector3(0.9f, 8.1f, 8),
			new Vector3(-0.2f, 8.1f, 8),
			new Vector3(-0.2f, 7.13f, 8),
			new Vector3(0.9f, 7.13f, 8),
			new Vector3(1.9f, 7.13f, 8),
			new Vector3(1.9f, 8.11f, 8),
			new Vector3(1.9f, 9, 8),
			new Vector3(3, 9, 8),
			new Vector3(3, 8.11f, 8),
			new Vector3(3, 7.13f, 8),
			new Vector3(4, 7.13f, 8),
			new Vector3(4.9f, 7.16f, 8),
			new Vector3(5.89f, 7.1f, 8),
			new Vector3(5.87f, 8.1f, 8),
			new Vector3(5.9f, 9, 8),
			new Vector3(5, 9, 8),
			new Vector3(4, 9, 8),
			new Vector3(4, 8.1f, 8),
			new Vector3(5, 8.1f, 8)
		};

		public Vector3[] currentPath;
		public PathType pathType = PathType.CatmullRom;
		public int updateCount, ballCount;
		private readonly int totalUpdates;

		/// <summary>
		/// totalUpdates must be between 1 and 21, the length of finalDestiny. UpdatePath may be
		/// called that many times per CreatePath; one more call indexes -1 and throws.
		/// </summary>
		public CircularPath(int totalUpdates) {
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
			// With totalUpdates 21 the first call lands on (5, 8.1, 8), the second on (4, 8.1, 8).
			currentPath[currentPath.Length - 1] = finalDestiny[updateCount-1];
			ballCount++;
			updateCount--;
		}

		private void LogPath() {
			string cPath = "";
			for(int i= 0; i < currentPath.Length; i++) {
				cPath += "\n" + currentPath[i].ToString() + " ";;
			}
		}

		private void LogDestiny() {
			string dest = "" + currentPath[currentPath.Length-1].ToString();
		}

	}
}
