/*
 * Bootstraps the Monkey game when Unity calls the Start coroutine. It sets up logging, the main
 * thread, sound and the navigation context, with Monkey as the primary screen and an EN_US player,
 * then builds a SkullZenmeriaMain object wired to MonkeyEngine. After waiting for the cache, it
 * loads the common and Monkey asset bundles and reports each load to that object.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.threads;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.skulls.main;
using com.zalrotor.zenmeria.skulls.main.navigation;
using com.zalrotor.zenmeria.components.hud;
using com.zalrotor.zenmeria.utils;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.monkey.main {
    public class MonkeyStartup : MonoBehaviour {
        MonkeyGameEngine engine { get; } = MonkeyGameEngine.ME;
        private SkullZenmeriaMain skullZenmeriaMain;

        IEnumerator Start() {
            Utils.log("MONKEY STARTUP");

            /* init */
            Utils.init(new ZENMERIAUserDumper());
            ZalrotorInfo.ME.Initiate();
            MainThread.initiate();
            MainThread.setMainThread();
            SoundController.ME.Initiate();
            SkullZENMERIAContext.ME.initiate(new SkullZENMERIAFactory());
            SkullZENMERIANavigatorServices.ME.SetPrimaryScreen(Screens.MONKEY);
            // PlayerInfo.ME is replaced with a fresh instance fixed to the EN_US locale.
            PlayerInfo.ME = new PlayerInfo() { translationLocale = Locale.EN_US };

            // Fields are set right after AddComponent and before Start first yields.
            skullZenmeriaMain = new GameObject("ZENMERIAMain").AddComponent<SkullZenmeriaMain>();
            skullZenmeriaMain.currentGameType = typeof(MonkeyView);
            skullZenmeriaMain.overridePreWelcome = false;
            skullZenmeriaMain.gameEngine = MonkeyEngine.ME;

            // Yields one frame at a time until Unity's cache reports ready, then clears it before
            // any bundle load begins.
            while (!Caching.ready)
                yield return new WaitForEndOfFrame();
            Caching.CleanCache();

            /* engine init */
            CommonAssetController.ME.Initiate((LoaderScreenController)null);
            // The cast tells the compiler which Initiate overload receives the null.
            CommonAssetController.ME.LoadAssets(
                new string[]{ 
                    "commonspriteassets",
                    "commongenericassets",
                    "commonsoundassets",
                    "commonfontassets",
                },
                skullZenmeriaMain.CommonAssetsLoaded
            );

            // Started right after the common load call with no yield between them; completion goes
            // to GameAssetsLoaded.
            MonkeyAssetController.ME.Initiate((LoaderScreenController)null);
            MonkeyAssetController.ME.LoadAssets(
                new string[] {
                    "monkeyspriteassets",
                    "monkeygenericassets",
                    "monkeysoundassets",
                },
                skullZenmeriaMain.GameAssetsLoaded
            );
        }

        private Hud CheckHudForStartup() {
            return new Hud();
        }
    }
}
