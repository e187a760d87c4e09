/*
 * Unity component that builds and owns the canvases that screens are placed on. Awake creates two
 * camera-space canvases under this object: a back one for secondary screens, and a front one drawn
 * above it for popups and loaders. Shortly afterwards it re-applies the camera and scaling.
 * trigger instantiates a screen's prefab on the matching canvas and attaches the screen's
 * controller, and the release methods destroy those children. Screens lists the named loader,
 * primary, secondary and popup screens used for navigation.
 */
using UnityEngine;
using System;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.controllers.popup;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.airong.utils;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.zalrotor.domain.controllers;

namespace com.zalrotor.zenmeria.domain.navigation {
	public class NavigatorMonoBehaviour : ZENMERIAComponent {
		private Canvas backCanvas;
		private Canvas frontCanvas;
		private SecondaryScreenController secondaryController;
		private PopupScreenController popupController;
		private LoaderScreenController loaderController;
		private GameObject loaderGameObject;

		private void Awake() {
			// Kept across scene loads, so both canvases and any open screens persist with it.
			DontDestroyOnLoad(gameObject);

			GameObject backCanvasGo = new GameObject();
			backCanvasGo.name = "backCanvas";
			backCanvasGo.transform.parent = transform;
			backCanvas = backCanvasGo.AddComponent<Canvas>();
			// Renders through the main camera 15 units away with sorting order 100. The front
			// canvas uses 2 units and order 120, so it draws over this one.
			backCanvas.renderMode = RenderMode.ScreenSpaceCamera;
			backCanvas.worldCamera = Camera.main;
			backCanvas.planeDistance = 15;
			backCanvas.sortingOrder = 100;

			CanvasScaler canvasScaler = backCanvasGo.AddComponent<CanvasScaler>();
			// Scales with screen size and matches height fully (match 1), using the reference
			// resolution and pixels per unit from the variant controller.
			canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
			canvasScaler.referencePixelsPerUnit = ZalrotorSingleton<VariantController>.ME.PixelsPerUnit;
			canvasScaler.referenceResolution = ZalrotorSingleton<VariantController>.ME.CanvasScale;
			canvasScaler.matchWidthOrHeight = 1;

			GraphicRaycaster backCanvasGraphicRayCaster = backCanvasGo.AddComponent<GraphicRaycaster>();
			// Raycasts ignore back-facing graphics and are blocked by 3D objects in front of the
			// UI.
			backCanvasGraphicRayCaster.ignoreReversedGraphics = true;
			backCanvasGraphicRayCaster.blockingObjects = GraphicRaycaster.BlockingObjects.ThreeD;


			GameObject frontCanvasGo = new GameObject();
			frontCanvasGo.name = "frontCanvas";
			frontCanvasGo.transform.parent = transform;
			frontCanvas = frontCanvasGo.AddComponent<Canvas>();
			frontCanvas.renderMode = RenderMode.ScreenSpaceCamera;
			frontCanvas.worldCamera = Camera.main;
			// Closer plane distance and higher sorting order than the back canvas keep popups and
			// loaders on top.
			frontCanvas.planeDistance = 2;
			frontCanvas.transform.position = new Vector3(frontCanvas.transform.position.x, frontCanvas.transform.position.y, -1);
			frontCanvas.sortingOrder = 120;


			CanvasScaler frontCanvasScaler = frontCanvasGo.AddComponent<CanvasScaler>();
			frontCanvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			frontCanvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
			frontCanvasScaler.referencePixelsPerUnit = ZalrotorSingleton<VariantController>.ME.PixelsPerUnit;
			frontCanvasScaler.referenceResolution = ZalrotorSingleton<VariantController>.ME.CanvasScale;
			frontCanvasScaler.matchWidthOrHeight = 1;

			// Same raycast settings as the back canvas.
			GraphicRaycaster frontCanvasGraphicRayCaster = frontCanvasGo.AddComponent<GraphicRaycaster>();
			frontCanvasGraphicRayCaster.ignoreReversedGraphics = true;
			frontCanvasGraphicRayCaster.blockingObjects = GraphicRaycaster.BlockingObjects.ThreeD;

			// Calls ResetCameras 0.1 s later by its string name, so renaming that method breaks
			// this call without a compile error.
			Invoke("ResetCameras", 0.1f);
		}

		public void trigger(Invocation screenInvocation) {
			try {
				// The canvas is chosen by the direct base type of the screen's controller class. A
				// controller two levels below SecondaryScreenController or PopupScreenController
				// matches neither branch.
				Type controllerType = screenInvocation.Screen.screenController.BaseType;
				GameObject go = null;
				if (controllerType == typeof(SecondaryScreenController)) {
					// Secondary screens instantiate the prefab named by the screen id onto the
					// back canvas.
					go = Instantiate((screenInvocation.Screen.assetController).GetAsset<GameObject>(screenInvocation.Screen.id));
					go.transform.SetParent(backCanvas.transform);
				} else if (controllerType == typeof(PopupScreenController)) {
					// Every popup clones the shared GenericPopup prefab onto the front canvas and
					// takes the screen id as its object name.
					go = Instantiate((screenInvocation.Screen.assetController).GetAsset<GameObject>("GenericPopup"));
					go.transform.SetParent(frontCanvas.transform);
					go.name = screenInvocation.Screen.id;
				} else {
					Utils.log("screenInvocation.Screen.screenController: " + screenInvocation.Screen.screenController);
					// For any other type go stays null. The RectTransform access below then
					// throws, and the catch only logs the message.
					Utils.logError("invalid classType: " + controllerType, true);
				}

				// Resets scale, offsets and local position relative to the new parent canvas.
				// offsetMax uses VECTOR2_ONE here, while loaders use VECTOR2_ZERO.
				RectTransform rt = go.GetComponent<RectTransform>();
				rt.localScale = Statics.VECTOR3_ONE;
				rt.offsetMin = Statics.VECTOR2_ZERO;
				rt.offsetMax = Statics.VECTOR2_ONE;
				rt.localPosition = Statics.VECTOR3_ZERO;


				if (controllerType != null && controllerType == typeof(SecondaryScreenController)) {
					// Adds the screen's own controller type as a component at runtime and
					// initiates it at once with the invocation's carry data. Only the latest
					// secondary and popup controllers are kept in the fields.
					secondaryController = go.AddComponent(screenInvocation.Screen.screenController) as SecondaryScreenController;
					secondaryController.Initiate(screenInvocation.carry);
				} else if (controllerType != null && controllerType == typeof(PopupScreenController)) {
					popupController = go.AddComponent(screenInvocation.Screen.screenController) as PopupScreenController;
					popupController.Initiate(screenInvocation.carry);
				}
			} catch (Exception e) {
				Utils.log(e.Message);
			}
		}

		public LoaderScreenController triggerLoader(LoaderScreen loaderScreen) {
			// GAME_LOADER is loaded from Resources under Loader/, and every other loader comes
			// from the common asset controller.
			loaderGameObject = Instantiate(loaderScreen.id == Screens.GAME_LOADER.id ? Resources.Load<GameObject>("Loader/" + loaderScreen.id) : CommonAssetController.ME.GetAsset<GameObject>(loaderScreen.id));
			// Loaders share the front canvas with popups, so releasePopup has to tell them apart.
			loaderGameObject.transform.SetParent(frontCanvas.transform);
			loaderGameObject.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ONE;
			loaderGameObject.GetComponent<RectTransform>().offsetMin = Statics.VECTOR2_ZERO;
			loaderGameObject.GetComponent<RectTransform>().offsetMax = Statics.VECTOR2_ZERO;
			loaderGameObject.GetComponent<RectTransform>().localPosition = Statics.VECTOR3_ZERO;

			Type controllerType = loaderScreen.ControllerType;
			// When the loader screen has no controller type, no component is added and null is
			// returned. The instance stays and releaseLoader still removes it.
			return controllerType != null ? loaderController = loaderGameObject.AddComponent(controllerType) as LoaderScreenController : null;
		}


		/// <summary>
		/// Destroys every child of the back canvas and forgets the current secondary controller.
		/// </summary>
		public void releaseSecondary() {
			foreach (Transform t in backCanvas.transform) {
				Destroy(t.gameObject);
			}

			secondaryController = null;
		}

		public void releasePopup() {
			foreach (Transform t in frontCanvas.transform) {
				// Keeps only children that carry a LoaderScreenController. A loader created
				// without a controller type has none, so it is destroyed here along with the
				// popups.
				if (t.GetComponent<LoaderScreenController>() != null) {
					continue;
				}
				Destroy(t.gameObject);
			}

			popupController = null;
		}

		public void releaseLoader() {
			// Destroys only the most recent loader, because loaderGameObject is overwritten on
			// each triggerLoader.
			Destroy(loaderGameObject);
			loaderController = null;
		}

		public void ResetCameras() {
			// Adds a PhysicsRaycaster to the main camera; each call adds one more.
			Camera.main.gameObject.AddComponent<PhysicsRaycaster>();

			// Rebinds both canvases to the camera that is main at this moment.
			backCanvas.worldCamera = Camera.main;
			frontCanvas.worldCamera = Camera.main;

			// Re-applies the variant's resolution and pixels per unit to both canvas scalers and
			// to any other scalers under this object.
			CanvasScaler[] scalers = GetComponentsInChildren<CanvasScaler>();
			foreach (CanvasScaler cs in scalers) {
				cs.referenceResolution = ZalrotorSingleton<VariantController>.ME.CanvasScale;
				cs.referencePixelsPerUnit = ZalrotorSingleton<VariantController>.ME.PixelsPerUnit;
			}
		}

		/// <summary>
		/// Unlike releasePopup, this also destroys loaders, and it leaves the stored controller
		/// fields as they were.
		/// </summary>
		public void releaseAll() {
			foreach (Transform t in backCanvas.transform) Destroy(t.gameObject);
			foreach (Transform t in frontCanvas.transform) Destroy(t.gameObject);
		}

		// Lifecycle events
		public void OnApplicationPause(bool pause) {
			// A pause is reported to the navigator services as deactivation, and a resume as
			// activation.
			if (pause) NavigatorServices.MEE.notifyDeactivation();
			else NavigatorServices.MEE.notifyActivation();
		}
	}

	/// <summary>
	/// Static list of navigation screens; each primary screen names the loader shown for it.
	/// </summary>
	public class Screens {
		public static readonly LoaderScreen GAME_LOADER = new LoaderScreen("GAME_LOADER");
		public static readonly LoaderScreen SIRI_LOADER = new LoaderScreen("SIRI_LOADER");
		public static readonly LoaderScreen MONKEY_LOADER = new LoaderScreen("MONKEY_LOADER");
		public static readonly LoaderScreen BAT_LOADER = new LoaderScreen("BAT_LOADER");

		/// <summary>
		/// LOBBY passes null where the game screens pass their VBB object, and it shares
		/// GAME_LOADER, which triggerLoader loads from Resources.
		/// </summary>
		public static readonly PrimaryScreen LOBBY = new PrimaryScreen("LOBBY", null, Screens.GAME_LOADER);
		public static readonly PrimaryScreen SIRI = new PrimaryScreen("SIRI", SiriVBB.ME, Screens.SIRI_LOADER);
		public static readonly PrimaryScreen MONKEY = new PrimaryScreen("MONKEY", MonkeyVBB.ME, Screens.MONKEY_LOADER);
		public static readonly PrimaryScreen BAT = new PrimaryScreen("BAT", BatVBB.ME, Screens.BAT_LOADER);

		public static readonly SecondaryScreen STORE_SCREEN = new SecondaryScreen("StoreScreen");
		public static readonly SecondaryScreen TIME_BONUS_SCREEN = new SecondaryScreen("TimeBonusScreen");
		public static readonly SecondaryScreen POWER_UP_SCREEN = new SecondaryScreen("PowerupScreen");
		public static readonly SecondaryScreen LOGIN = new SecondaryScreen("LoginScreen");

		public static readonly PopupScreen REVERSE = new PopupScreen("ReversePopup");
		public static readonly PopupScreen INSUFFICIENT_STATS = new PopupScreen("InsufficientStatsPopup");
		public static readonly PopupScreen ERROR = new PopupScreen("ErrorPopup");
		public static readonly PopupScreen FAN_PAGE_LIKE = new PopupScreen("FanPageLikePopup");
		/// <summary>
		/// Some popups pass TWICE_TO_DISMISS and NO_BACK_DISMISS, while the others rely on
		/// PopupScreen's defaults.
		/// </summary>
		public static readonly PopupScreen BLOCKED = new PopupScreen("BlockedPopup", DismissMode.TWICE_TO_DISMISS, DismissMode.NO_BACK_DISMISS);
		public static readonly PopupScreen VERSION_INFO = new PopupScreen("VersionInfo");
		public static readonly PopupScreen NETWORK_FAIL = new PopupScreen("NetworkPopup", DismissMode.TWICE_TO_DISMISS, DismissMode.NO_BACK_DISMISS);
		public static readonly PopupScreen INBOX = new PopupScreen("InboxPopup", DismissMode.TWICE_TO_DISMISS, DismissMode.NO_BACK_DISMISS);
		public static readonly PopupScreen LOGOUT_FACEBOOK = new PopupScreen("LogOutFacebookPopup");
		public static readonly PopupScreen CONFIRM_QUIT = new PopupScreen("ConfirmQuit");
		public static readonly PopupScreen TIMEOUT_LOGIN = new PopupScreen("TimeoutLoginPopup", DismissMode.TWICE_TO_DISMISS, DismissMode.NO_BACK_DISMISS);
		public static readonly PopupScreen CHANGE_LANGUAGE = new PopupScreen("ChangeLanguage");
		public static readonly PopupScreen PAYMENT_WAIT = new PopupScreen("PaymentWaitPopup");
		public static readonly PopupScreen PAYMENT_ERROR = new PopupScreen("PaymentErrorPopup", DismissMode.TWICE_TO_DISMISS, DismissMode.NO_BACK_DISMISS);
	}
}
