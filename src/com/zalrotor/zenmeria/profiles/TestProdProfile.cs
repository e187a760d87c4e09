/*
 * Subclass of ZENMERIAProdProfile that, after the parent's loadProps, runs one identity setter
 * picked by getRandom from a fixed list of five and then prints the chosen first and last name.
 * The list is built once per instance in the constructor, so each loadProps call picks again.
 * Every setter writes the same four keys, so the chosen one replaces any firstName, lastName, uid
 * and accessToken left before it.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.profiles
{
    public class TestProdProfile : ZENMERIAProdProfile
    {
        /// <summary>
        /// Filled only in the constructor with the five static setters, held as UnityAction
        /// delegates.
        /// </summary>
        private readonly List<UnityAction> loadprops;

        public TestProdProfile(Platform platform) : base(platform)
        {
            loadprops = new List<UnityAction>()
            {
                Murilo,
                Diogo,
                Andre,
                Piso,
                Igor
            };
        }

        protected override void loadProps()
        {
            base.loadProps();

            loadprops.getRandom().Invoke();

            // This reads firstName and lastName that the chosen setter has just written, so the
            // log names whichever identity was picked.
            Utils.print("Using profile: " + Utils.PROPS["firstName"] + " " + Utils.PROPS["lastName"]);
        }

        /// <summary>
        /// Each of the five setters writes only firstName, lastName, uid and accessToken; none of
        /// them sets hid.
        /// </summary>
        private static void Murilo()
        {
            Utils.PROPS["firstName"] = "Alan";
            Utils.PROPS["lastName"] = "Moreau";
            Utils.PROPS["uid"] = "100000000000001";
            Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
        }
        private static void Diogo()
        {
            Utils.PROPS["firstName"] = "Bruno";
            Utils.PROPS["lastName"] = "Lemaire";
            Utils.PROPS["uid"] = "100000000000002";
            Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
        }
        private static void Andre()
        {
            Utils.PROPS["firstName"] = "Carl";
            Utils.PROPS["lastName"] = "Dupont";
            Utils.PROPS["uid"] = "100000000000003";
            Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
        }
        private static void Piso()
        {
            Utils.PROPS["firstName"] = "Dario";
            Utils.PROPS["lastName"] = "Fontaine";
            Utils.PROPS["uid"] = "100000000000004";
            Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
        }
        private static void Igor()
        {
            Utils.PROPS["firstName"] = "Emil";
            Utils.PROPS["lastName"] = "Garnier";
            Utils.PROPS["uid"] = "100000000000005";
            Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
        }
    }
}
