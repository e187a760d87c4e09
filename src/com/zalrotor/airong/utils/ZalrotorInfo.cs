/*
 * A persistent singleton component that records platform, language, genuine flag, app and Unity
 * versions and system memory. Awake runs the base setup and then keeps the object across scene
 * loads.
 */
using UnityEngine;
using com.zalrotor.airong.dp;

namespace com.zalrotor.airong.utils
{
    public class ZalrotorInfo : ZalrotorSingleton<ZalrotorInfo>
    {
        public RuntimePlatform platform { get; private set; }
        public SystemLanguage systemLanguage { get; private set; }
        public bool genuine { get; private set; }
        public string version { get; private set; }
        public string unityVersion { get; private set; }
        public int deviceMemory { get; private set; }

        public override void Awake()
        {
            base.Awake();

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// The properties keep their default values until this is called. deviceMemory takes
        /// SystemInfo.systemMemorySize, which is in megabytes.
        /// </summary>
        public void Initiate()
        {
            platform = Application.platform;
            systemLanguage = Application.systemLanguage;
            genuine = Application.genuine;
            version = Application.version;
            unityVersion = Application.unityVersion;
            deviceMemory = SystemInfo.systemMemorySize;
        }
    }
}
