/*
 * Base game screen component: it registers itself as View.MEE when awakened, calls
 * instantiateRoundController, and marks itself loaded on Start. Subclasses supply the HUD pieces,
 * dauber handling and power-up notifications. The sprite helpers fetch a sprite by name from
 * CommonAssetController and attach it as a ZalrotorImage to a Component's or GameObject's
 * hierarchy.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.components.gamesettings;
using com.zalrotor.zenmeria.components.level;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.paytable;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using UnityEngine;

namespace com.zalrotor.zenmeria.main.games {
    public abstract class View : ZalrotorComponent {
        public static View MEE;
		public bool isLoaded = false;
        public PlayButtonController playButtonController;

        /// <summary>
        /// Each awakened view replaces MEE, so the most recent one is what PowerUp.view and other
        /// readers see.
        /// </summary>
        protected virtual void Awake() {
            MEE = this;
            instantiateRoundController();
        }

        protected virtual void Start() {
            // Under Unity's order Awake runs first, so by the time isLoaded is true, MEE is set
            // and the round controller setup has already been called.
            isLoaded = true;
        }

        public abstract void notifyPowerUpTrigger(object powerup, BingoTuple tuple);

        public abstract void instantiateRoundController();

        /// <summary>
        /// Reads RoundController.MEE on each access rather than storing it.
        /// </summary>
        protected RoundController roundController => RoundController.MEE;

        public abstract LevelBar getLevelBar();
        public abstract PowerUpComp getPowerUpComp();
        public abstract Instructions getInstructions();
        public abstract DauberPanel getDauberPanel();
        public abstract Mascot getMascot();
        public abstract Paytable getPaytable();
        public abstract void OnEnergyChange(bool preventReset = false);

        public abstract void OnDauber();
        public abstract void OffDauber();

        //Component - common game sprite util
        protected ZalrotorImage setCommonChildSprite(Component parent, string name, string sprite, bool preserveAspect = true) => TransformChildAddComponent<ZalrotorImage>(parent, name).SetSprite(CommonAssetController.ME.GetSprite(sprite), preserveAspect);
        /// <summary>
        /// Unlike setCommonChildSprite, this adds the image directly to go's own object;
        /// preserveAspect defaults to true.
        /// </summary>
        protected ZalrotorImage setCommonSprite(Component go, string sprite, bool preserveAspect = true) => go.gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite(sprite), preserveAspect);

        //GameObject - common game sprite util
        protected ZalrotorImage setCommonChildSprite(GameObject parent, string name, string sprite, bool preserveAspect = true) => TransformChildAddComponent<ZalrotorImage>(parent, name).SetSprite(CommonAssetController.ME.GetSprite(sprite), preserveAspect);
        protected ZalrotorImage setCommonSprite(GameObject go, string sprite, bool preserveAspect = true) => go.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite(sprite), preserveAspect);
    }
}
