/*
 * Loads primary screens, the lobby and the three games, as Unity scenes. `Awake` registers each
 * loader type and, for each primary screen, its asset controller, asset bundle ids and view type.
 * A switch unloads the outgoing assets, starts the new engine and loads the new assets. It then
 * loads the scene asynchronously, reports the screen through the callback and asks the navigator
 * to release the loader. The loader is removed only when `initiateConditions` reaches 2; a view
 * component is then added to the scene's `Main Camera` and awaited.
 */
using System;
using System.Collections;
using com.zalrotor.airong.error;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.asset;
using com.zalrotor.zenmeria.bat.asset;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.lobby.controllers;
using com.zalrotor.zenmeria.lobby.main;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.monkey.asset;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.zenmeria.siri.asset;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace com.zalrotor.zenmeria.main.main.navigation {
    public class PrimaryScreenController : MonoBehaviour {
        private PrimaryScreen current;
        /// <summary>
        /// Screen being loaded; `LoadScene` and `InjectCodeToScene` read it after `triggerIntern`
        /// returns.
        /// </summary>
        private PrimaryScreen loading;
        /// <summary>
        /// One-shot callback, cleared once it has run.
        /// </summary>
        private Action<PrimaryScreen> returnAction;

        /// <summary>
        /// Counts start conditions toward 2.
        /// </summary>
        private int initiateConditions;

        public void Awake() {
            Screens.GAME_LOADER.SetLoader<GameLoader>();
            
            Screens.SIRI_LOADER.SetLoader<SiriLoader>();
            Screens.MONKEY_LOADER.SetLoader<MonkeyLoader>();
            Screens.BAT_LOADER.SetLoader<BatLoader>();
            
            Screens.LOBBY.SetController(LobbyAssetController.ME,
                new[] {
                    "lobbyspriteassets",
                    "lobbygenericassets",
                    "lobbysoundassets",
                    "lobbygame"
                },
                typeof(LobbyView));
            Screens.SIRI.SetController(SiriAssetController.ME,
                new[] {
                    "sirispriteassets",
                    "sirigenericassets",
                    "sirisoundassets",
                    "sirilocutionassets",
                    "sirigame"
                }, typeof(SiriView));
            Screens.MONKEY.SetController(MonkeyAssetController.ME,
                new[] {
                    "monkeyspriteassets",
                    "monkeygenericassets",
                    "monkeysoundassets",
                    "monkeygame"
                },
                typeof(MonkeyView));
            Screens.BAT.SetController(BatAssetController.ME,
                new[] {
                    "batspriteassets",
                    "batgenericassets",
                    "batsoundassets",
                    "batgame"
                },
                typeof(BatView));
        }

        private void triggerIntern(PrimaryScreen newPs, PrimaryScreen currentPs, Action<PrimaryScreen> returnAction) {
            // The lobby starts at 1, so the single `TryInitiatePrimaryScreen` call from
            // `LoadScene` makes 2. A game starts at 0 and needs a second call as well.
            initiateConditions = newPs == Screens.LOBBY ? 1 : 0;
            
            current = currentPs;
            loading = newPs;
            // Null on the first load, so nothing is unloaded. The next line then starts the new
            // screen's engine.
            current?.AssetController.UnloadAssets();
            ((Engine) loading.Engine).initiate();
            this.returnAction = returnAction;

            // `LoadAssets` calls `GoToScene` when loading is done, which begins the scene load.
            LoadSceneAssets(loading.AssetController, loading.AssetIds, loading.Loader.Controller);
        }

        public void trigger(PrimaryScreen newPs, PrimaryScreen currentPs, Action<PrimaryScreen> returnAction) {
            // Clears DOTween's tweens before the loader shows and the assets change.
            DOTween.Clear(true);
            // Showing the loader first sets `Loader.Controller`, which `triggerIntern` then passes
            // to `LoadSceneAssets`.
            NavigatorServices.MEE.triggerLoad(newPs.Loader);
            triggerIntern(newPs, currentPs, returnAction);
        }

        public void triggerReload(PrimaryScreen currentPs, Action<PrimaryScreen> returnAction) {
            // In this branch no loader is shown, no scene loads and `returnAction` is never
            // called.
            if (!ZENMERIAMain.ME.commonAssetsLoaded) {
                CommonAssetController.ME.Reset();
                ZENMERIAMain.ME.LoadCommonAssets();
            }
            else {
                // A reload always returns to the lobby behind the generic game loader.
                NavigatorServices.MEE.triggerLoad(Screens.GAME_LOADER);
                triggerIntern(Screens.LOBBY, currentPs, returnAction);
            }
        }

        private void LoadSceneAssets(AssetController ac, string[] assetIds, LoaderScreenController lsc) {
            ac.Initiate(lsc);
            ac.LoadAssets(assetIds, GoToScene);
        }

        private void GoToScene() {
            StartCoroutine(LoadScene());
        }

        private IEnumerator LoadScene() {
            // The asset controller names the scene, which Unity loads by default in place of the
            // current scenes.
            yield return SceneManager.LoadSceneAsync(loading.AssetController.GetScene());
            // Cleared after use so the callback fires once per switch.
            if (returnAction != null) {
                returnAction(loading);
                returnAction = null;
            }
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            Camera.main.backgroundColor = Color.green;
            // This call counts toward `initiateConditions`.
            MainNavigatorServices.ME.tryReleaseLoad();
        }

        public void TryInitiatePrimaryScreen(Action removeLoader) {
            // Only the call that makes exactly 2 goes on. A third call makes 3 and returns, until
            // `triggerIntern` resets the count.
            if (++initiateConditions != 2) return;            
            if (loading != null) StartCoroutine(InjectCodeToScene(removeLoader));
            else
                throw new ZalrotorException("Primary Screen loading is null");
        }

        private IEnumerator InjectCodeToScene(Action removeLoader) {
            yield return new WaitForEndOfFrame();
            
            var newScene = SceneManager.GetActiveScene();
            var objs = newScene.GetRootGameObjects();
            // `Main Camera` must be a root object; if it is missing, `mc` is null and
            // `AddComponent` throws.
            var mc = Array.Find(objs, item => item.name == "Main Camera");
            // If the added component is not a `View`, `view` is null. The wait is then skipped and
            // the loader removed after one frame.
            var view = mc.AddComponent(loading.View) as View;
            while (view != null && !view.isLoaded) {
                yield return new WaitForEndOfFrame();
            }
            
            yield return new WaitForEndOfFrame();
            removeLoader?.Invoke();
        }
    }
}
