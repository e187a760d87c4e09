/*
 * Sets up profiles through a sealed initiate that runs BaseProfile's setup, then loadProps, then
 * fills qid from hid when qid is missing. loadProps writes the endpoint, engine and asset keys
 * into Utils.PROPS, giving the homolog and endpoint keys identical values and taking the asset
 * keys from assetsSource. Subclasses can change only the two virtual methods, and they call
 * base.loadProps first so that their own writes land on top.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class ZENMERIAHomologProfile : BaseProfile
    {
        private const string ENDPOINT_NAME = "pipavblogin";
        private const string ENDPOINT_IP = "192.168.100.13";
        private const string ENDPOINT_ADDRESS = "http://" + ENDPOINT_IP + ":8090";
        private const string ENGINE_NAME = "pipavbengine";
        private const string ENGINE_IP = "192.168.100.13";
        private const string ENGINE_ADDRESS = "http://" + ENGINE_IP + ":8091";

        /// <summary>
        /// The array's order is host, host with port, asset name, then the local flag as text, and
        /// loadProps reads it by those positions.
        /// </summary>
        protected virtual string[] assetsSource()
        {
            return ZENMERIALocalProfile.ASSETS_MURILO;
        }

        public ZENMERIAHomologProfile(Platform platform) : base(false, true, platform)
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

            // This runs after loadProps so that a hid set by a subclass is available to copy.
            if (!Utils.PROPS.ContainsKey("qid")) Utils.PROPS["qid"] = Utils.PROPS["hid"];
        }
    }
}
