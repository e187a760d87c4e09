/*
 * Manages a particle effect object together with its descendant particle systems. Initiate parents
 * it under a container, sets the sorting order on every Renderer in its hierarchy and collects
 * every ParticleSystem it finds. PlayParticles, StopParticles and ForceStopParticles then loop
 * over that list. SetAttraction switches LateUpdate into pulling the live particles of this
 * object's own system toward a target transform each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.domain.ui.d2 {
	public class ZalrotorParticle : ZalrotorComponent {

		public const bool LOG = false;

		public enum ParticleType
		{
			DEFAULT,
			ATTRACT
		}

		public ParticleSystem current;
		private List<ParticleSystem> childrenParticleSystems;
		private ParticleType pType;
		private Transform attractPoint;
		private float attractionForce;
		private ParticleSystem.Particle[] mParticles;
		private Renderer render;
		
		void Awake()
		{
			current = GetComponent<ParticleSystem>();
			render = current.GetComponent<Renderer>();
			if(!render || !render.sharedMaterial) return;
			// Replaces the material's shader with the one Shader.Find returns for the same name.
			// The old shader stays when none is found.
			Shader currentShader = Shader.Find(render.sharedMaterial.shader.name);
			if(currentShader) render.sharedMaterial.shader = currentShader;
		}

		public void ChangeMaterial(Material mt) => render.sharedMaterial = mt;

		public ZalrotorParticle Initiate(Transform container, int orderInLayer = 0) { 
			childrenParticleSystems = new List<ParticleSystem>();

			transform.SetParent(container);
			transform.localPosition = new Vector3(0,0,0);
			transform.Rotate(new Vector3(0,0,0));

			GameObjectUtils.AddShadersToObject(transform, true);

			// The recursion includes this transform itself, so its own ParticleSystem is in the
			// list too.
			SearchForObjects(transform, orderInLayer);

			return this;
		}

		void SearchForObjects(Transform tt, int orderInLayer )
		{
			ParticleSystem ps = tt.GetComponent<ParticleSystem>();

			if(ps != null)
			{
				childrenParticleSystems.Add(ps);
			}

			Renderer rr = tt.GetComponent<Renderer>();
			if(rr != null) rr.sortingOrder = orderInLayer;

			foreach (Transform child in tt) 
			{        
				SearchForObjects(child, orderInLayer);
			}
		}

		public void PlayParticles(bool loops = false, float delay = 0)
		{
			StartCoroutine(Play(loops, delay));
		}

		IEnumerator Play(bool loops, float delay)
		{
			yield return new WaitForSeconds(delay);
			
			bool error = false;

			if(childrenParticleSystems != null)
			{
				foreach(var item in childrenParticleSystems)
				{
					// Unity's == reports destroyed objects as null, so systems destroyed since
					// Initiate are skipped.
					if(item == null)
					{
						continue;
					}

					item.loop = loops;

					item.Play();
				}
			}
		}

		/// <summary>
		/// StopParticles and ForceStopParticles need Initiate to have built the list first.
		/// </summary>
		public void StopParticles() {
			foreach(var item in childrenParticleSystems) item?.Stop();
		}

		public void ForceStopParticles(){
			foreach(var item in childrenParticleSystems){
				item.Stop();
				item.gameObject.SetActive(false);
			}
		}

		public void SetAttraction(Transform point, float force = 2f)
		{
			pType = ParticleType.ATTRACT;
			attractPoint = point;
			attractionForce = force;
		}

		void LateUpdate()
		{
			if(pType != ParticleType.ATTRACT) return;
			if(!current.isPlaying) return; 
			// The buffer only grows. It is sized to maxParticles so that GetParticles can copy
			// every live particle.
			if (mParticles == null || mParticles.Length < current.maxParticles)
				mParticles = new ParticleSystem.Particle[current.maxParticles];
			var count = current.GetParticles(mParticles);
			Vector3 attractorPosition = attractPoint.position;
			for (var i = 0; i < count; i++)
			{
				// MoveTowards never overshoots the target. With force 2 at 60 fps, each particle
				// moves at most 1/60 × 2 × 10 ≈ 0.33 units per frame.
				mParticles[i].position = Vector3.MoveTowards(mParticles[i].position, attractorPosition, Time.deltaTime  * attractionForce * 10f); 
			}
			current.SetParticles(mParticles, count);
		}



	}
}
