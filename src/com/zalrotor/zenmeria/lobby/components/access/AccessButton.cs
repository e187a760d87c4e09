/*
 * Builds and animates one lobby entry for a game: a 3D island with its mascot, a door for locked
 * games, and a GameInfo panel whose play button calls the lobby's GameButtonHandler. Initiate
 * reads an AccessButtonInfo once and takes one of three setups. A locked game gets only a door. A
 * recently unlocked game gets a hidden island plus a door with a bobbing key. An unlocked game
 * gets its mascot and a visible island. Each frame, Update moves the object to track a UI
 * RectTransform, pushing it deeper in z the farther that rect sits from x zero. For a recently
 * unlocked game, OpenDoor animates the key, stores a local unlock flag so later Initiate calls
 * take the unlocked setup, and then runs showIsland to reveal the island, panel and mascot.
 */
using System;
using System.Collections;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.domain.games;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.domain.settings;
using com.zalrotor.zenmeria.lobby.components.island.monkey;
using com.zalrotor.zenmeria.lobby.controllers;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.lobby.components.access
{
    public class AccessButton : ZENMERIAComponent
    {
        /// <summary>
        /// UI element whose screen x drives this object's position in Update; Update does nothing
        /// while it is null, that is, before Initiate has run.
        /// </summary>
        private RectTransform mFoloweeRect;

        /// <summary>
        /// Reference x distance, read in Update from the second child of the followed rect's
        /// parent; it stays 0 until that child exists, and no positioning happens unless it is
        /// positive.
        /// </summary>
        private float accessButtonDist;

        /// <summary>
        /// Local z range used by Update: 70 when the followed rect is at x 0, and 130 when it is
        /// one reference distance away.
        /// </summary>
        private static readonly int MIN_Z_DIST = 70;

        private static readonly int MAX_Z_DIST = 130;

        private GameInfo gameInfo;

        public Mascot mascot;

        /// <summary>
        /// Created for locked and recently unlocked games; the key below is its child and exists
        /// only in the recently unlocked case, which OpenDoor requires.
        /// </summary>
        private Transform door;

        private Transform key;

        private GameObject island;

        private AccessButtonInfo mButtonInfo;

        private GameObject shadow;

        private LobbyNavigator lobby;

        public void Initiate(AccessButtonInfo buttonInfo, AccessButtonInfo previousGamee, GameObject followee, LobbyNavigator lobby)
        {
            this.lobby = lobby;
            Gamee gamee = null;
            mFoloweeRect = followee.GetComponent<RectTransform>();
            mButtonInfo = buttonInfo;
            // A shadow is made when the screen is SIRI, the game is locked, or it was recently
            // unlocked; each branch below places it only if it exists.
            if (!(buttonInfo.GameScreen != Screens.SIRI && !buttonInfo.Locked) || buttonInfo.RecentlyUnlocked)
            {
                shadow = UnityEngine.Object.Instantiate(LobbyAssetController.ME.GetAsset<GameObject>("ShadowModel")) as GameObject;
                GameObjectUtils.AddShadersToObject(shadow.transform);
                shadow.transform.SetParent(base.transform);
                shadow.gameObject.GetComponent<Renderer>().sortingOrder = 20;
            }
            // Locked is checked first, so a game that is still locked never reaches the recently
            // unlocked setup.
            if (buttonInfo.Locked)
            {
                door = (UnityEngine.Object.Instantiate(LobbyAssetController.ME.GetAsset<GameObject>("Door")) as GameObject).transform;
                GameObjectUtils.AddShadersToObject(door);
                door.SetParent(base.transform);
                door.localScale = new Vector3(3.5f, 3.5f, 3.5f);
                door.position = new Vector3(0.4f, -8.2f, -20f);
                if (shadow != null)
                {
                    shadow.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
                    shadow.transform.position = new Vector3(0.4f, -8.4f, -20f);
                    shadow.transform.rotation = Quaternion.Euler(0f, 90f, 358f);
                }
            }
            else if (buttonInfo.RecentlyUnlocked)
            {
                // The island is built now but kept inactive until showIsland reveals it after the
                // door opens.
                buttonInfo.GameScreen.PreLoadAssets();
                gamee = buttonInfo.GameScreen.Gamee;
                island = (UnityEngine.Object.Instantiate(LobbyAssetController.ME.GetAsset<GameObject>(buttonInfo.Island)) as GameObject);
                GameObjectUtils.SetOrderInLayer(island.transform, 14);
                if ((bool)island.GetComponent<Animator>())
                {
                    island.AddComponent<ZalrotorPuppetAnimator>().Initiate(buttonInfo.Island, LobbyAssetController.ME, 30);
                }
                island.transform.position = buttonInfo.IslandPosition;
                island.transform.SetParent(base.transform);
                GameObjectUtils.AddShadersToObject(island.transform);
                mascot?.MascotGameObject.SetActive(false);
                island.gameObject.SetActive(false);
                door = (UnityEngine.Object.Instantiate(LobbyAssetController.ME.GetAsset<GameObject>("Door")) as GameObject).transform;
                GameObjectUtils.AddShadersToObject(door);
                door.SetParent(base.transform);
                door.localScale = new Vector3(3.5f, 3.5f, 3.5f);
                door.position = new Vector3(0.4f, -8.2f, -20f);
                key = (UnityEngine.Object.Instantiate(CommonAssetController.ME.GetAsset<GameObject>("KeyModel")) as GameObject).transform;
                GameObjectUtils.AddShadersToObject(key);
                // Parenting the key to the door makes its local coordinates relative to the door;
                // the target positions in OpenDoor are in that same local space.
                key.SetParent(door);
                key.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                key.localPosition = new Vector3(-5f, 4.5f, 0f);
                key.DOLocalRotate(new Vector3(0f, 180f, 180f), 0f);
                // Endless yoyo bob of 0.2 units every 2 seconds; OpenDoor stops it with DOKill
                // before starting its own tweens.
                key.DOLocalMoveY(key.localPosition.y + 0.2f, 2f).SetLoops(-1, LoopType.Yoyo);
                if (shadow != null)
                {
                    shadow.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
                    shadow.transform.position = new Vector3(0.4f, -8.4f, -20f);
                    shadow.transform.rotation = Quaternion.Euler(0f, 90f, 358f);
                }
            }
            else
            {
                buttonInfo.GameScreen.PreLoadAssets();
                gamee = buttonInfo.GameScreen.Gamee;
                // Adds a component of the Type held in AccessButtonInfo; the as-cast yields null
                // when the added component is not a Mascot, and the null checks below then skip
                // the mascot steps.
                mascot = gameObject.AddComponent(buttonInfo.Mascot) as Mascot;
                if (mascot != null)
                {
                    mascot.MascotGameObject.transform.SetParent(transform);
                    mascot.MascotGameObject.transform.position = buttonInfo.MascotPosition;
                    mascot.MascotGameObject.transform.localScale = buttonInfo.MascotScale;
                    mascot.ApplySkin(SettingsController.ME.retrieveSkin((ZENMERIAGamee)gamee));
                    mascot.MascotGameObject.transform.DORotate(buttonInfo.MascotRotation, 0f);
                }
                island = (UnityEngine.Object.Instantiate(LobbyAssetController.ME.GetAsset<GameObject>(buttonInfo.Island)) as GameObject);
                GameObjectUtils.SetOrderInLayer(island.transform, 14);
                // Every mascot but SIRI starts on the Lobby_idle animation, and the MONKEY island
                // also gets a WaterMonkey on its water mesh; showIsland repeats these steps for
                // games revealed later.
                if (mButtonInfo.GameScreen != Screens.SIRI)
                {
                    mascot?.animator.Play("Lobby_idle");
                }
                if (mButtonInfo.GameScreen == Screens.MONKEY)
                {
                    island.transform.FindChild("water_mesh").gameObject.AddComponent<WaterMonkey>();
                    mascot?.MascotGameObject.transform.FindChild("waterCtl1").gameObject.SetActive(value: false);
                }
                if ((bool)island.GetComponent<Animator>())
                {
                    island.AddComponent<ZalrotorPuppetAnimator>().Initiate(buttonInfo.Island, LobbyAssetController.ME, 30);
                }
                island.transform.position = buttonInfo.IslandPosition;
                island.transform.SetParent(base.transform);
                GameObjectUtils.AddShadersToObject(island.transform);
                if (shadow != null)
                {
                    shadow.transform.position = new Vector3(0.4f, 2.4f, -6.2f);
                    shadow.transform.rotation = Quaternion.Euler(0f, 90f, 345f);
                    shadow.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
            }
            // AddComponent runs GameInfo.Awake at once, so container and btPlay already exist when
            // the next lines use them.
            gameInfo = base.gameObject.AddComponent<GameInfo>();
            gameInfo.Initiate(gamee, previousGamee);
            gameInfo.container.transform.SetParent(base.transform);
            gameInfo.container.transform.localPosition = new Vector3(0.78f, -21.39f, -28f);
            gameInfo.container.transform.localScale = Statics.VECTOR3_ONE;
            gameInfo.btPlay.AddClickEvent(lobby.GameButtonHandler);
            // The panel stays hidden until showIsland reveals it together with the island.
            if (buttonInfo.RecentlyUnlocked)
            {
                gameInfo.container.SetActive(value: false);
            }
        }

        /// <summary>
        /// Worked example: with reference distance 10 and followed x 5, the ratio is 0.5 and z
        /// becomes (130 - 70) * 0.5 + 70 = 100. The new x is the followed x times 0.140625 times
        /// the current local z, which is the z set on the previous frame.
        /// </summary>
        public void Update()
        {
            if (null == mFoloweeRect)
            {
                return;
            }
            // The reference distance is read only while it is still about 0, so it is captured
            // once the second sibling exists and then kept.
            if (Math.Abs(accessButtonDist) < 0.01 && mFoloweeRect.parent.childCount > 1)
            {
                accessButtonDist = mFoloweeRect.parent.GetChild(1).transform.position.x;
            }
            if (accessButtonDist > 0f)
            {
                float num = Mathf.Abs((float)(mFoloweeRect.position.x / accessButtonDist));
                float num2 = ((float)MAX_Z_DIST - (float)MIN_Z_DIST) * num + (float)MIN_Z_DIST;
                Vector3 vector = mFoloweeRect.position * 0.140625f;
                base.transform.localPosition = new Vector3(vector.x * base.transform.localPosition.z, base.transform.localPosition.y, num2);
            }
        }

        /// <summary>
        /// Expects the recently unlocked setup from Initiate, since key and island exist only
        /// there. The key sequence lasts 2.7 seconds. For the first 1s the key moves, turns and
        /// grows together. For the next 0.5s it moves and turns. After a 0.2s pause it spins for
        /// 0.5s and shrinks to zero over 0.5s. Then showIsland starts.
        /// </summary>
        public void OpenDoor()
        {
            key.transform.DOKill();
            // Sets the flag read by AccessButtonInfo.localUnlock, so RecentlyUnlocked turns false
            // and later lobby builds take the plain unlocked setup.
            ZalrotorSingleton<ZalrotorLocalStorage>.ME.SetInt(mButtonInfo.GameScreen.Gamee.id + "_Unlock", 1);
            DOTween.Sequence().Append(key.transform.DOLocalMove(new Vector3(-6.15f, 4.57f, -1.2f), 1f).SetEase(Ease.InOutBack))
                .Join(key.DOLocalRotate(new Vector3(-16.6f, 220.4f, 176.5f), 1f).SetEase(Ease.InOutBack))
                .Join(key.transform.DOScale(0.7f, 1f).SetEase(Ease.InOutBack))
                .Append(key.transform.DOLocalMove(new Vector3(-1.05f, 3.55f, 0f), 0.5f).SetEase(Ease.InCubic))
                .Join(key.DORotate(new Vector3(0f, 180f, 180f), 0.5f).SetEase(Ease.InCubic))
                .AppendInterval(0.2f)
                .Append(key.DORotate(new Vector3(0f, 180f, 0f), 0.5f, RotateMode.FastBeyond360))
                .Append(key.DOScale(Statics.VECTOR3_ZERO, 0.5f))
                .OnComplete(delegate
                {
                    StartCoroutine(showIsland());
                });
        }

        /// <summary>
        /// Timed reveal after the key animation. The door animation starts at 0s and the shadow
        /// hides at 1s. The island, panel and mascot appear at 4.2s, and the door is hidden at
        /// 5.7s.
        /// </summary>
        private IEnumerator showIsland()
        {
            // Raises the door's blur layer to sorting order 30 for the opening animation, above
            // the island's order 14 and the shadow's 20.
            GameObjectUtils.SetOrderInLayer(door.Find("nurbsCircle3/polySurface1/BlurDoor"), 30);
            door.gameObject.GetComponent<Animator>().Play("OpenDoor");
            yield return new WaitForSeconds(1f);
            shadow.SetActive(value: false);
            yield return new WaitForSeconds(3.2f);
            island.gameObject.SetActive(value: true);
            gameInfo.container.SetActive(value: true);
            // Builds the mascot as the unlocked branch of Initiate does, except that position is
            // set in local space and the rotation is applied with Rotate, relative to the current
            // rotation.
            mascot = gameObject.AddComponent(mButtonInfo.Mascot) as Mascot;
            if (mascot != null)
            {
                mascot.MascotGameObject.transform.SetParent(transform);
                mascot.MascotGameObject.transform.localPosition = mButtonInfo.MascotPosition;
                mascot.MascotGameObject.transform.localScale = mButtonInfo.MascotScale;
                mascot.ApplySkin(SettingsController.ME.retrieveSkin((ZENMERIAGamee)mButtonInfo.GameScreen.Gamee));
                mascot.MascotGameObject.transform.Rotate(mButtonInfo.MascotRotation);
            }
            if (mButtonInfo.GameScreen != Screens.SIRI)
            {
                mascot?.animator.Play("Lobby_idle");
            }
            if (mButtonInfo.GameScreen == Screens.MONKEY)
            {
                island.transform.FindChild("water_mesh").gameObject.AddComponent<WaterMonkey>();
                mascot?.MascotGameObject.transform.FindChild("waterCtl1").gameObject.SetActive(value: false);
            }
            yield return new WaitForSeconds(1.5f);
            door.gameObject.SetActive(value: false);
        }
    }
    /// <summary>
    /// Per-game lobby settings; the lock-state properties are not stored but queried from
    /// GameCatalog and local storage on every read.
    /// </summary>
    public class AccessButtonInfo
    {
        public PrimaryScreen GameScreen { get; set; }

        public string GameName { get; set; }

        public Type Mascot { get; set; }

        public string Island { get; set; }

        public string SoundId { get; set; }

        public Vector3 MascotPosition { get; set; }

        public Vector3 IslandPosition { get; set; }

        public Vector3 MascotScale { get; set; }

        public Vector3 MascotRotation { get; set; }

        public AccessButton AccessButtonGameObject { get; set; }

        /// <summary>
        /// With no GameScreen a button counts as locked, so Initiate builds only a door for it.
        /// </summary>
        public bool Locked
        {
            get
            {
                if (GameScreen != null)
                {
                    return GameCatalog.ME.isLocked((ZENMERIAGamee)GameScreen.Gamee);
                }
                return true;
            }
        }

        public bool Unlocked
        {
            get
            {
                if (GameScreen != null)
                {
                    return GameCatalog.ME.isUnlocked((ZENMERIAGamee)GameScreen.Gamee);
                }
                return false;
            }
        }

        /// <summary>
        /// True when the catalog reports the game unlocked but OpenDoor has not yet stored its
        /// flag, that is, after unlocking and before the door animation has run.
        /// </summary>
        public bool RecentlyUnlocked
        {
            get
            {
                if (localUnlock)
                {
                    return false;
                }
                return Unlocked;
            }
        }

        /// <summary>
        /// Reads the int stored under the game id plus _Unlock, and any value above 0 counts; with
        /// no GameScreen it is false.
        /// </summary>
        private bool localUnlock
        {
            get
            {
                if (GameScreen != null)
                {
                    return ZalrotorSingleton<ZalrotorLocalStorage>.ME.GetInt(GameScreen.Gamee.id + "_Unlock") > 0;
                }
                return false;
            }
        }

        public AccessButtonInfo(PrimaryScreen gameScreen = null, string gameName = "", Type mascot = null, string island = "", string soundId = "", Vector3 mascotPos = default(Vector3), Vector3 islandPos = default(Vector3), Vector3 mascotScale = default(Vector3), Vector3 mascotRotation = default(Vector3))
        {
            GameScreen = gameScreen;
            GameName = gameName;
            Mascot = mascot;
            Island = island;
            SoundId = soundId;
            MascotPosition = mascotPos;
            IslandPosition = islandPos;
            MascotScale = mascotScale;
            MascotRotation = mascotRotation;
        }
    }
}
