/*
 * On Start, adds a LobbyView to this same GameObject, which runs LobbyView's Awake and so builds
 * the lobby.
 */
using com.zalrotor.zenmeria.config;
using com.zalrotor.zenmeria.lobby.main;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace com.zalrotor.zenmeria.lobby.main {
	public class LobbyStartup : MonoBehaviour {
		LobbyView gameView;
		private void Start () {
			gameView = gameObject.AddComponent<LobbyView>();                        
		}
			

	}

	}
