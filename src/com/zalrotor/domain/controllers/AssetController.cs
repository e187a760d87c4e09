/*
 * Downloads, caches and serves Unity asset bundles for the current platform and version, holding
 * one bundle per BundleType and an index of loaded objects by runtime type and lowercase name.
 * PreLoadAssets and LoadAssets turn asset ids into bundle names in the shared bundleNames list.
 * CacheBundles only fills Unity's download cache, while LoadBundles keeps the bundles, indexes the
 * priority assets before invoking the caller's callback and indexes the rest afterwards in
 * background coroutines. DownloadAssetBundle hands its result back through the bundleDownloaded
 * field and reports failure through downloadError. cacheSemaphore keeps caching and loading runs
 * apart, and UnloadAssets and Reset tear everything down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.navigation;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils.services;
using UnityEngine.UI;
using com.zalrotor.airong;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.platforms;
using com.zalrotor.domain.domain.config;
using com.zalrotor.domain.domain.dictio;


namespace com.zalrotor.domain.controllers
{
    public class AssetController : MonoBehaviour
    {
        /// <summary>
        /// Parsed in Initiate into currentVersion and also used as a folder in every bundle
        /// address, as "18.03/".
        /// </summary>
        public const string VERSION = "18.03";

        public enum CacheStatus { IDLE, DOWNLOADING, CACHED, UNLOADING }
        
        public enum BundleType { SPRITE, GENERIC, GENERIC_PRIORITY, SOUND, LOCUTION, FONT, GAME }

        /// <summary>
        /// One loaded bundle per type, filled only by LoadBundles with Add, so a type must be
        /// absent before it can be loaded again; an unload, a reset or a failed load clears it.
        /// </summary>
        readonly protected Dictionary<BundleType, AssetBundle> bundles = new Dictionary<BundleType, AssetBundle>();
        /// <summary>
        /// Objects loaded out of bundles, keyed by runtime type and then by lowercase file name
        /// without folder or extension; GetAsset checks here before falling back to the bundles.
        /// </summary>
        readonly protected Dictionary<Type, Dictionary<string, UnityEngine.Object>> assets = new Dictionary<Type, Dictionary<string, UnityEngine.Object>>();
        /// <summary>
        /// Sprites from the sheets given to SetSpriteSheet, keyed by sprite name; a later sheet
        /// overwrites a same-named sprite from an earlier one.
        /// </summary>
        readonly private Dictionary<string, Sprite> spriteHash = new Dictionary<string, Sprite>();


        private string platformFolder = "";
        private string versionFolder = "";

        /// <summary>
        /// Version number passed to Unity's cache; Initiate sets it to VERSION times 100, so
        /// "18.03" gives 1803.
        /// </summary>
        public int currentVersion { get; protected set; } = 1;

        /// <summary>
        /// Out-value of DownloadAssetBundle, because a coroutine cannot return a result: it is null
        /// on entry and after a failure, and holds the bundle on success; callers read it right
        /// after the yield.
        /// </summary>
        protected AssetBundle bundleDownloaded;

        public uint CHECKSUM { get; protected set; } = 0;
        
        public CacheStatus Status { get; protected set; } = CacheStatus.IDLE;

        private string url;
        private bool localAssets;
        
        public string currentVariant;
        private LoaderScreenController loader;
        private bool initiated;
        /// <summary>
        /// Non-null while a cache run (id "AssetCache") or a load run (id "AssetLoad") is in
        /// progress; CacheAssets and LoadAssets check it so a second run does not start alongside.
        /// </summary>
        private Semaphore cacheSemaphore;
        private Semaphore locutionSemaphore;

        /// <summary>
        /// Set by DownloadAssetBundle when a download fails; LoadBundles and CacheBundles read it
        /// and reset it at the end of their run.
        /// </summary>
        private bool downloadError = false;

        /// <summary>
        /// Pending bundle names, each optionally suffixed with ".variant"; shared by PreLoadAssets,
        /// LoadAssets and the coroutines, which clear it when they finish.
        /// </summary>
        protected readonly List<string> bundleNames = new List<string>();

        private string[] spriteSheets;

        /// <summary>
        /// Names already reported by GetSprite, so each missing sprite logs an error only the first
        /// time it is asked for.
        /// </summary>
        readonly private HashSet<string> missingSpriteNames = new HashSet<string>();

        /// <summary>
        /// Background loaders started by LoadBundles after the callback; DoUnloadAssets stops any
        /// that are still running.
        /// </summary>
        private readonly List<Coroutine> asynCoroutines = new List<Coroutine>();

        private static readonly bool LOG = false;

        private const string GAME = "game";
        private const string SPRITE = "sprite";
        private const string SOUND = "sound";
        private const string LOCUTION = "locution";
        private const string FONT = "font";
        
        private const string GENERIC = "generic";

        public bool ready { get; private set; }
        
        
         
        /// <summary>
        /// Resolves the bundle base URL and the platform and version folders once; a repeated call
        /// only swaps the loader that receives download progress.
        /// </summary>
        public virtual void Initiate(LoaderScreenController loader = null) {
            
            if (initiated) {
                this.loader = loader;
                return;
            }
            
            this.loader = loader;
            
            currentVariant = ZalrotorSingleton<VariantController>.ME.GetVariant();

            url = Utils.PROPS["assetAddress"] + "/" + Utils.PROPS["assetName"] + "/";
            
            // isAssetLocal decides whether desktop and editor builds read bundles from the
            // project's AssetBundles folder instead of the server; a value that does not parse
            // counts as false.
            bool b = Boolean.TryParse(Utils.PROPS["isAssetLocal"].ToString(), out localAssets);

            if (!b) localAssets = false;
                        
            // Picks the build-target folder used in every bundle address; any platform not listed
            // here uses the Android folder.
            switch (Application.platform) {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.IPhonePlayer:
                    platformFolder = "iOS/";
                    break;
                case RuntimePlatform.WebGLPlayer:
                    platformFolder = "WebGL/";
                    break;
                case RuntimePlatform.WindowsEditor:
                    platformFolder = "StandaloneWindows/";
                    break;
                default:
                    platformFolder = "Android/";
                    break;
            }
            
            versionFolder = VERSION + "/";

            // Parsed with the invariant culture so a comma-decimal locale still reads "18.03" as
            // 18.03; times 100 and rounded gives 1803.
            currentVersion = Mathf.RoundToInt(float.Parse(VERSION, System.Globalization.CultureInfo.InvariantCulture) * 100) ;
            
            Status = CacheStatus.IDLE;
            
            initiated = true;
        }

        /// <summary>
        /// Queues bundles for the given ids and, if any of them is missing from Unity's cache at
        /// currentVersion, starts a cache-only download; otherwise sets the status to CACHED at
        /// once. Sprite ids get the visual variant, locution ids the voice locale of the player's
        /// translation locale.
        /// </summary>
        public void PreLoadAssets(String[] assetIds) {
            if (!initiated) Initiate();

            string bundleAddress = url + platformFolder + versionFolder;
            
            foreach (var s in assetIds) {
                string variant = "";

                if (s.Contains(SPRITE)) variant = ZalrotorSingleton<VariantController>.ME.GetVariant();
                else if (s.Contains(LOCUTION)) variant = LocaleManager.MEE.resolveVoiceLocaleCode(PlayerInfo.ME.translationLocale);
                    
                SetBundleToLoad(s, variant);
            }

            // Checks the same address DownloadAssetBundle builds for remote bundles, for example
            // url + "iOS/18.03/sprite.hd" at version 1803.
            if (bundleNames.Any(bundleName => !Caching.IsVersionCached(bundleAddress + bundleName, currentVersion))) CacheAssets();
            else Status = CacheStatus.CACHED;
        }
        
        /// <summary>
        /// Adds bundleName, or bundleName.variant when a variant is given ("sprite" with "hd" gives
        /// "sprite.hd"), unless that exact entry is already queued, so repeated ids are loaded
        /// once.
        /// </summary>
        private void SetBundleToLoad(string bundleName, string variant = null) {
            var hasVariant = !string.IsNullOrEmpty(variant);
            if (!bundleNames.Contains(bundleName + (hasVariant ? "." + variant : ""))) bundleNames.Add(bundleName + (hasVariant ? "." + variant : ""));
        }
        
        /// <summary>
        /// Does nothing while any cache or load run holds cacheSemaphore; otherwise starts
        /// CacheBundles over the queued names.
        /// </summary>
        private void CacheAssets() {
            if (cacheSemaphore != null) {
                return;
            }
            
            cacheSemaphore = new Semaphore("AssetCache");
            StartCoroutine(CacheBundles(bundleNames, currentVersion));
        }

        /// <summary>
        /// Loads the bundles for the given ids into memory and calls loadedAssets once the priority
        /// assets are indexed. A call during an unload waits for the unload to finish. A call
        /// during another load is dropped without calling back. A call during a cache run is
        /// deferred into the callback handed to that run's semaphore.
        /// </summary>
        public void LoadAssets(String[] assetIds, System.Action loadedAssets) {
             if(Status == CacheStatus.UNLOADING) {
                 Utils.print("Waiting to load assets");
                 StartCoroutine(WaitUnload(assetIds, loadedAssets));
                 return;
             }
                
            if (cacheSemaphore != null) {
                if (cacheSemaphore.id == "AssetLoad") return;
                cacheSemaphore.acquire(delegate {
                    // Replaces the cache semaphore with a load one, so CacheAssets and later
                    // LoadAssets calls see a load in progress.
                    cacheSemaphore = new Semaphore("AssetLoad");
                    ready = false;
                    foreach (var s in assetIds) {
                        string variant = "";

                        if (s.Contains(SPRITE)) variant = ZalrotorSingleton<VariantController>.ME.GetVariant();
                        else if (s.Contains(LOCUTION))
                            variant = LocaleManager.MEE.resolveVoiceLocaleCode(LocaleManager.MEE.language());

                        SetBundleToLoad(s, variant);
                    }

                    StartCoroutine(LoadBundles(bundleNames, currentVersion, loadedAssets));
                });
                return;
            }
            
            cacheSemaphore = new Semaphore("AssetLoad");
            
            // ready stays false from here until LoadBundles calls back.
            ready = false;
            foreach (var s in assetIds) {
                string variant = "";

                // Locutions take the voice locale of the current interface language here, while
                // PreLoadAssets uses the player's translation locale.
                if (s.Contains(SPRITE)) variant = ZalrotorSingleton<VariantController>.ME.GetVariant();
                else if (s.Contains(LOCUTION)) variant = LocaleManager.MEE.resolveVoiceLocaleCode(LocaleManager.MEE.language());
                    
                SetBundleToLoad(s, variant);
            }
            
            StartCoroutine(LoadBundles(bundleNames, currentVersion, loadedAssets));
        }
        
        /// <summary>
        /// Polls once per frame until DoUnloadAssets finishes, which it signals by setting Status
        /// back to CACHED, then retries the load.
        /// </summary>
        private IEnumerator WaitUnload(string[] assetIds, System.Action loadedAssets) {
            while(Status != CacheStatus.CACHED) yield return new WaitForEndOfFrame();
            Utils.print("ready to load assets");
            LoadAssets(assetIds, loadedAssets);
        }

        /// <summary>
        /// Returns an asset by case-insensitive name. It looks first in the loaded index for type T
        /// and then directly in the matching bundle: FONT for fonts, SOUND then LOCUTION for audio
        /// clips, GENERIC for everything else. The bundle lookup also covers assets the background
        /// loaders have not reached yet. Returns null and logs a warning when nothing matches.
        /// </summary>
        public T GetAsset<T>(string assetName) where T : UnityEngine.Object
        {
            // Index keys come from GetAllAssetNames, which Unity returns in lower case, so "B12"
            // has to become "b12" to match.
            assetName = assetName.ToLower();

            if (assets.TryGetValue(typeof(T), out var dictio) && dictio.TryGetValue(assetName, out var entry))
                return (T)entry;

            if (typeof(T) == typeof(Font)) {
                if (bundles[BundleType.FONT].Contains(assetName))
                    return bundles[BundleType.FONT].LoadAsset<T>(assetName);

                Utils.LogWarning("FONT NOT FOUND " + assetName);
                return null;
            }
            
            if (typeof(T) == typeof(AudioClip)) {
                if (bundles[BundleType.SOUND].Contains(assetName))
                    return bundles[BundleType.SOUND].LoadAsset<T>(assetName);
                
                if (bundles[BundleType.LOCUTION].Contains(assetName))
                    return bundles[BundleType.LOCUTION].LoadAsset<T>(assetName);

                Utils.LogWarning("SOUND NOT FOUND " + assetName);
                return null;
            }

            if (bundles[BundleType.GENERIC].Contains(assetName))
                return bundles[BundleType.GENERIC].LoadAsset<T>(assetName);

            Utils.LogWarning("GENERIC ASSET NOT FOUND " + assetName);
            return null;
        }

        /// <summary>
        /// Lists every bundle type held and, for each non-null bundle, the full names of its
        /// assets, for logging.
        /// </summary>
        public override string ToString()
        {
            var description = "TOTAL KEYS: " + bundles.Keys.Count;

            description += "\nAssets BundleLoaded:";

            foreach (var type in bundles.Keys) {
                var bundle = bundles[type];

                if (bundle == null) {
                    continue;
                }

                description += "\nBundle in " + type;

                var names = bundle.GetAllAssetNames();
                description = names.Aggregate(description, (current1, t) => current1 + ("\nAssets Names : " + t));
            }

            return description;
        }


        /// <summary>
        /// Returns the first scene in the GAME bundle by file name: "Assets/Scenes/Main.unity"
        /// splits to "Main.unity", and dropping the last six characters, ".unity", leaves "Main".
        /// Returns an empty string when the stored bundle is null.
        /// </summary>
        public string GetScene()
        {
            var bundle = bundles[BundleType.GAME];
            if (bundle == null) return "";

            var levelPath = bundle.GetAllScenePaths()[0];
            var levelName = levelPath.Split(new char[] { '/' });

            return levelName[levelName.Length - 1].Substring(0, levelName[levelName.Length - 1].Length - 6);
        }

        /// <summary>
        /// Loads the named sheets from the SPRITE bundle into spriteHash. It may be called once; a
        /// second call throws until UnloadAssets or Reset clears spriteSheets. Outside the "canvas"
        /// variant each sheet name gets the sprite variant as a suffix, so "cards" with "hd"
        /// becomes "cards_hd". A sheet that fails to load is logged and skipped.
        /// </summary>
        public void SetSpriteSheet(params string[] spriteSheets)
        {
            if (this.spriteSheets != null)
                throw new ZalrotorException();

            this.spriteSheets = spriteSheets;
            var listSprites = new List<Sprite[]>();
            
            foreach (var sheetAdress in spriteSheets)
            {
                var spriteSheetName = currentVariant == "canvas" ? sheetAdress : sheetAdress + "_" + ZalrotorSingleton<VariantController>.ME.GetSpriteVariant();

                if (LOG) Utils.log("Sprite Adress: " + spriteSheetName);

                try
                {
                    Sprite[] assets = bundles[BundleType.SPRITE].LoadAssetWithSubAssets<Sprite>(spriteSheetName);
                    listSprites.Add(assets);
                }
                catch (Exception)
                {
                    Utils.logError("SPRITESHEET NOT FOUND: " + spriteSheetName);
                }
            }

            foreach (var spriteArray in listSprites)
                foreach (var s in spriteArray) spriteHash[s.name] = s;
        }

        /// <summary>
        /// Returns the sprite, or null when it is missing; a missing name logs an error the first
        /// time and a plain log line after that.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            if (!spriteHash.TryGetValue(name, out var value)) {
                
                if (missingSpriteNames.Contains(name)) {
                    Utils.log("missing sprite: " + name);
                }
                else {
                    Utils.logError("missing sprite: " + name);
                    missingSpriteNames.Add(name);
                }
            }
            return value;
        }
        
        
        /// <summary>
        /// Collects numbered frames name0000, name0001 and so on from the GENERIC bundle until the
        /// first missing number, so frames must run without gaps from zero. Returns an empty list,
        /// after logging an error, when frame 0 is missing.
        /// </summary>
        public List<Texture2D> GetTextures(string textureName)
        {
            List<Texture2D> retorno = new List<Texture2D>();
            int i = 0;
            string j = "000";

            while (true){
                // Shortens the zero padding as the number gains digits so the suffix stays four
                // wide: i = 9 gives "0009", 10 gives "0010", 100 gives "0100" and 1000 gives
                // "1000".
                if (i == 10 || i == 100 || i == 1000)
                    j = j.Remove(j.Length - 1);

                string address = textureName + j + i;
                // Keeps only the sub-asset whose name equals the address exactly, so a sheet that
                // holds other textures does not count as the frame.
                var item = Array.Find<Texture2D>(
                    bundles[BundleType.GENERIC].LoadAssetWithSubAssets<Texture2D>(address), texture => texture.name == address);
                if (item == null)
                    break;

                retorno.Add(item);
                i++;
            }

            if (retorno.Count == 0)
                Utils.logError("NO TEXTURE FOUND : "+textureName);

            return retorno;
        }
        
        /// <summary>
        /// Uses the same numbering as GetTextures but reads from spriteHash, so the sheets must
        /// have gone through SetSpriteSheet first; a key stored with a null sprite throws.
        /// </summary>
        public List<Sprite> GetSprites(string spriteName)
        {
            List<Sprite> sprites = new List<Sprite>();
            int i = 0;
            string j = "000";

            while (true)
            {
                if (i == 10 || i == 100 || i == 1000)
                    j = j.Remove(j.Length - 1);

                string address = spriteName + j + i;

                if (!spriteHash.TryGetValue(address, out var item))
                    break;

                if (item == null) throw new ZalrotorException();
                sprites.Add(item);
                i++;
            }

            if (sprites.Count == 0)
                Utils.logError("NO SPRITES FOUND FOR ANIMATION: " + spriteName);

            return sprites;
        }

        /// <summary>
        /// Downloads each queued bundle and keeps it in bundles under its type, then indexes the
        /// GENERIC_PRIORITY assets before calling bundleReturn. GAME and SPRITE are left to
        /// GetScene and SetSpriteSheet. SOUND, LOCUTION, FONT and GENERIC are indexed afterwards
        /// one at a time in tracked coroutines. The run ends with Status CACHED, the name list
        /// cleared and the semaphore released.
        /// </summary>
        public IEnumerator LoadBundles(List<string> bundleStrs, int version, System.Action bundleReturn)
        {
            Status = CacheStatus.DOWNLOADING;
            // Keeps the game loop, and so the download, running while the application is not
            // focused; it is switched back off on both exit paths.
            Application.runInBackground = true;

            for (int j = 0; j < bundleStrs.Count; j++) {
                
                var bundleName = bundleStrs[j];
                
                // Stops at the first bundle after a failed download; the cleanup follows the loop.
                if (downloadError) break;

                // Types are matched by substring in this order, so a name is filed under the first
                // keyword it contains.
                if (bundleName.Contains(GAME)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleStrs.Count);
                    bundles.Add(BundleType.GAME, bundleDownloaded);
                }

                else if (bundleName.Contains(SPRITE)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleStrs.Count);
                    bundles.Add(BundleType.SPRITE, bundleDownloaded);
                    
                }
                
                else if (bundleName.Contains(SOUND)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleStrs.Count);
                    bundles.Add(BundleType.SOUND, bundleDownloaded);
                    
                }
                
                else if (bundleName.Contains(LOCUTION)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleStrs.Count);
                    bundles.Add(BundleType.LOCUTION, bundleDownloaded);
                    
                }

                else if (bundleName.Contains(FONT)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleStrs.Count);
                    bundles.Add(BundleType.FONT, bundleDownloaded);
        
                }
                
                else if(bundleName.Contains(GENERIC)) {
                    
                    // Each generic bundle has a "_priority" companion, fetched first; passing 0 of
                    // 0 means no progress is reported for it.
                    yield return DownloadAssetBundle(bundleName + "_priority", version, 0, 0);
                    bundles.Add(BundleType.GENERIC_PRIORITY, bundleDownloaded);

                    yield return DownloadAssetBundle(bundleName, version, j, bundleStrs.Count);
                    bundles.Add(BundleType.GENERIC, bundleDownloaded);

                }

                else Utils.logError("UNKNOWN BUNDLE TYPE: " + bundleName);

                bundleDownloaded = null;
            }

            // On failure the semaphore is released and the partly filled bundles are cleared, so a
            // later LoadAssets can Add the same types again; the callback is not called.
            if (downloadError) {
                downloadError = false;
                
                cacheSemaphore?.release();
                cacheSemaphore = null;
                bundles.Clear();
                Application.runInBackground = false;
                
                yield break;
            } 
          
            // Only the priority assets are indexed before the callback, so the caller can start as
            // soon as those are in memory.
            yield return LoadAllAssetsInBundle(bundles[BundleType.GENERIC_PRIORITY]);
                
            if (bundleReturn != null) {
                ready = true;
                bundleReturn();
            } else Utils.logWarning("bundle id is null");

            foreach (var type in bundles) {
                
                // GAME and SPRITE are read straight from their bundles elsewhere, and the priority
                // bundle is already indexed.
                if(type.Key == BundleType.GAME || type.Key == BundleType.SPRITE || type.Key == BundleType.GENERIC_PRIORITY) continue;

                Coroutine coroutine;
                
                // Locution assets go through the loader that cuts names at the first underscore.
                if (type.Key == BundleType.LOCUTION) coroutine = StartCoroutine(LoadAllLocutionAssetsInBundle(type.Value));
                else coroutine = StartCoroutine(LoadAllAssetsInBundle(type.Value));
                
                // Tracked while running so DoUnloadAssets can stop it; waiting on it keeps these
                // loads one at a time.
                asynCoroutines.Add(coroutine);
                yield return coroutine;
                
                asynCoroutines.Remove(coroutine);
            }

            Status = CacheStatus.CACHED;
            // When called from LoadAssets, bundleStrs is the shared bundleNames list, so this
            // empties the queue for the next call.
            bundleStrs.Clear();

            cacheSemaphore?.release();
            cacheSemaphore = null;

            Application.runInBackground = false;

        }
      
        /// <summary>
        /// Downloads each queued bundle only to place it in Unity's cache, unloading it right away;
        /// progress reaches the loader as in LoadBundles. A failed download does not stop the loop;
        /// downloadError only decides whether Status ends as CACHED or stays DOWNLOADING.
        /// </summary>
        public IEnumerator CacheBundles(List<string> bundleNames, int version)
        {
            Status = CacheStatus.DOWNLOADING;

            for (int j = 0; j < bundleNames.Count; j++) {
                
                var bundleName =  bundleNames[j];
                
                if (bundleName.Contains(GAME)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleNames.Count);
                    // Unload(false) drops the bundle but leaves any objects loaded from it; the
                    // other types use Unload(true), which destroys those objects as well.
                    bundleDownloaded?.Unload(false);
                } 
                
                else if (bundleName.Contains(SPRITE)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleNames.Count);
                    bundleDownloaded?.Unload(true);
                }
                
                else if (bundleName.Contains(SOUND)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleNames.Count);
                    bundleDownloaded?.Unload(true);
                }
                
                else if (bundleName.Contains(LOCUTION)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleNames.Count);
                    bundleDownloaded?.Unload(true);
                }
                
                else if (bundleName.Contains(FONT)) {
                    yield return DownloadAssetBundle(bundleName, version, j, bundleNames.Count);
                    bundleDownloaded?.Unload(true);
                }
                
                else if(bundleName.Contains(GENERIC)) {
                    
                    yield return DownloadAssetBundle(bundleName + "_priority", version, 0, 0);
                    bundleDownloaded?.Unload(true);
                    
                    yield return DownloadAssetBundle(bundleName, version, j, bundleNames.Count);
                    bundleDownloaded?.Unload(true);
                }
                
                else Utils.logError("UNKNOW BUNDLE TYPE: " + bundleName);
                
                bundleDownloaded = null;
            }
            
            if(downloadError) downloadError = false;
            else Status = CacheStatus.CACHED;
            
            bundleNames.Clear();

            // The field is cleared before release, so if release runs a waiting callback that
            // assigns a new semaphore, as the deferred one in LoadAssets does, that assignment is
            // not wiped out afterwards.
            var releasedSemaphore = cacheSemaphore;
            cacheSemaphore = null;
            releasedSemaphore?.release();
        }

        /// <summary>
        /// Fetches one bundle into bundleDownloaded, either from the local project folder or
        /// through Unity's versioned cache, reporting progress and setting downloadError on
        /// failure. numDownload and totalDownload are the bundle's index and the bundle count in
        /// the current run.
        /// </summary>
        public IEnumerator DownloadAssetBundle(string bundleName, int version, float numDownload, float totalDownload)
        {
            bundleDownloaded = null;

            bool isLocal = false;

            // Unity's cache must be ready before versioned loading or the IsVersionCached check
            // below.
            while (!Caching.ready)
                yield return new WaitForEndOfFrame();

            string bundleAddress;

            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                        
                    if (localAssets) {
                        // dataPath ends in "Assets", so cutting those six characters gives the
                        // project root ("/proj/Assets" becomes "/proj/"); bundles sit below it in
                        // AssetBundles/<platform>/<version>/.
                        var path = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "AssetBundles/" + platformFolder + versionFolder;
                        bundleAddress = path + bundleName;
                        isLocal = true;
                    }
                    else  bundleAddress = url + platformFolder + versionFolder + bundleName;
                    
                    break;

                default:
                    bundleAddress = url + platformFolder + versionFolder + bundleName;
                    break;
            }
            
            // LoadFromFile loads synchronously; yielding its result only pauses for one frame.
            if (isLocal) yield return bundleDownloaded = AssetBundle.LoadFromFile(bundleAddress);
            else {
                // Returns the cached copy when this URL is stored at this version, otherwise
                // downloads and stores it; a higher currentVersion forces a fresh download.
                using (WWW www = WWW.LoadFromCacheOrDownload(bundleAddress, version)) {

                    // Read once up front, so progress is reported only for bundles that actually
                    // download.
                    var cached = Caching.IsVersionCached(bundleAddress, version);

                    var progressCounter = 0;
                    var progress = 0f;
                    
                    while (!www.isDone) {
                        // Counts frames in which progress moved by at most 1%; after more than 500
                        // such frames the network health check is triggered and the count
                        // restarts.
                        if (System.Math.Abs(www.progress - progress) > 0.01) {
                            progress = www.progress;
                            progressCounter = 0;
                        } else {
                            progressCounter++;
                        }

                        if (progressCounter > 500) {
                            progressCounter = 0;
                            NetworkHealthController.ME.retrieve();
                        }
                        
                        // Overall progress is (index + fraction) / count: bundle 1 of 4 at half
                        // done gives 0.25 + 0.125 = 0.375.
                        if (!cached && totalDownload > 0) loader?.LoadValueChanged((numDownload / totalDownload) + www.progress * 1.0f / totalDownload);
                        
                        yield return new WaitForEndOfFrame();
                    }

                    if (www.error != null) {
                        // A cache-move failure also shows the user a retry dialog; every error is
                        // logged, flagged in downloadError and leaves bundleDownloaded null.
                        if(www.error.Contains("move cache data"))
                            PlatformCom.MEE.showDialog("", StaticDictio.ME.Upper("errorLoadAsset"), StaticDictio.ME.Upper("tryagain"));

                        Utils.print("CHECK ASSETBUNDLE VERSION => " + currentVersion);
                        Utils.logError("ASSET DOWNLOAD ERROR");
                        Utils.log(www.error);
                        downloadError = true;
                        yield break;
                    }

                    bundleDownloaded = www.assetBundle; 
                }
            }

            if (LOG) Utils.log("URL = " + bundleAddress);
        }

        /// <summary>
        /// Loads every asset of the bundle asynchronously, one at a time, into the assets index
        /// under its runtime type and its file name without folder or extension
        /// ("assets/sounds/click.wav" gives "click"). A name already indexed for that type is
        /// logged as a duplicate, and the first entry is kept.
        /// </summary>
        protected IEnumerator LoadAllAssetsInBundle(AssetBundle bundle)
        {
            string[] assetPaths = bundle.GetAllAssetNames();

            foreach (var assetPath in assetPaths)
            {
                var splitPath = assetPath.Split(new [] { '/' });
                // Only the part before the first dot is kept, so "a.b.png" is stored as "a".
                var assetName = splitPath[splitPath.Length - 1].Split(new [] { '.' })[0];

                var request = bundle.LoadAssetAsync(assetPath);

                yield return request;

                var aType = request.asset.GetType();

                // Any type whose name contains AnimatorController is filed as
                // RuntimeAnimatorController, so GetAsset<RuntimeAnimatorController> finds it.
                if(aType.ToString().Contains("AnimatorController")) aType = typeof(RuntimeAnimatorController);

                if (!assets.TryGetValue(aType, out var dictio))
                    assets.Add(aType, new Dictionary<string, UnityEngine.Object>() { { assetName, request.asset } });

                else if (!dictio.TryGetValue(assetName, out var entry))
                    assets[aType].Add(assetName, request.asset);
                
                else {
                    Utils.log("duplicate asset=" + assetName + " " + entry);
                    Utils.logError("Duplicated asset name");
                }
            }
        }

        /// <summary>
        /// Works like LoadAllAssetsInBundle, but the name is also cut at the first underscore, so
        /// "b12_x.ogg" is stored as "b12" and two files sharing that prefix count as duplicates.
        /// </summary>
        protected IEnumerator LoadAllLocutionAssetsInBundle(AssetBundle bundle)
        {
            string[] assetPaths = bundle.GetAllAssetNames();

            foreach (var assetPath in assetPaths)
            {
                var splitPath = assetPath.Split(new[] { '/' });
                var assetName = splitPath[splitPath.Length - 1].Split(new [] { '.' })[0];
                assetName = assetName.Split(new[] { '_' })[0];
                
                var request = bundle.LoadAssetAsync(assetPath);
                yield return request;

                var aType = request.asset.GetType();

                if(aType.ToString().Contains("AnimatorController")) aType = typeof(RuntimeAnimatorController);
                
                if (!assets.TryGetValue(aType, out var dictio))
                    assets.Add(aType, new Dictionary<string, UnityEngine.Object>() { { assetName, request.asset } });

                else if (!dictio.TryGetValue(assetName, out var entry))
                    assets[aType].Add(assetName, request.asset);
                
                else {
                    Utils.log("duplicate locution asset=" + assetName + " " + entry);
                    Utils.logError("Duplicated locution asset name");
                }
            }
        }

        /// <summary>
        /// Starts the teardown only from CACHED; calls made while idle, downloading or already
        /// unloading are ignored.
        /// </summary>
        public void UnloadAssets()
        {
            if (Status != CacheStatus.CACHED) return;
            Status = CacheStatus.UNLOADING;
            StartCoroutine(DoUnloadAssets());
        }

        /// <summary>
        /// Stops the background loaders, unloads every bundle together with its objects, destroys
        /// the indexed objects and clears all lists. It then sets Status back to CACHED, which lets
        /// waiting LoadAssets calls resume.
        /// </summary>
        private IEnumerator DoUnloadAssets()
        {
            foreach(var coroutine in asynCoroutines) StopCoroutine(coroutine);

            yield return new WaitForEndOfFrame();

            foreach (var bundle in bundles) bundle.Value.Unload(true);

            foreach (var type in assets) {
                foreach (var obj in type.Value) UnityEngine.Object.Destroy(obj.Value);
                type.Value.Clear();
            }
            
            yield return new WaitForEndOfFrame();

            assets.Clear();
            bundles.Clear();
            bundleNames.Clear();

            spriteSheets = null;

            cacheSemaphore = null;
            
            // Frees assets no longer referenced, then forces a managed garbage collection.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            yield return new WaitForEndOfFrame();

            Status = CacheStatus.CACHED;
        }

        /// <summary>
        /// Ends every coroutine on this component, including downloads in progress, unloads and
        /// clears everything, and returns Status to IDLE. When interrupted mid-download it also
        /// empties Unity's whole bundle cache through CleanCache.
        /// </summary>
        public void Reset() {
            
            StopAllCoroutines();
            
            foreach (var bundle in bundles) bundle.Value.Unload(true);
            foreach (var type in assets) type.Value.Clear();

            if (Status == CacheStatus.DOWNLOADING) Caching.CleanCache();
            
            assets.Clear();
            bundles.Clear();
            bundleNames.Clear();
            
            spriteSheets = null;
            cacheSemaphore = null;
            
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            Status = CacheStatus.IDLE;
        }
    }
}
