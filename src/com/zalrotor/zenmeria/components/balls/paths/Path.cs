/*
 * CreatePath resets and returns a route; UpdatePath retargets its end for the next ball.
 */
using UnityEngine;
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.components.balls.paths {
	public interface Path {
		Vector3[] CreatePath();
		void UpdatePath();
	}
}
