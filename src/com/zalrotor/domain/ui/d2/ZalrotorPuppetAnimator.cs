/*
 * Sets up a puppet on its GameObject from assets that an AssetController returns by name. Initiate
 * assigns the animator controller named id plus "_anim_controller", then walks the children:
 * numbered sprite pieces get a sprite built from their texture, rigged pieces get mesh, material
 * and texture, and each renderer is shifted by the same sorting offset. Shaders are added last.
 */
using UnityEngine;
using com.zalrotor.airong.utils.view;

using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;

namespace com.zalrotor.domain.ui.d2 {
    public class ZalrotorPuppetAnimator : ZalrotorComponent {

        private const string MESH_SUFFIX = "_MESH";
        private const string MATERIAL_SUFFIX = "_MAT";
        private const string GEO_SUFFIX = "_GEO";
        private const string RIGGING_SUFFIX = "_rigging";
        private const string CONTROLLER_SUFFIX = "_anim_controller";

        private AssetController currentController;
        private string puppetId;
        private Animator currentAnimator;

        public ZalrotorPuppetAnimator Initiate(string id, AssetController ac, int orderInLayer = 0) {
			
			this.currentController = ac;
			this.puppetId = id;

			this.currentAnimator = GetComponent<Animator> ();
			this.currentAnimator.runtimeAnimatorController = (RuntimeAnimatorController)currentController.GetAsset<RuntimeAnimatorController> (puppetId + CONTROLLER_SUFFIX);

			// Only logs when the controller has no clips; setup still continues.
			if (this.currentAnimator.runtimeAnimatorController.animationClips.Length == 0)
				Utils.logError ("PUPPET ANIMATOR CONTROLLER: No clips attached to animator controller");
			
			this.SearchForObjects (orderInLayer);

			GameObjectUtils.AddShadersToObject (transform, true);

			return this;
		}

        public void StopAnimation() {

            currentAnimator.Stop();
        }   

		private void SearchForObjects(int orderInLayer) {
			
			var piecesCount = this.transform.childCount;

			// Piece numbers run from 1 to the child count with two digits: for id "hero" and 3
			// children the names tried are hero_01, hero_02 and hero_03.
			for (var i = 1; i <= piecesCount; i++) {
				
				var pieceID = this.puppetId + "_" + i.ToString ("00");
			
				foreach (Transform child in transform) {
					
					// A child named exactly the piece id is a sprite piece and ends the search for
					// that number; a child named id plus "_rigging" is searched for a grandson
					// named the id or id plus "_GEO", and the scan of children goes on.
					if (child.name == pieceID) {
						this.SetSprite (child.gameObject,  pieceID, orderInLayer);
						break;
					} else if (child.name == pieceID + RIGGING_SUFFIX) {
						foreach (Transform grandson in child) {
							if (grandson.name == pieceID || grandson.name == pieceID + GEO_SUFFIX) {
								this.SetMeshAndMaterials (grandson.gameObject, pieceID, orderInLayer);
								break;
							}
								
						}
					}
					
				}
			}
		}

		private void SetSprite(GameObject go, string id, int orderInLayer) {
			
			var spriteRenderer = go.GetComponent <SpriteRenderer> ();
			var puppetTexture = this.currentController.GetAsset<Texture2D> (id);

			Sprite newSprite = Sprite.Create (puppetTexture, new Rect(0, 0, puppetTexture.width, puppetTexture.height), new Vector2(0.5f, 0.5f));
			
			spriteRenderer.sprite = newSprite;
			// Added to the order already on the renderer, so the prefab's relative layering is
			// kept.
			spriteRenderer.sortingOrder += orderInLayer;
		}

		private void SetMeshAndMaterials(GameObject go, string id, int orderInLayer) {
			
			var smr = (SkinnedMeshRenderer)go.GetComponent<SkinnedMeshRenderer>();
			var meshFilter = (MeshFilter)go.GetComponent<MeshFilter>();
			
			meshFilter.mesh = currentController.GetAsset<Mesh> (id + MESH_SUFFIX);
			smr.sharedMesh = currentController.GetAsset<Mesh> (id + MESH_SUFFIX);

			smr.material = currentController.GetAsset<Material> (id + MATERIAL_SUFFIX);
			// In Unity, reading material gives the renderer its own instance, so the texture set
			// here does not change the shared asset.
			smr.material.mainTexture = currentController.GetAsset<Texture2D> (id);

			smr.sortingOrder += orderInLayer;
		}
    }
}
