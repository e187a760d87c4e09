/*
 * A persistent singleton that downloads images with WWW in a coroutine on its own object. Because
 * the object is kept across scene loads, pending downloads are not cut off by a scene change.
 */
using System.Collections;
using UnityEngine;
using com.zalrotor.airong.dp;

namespace com.zalrotor.airong.utils.view
{
    public class ExternalImageLoader : ZalrotorSingleton<ExternalImageLoader>
    {
        public override void Awake()
        {
            base.Awake();

            DontDestroyOnLoad(gameObject);
        }

        public void LoadImage(string url, System.Action<Texture2D> spriteReturn)
        {
            StartCoroutine(DownloadImage(url, spriteReturn));
        }

        IEnumerator DownloadImage(string url, System.Action<Texture2D> spriteReturn)
        {
            WWW www = new WWW(url);
            yield return www;

            if (www.error != null)
            {
                Utils.log("url: " + url);
                Utils.logWarning("loading image error: " + www.error);
            }
            
            spriteReturn?.Invoke(www.texture);
        }
    }
}
