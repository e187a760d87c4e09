/*
 * Full-screen entry tied to a Gamee and a LoaderScreen. SetController supplies the asset
 * controller, the asset ids and the view type, and PreLoadAssets then asks that controller to
 * preload those ids.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.games;

namespace com.zalrotor.domain.navigation
{
    public class PrimaryScreen : Screen
    {
        public Gamee Gamee { get; private set; }
        public AssetController AssetController { get; private set; }
        public string[] AssetIds { get; private set; }
        public System.Type View { get; private set; }
        public LoaderScreen Loader { get; private set; }
        /// <summary>
        /// Untyped and settable by any caller; nothing here reads it.
        /// </summary>
        public object Engine { get; set; }

        public PrimaryScreen(string id, Gamee gamee, LoaderScreen loader) : base(id)
        {
            Gamee = gamee;
            Loader = loader;
        }

        public void SetController(AssetController controller, string[] assetsIds,
            System.Type view)
        {
            AssetController = controller;
            View = view;
            AssetIds = assetsIds;
        }

        public void PreLoadAssets()
        {
            // Calling this before SetController throws.
            if (AssetController == null) 
                throw new ZalrotorException("AssetController not set to pre load screen: " + id);

            // Example: a deviceMemory of 1024 returns with nothing preloaded, while 2048 preloads
            // AssetIds.
            if (ZalrotorInfo.ME.deviceMemory < 1536) return; //no preloading  
            AssetController.PreLoadAssets(AssetIds);

        }
    }
}
