/*
 * Keeps one LobbyAssetController per scene: the ME getter returns the cached instance, otherwise
 * finds one in the scene, otherwise creates a hidden GameObject holding a new one; Awake keeps the
 * first instance and destroys the GameObject of any later duplicate.
 */
using com.zalrotor.domain.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.lobby.controllers {
    public class LobbyAssetController : AssetController {
        private static LobbyAssetController me;
        public static LobbyAssetController ME {
            get {
                if (me == null) {
                    me = GameObject.FindObjectOfType<LobbyAssetController>();
                    if (me == null) {
                        GameObject go = new GameObject();
                        // HideAndDontSave keeps the created object out of the hierarchy and out of
                        // saved scenes.
                        go.hideFlags = HideFlags.HideAndDontSave;
                        me = go.AddComponent<LobbyAssetController>();
                    }
                }

                return LobbyAssetController.me;
            }
        }

        public virtual void Awake() {        
            if (me == null || me == this) me = this;
            else GameObject.Destroy(this.gameObject);
        }
    }
}
