/*
 * Monkey mascot that replaces the base's list-driven Start with hardcoded tables. It maps skin ids
 * 1013 to 1024 to body textures, several of which reuse the "monkey" texture, and to hat prefabs,
 * where null means no hat. It also finds the prop objects in the instantiated hierarchy and caches
 * the body material and three poke sounds. Any skin requested before loading is applied at the end
 * of Start. SetSkin removes the previous hat, keeping the eyes and mouth, instantiates the new
 * skin's hat under the head container and swaps the body texture. The abstract members it does not
 * use are left as null auto-properties.
 */
using System.Collections.Generic;

using UnityEngine;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using System.Linq;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.utils;


using com.zalrotor.zenmeria.stats;
namespace com.zalrotor.zenmeria.components.mascots
{
    public class MonkeyMascot : Mascot
    {
        /// <summary>
        /// Parent for instantiated hats. ResetSkin destroys all of its children except "eyes" and
        /// "mouth".
        /// </summary>
        GameObject hatContainer;
        /// <summary>
        /// A null value means that skin has no hat, and SetSkin skips instantiation for it.
        /// </summary>
        Dictionary<int, GameObject> hatDictionary;

        GameObject claw;
        GameObject duck;
        GameObject splash;
        GameObject water;
        GameObject wave;
        GameObject stage;
        GameObject cloud;
        GameObject tree;
        GameObject brush;
        GameObject snowball;

        /// <summary>
        /// Filled in Start; HideAllAddons deactivates every prop in it.
        /// </summary>
        List<GameObject> addonsList;

        public const string LOBBY_IDLE = "Lobby_idle";
        public const string LOBBY_CLICK = "Lobby_click";

        #region Animations
        public const string IDLE = "Idle";
        public const string IDLE_RANDOM1 = "Random1";
        public const string IDLE_RANDOM2 = "Idlerandom2";
        public const string SHOWER = "Shower";
        public const string TERMINATOR = "Terminator";
        public const string EXTRABALL = "Extraball";
        public const string FIRST_BINGO = "Firstbingo";
        public const string OTHER_BINGO = "Bingo";
        public const string PRIZE_FUJI = "Prize1";
        public const string PRIZE_YING_YANG = "Prize2";
        public const string PRIZE_MONKEY = "Prize3";
        public const string JACKPOT = "Jackpot";
        public const string HELLO_WHEEL = "Hello_wheel";

        public const string WHEEL_IN = "Wheel_in";
        public const string WHEEL_OUT = "Wheel_out";
        public const string WHEEL_DANCE = "Wheel_dance";

        public const string SNOWBALL_IN = "Snowball_in";
        public const string SNOWBALL_HIT = "Snowball_hit";

        public const string NOCHIPS_IN = "Nochips_in";
        public const string NOCHIPS_OUT = "Nochips_out";

        public const string MARK1 = "Cheer1";
        public const string MARK2 = "Cheer2";
        public const string MARK3 = "Random1";


        public const string CLOTHES_IN = "Clothes_in";
        public const string CLOTHES_CHANGE = "Clothes_change";
        public const string CLOTHES_OUT = "Clothes_out";
        #endregion

        public const string MONKEY = "Monkey";

        #region Overridables

        /// <summary>
        /// "Cheer2" matches Mascot.CHEER, and "Random1" matches IDLE_RANDOM1 and MARK3.
        /// </summary>
        protected override List<string> markAnimas { get; } = new List<string>
    {
        MARK1,
        "Cheer2",
        "Random1"
    };

        public MonkeyMascot() : base(MONKEY)
        {

        }

        /// <summary>
        /// base.Start is not called, so charTextureList, charHeadMembersList, skinsList and
        /// randomSoundNames are never read. This method sets loaded and applies the pending skin
        /// itself.
        /// </summary>
        public override void Start()
        {
            var t = CommonAssetController.ME.GetAsset<Texture2D>("monkey");

            // A missing texture is only logged, and t is still stored for ids 1013, 1016 and 1021.
            if (t == null)
                Utils.logError("MONKEY TEXTURE NORMAL NULO");
            skinDictionary = new Dictionary<int, Texture2D>()
            {
                {1013, t},
                {1014, CommonAssetController.ME.GetAsset<Texture2D>("ricetexture") },
                {1015, CommonAssetController.ME.GetAsset<Texture2D>("kabukitexture") },
                {1016, t},
                {1017, CommonAssetController.ME.GetAsset<Texture2D>("geishatexture") },
                {1018, CommonAssetController.ME.GetAsset<Texture2D>("scubatexture") },
                {1019, CommonAssetController.ME.GetAsset<Texture2D>("southtexture") },
                {1020, CommonAssetController.ME.GetAsset<Texture2D>("monktexture") },
                {1021, t},
                {1022, CommonAssetController.ME.GetAsset<Texture2D>("bikinitexture") },
                {1023, CommonAssetController.ME.GetAsset<Texture2D>("jotexture") },
                {1024, CommonAssetController.ME.GetAsset<Texture2D>("kongtexture") },

            };
            
            // Searches this component's transform for the instance Unity named from the "Monkey"
            // asset. A missing child fails at the .gameObject access.
            var monkeyGroup = transform.FindChild("Monkey(Clone)").gameObject;
            
            var group = monkeyGroup.transform.FindChild("masterCrl").gameObject;

            // The right hand control is the parent of the brush and snowball props.
            var hand = 
            group.transform.FindChild("righthandCtl").gameObject;

            hatContainer =
                group.transform.FindChild("ripsCtl/ripsjoint/spinejoint/chestjoint/headjoint/headcontainer").gameObject;

            // Claw through stage sit directly under the monkey instance, cloud and tree under
            // "masterCrl", and brush and snowball under the hand.
            claw = monkeyGroup.transform.FindChild("clawCtl").gameObject;
            duck = monkeyGroup.transform.FindChild("duckCtl").gameObject;
            splash = monkeyGroup.transform.FindChild("splashCtl").gameObject;
            water = monkeyGroup.transform.FindChild("waterCtl1").gameObject;
            wave = monkeyGroup.transform.FindChild("waveCtl").gameObject;
            stage = monkeyGroup.transform.FindChild("stageCtl").gameObject;
            cloud = group.transform.FindChild("cloudCtl").gameObject;
            tree =group.transform.FindChild("treeCtl").gameObject;
            brush = hand.transform.FindChild("brushCtl").gameObject;
            snowball =  hand.transform.FindChild("snowballCtl").gameObject;
            

            addonsList = new List<GameObject>
            {
                claw,
                duck,
                splash,
                water,
                wave,
                stage,
                cloud,
                tree,
                brush,
                snowball
            };

            // Looks up the body renderer by the fixed child name "monkey" instead of using
            // pathToMaterialBody. The material read is this renderer's own instance.
            dh = monkeyGroup.transform.FindChild("monkey").gameObject.GetComponent<Renderer>().material;

            // The keys match skinDictionary, because SetSkin indexes both dictionaries with the
            // same id. An id missing from either one throws KeyNotFoundException.
            hatDictionary = new Dictionary<int, GameObject>()
            {
                {1013, null},
                {1014, CommonAssetController.ME.GetAsset<GameObject>("rice") },
                {1015, null},
                {1016, CommonAssetController.ME.GetAsset<GameObject>("karate") },
                {1017, CommonAssetController.ME.GetAsset<GameObject>("geisha") },
                {1018,  CommonAssetController.ME.GetAsset<GameObject>("scuba")},
                {1019, null },
                {1020, null },
                {1021, CommonAssetController.ME.GetAsset<GameObject>("ball8") },
                {1022,  CommonAssetController.ME.GetAsset<GameObject>("bikini") },
                {1023,  CommonAssetController.ME.GetAsset<GameObject>("jo") },
                {1024,  CommonAssetController.ME.GetAsset<GameObject>("kong") },

            };

            // The clips are loaded directly by name, so randomSoundNames stays unused.
            randomSounds = new[]
            {
                CommonAssetController.ME.GetAsset<AudioClip>("monkey_poke_01"),
                CommonAssetController.ME.GetAsset<AudioClip>("monkey_poke_02"),
                CommonAssetController.ME.GetAsset<AudioClip>("monkey_poke_04")
            };



            // Same pending-skin handling as Mascot.Start: ApplySkin now routes straight to
            // SetSkin.
            loaded = true;
            if (skinIdToApply >= 0)
                ApplySkin(skinIdToApply);

        }

        /// <summary>
        /// Only logs the current animation name.
        /// </summary>
        void CheckRandomIdle()
        {
            Utils.log("CheckRandomIdle: " + animationName);
        }
        void HideAllAddons()
        {
            foreach (var g in addonsList)
            {
                g.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The snowball stays active until HideAllAddons deactivates it along with the other props.
        /// </summary>
        public void ShowSnowBall()
        {
            snowball.gameObject.SetActive(true);
        }

     
        /// <summary>
        /// ResetSkin runs first so hats do not stack. Id 0 restores the 1013 "monkey" texture with
        /// no hat. For example, 1014 instantiates "rice" under the head container and applies
        /// "ricetexture".
        /// </summary>
        protected override void SetSkin(int skinId)
        {
            Utils.log("Set Skin: " + skinId);
            ResetSkin();
            if (skinId == 0)
            {
                if (dh.mainTexture.name != skinDictionary[1013].name)
                    dh.mainTexture = skinDictionary[1013];
            }
            else
            {
                if(hatDictionary[skinId] != null)
                {
                    var g = Instantiate(hatDictionary[skinId]);
                    
                    g.transform.SetParent(hatContainer.transform);
                    // SetParent keeps the world pose by default, so the local scale, position and
                    // rotation are reset to put the hat at the container's origin.
                    g.transform.localScale = Statics.VECTOR3_ONE;
                    g.transform.localPosition = Statics.VECTOR3_ZERO;
                    g.transform.localRotation = Quaternion.identity;
                    GameObjectUtils.AddShadersToObject(g.transform, false);
                }
                
                if (dh.mainTexture.name != skinDictionary[skinId].name)
                    dh.mainTexture = skinDictionary[skinId];

                skinIdToApply = -1;
            }
        }

        /// <summary>
        /// The null check covers calls made before Start has found the head container.
        /// </summary>
        void ResetSkin()
        {
            if (hatContainer == null) return;
            foreach (Transform g in hatContainer.transform)
            {
                // Any child other than "eyes" or "mouth" is treated as a hat. Destroy takes effect
                // at the end of the frame.
                if (g.name != "eyes" && g.name != "mouth")
                    Destroy(g.gameObject);
            }
        }

        /// <summary>
        /// Uses LOBBY_CLICK directly because the lobbyClick override is left null.
        /// </summary>
        public override void PlayDefaultHelloSong() => PlayAnima(LOBBY_CLICK) ;
        public override void PlayDefaultAngrySong()
        {
            ZalrotorSingleton<SoundController>.ME.RandomPlayFx(randomSounds);
        }
        public override void PlayRandomPokeSound()

        {
            
            ZalrotorSingleton<SoundController>.ME.RandomPlayFx(randomSounds);
        }

        /// <summary>
        /// Same draw as in BatMascot: the animation plays only when the cast random value is 1. It
        /// is then picked from markAnimas.
        /// </summary>
        public void PlayRandomMarkAnima()
        {
            bool[] ifPlayAnim = new bool[] { false, true, false, false };
            if (ifPlayAnim[(int)RandomUtils.generateRandomInRange(0, 3)])
            {
                
                PlayAnima(markAnimas[RandomUtils.generateRandom(markAnimas.Count)]);
            }
        }

        public void PlayRandomIdleAnima()
        {
        }

        /// <summary>
        /// These have no initializers, so they return null or default values. The base methods that
        /// read them, Start, SetSkin through setMember, and PlayDefaultHelloSong, are overridden in
        /// this class.
        /// </summary>
        protected override string lobbyClick { get; }
        protected override string pathToHeadContainer { get; }
        protected override string pathToMaterialBody { get; }
        protected override List<string> charTextureList { get; }
        protected override List<string> charHeadMembersList { get; }
        protected override int[] skinsList { get; }
        protected override string[] randomSoundNames { get; }
        #endregion
    }
}
