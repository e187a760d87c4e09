/*
 * Singleton asset controller that keeps one locale-specific locution bundle loaded at a time.
 * VerifyLocutionBundle waits until the cache is idle, then loads the bundle for the current voice
 * locale. If a bundle with a different name is already loaded, it unloads that one first. The
 * clips' names are dropped from the shared AudioClip table when a bundle is unloaded.
 */
using System;
using System.Collections;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.i18n;
using UnityEngine;

namespace com.zalrotor.zenmeria.controllers {
public class CommonAssetController: AssetController {
    string bundleLocutionDownloaded = "";
    private static CommonAssetController me;
    /// <summary>
    /// Finds an existing instance lazily, or creates one on a hidden, unsaved GameObject when the
    /// scene has none.
    /// </summary>
    public static CommonAssetController ME {
        get {
            if (me == null) {
                me = FindObjectOfType<CommonAssetController>();
                if (me == null) {
                    GameObject g = new GameObject {hideFlags = HideFlags.HideAndDontSave};
                    me = g.AddComponent<CommonAssetController>();
                }
            }
            return me;
        }
    }

    public virtual void Awake() {
        DontDestroyOnLoad(gameObject);

        // Only the first instance survives; later duplicates destroy themselves.
        if (me == null || me == this) {
            me = this;
            return;
        }
        Destroy(gameObject);
    }

    public void VerifyLocutionBundle(string locutionBundle) {
        StartCoroutine(DoVerifyLocutionAssets(locutionBundle));
    }

    private IEnumerator DoVerifyLocutionAssets(string locutionBundle) {
        // Status stays DOWNLOADING while another load runs, so this waits one frame at a time
        // until it is CACHED again.
        while (Status != CacheStatus.CACHED) { yield return new WaitForEndOfFrame(); }
        string variant = LocaleManager.MEE.resolveVoiceLocaleCode(LocaleManager.MEE.language());

        // For example, bundle "voices" with variant "en" gives "voices.en"; if that name is
        // already loaded, nothing more happens.
        string bundleName = locutionBundle + "." + variant;
        if (!string.IsNullOrEmpty(bundleLocutionDownloaded)) {
            if (bundleName == bundleLocutionDownloaded) { yield break; }
            UnloadLocutionAssets();
        }

        bundleLocutionDownloaded = bundleName;
        yield return LoadLocutionBundle(bundleName, currentVersion);
    }

    public IEnumerator LoadLocutionBundle(string bundleName, int version) {
        Status = CacheStatus.DOWNLOADING;
        yield return DownloadAssetBundle(bundleName, version, 0, 0);

        bundles.Add(BundleType.LOCUTION, bundleDownloaded);

        yield return LoadAllLocutionAssetsInBundle(bundleDownloaded);

        bundleDownloaded = null;
        Status = CacheStatus.CACHED;
    }

    public void UnloadLocutionAssets() {
        if (!bundles.ContainsKey(BundleType.LOCUTION)) { return; }

        AssetBundle bundle = bundles[BundleType.LOCUTION];
        string[] arr = bundle.GetAllAssetNames();
        foreach (string fullName in arr) {
            string[] split1 = fullName.Split('/');
            // Reduces a path such as "a/b/hello.ogg" to "hello", the key removed from the
            // AudioClip table.
            string lastName = split1[split1.Length - 1].Split('.')[0];
            
            assets[typeof(AudioClip)].Remove(lastName);
        }

        bundle.Unload(true);
        bundles.Remove(BundleType.LOCUTION);
    }
}
}
