/*
 * Drives the crab mascot. Awake fills the idle and prize animation lists. Start then looks up the
 * eye, mouth, hat-container and body-material nodes under MascotGameObject and attaches
 * MeshAnimate frame players to the eyes and mouth. It also builds lookup tables from skin id to
 * texture and hat model, and from eye or mouth state to frame sequences. Body animations go
 * through the base class's PlayAnima, while eye and mouth frames are played by coroutines that
 * wait a delay first. Start must run before anything touches the mouth, the eyes or the skin
 * tables, and it ends by setting loaded and applying any skin id queued in skinIdToApply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui;
using com.zalrotor.domain.ui.d3;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.mascots {
    public class SiriMascot : Mascot {
        /// <summary>
        /// Keys of eyesState; the members after EYES_UP take the implicit values 6 to 9. Every
        /// member has an entry in eyesState, so a lookup by any declared member succeeds.
        /// </summary>
        public enum EYE_ANIMATE {
            BLINK = 0,
            SUSPICIOUS = 1,
            SAD = 2,
            SURPRISE = 3,
            EYES_DOWN = 4,
            EYES_UP = 5,
            EYE_CLOSE,
            NONE,
            Prize,
            _default
        };

        /// <summary>
        /// Keys of mouthState; HELP, NONE and SHOUT take the implicit values 7, 8 and 9. Every
        /// member has a frame entry in mouthState.
        /// </summary>
        public enum MOUTH_ANIMATE {
            IDLE = 0,
            SMILE = 1,
            OPEN = 2,
            TONGUE = 3,
            SURPRISE = 4,
            SAD = 5,
            ANGRY = 6,
            HELP,
            NONE,
            SHOUT
        };

        //ANIMAÇÕES
        public const string SIRI = "Crab";
        public const string IDLE = "Idle";
        public const string CHEER1 = "Cheer1";
        public const string LOOK_RIGHT = "LookRight";
        public const string LOOK_LEFT = "LookLeft";

        public const string PRIZE1 = "Prize1";
        public const string PRIZE2 = "Prize2";
        public const string JACKPOT = "Jackpot";
        public const string POWERUP = "Powerup";
        public const string POINT_RIGHT = "PrizeRight";
        public const string POINT_LEFT = "PrizeLeft";
        public const string SCRATCH = "Scratch";
        public const string KISS_LEFT = "KissLeft";
        public const string KISS_RIGHT = "KissRight";
        public const string CATCH_FIREFLY = "Firefly";
        public const string DIG = "Dig";
        public const string DIG_OUT = "DigOut";
        public const string CLOTHES = "Clothes";
        public const string WALK = "Walk";

        public const string WHEEL_JUMP = "WheelJump";
        public const string WHEEL_FLYUP = "WheelFlyUp";
        public const string WHEEL_AIR_SWING = "WheelAirSwing";
        public const string WHEEL_FALL = "WheelFall";
        public const string WHEEL_LAND = "WheelLand";
        public const string WHEEL_DANCE = "WheelDance";
        public const string MARK1 = "Mark1";
        public const string MARK2 = "Mark2";
        public const string MARK3 = "Mark3";

        /// <summary>
        /// Builds a new list on every read, so a caller changing the returned list can't alter the
        /// set that PlayRandomMarkAnima draws from.
        /// </summary>
        protected override List<string> markAnimas {
            get {
                return new List<string> {
                    MARK1,
                    MARK2,
                    MARK3
                };
            }
        }

        /// <summary>
        /// Filled in Awake; PlayRandomIdleAnima picks one entry at random from it.
        /// </summary>
        private readonly List<string> idleAnimas = new List<string>();
        /// <summary>
        /// Filled in Awake with PRIZE1 and PRIZE2; PlayRandomBingoAnima picks from it.
        /// </summary>
        private readonly List<string> bingoAnimas = new List<string>();
        /// <summary>
        /// The eye and mouth players are attached in Start and stay null until then.
        /// </summary>
        private MeshAnimate              leftEye         = null;
        private MeshAnimate              rightEye        = null;
        private MeshAnimate              mouth           = null;
        /// <summary>
        /// Parents for instantiated hats. SetSkin uses leftArmContainer only for skin 1009, and
        /// ResetSkin clears both containers.
        /// </summary>
        private GameObject               hatContainer    = null;
        private GameObject               leftArmContainer = null;
        /// <summary>
        /// Materials whose mainTexture SetSkin swaps; built in Start from 24 renderers.
        /// </summary>
        private List<Material>           mascotMaterialBody      = null;

        /// <summary>
        /// Frame index sequences per state, filled in Start and passed to MeshAnimate.Play.
        /// </summary>
        private Dictionary<EYE_ANIMATE, int[]> eyesState;
        private Dictionary<MOUTH_ANIMATE, int[]> mouthState;

        /// <summary>
        /// Set by PlaySpecificAnima and cleared by Update once the animator is back in the Idle
        /// state.
        /// </summary>
        private bool onSpecificAnima = false;

        /// <summary>
        /// Maps a skin id to a hat prefab; null means the skin has no hat.
        /// </summary>
        private Dictionary<int, GameObject> hatDictionary;

        public SiriMascot () : base (SIRI) { }

        /// <summary>
        /// Both lists are filled before control passes to base.Awake.
        /// </summary>
        public override void Awake () {
            idleAnimas.AddRange (new [] { HELLO, CHEER1, CHEER, LOOK_LEFT, LOOK_RIGHT, SCRATCH, CATCH_FIREFLY, KISS_RIGHT, KISS_LEFT });
            bingoAnimas.AddRange (new [] { PRIZE1, PRIZE2 });
            base.Awake ();
        }

        public void Start () {
            // FindChild returns null for a path that isn't in the hierarchy, and the .gameObject
            // access then throws. These paths must therefore match the loaded model.
            leftEye     = MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_olho_dir_geo").gameObject.AddComponent<MeshAnimate> ();
            rightEye    = MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_olho_esq_geo").gameObject.AddComponent<MeshAnimate> ();
            mouth       = MascotGameObject.transform.FindChild ("Siri_Raiz_corpo_jnt/CrabMouthModel").gameObject.AddComponent<MeshAnimate> ();
			hatContainer = MascotGameObject.transform.FindChild ("Siri_Raiz_corpo_jnt/CrabHatContainer").gameObject;
            leftArmContainer = MascotGameObject.transform.FindChild ("Siri_Raiz_corpo_jnt/Siri_cobertura_corpo_jnt/Siri_garra_A_esq_jnt/CrabLeftArmContainer").gameObject;
            // One material from each of 24 renderers under Siri_geo_grp; SetSkin gives them all
            // the same texture.
            mascotMaterialBody = new List<Material> {
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_cobertura_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_corpo_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_garraA_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_garraA_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_garraB_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_garraB_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataA1_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataA1_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataA2_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataA2_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataA3_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataA3_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataB1_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataB1_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataB2_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataB2_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataB3_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataB3_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataC1_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataC1_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataC2_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataC2_esq_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataC3_dir_geo").gameObject.GetComponent<Renderer> ().material,
                MascotGameObject.transform.FindChild ("Siri_geo_grp/Siri_pataC3_esq_geo").gameObject.GetComponent<Renderer> ().material
            };
            // Fallback texture shared by skins 1001–1003, 1007, 1008 and 1010. A missing asset is
            // only logged, so those skins would then carry a null texture.
            var	textureDefault = CommonAssetController.ME.GetAsset<Texture2D>("CrabNormal");
			if (textureDefault == null) Utils.logError("CRAB TEXTURE NORMAL NULO");
			// Every id from 1001 to 1012 is a key, matching skinsList, so SetSkin lookups for
			// those ids never miss. Skin 0 reuses the 1001 entry.
			skinDictionary = new Dictionary<int, Texture2D> {
				{ 1001, textureDefault },
				{ 1002, textureDefault },
				{ 1003, textureDefault },
                { 1004, CommonAssetController.ME.GetAsset<Texture2D>("CrabPinkTexture") },
                { 1005, CommonAssetController.ME.GetAsset<Texture2D>("CrabPinkTexture") },
                { 1006, CommonAssetController.ME.GetAsset<Texture2D>("CrabTattooTexture") },
                { 1007, textureDefault },
                { 1008, textureDefault },
                { 1009, CommonAssetController.ME.GetAsset<Texture2D>("CrabCaptainTexture") },
                { 1010, textureDefault },
                { 1011, CommonAssetController.ME.GetAsset<Texture2D>("CrabLadybugTexture") },
                { 1012, CommonAssetController.ME.GetAsset<Texture2D>("CrabIronTexture") }
			};

            // Uses the same keys as skinDictionary. Ids 1001, 1011 and 1012 map to null, so for
            // those skins only the texture changes.
            hatDictionary = new Dictionary<int, GameObject> {
                { 1001, null },
                { 1002, CommonAssetController.ME.GetAsset<GameObject>("CrabChavoModel") },
                { 1003, CommonAssetController.ME.GetAsset<GameObject>("CrabPirateModel") },
                { 1004, CommonAssetController.ME.GetAsset<GameObject>("CrabBowModel") },
                { 1005, CommonAssetController.ME.GetAsset<GameObject>("CrabFlowerModel") },
                { 1006, CommonAssetController.ME.GetAsset<GameObject>("CrabTatooModel") },
                { 1007, CommonAssetController.ME.GetAsset<GameObject>("CrabBobModel") },
                { 1008, CommonAssetController.ME.GetAsset<GameObject>("CrabHatterModel") },
                { 1009, CommonAssetController.ME.GetAsset<GameObject>("CrabCaptainModel") },
                { 1010, CommonAssetController.ME.GetAsset<GameObject>("CrabBrotherModel") },
                { 1011, null },
                { 1012, null }
			};
            
            GameObjectUtils.AddShadersToObject (mouth.transform);
            mouth.AddMovie (CommonAssetController.ME, "crabmouth");
            // Both eyes load the same crabeye movie, so one eyesState sequence drives them
            // identically.
            leftEye.AddMovie (CommonAssetController.ME, "crabeye");
            rightEye.AddMovie (CommonAssetController.ME, "crabeye");


            // Each sequence starts at frame 0. BLINK runs 0, 4, 5, 4, 0 and ends on frame 0, while
            // EYE_CLOSE is 0, 4, 5 and ends on 5; SURPRISE and Prize share 0, 9.
            eyesState = new Dictionary<EYE_ANIMATE, int[]> () {
                { EYE_ANIMATE.BLINK, new int[] { 0, 4, 5, 4, 0 } },
                { EYE_ANIMATE.SUSPICIOUS, new int[] { 0, 6, 7, 8 } },
                { EYE_ANIMATE.SAD, new int[] { 0, 1, 2, 3 } },
                { EYE_ANIMATE.SURPRISE, new int[] { 0, 9 } },
                { EYE_ANIMATE.EYES_DOWN, new int[] { 0, 10, 11 } },
                { EYE_ANIMATE.EYES_UP, new int[] { 0, 12, 13 } },
                { EYE_ANIMATE.EYE_CLOSE, new int[] { 0, 4, 5 } },
                { EYE_ANIMATE.Prize, new int[] { 0, 9 } },
                { EYE_ANIMATE.NONE, new int[] { 0 } },
                { EYE_ANIMATE._default, new int[] { 0 } }
            };

            // One frame per state: HELP and SHOUT reuse OPEN's frame 2, and NONE shows the same
            // frame 0 as IDLE.
            mouthState = new Dictionary<MOUTH_ANIMATE, int[]> () {
                { MOUTH_ANIMATE.IDLE, new int[] { 0 } },
                { MOUTH_ANIMATE.SMILE, new int[] { 1 } },
                { MOUTH_ANIMATE.OPEN, new int[] { 2 } },
                { MOUTH_ANIMATE.TONGUE, new int[] { 3 } },
                { MOUTH_ANIMATE.SURPRISE, new int[] { 4 } },
                { MOUTH_ANIMATE.SAD, new int[] { 5 } },
                { MOUTH_ANIMATE.ANGRY, new int[] { 6 } },
                { MOUTH_ANIMATE.HELP, new int[] { 2 } },
                { MOUTH_ANIMATE.SHOUT, new int[] { 2 } },
                { MOUTH_ANIMATE.NONE, new int[] { 0 } }
            };

			// Same order as randomSoundNames. PlayRandomPokeSound reads the chosen clip back using
			// SoundController.ME.lastRandFX as an index into this array.
			this.randomSounds = new []{
				CommonAssetController.ME.GetAsset<AudioClip>("crab_poke"),
                CommonAssetController.ME.GetAsset<AudioClip>("crab_poke2"),
                CommonAssetController.ME.GetAsset<AudioClip>("crab_poke2much"),
                CommonAssetController.ME.GetAsset<AudioClip>("crab_poke2much_2"),
                CommonAssetController.ME.GetAsset<AudioClip>("crab_poke_eye"),
                CommonAssetController.ME.GetAsset<AudioClip>("crab_scratch")
			};
   
			// Loop counts start at 0; LipSync later sets the mouth's count per call.
			leftEye.loop = rightEye.loop = 0;
			mouth.loop = 0;

			// Loading is marked done before a queued skin is applied. SetSkin resets skinIdToApply
			// to -1 after any non-zero skin.
			this.loaded = true;

			if (skinIdToApply >= 0)
				ApplySkin(skinIdToApply);
        }

        /// <summary>
        /// The mouth movement follows the clip that RandomPlayFx chose: crab_poke2 and crab_scratch
        /// get LipSync(1), and the other four names get LipSync(0). A clip whose name matches none
        /// of them leaves the mouth as it is.
        /// </summary>
        public override void PlayRandomPokeSound () {
            SoundController.ME.RandomPlayFx (randomSounds);

            if(randomSounds[SoundController.ME.lastRandFX].name == "crab_poke")
                LipSync(0, false);
            else if (randomSounds[SoundController.ME.lastRandFX].name == "crab_poke2")
                LipSync(1, false);
            else if (randomSounds[SoundController.ME.lastRandFX].name == "crab_poke2much")
                LipSync(0, false);
            else if (randomSounds[SoundController.ME.lastRandFX].name == "crab_poke2much_2")
                LipSync(0, false);
            else if (randomSounds[SoundController.ME.lastRandFX].name == "crab_poke_eye")
                LipSync(0, false);
            else if (randomSounds[SoundController.ME.lastRandFX].name == "crab_scratch")
                LipSync(1, false);

		}

        /// <summary>
        /// Waits delay seconds, then sets the mouth loop count back to 0 before playing, clearing
        /// any count an earlier LipSync assigned.
        /// </summary>
        public IEnumerator PlayerMouthAnimate (MOUTH_ANIMATE type, bool ioio, float delay) {
            yield return new WaitForSeconds (delay);
            mouth.loop = 0;
            mouth.Play (mouthState [type], ioio, 10);
        }

        /// <summary>
        /// Both eyes get the same frame sequence after the delay. Unlike the mouth coroutine, this
        /// leaves the eyes' loop counts unchanged.
        /// </summary>
        public IEnumerator PlayeEyesAnimate (EYE_ANIMATE type, bool ioio, float delay) {
            yield return new WaitForSeconds (delay);
            leftEye.Play (eyesState [type], ioio, 19);
            rightEye.Play (eyesState [type], ioio, 19);
        }

        /// <summary>
        /// skinId 0 restores the 1001 texture with no hat and leaves skinIdToApply untouched. Any
        /// other id must be a key of both dictionaries (1001–1012), or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        protected override void SetSkin (int skinId) {
            // Old hats are removed first, so switching skins doesn't stack models on the
            // containers.
            ResetSkin ();

            if (skinId == 0) {
                foreach (Material material in mascotMaterialBody) {
                    // Texture names are compared so that a material already showing that texture
                    // isn't reassigned.
                    if (material.mainTexture.name != skinDictionary [1001].name)
                        material.mainTexture = skinDictionary [1001];
                }
            } else {
                if (hatDictionary [skinId] != null) {
                    var hat = GameObject.Instantiate (hatDictionary [skinId]) as GameObject;
                    // Both container rotations are zeroed so the per-skin offsets below are
                    // applied in an unrotated frame.
                    leftArmContainer.transform.localRotation = Quaternion.Euler (0,0,0);
                    hatContainer.transform.localRotation = Quaternion.Euler (0,0,0);
                    // Skin 1009 attaches to the left-arm container; every other hat goes to the
                    // head container.
                    hat.transform.SetParent (skinId == 1009 ? leftArmContainer.transform : hatContainer.transform);
                    hat.transform.localScale = Statics.VECTOR3_ONE;

                    // Hand-tuned placements per model. Skin 1009 sits at the container origin with
                    // no rotation, and skins without their own case use the origin with rotation
                    // (7, 180, 270).
                    if (skinId == 1003) {
                        hat.transform.localPosition = new Vector3(-1.8f, -0.05f, 0.18f);
                        hat.transform.localRotation = Quaternion.Euler(0f, 180f, 270);
                    } else if (skinId == 1010) {
                          hat.transform.localPosition = new Vector3(0, 0, 0.4f);
                          hat.transform.localRotation = Quaternion.Euler(0f, 186f, 273f);
                    } else if(skinId == 1009) {
                        hat.transform.localPosition = Statics.VECTOR3_ZERO;
                        hat.transform.localRotation = Quaternion.Euler (0, 0, 0);
                    } else if(skinId == 1008) {
                        hat.transform.localPosition = new Vector3 (0.16f, -0.09f, 0);
                        hat.transform.localRotation = Quaternion.Euler (0, 189, 272);
                    } else {
                        hat.transform.localPosition = Statics.VECTOR3_ZERO;
                        hat.transform.localRotation = Quaternion.Euler (7, 180, 270);
                    }

                    GameObjectUtils.AddShadersToObject (hat.transform);
                }

                foreach (Material material in mascotMaterialBody) {
                    if (material.mainTexture.name != skinDictionary[skinId].name)
                        material.mainTexture = skinDictionary [skinId];
                }

                // Clears the pending id so Start won't apply it a second time.
                skinIdToApply = -1;
            }
        }

        /// <summary>
        /// Destroys children of the head and left-arm containers with DestroyImmediate, so they are
        /// gone before SetSkin attaches a new hat in the same call. Each container is null-checked
        /// separately.
        /// </summary>
        private void ResetSkin () {
            if (hatContainer != null) {
                for (int i = 0; i < hatContainer.transform.childCount; i++) {
                    GameObject.DestroyImmediate (hatContainer.transform.GetChild (i).gameObject);
                }
            }

            if(leftArmContainer != null)
            {
                for (int i = 0; i < leftArmContainer.transform.childCount; i++)
                {
                    GameObject.DestroyImmediate (leftArmContainer.transform.GetChild (i).gameObject);
                }
            }
        }

        /// <summary>
        /// Starts a blink after 0.8 s and a random IDLE, OPEN or SMILE mouth frame after 2 s. A
        /// random body animation from idleAnimas starts at once. OnCompleteLipSync chains into this
        /// when a lip sync with a callback finishes.
        /// </summary>
        public void PlayRandomIdleAnima () {
			StopCoroutine (this.PlayeEyesAnimate (EYE_ANIMATE.BLINK, true, 0.8f));
			StartCoroutine (this.PlayeEyesAnimate (EYE_ANIMATE.BLINK, true, 0.8f));
   
            object[] mouthsAnima = new object[]{
                MOUTH_ANIMATE.IDLE,
                MOUTH_ANIMATE.OPEN,
                MOUTH_ANIMATE.SMILE
            };
            // The upper bound passed is Length-1, here 2, and the result goes through
            // Convert.ToInt32 before indexing, so it has to land on 0, 1 or 2.
            var rand = (MOUTH_ANIMATE) mouthsAnima.GetValue(Convert.ToInt32(RandomUtils.generateRandomInRange(0, mouthsAnima.Length-1)));

            StartCoroutine(PlayerMouthAnimate(rand, false, 2f));
            
            PlayAnima (idleAnimas [RandomUtils.generateRandom (idleAnimas.Count)]);
        }

        public void PlayRandomMarkAnima()
        {
            // Only index 1 is true, so a mark animation plays only when the draw lands on 1;
            // otherwise the call does nothing.
            bool[] random = {
                false, true, false, false
            };

            var isMarkAnim = random[(int)RandomUtils.generateRandomInRange(0, random.Length-1)];

            if(isMarkAnim)
                PlayAnima(markAnimas[RandomUtils.generateRandom(markAnimas.Count)]);
        }

        /// <summary>
        /// Plays the hello animation with raised eyes after 0.1 s, one mouth open-close and the
        /// crab_poke clip.
        /// </summary>
        public override void PlayDefaultHelloSong () {
            PlayAnima (HELLO);

			StopCoroutine (this.PlayeEyesAnimate (EYE_ANIMATE.EYES_UP, true, 0.1f));
			StartCoroutine (this.PlayeEyesAnimate (EYE_ANIMATE.EYES_UP, true, 0.1f));
			LipSync(0, false);
			SoundController.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip>("crab_poke"));
        }

		/// <summary>
		/// Unlike the hello version, no body animation starts here; it plays only sad eyes, a mouth
		/// movement and the crab_poke_eye clip.
		/// </summary>
		public override void PlayDefaultAngrySong () {
			StopCoroutine (this.PlayeEyesAnimate (EYE_ANIMATE.SAD, true, 0.1f));
			StartCoroutine (this.PlayeEyesAnimate (EYE_ANIMATE.SAD, true, 0.1f));
			LipSync(0, false);
			SoundController.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip>("crab_poke_eye"));
		}

        public void PlayRandomBingoAnima () {
            PlayAnima (bingoAnimas [RandomUtils.generateRandom (bingoAnimas.Count)]);
        }

        /// <summary>
        /// With the defaults, both eyes and mouth show frame 0, because _default and NONE both map
        /// to { 0 }. Setting onSpecificAnima hands control to Update, which resumes Idle once the
        /// animator gets there.
        /// </summary>
        public void PlaySpecificAnima (string idAnima, EYE_ANIMATE eyeType = EYE_ANIMATE._default, float delayEye = 0f, MOUTH_ANIMATE mouthType = MOUTH_ANIMATE.NONE, float delayMouth = 0f) {
            PlayAnima (idAnima);
            StartCoroutine (PlayeEyesAnimate (eyeType, false, delayEye));
            StartCoroutine (PlayerMouthAnimate (mouthType, false, delayMouth));

            onSpecificAnima = true;
        }

        // Update is called once per frame
        private void Update () {
            // Checks animator layer 0 every frame. When it is back in Idle after a specific
            // animation, Idle is played through PlayAnima and the flag is cleared, so this branch
            // runs once per PlaySpecificAnima.
            if (onSpecificAnima && animator.current.GetCurrentAnimatorStateInfo (0).IsName (IDLE)) {
                PlayAnima (IDLE);
                onSpecificAnima = false;
            }
        }

        /// <summary>
        /// Frames 2 and then 0 are OPEN's and IDLE's frames, one open-close per pass, and loops is
        /// stored on the mouth player; PlayRandomPokeSound passes 1 for two of its clips. Stop runs
        /// before Play so a sequence already running is cut off.
        /// </summary>
        public void LipSync(int loops, bool withCallback) {
            if(withCallback)
                mouth.callBack = new Action(OnCompleteLipSync);

            mouth.loop = loops;
            mouth.Stop();
            mouth.Play(new []{2,0}, false, 6);
        }

        /// <summary>
        /// Clears the callback before chaining into PlayRandomIdleAnima, so it fires once per
        /// LipSync call made with withCallback true.
        /// </summary>
        private void OnCompleteLipSync () {
            mouth.callBack = null;
            PlayRandomIdleAnima();
        }

		/// <summary>
		/// Deactivates the mouth object, so lip-sync frames are not shown until showMouth.
		/// </summary>
		public void hideMouth()
		{
			this.mouth.gameObject.SetActive(false);
		}

		public void showMouth()
		{
			this.mouth.gameObject.SetActive(true);
		}

        protected override string lobbyClick { get { return "devi"; } }

        /// <summary>
        /// Same path that Start uses for hatContainer.
        /// </summary>
        protected override string pathToHeadContainer { get { return "Siri_Raiz_corpo_jnt/CrabHatContainer"; } }
        protected override string pathToMaterialBody { get { return "Siri_geo_grp/Siri_corpo_geo"; } }

        /// <summary>
        /// The six texture assets that skinDictionary loads in Start.
        /// </summary>
        protected override List<string> charTextureList {
            get {
                return new List<string> {
                    "CrabNormal",
                    "CrabPinkTexture",
                    "CrabTattooTexture",
                    "CrabCaptainTexture",
                    "CrabLadybugTexture",
                    "CrabIronTexture"
                };
            }
        }

        /// <summary>
        /// The nine hat models with non-null entries in hatDictionary; skins 1001, 1011 and 1012
        /// have no hat.
        /// </summary>
        protected override List<string> charHeadMembersList {
            get {
                return new List<string> {
                    "CrabChavoModel",
                    "CrabPirateModel",
                    "CrabBowModel",
                    "CrabFlowerModel",
                    "CrabTatooModel",
                    "CrabBobModel",
                    "CrabHatterModel",
                    "CrabCaptainModel",
                    "CrabBrotherModel"
                };
            }
        }

        /// <summary>
        /// The ids keyed in skinDictionary and hatDictionary; SetSkin also accepts 0.
        /// </summary>
        protected override int[] skinsList {
            get {
                return new int[] {
                    1001,
                    1002,
                    1003,
                    1004,
                    1005,
                    1006,
                    1007,
                    1008,
                    1009,
                    1010,
                    1011,
                    1012
                };
            }
        }

        /// <summary>
        /// Same names, in the same order, as the clips loaded into randomSounds in Start.
        /// </summary>
        protected override string[] randomSoundNames {
            get {
                return new string[] { "crab_poke", "crab_poke2", "crab_poke2much", "crab_poke2much_2", "crab_poke_eye", "crab_scratch" };
            }
        }
    }
}
