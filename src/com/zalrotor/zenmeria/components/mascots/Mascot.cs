/*
 * Base for 3D mascot characters. Awake loads and instantiates the named asset, adds an animator
 * and a callback component to that instance, and adds a button to this object. Start builds
 * per-skin-id textures and head-member lists from the subclass's parallel lists, caches the body
 * material and poke sounds, and then marks the mascot loaded. A skin requested through ApplySkin
 * before loading is held in skinIdToApply and applied at the end of Start. SetDefaultAction stores
 * the up and down handlers that ResetClickEvents restores after the button's events are cleared.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.components.mascots
{
    public abstract class Mascot : ZENMERIAComponent
    {
        public const string HELLO = "Hello";
        public const string CHEER = "Cheer2";
        public GameObject MascotGameObject { get; set; }
        
        /// <summary>
        /// skinDictionary maps skin id to body texture, and headMemberDictionary maps skin id to
        /// the names of head container children to show.
        /// </summary>
        protected Dictionary<int, Texture2D> skinDictionary = new Dictionary<int, Texture2D>();
        protected Dictionary<int, List<string>> headMemberDictionary = new Dictionary<int, List<string>>();

        #region Internals
        public ZalrotorAnimator animator;
        public ZalrotorButton button;

        MascotCallback mCallback;

        UnityAction defaultAction;
        UnityAction defaultDownAction;
        protected Material dh;

        /// <summary>
        /// -1 means no skin is pending. ApplySkin stores an id here when it is called before Start
        /// has finished loading.
        /// </summary>
        protected int skinIdToApply = -1;
        private readonly string mStringMascot;
        

        protected string animationName => animator.CurrentName();

        #endregion
        protected AudioClip[] randomSounds;

        /// <summary>
        /// Set only at the end of Start, after the dictionaries, material and sounds exist; SetSkin
        /// depends on all of them.
        /// </summary>
        protected bool loaded;

        #region Overrides
        protected abstract string[] randomSoundNames { get; }

        protected abstract List<string> markAnimas { get; }

        protected abstract string lobbyClick { get; }


        protected abstract string pathToHeadContainer { get; }
        protected abstract string pathToMaterialBody { get; }

        protected abstract List<string> charTextureList { get; }
        protected abstract List<string> charHeadMembersList { get; }

        protected abstract int[] skinsList { get; }
        #endregion
        #region Methods

        protected Mascot(string mascot)
        {
            mStringMascot = mascot;
            
        }
        /// <summary>
        /// Linking onComplete to AnimaCallback routes MascotCallback.AnimationCallback calls into
        /// this mascot. The button goes on this component's GameObject, not on the instantiated
        /// mascot.
        /// </summary>
        public virtual void Awake()
        {
            MascotGameObject = Instantiate(CommonAssetController.ME.GetAsset<GameObject>(mStringMascot));
            animator = MascotGameObject.AddComponent<ZalrotorAnimator>();
            mCallback = MascotGameObject.AddComponent<MascotCallback>();
            mCallback.onComplete = AnimaCallback;

            GameObjectUtils.AddShadersToObject(MascotGameObject.transform, true);

            button = gameObject.AddComponent<ZalrotorButton>();
        }

        public virtual void Start()
        {
            int count = 0;
            // Only skinDictionary is recreated here; headMemberDictionary is filled with Add. A
            // duplicate id in skinsList makes Dictionary.Add throw.
            skinDictionary = new Dictionary<int, Texture2D>();
            foreach (var id in skinsList )
            {
                // count is the id's position in skinsList and indexes both name lists. A list
                // shorter than skinsList throws ArgumentOutOfRangeException.
                skinDictionary.Add(id, CommonAssetController.ME.GetAsset<Texture2D>(charTextureList[count]));
                var list = charHeadMembersList[count].Split(',');
                headMemberDictionary.Add(id, list.ToList());
                ++count;
            }

            // Reading Renderer.material gives this renderer its own material instance, so texture
            // swaps affect only this mascot.
            dh = MascotGameObject.transform.Find(pathToMaterialBody).GetComponent<Renderer>().material;

            randomSounds = new AudioClip[randomSoundNames.Length];
            for (int i = 0; i < randomSoundNames.Length; i++)
            {
                randomSounds[i] = CommonAssetController.ME.GetAsset<AudioClip>(randomSoundNames[i]);
            }


            loaded = true;
            // loaded is already true, so ApplySkin now goes straight to SetSkin.
            if (skinIdToApply >= 0)
                ApplySkin(skinIdToApply);
        }
        public virtual void ApplySkin(int skinId)
        {
            if (loaded)
                SetSkin(skinId);
            else
                skinIdToApply = skinId;
        }
        protected virtual void SetSkin(int skinId)
        {
            // Id 0 means the default skin, which is the first id in skinsList. Any id not in
            // skinsList throws KeyNotFoundException on the dictionary lookup.
            int id = skinId == 0 ? skinsList[0] : skinId;

            // Textures are compared by name, so reapplying the same skin skips the assignment.
            if (dh.mainTexture.name != skinDictionary[id].name)
                dh.mainTexture = skinDictionary[id];

            setMember(id);
            skinIdToApply = -1;
        }

        /// <summary>
        /// Hides every head container child, then activates only the members listed for this id.
        /// The container is looked up from this component's transform, not from MascotGameObject.
        /// </summary>
        protected virtual void setMember(int id)
        {
            HideHeadMembers();
            Transform headContainerTransform = transform.Find(pathToHeadContainer);

            foreach (var memberPath in headMemberDictionary[id])
            {
                var gObject = headContainerTransform.Find(memberPath).GetComponent<Renderer>();

                gObject.gameObject.SetActive(true);

                // Members without "txfix" in their name are accessories that take the skin's
                // texture; "txfix" members keep their own texture.
                if (!memberPath.Contains("txfix") && gObject.material.mainTexture.name != skinDictionary[id].name)
                    gObject.material.mainTexture = skinDictionary[id];
            }
        }

        protected void HideHeadMembers()
        {
            foreach (Transform child in transform.Find(pathToHeadContainer))
            {
                child.gameObject.SetActive(false);
            }
        }

        public void PlayAnima(string anim)
        {
            animator.Play(anim, null);
        }

        public void AnimaCallback()
        {
        }

        public void ResetClickEvents()
        {
            // The defaults are added back only if SetDefaultAction stored a non-null up action;
            // otherwise the button is left with no events.
            button.RemoveAllEvents();
            if (defaultAction != null)
            {
                button.AddUpEvent(defaultAction);
                button.AddDownEvent(defaultDownAction);
            }
        }
        public void SetDefaultAction(UnityAction action, UnityAction downAction)
        {
            button.RemoveAllEvents();
            defaultAction = action;
            defaultDownAction = downAction;
            button.AddUpEvent(defaultAction);
            button.AddDownEvent(defaultDownAction);
            button.Enable(true, 0.8f);
        }
        /// <summary>
        /// Plays the subclass's lobbyClick animation; no sound is started here.
        /// </summary>
        public virtual void PlayDefaultHelloSong() => PlayAnima(lobbyClick);

        /// <summary>
        /// Plays a random clip from randomSounds, the same call that PlayRandomPokeSound makes.
        /// </summary>
        public virtual void PlayDefaultAngrySong() => ZalrotorSingleton<SoundController>.ME.RandomPlayFx(randomSounds);
        

        public virtual void PlayRandomPokeSound() => ZalrotorSingleton<SoundController>.ME.RandomPlayFx(randomSounds);
        #endregion
    }

    /// <summary>
    /// Added to the instantiated mascot in Awake. AnimationCallback ignores its argument and
    /// invokes onComplete when it is set. PlaySoundAnima loads a clip by asset name and plays it.
    /// </summary>
    public class  MascotCallback : MonoBehaviour
    {
        public UnityAction onComplete;
        public void AnimationCallback(string animationName)
        {
            onComplete?.Invoke();
        }

        public void PlaySoundAnima(string soundName)
        {
            Utils.print("ANIM SOUND PLAY " + soundName);

            ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>(soundName));
        }
    }
}
