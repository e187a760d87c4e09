/*
 * Routes the Android back key, which Unity reports as Escape, to one handler: the registered
 * action while a popup is open, the HUD exit while the HUD is secondary or in game, and otherwise
 * the quit-confirmation screen.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.components.hud;
using com.zalrotor.zenmeria.domain.navigation;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.controllers {
public class AndroidButtonsController: ZalrotorSingleton<AndroidButtonsController> {
    private UnityAction backAction;
    /// <summary>
    /// Keeps the singleton across scene loads on Android and destroys it on any other platform.
    /// </summary>
    public void Initiate() {
        if (Application.platform == RuntimePlatform.Android) {
            DontDestroyOnLoad(gameObject);
            return;
        }
        Destroy(gameObject);
    }

    public static void RegisterBackAction(UnityAction action) {
        if (Application.platform == RuntimePlatform.Android) {
            ME.backAction = action;
        }
    }

    private void Update() {
        if (Application.platform != RuntimePlatform.Android) { return; }

        if (Input.GetKeyUp(KeyCode.Escape)) {

            // The action fires once and is then cleared, so each popup has to register its own.
            if (NavigatorServices.MEE.Popup != null) {
                backAction?.Invoke();
                backAction = null;
                return;
            }

            if (Hud.ME?.MStatus == Hud.HudStatus.SECONDARY || Hud.ME?.MStatus == Hud.HudStatus.IN_GAME) {
                if (NavigatorServices.MEE.Loader != null) { return; }
                Hud.ME.ExecuteExitClick();
                return;
            }

            ((NonPrimaryScreen) Screens.CONFIRM_QUIT)?.trigger();
        }
    }
}
}
