/*
 * Keeps one shared SiriAssetController. The ME getter returns the cached instance, else one found
 * in the scene, else adds one to a new hidden GameObject that is not saved. Awake destroys any
 * later duplicate.
 */
using com.zalrotor.domain.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.controllers {
    public class SiriAssetController : AssetController {
        private static SiriAssetController me;

        public static SiriAssetController ME {
            get {
                if (me != null)
                    return me;

                me = FindObjectOfType<SiriAssetController>();

                if (me != null)
                    return me;

                me = new GameObject {
                        hideFlags = HideFlags.HideAndDontSave
                }.AddComponent<SiriAssetController>();

                return me;
            }
        }

        protected void Awake () {
            // An instance that wakes after another is registered destroys its whole GameObject,
            // not just this component.
            if (me == null || me == this)
                me = this;
            else
                Destroy(gameObject);
        }
    }
}
