/*
 * Subclass of ZENMERIAProdProfile that gives the parent its own asset array and otherwise leaves
 * loadProps unchanged.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class MBProdProfile : ZENMERIAProdProfile
    {
        /// <summary>
        /// This array is declared here and returned by assetsSource; unlike ZENMERIALocalProfile's
        /// array of the same name, its element 3 is "false".
        /// </summary>
        public static readonly string[] ASSETS_MURILO = new string[] { "http://192.168.100.21", "http://192.168.100.21:8055", "unity", "false" };

        public MBProdProfile(Platform platform) : base(platform)
        {
        }

        protected override string[] assetsSource()
        {
            return ASSETS_MURILO;
        }

        protected override void loadProps()
        {
            base.loadProps();
        }
    }
}
