/*
 * Entry point that boots the app in a fixed order. It registers power-up classes, then starts the
 * dictionary, utilities, controllers, main thread, Facebook, the main object, variant and sound,
 * and finally `MainContext`. It then waits for Unity's cache system and clears the cache when the
 * app version changed. After that it plays loader music, activates AppsFlyer, sets the Siri unlock
 * flag and loads common assets.
 */
using System.Collections;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.threads;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.appsflyer;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.fb;
using com.zalrotor.zenmeria.bat.engine.powerups;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.monkey.engine.powerups;
using com.zalrotor.zenmeria.siri.engine.powerups;
using com.zalrotor.zenmeria.utils;
using UnityEngine;

namespace com.zalrotor.zenmeria.main.main {
    public class Startup : MonoBehaviour {
        /// <summary>
        /// Unity runs an `IEnumerator` `Start` as a coroutine, so the `yield` statements split
        /// startup across frames.
        /// </summary>
        public IEnumerator Start() {
            InitializeIosClasses();
            
            StaticDictio.ME.initiate();
            
            Utils.init(new ZENMERIAUserDumper());
            ZalrotorSingleton<AndroidButtonsController>.ME.Initiate();
            ZalrotorSingleton<ZalrotorInfo>.ME.Initiate();
            // `Start` runs on Unity's main thread, so calling `setMainThread` here records that
            // thread.
            MainThread.initiate();
            MainThread.setMainThread();
            
            Shader.WarmupAllShaders();
            Input.multiTouchEnabled = false;
            FBController.ME.initiate(new FBEngine());

            new GameObject("ZENMERIAMain").AddComponent<ZENMERIAMain>();

            ZalrotorSingleton<VariantController>.ME.GetVariant();

            ZalrotorSingleton<SoundController>.ME.Initiate();
            MainContext.ME.initiate();
            
            while (!Caching.ready) yield return new WaitForEndOfFrame();
            
            // On a first run the stored value defaults to `""` and never equals the version, so
            // the cache is cleared once and the version stored. Later launches of the same version
            // skip this step.
            if (Application.version != ZalrotorSingleton<ZalrotorLocalStorage>.ME.GetString("localVersion", "")) {
                Caching.CleanCache();
                ZalrotorSingleton<ZalrotorLocalStorage>.ME.SetString("localVersion", Application.version);
            }

            yield return new WaitForEndOfFrame();

            ZalrotorSingleton<SoundController>.ME.PlayMusic(Resources.Load<AudioClip>("Loader/PipaVB_Trilha_v2"), 1f, true);

            Utils.printHeader();
            
            AppsFlyer.ME.Activate(Application.platform);
            
            // Written on every launch, so the flag is always 1 after startup.
            ZalrotorSingleton<ZalrotorLocalStorage>.ME.SetInt("Siri_Unlock", 1);
            // Loads the common assets that `PrimaryScreenController.triggerReload` checks through
            // `commonAssetsLoaded`.
            ZENMERIAMain.ME.LoadCommonAssets();
        }
        
        /// <summary>
        /// Builds one instance of each power-up type of the three games and discards them; only
        /// running their constructors matters here.
        /// </summary>
        private void InitializeIosClasses(){
            //SIRI
            var pSun = new SunPowerUp();
            var pClaw = new ClawPowerUp();
            var pCloud = new CloudPowerUp();
            var pLeaf= new LeafPowerUp();
            var pRocket= new RocketPowerUp();
            var pShell = new ShellPowerUp();
            
            //MONKEY
            var pCoin = new CoinPowerUp();
            var pEnergy = new EnergyPowerUp();
            var pDaruma = new DarumaPowerUp();
            var pDice = new DicePowerUp();
            var pSnowball = new SnowballPowerUp();
            var pWeapon = new KatanaPowerUp();
            
            //BAT
            var pFlashlight = new FlashlightPowerUp();
            var pStalactite = new StalactitePowerUp();
            var pMushroom = new MushroomPowerUp();
            var pSpider = new SpiderPowerUp();
            var pCrystal= new CrystalPowerUp();
            var pSlotball = new SlotballPowerUp();
        }        
    }
}
