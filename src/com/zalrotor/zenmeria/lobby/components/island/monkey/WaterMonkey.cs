/*
 * Scrolls a water shader's wave offset every frame, in the editor as well, by writing _WaveOffset
 * on the renderer's shared material, so every object using that material moves in step; it returns
 * quietly when the renderer or the material is missing.
 */
using UnityEngine;

namespace com.zalrotor.zenmeria.lobby.components.island.monkey {
/// <summary>
/// Water monkey.
/// </summary>
	[ExecuteInEditMode]
	public class WaterMonkey : MonoBehaviour {

		// Update is called once per frame
		void Update () {
            Renderer renderer = GetComponent (typeof(Renderer)) as Renderer;
			if (!renderer) {
				return;
			}

            Material mat = renderer.sharedMaterial;
			if (!mat) {
				return;
			}

			Vector4 v = mat.GetVector ("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");
            float f = Time.time / 20;
            Vector4 vf = v * (f * waveScale);
			// Each component is wrapped into [0,1): with Time.time 40, _WaveScale 0.5 and
			// WaveSpeed.x 1.3, the factor is 2 * 0.5 = 1 and the x offset becomes 0.3.
			Vector4 offset4 = new Vector4 (Mathf.Repeat (vf.x, 1), Mathf.Repeat (vf.y, 1), Mathf.Repeat (vf.z, 1), Mathf.Repeat (vf.w, 1));

			mat.SetVector ("_WaveOffset", offset4);
		}
	}
}
