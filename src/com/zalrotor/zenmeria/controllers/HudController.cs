/*
 * Builds and runs a top-menu HUD that persists across scenes. Initiate loads the CanvasHUD prefab
 * and an EventSystem, keeps both across scene loads, and wires the TopMenu buttons to click
 * handlers. Clicking a button toggles a single menu panel, which is created from prefabs passed to
 * SetMenuPanels and tracked in currentPanel. Opening a panel swaps the store button for an exit
 * button that closes the panel again. The settings panel loads and saves the music and effects
 * switches in local storage and mutes the sound controller to match. Initiate must run before any
 * button method, and SetMenuPanels must run before any panel opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.domain.domain.dictio;

namespace com.zalrotor.zenmeria.controllers
{
	public class HudController : ZalrotorSingleton<HudController>
	{
		public bool GameStarted { get; private set; }
		private Canvas canvasHUD;
		private Button settingsButton;
		private Button chatButton;
		private Button coinsButton;
		private Button exitButton;
		private Button storeButton;
		/// <summary>
		/// The one panel that is open, or type NONE when none is; the click handlers compare
		/// against it to choose between closing and switching.
		/// </summary>
		private CurrentPanel currentPanel;
		/// <summary>
		/// Indexed by the ItemType ordinal, so SETTINGS reads slot 0 and COINS reads slot 2; the
		/// array needs a slot for every type that gets opened.
		/// </summary>
		private GameObject[] panelPrefabs;

		private struct CurrentPanel
		{
			public GameObject gameObject;
			public ItemType type;
		}

		public enum ItemType
		{
			SETTINGS,
			CHAT,
			COINS,
			STORE,
			NONE,
			EXIT
		}

		/// <summary>
		/// Initiate this instance.
		/// </summary>
		public void Initiate()
		{
			// A second call returns here, so the HUD canvas and EventSystem are created only once.
			if (GameStarted)
				return;
			
			//Creating canvasHUD
			GameObject hudPrefab = (GameObject)Resources.Load ("CanvasHUD");
			GameObject hudClone = GameObject.Instantiate (hudPrefab) as GameObject;
			canvasHUD = hudClone.GetComponent<Canvas> ();
			Object.DontDestroyOnLoad (hudClone);
			
			//Creating EventSystem
			GameObject goEventSystem = new GameObject();
			goEventSystem.name = "EventSystem";
			goEventSystem.AddComponent<UnityEngine.EventSystems.EventSystem>();
			// forceModuleActive makes this module the active input module, so the HUD buttons
			// receive clicks.
			goEventSystem.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>().forceModuleActive = true;
			Object.DontDestroyOnLoad(goEventSystem);

			// Starting with no panel means the first click on settings or coins opens a panel
			// rather than closing one.
			currentPanel.gameObject = null;
			currentPanel.type = ItemType.NONE;

			//Finding each button and adding click callbacks
			Transform pivot = hudClone.transform.Find ("TopMenu");
		
			GameObject settingsButtonTemp = pivot.Find ("SettingsButton").gameObject;
			if (settingsButtonTemp != null)
			{
				settingsButton = settingsButtonTemp.GetComponent<Button>();
				settingsButton.onClick.AddListener(SettingsButtonClickHandler);
			}
		
			GameObject chatButtonTemp = pivot.Find ("ChatButton").gameObject;
			if (chatButtonTemp != null)
			{
				chatButton = chatButtonTemp.GetComponent<Button>();
				chatButton.onClick.AddListener(ChatButtonClickHandler);
			}
		
			GameObject coinsButtonTemp = pivot.Find ("PointsButton").gameObject;
			if (coinsButtonTemp != null)
			{
				coinsButton = coinsButtonTemp.GetComponent<Button>();
				coinsButton.onClick.AddListener(CoinsButtonClickHandler);
			}

			GameObject exitButtonTemp = pivot.Find ("ExitButton").gameObject;
			if (exitButtonTemp != null)
			{
				exitButton = exitButtonTemp.GetComponent<Button>();
				exitButton.onClick.AddListener(ExitButtonClickHandler);
			}

			GameObject storeButtonTemp = pivot.Find ("StoreButton").gameObject;
			if (storeButtonTemp != null)
			{
				storeButton = storeButtonTemp.GetComponent<Button>();
				// The store button uses the coins handler, so it toggles the same COINS panel.
				storeButton.onClick.AddListener(CoinsButtonClickHandler);
			}

			// The HUD starts in store mode, with exit hidden and store shown.
			SetHudStore ();
			GameStarted = true;
		}

		public void SetHudStore()
		{
			DisableButton (ItemType.EXIT);
			EnableButton (ItemType.STORE);
		}

		/// <summary>
		/// Removes every listener on exit before adding one. A non-null action replaces the
		/// default, and null restores the handler that shows the loader.
		/// </summary>
		public void SetHudExit(UnityAction exitAction = null)
		{
			DisableButton (ItemType.STORE);
			EnableButton (ItemType.EXIT);

			if (exitAction != null) {
				exitButton.onClick.RemoveAllListeners();
				exitButton.onClick.AddListener (exitAction);
			}
			else {
				exitButton.onClick.RemoveAllListeners();
				exitButton.onClick.AddListener(ExitButtonClickHandler);
			}
		}

		private void ExitButtonClickHandler()
		{
			ZalrotorSingleton<LoaderView>.ME.ShowLoader ();
		}

		private void GoToLobby()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene ("lobby");
		}

		private void CoinsButtonClickHandler()
		{
			// A click while the coins panel is open closes it. Otherwise any other open panel is
			// closed first, so only one panel exists at a time.
			if (currentPanel.type == ItemType.COINS) {
				CloseAndDestroyPanel();
			}
			else {
				CloseAndDestroyPanel();
				LoadAndOpenPanel(ItemType.COINS);
			}
		}

		private void ChatButtonClickHandler()
		{
		}

		private void SettingsButtonClickHandler()
		{
			if (currentPanel.type == ItemType.SETTINGS) {
				CloseAndDestroyPanel();
			}
			else {
				CloseAndDestroyPanel();
				LoadAndOpenPanel(ItemType.SETTINGS);
			}
		}

		/// <summary>
		/// Shows a button by activating its GameObject. NONE matches no case and does nothing, and
		/// the button must have been found in Initiate.
		/// </summary>
		public void EnableButton(ItemType type)
		{
			switch (type)
			{
			case ItemType.SETTINGS:
				settingsButton.gameObject.SetActive(true);
				break;
			case ItemType.CHAT:
				chatButton.gameObject.SetActive(true);
				break;
			case ItemType.COINS:
				coinsButton.gameObject.SetActive(true);
				break;
			case ItemType.STORE:
				storeButton.gameObject.SetActive(true);
				break;
			case ItemType.EXIT:
				exitButton.gameObject.SetActive(true);
				break;
			}
		}
		
		public void DisableButton(ItemType type)
		{
			switch (type)
			{
			case ItemType.SETTINGS:
				settingsButton.gameObject.SetActive(false);
				break;
			case ItemType.CHAT:
				chatButton.gameObject.SetActive(false);
				break;
			case ItemType.COINS:
				coinsButton.gameObject.SetActive(false);
				break;
			case ItemType.STORE:
				storeButton.gameObject.SetActive(false);
				break;
			case ItemType.EXIT:
				exitButton.gameObject.SetActive(false);
				break;
			}
		}

		public void SetMenuPanels(GameObject[] panels)
		{
			panelPrefabs = panels;
		}
		
		public void LoadAndOpenPanel(ItemType type)
		{
			// The enum cast gives the slot, so COINS opens panelPrefabs[2].
			GameObject menuPanel = panelPrefabs [(int)type];
			// The type is recorded before the null check, so it is set even when the slot holds no
			// prefab.
			currentPanel.type = type;

			if (menuPanel != null)
			{
				currentPanel.gameObject = GameObject.Instantiate (menuPanel) as GameObject;
				currentPanel.gameObject.transform.SetParent (canvasHUD.transform);
				// As the first child, the panel is drawn before the other HUD children, so TopMenu
				// stays on top of it.
				currentPanel.gameObject.transform.SetAsFirstSibling();

				// Zeroing both offsets fits the rect to its anchors, and sizeDelta then adds 1920
				// units of height. The scale reset undoes any scale taken on when SetParent kept
				// the world transform.
				currentPanel.gameObject.GetComponent<RectTransform>().offsetMax = Statics.VECTOR2_ZERO;
				currentPanel.gameObject.GetComponent<RectTransform>().offsetMin = Statics.VECTOR2_ZERO;
				currentPanel.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 1920);
				currentPanel.gameObject.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ONE;

				//Menu panel buttons callbacks
				switch (type)
				{
				// Only SETTINGS, CHAT and COINS have set-up methods; any other type gets a panel
				// with no callbacks.
				case ItemType.SETTINGS:
					InitiateSettings();
					break;
				case ItemType.CHAT:
					InitiateChat();
					break;
				case ItemType.COINS:
					InitiateStore();
					break;
				}
			}
		}
		
		public void CloseAndDestroyPanel()
		{
			if (currentPanel.gameObject != null)
			{
				// Destroy takes effect at the end of the frame, so deactivating first hides the
				// panel at once.
				currentPanel.gameObject.SetActive(false);
				GameObject.Destroy(currentPanel.gameObject);

				// Unloading and collecting frees the assets that only the destroyed panel used.
				Resources.UnloadUnusedAssets ();
				System.GC.Collect();

				// The type resets only when a panel object existed, so the next click on the same
				// button opens it again.
				currentPanel.type = ItemType.NONE;
			}
		}

		public void SetHudButtonsVisibility(bool isVisible)
		{
			// Hiding also closes any open panel.
			if (!isVisible)
				CloseAndDestroyPanel();

			// Disabling the Button components stops clicks but keeps the buttons drawn; the store
			// button is left unchanged.
			settingsButton.enabled = isVisible;
			chatButton.enabled = isVisible;
			coinsButton.enabled = isVisible;
			exitButton.enabled = isVisible;
		}


		/// <summary>
		/// Closes the current panel.
		/// </summary>
		public void CloseCurrentPanel()
		{
			CloseAndDestroyPanel ();
			// After closing, the HUD goes back to showing store instead of exit.
			ZalrotorSingleton<HudController>.ME.SetHudStore ();
		}

		private void InitiateSettings()
		{
			Transform parent = currentPanel.gameObject.transform.FindChild ("Panel");
			Toggle music = parent.FindChild ("Music").gameObject.GetComponent<Toggle> ();
			Toggle soundFx = parent.FindChild ("SoundFX").gameObject.GetComponent<Toggle> ();

			// While this panel is open, exit closes it instead of showing the loader.
			ZalrotorSingleton<HudController>.ME.SetHudExit (CloseCurrentPanel);

			// Missing keys default to 1, so on a first run both toggles start on.
			int musicOn = ZalrotorSingleton<ZalrotorLocalStorage>.ME.GetInt ("musicOn", 1);
			int fxOn = ZalrotorSingleton<ZalrotorLocalStorage>.ME.GetInt ("fxOn", 1);

			music.isOn = musicOn > 0;
			soundFx.isOn = fxOn > 0;
			
			// Listeners are added after isOn is set, so loading the saved values triggers no mute
			// call and no write.
			music.onValueChanged.AddListener(musicToggleChanged);
			soundFx.onValueChanged.AddListener(fxToggleChanged);
		}

		private void musicToggleChanged (bool value)
		{
			// Turning the toggle off mutes; it stores 1 for on and 0 for off, matching the > 0
			// test used when loading.
			ZalrotorSingleton<SoundController>.ME.MuteMusic (!value);
			ZalrotorSingleton<ZalrotorLocalStorage>.ME.SetInt ("musicOn", value ? 1 : 0);
		}

		private void fxToggleChanged (bool value)
		{
			ZalrotorSingleton<SoundController>.ME.MuteFx (!value);
			ZalrotorSingleton<ZalrotorLocalStorage>.ME.SetInt ("fxOn", value ? 1 : 0);
		}


		private void InitiateChat()
		{
			ZalrotorSingleton<HudController>.ME.SetHudExit (CloseCurrentPanel);
		}

		private void InitiateStore()
		{
			Transform parent = currentPanel.gameObject.transform.FindChild ("Panel");
			// Buttons are found by child name under Panel, so these names must match the coins
			// panel prefab.
			var btn50coins = parent.FindChild ("50_Coins").gameObject.GetComponent<Button> ();
			var btn100coins = parent.FindChild ("100_Coins").gameObject.GetComponent<Button> ();
			var btn500coins = parent.FindChild ("500_Coins").gameObject.GetComponent<Button> ();

			ZalrotorSingleton<HudController>.ME.SetHudExit (CloseCurrentPanel);

			btn50coins.onClick.AddListener (Buy50CoinsClicked);
			btn100coins.onClick.AddListener (Buy100CoinsClicked);
			btn500coins.onClick.AddListener (Buy500CoinsClicked);
		}

		private void Buy50CoinsClicked ()
		{

		}

		private void Buy100CoinsClicked ()
		{

		}

		private void Buy500CoinsClicked ()
		{
			
		}

	}
}
