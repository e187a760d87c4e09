/*
 * Sets up profiles through a sealed initiate that runs BaseProfile's setup, then loadProps, then
 * on mobile copies hid into qid. loadProps writes the endpoint, engine and asset keys into
 * Utils.PROPS, repeating the endpoint values under both homolog and endpoint names, and reads the
 * asset keys from whichever array assetsSource returns. The two public asset arrays are shared by
 * subclasses of this class and by subclasses of the homologation and production profiles.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class ZENMERIALocalProfile : BaseProfile
    {
        private const string ENDPOINT_NAME = "pipavblogin";
        private const string ENDPOINT_IP = "192.168.100.13";
        private const string ENDPOINT_ADDRESS = "http://"+ ENDPOINT_IP +":8100";
        private const string ENGINE_NAME = "pipavbengine";
        private const string ENGINE_IP = "192.168.100.13";
        private const string ENGINE_ADDRESS = "http://" + ENGINE_IP+":8101";

        /// <summary>
        /// Each array holds the host, the host with port, the asset name and the local flag as
        /// text, and both put "true" at index 3.
        /// </summary>
        public static readonly string[] ASSETS_MURILO = new string[] { "http://192.168.100.21", "http://192.168.100.21:8055", "unity", "true" };
        public static readonly string[] ASSETS_DIOGO = new string[] { "http://192.168.100.24", "http://192.168.100.24:80", "unity", "true" };

        protected virtual string[] assetsSource()
        {
            return ASSETS_MURILO;
        }
        public ZENMERIALocalProfile(Platform platform) : base(false, false, platform)
        {
        }

        protected virtual void loadProps()
        {
            Utils.PROPS["homologName"] = ENDPOINT_NAME;
            Utils.PROPS["homologAddress"] = ENDPOINT_ADDRESS;
            Utils.PROPS["homologIp"] = ENDPOINT_IP;

            Utils.PROPS["endpointName"] = ENDPOINT_NAME;
            Utils.PROPS["endpointAddress"] = ENDPOINT_ADDRESS;
            Utils.PROPS["endpointIp"] = ENDPOINT_IP;

            Utils.PROPS["engineName"] = ENGINE_NAME;
            Utils.PROPS["engineAddress"] = ENGINE_ADDRESS;
            Utils.PROPS["engineIp"] = ENGINE_IP;

            Utils.PROPS["assetName"] = assetsSource()[2];
            Utils.PROPS["isAssetLocal"] = assetsSource()[3];
            Utils.PROPS["assetIp"] = assetsSource()[0];
            Utils.PROPS["assetAddress"] = assetsSource()[1];
        }

        public sealed override void initiate()
        {
            base.initiate();

            loadProps();
            // Unlike the homologation profile, this overwrites any existing qid on mobile and
            // leaves qid untouched on every other platform.
            if(platform.mobile)
            {
                Utils.PROPS["qid"] = Utils.PROPS["hid"];
            }
        }
    }
}
