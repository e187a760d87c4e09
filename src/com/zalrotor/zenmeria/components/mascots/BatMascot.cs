/*
 * Configures the Mascot base for the "Bat" asset. It supplies the skin ids from
 * ZENMERIAFlagInventory.BAT_SKINS and two lists that Mascot.Start pairs with those ids by
 * position: texture asset names and comma-separated head member names. It also gives the paths
 * used to find the head container and the body material, the poke sound name and the mark
 * animations. The string constants are animation state names that can be passed to PlayAnima.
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


    public class BatMascot : Mascot
    {
        public const string LOBBY_IDLE = "Lobby_idle";
        public const string LOBBY_CLICK = "Lobby_click";
        public const string IDLE = "bat_idle";
        public const string IDLE_2 = "HelloSilent";
        public const string IDLE_3 = "Cheer";
        public const string POWERUP = "bat_powerup";
        public const string EXTRA = "bat_extraball";
        public const string BINGO = "bat_bingo";
        public const string FIRST_BINGO = "bat_fistbingo";
        public const string PRIZE_1 = "bat_prize1";
        public const string PRIZE_2 = "bat_prize2";
        public const string PRIZE_3 = "bat_prize3";
        public const string PRIZE_4 = "bat_prize4";
        public const string JACKPOT = "bat_jackpot";
        public const string NO_CHIPS = "bat_nochips_in";
        public const string NO_CHIPS_OUT = "bat_nochips_out";
        public const string WHEEL_IN = "Wheel_in";
        public const string WHEEL_OUT = "Wheel_out";
        public const string WHEEL_DANCE = "Wheel_dance";
        public const string CLOTHES_IN = "Clothes_in";
        public const string CLOTHES_CHANGE = "Clothes_change";
        public const string CLOTHES_OUT = "Clothes_out";

        public const string BAT = "Bat";

        protected override string lobbyClick => LOBBY_CLICK;
        /// <summary>
        /// Mascot.Start pairs each id here with the entry at the same index in charTextureList and
        /// charHeadMembersList. Both lists therefore need at least as many entries as BAT_SKINS
        /// has.
        /// </summary>
        protected override int[] skinsList => ZENMERIAFlagInventory.BAT_SKINS;

        protected override List<string> charTextureList { get; } = new List<string>
    {
        "battexture",
        "aviator",
        "batman",
        "dracula",
        "jazz",
        "lighthat",
        "magician",
        "superman",
        "urban",
        "white",
        "witch",
        "zubat"
    };


        /// <summary>
        /// Resolved with transform.Find from this component's transform, so the path starts at the
        /// instantiated "Bat" object, which Unity names with the "(Clone)" suffix.
        /// </summary>
        protected override string pathToHeadContainer { get; } = "Bat(Clone)/masterCtl/bodyCtl/headCtl/headjoint/headcontainer";
        /// <summary>
        /// Resolved under MascotGameObject's transform in Mascot.Start to fetch the renderer whose
        /// material is retextured per skin.
        /// </summary>
        protected override string pathToMaterialBody { get; } = "bat";

        /// <summary>
        /// setMember splits each entry on commas and activates those children of the head
        /// container. For example, "txfixbateyes,txfixbatmouth,aviator" shows eyes, mouth and
        /// aviator. Only aviator gets the skin texture, because names containing "txfix" keep their
        /// own texture.
        /// </summary>
        protected override List<string> charHeadMembersList { get; } = new List<string>
    {
        "txfixbateyes,txfixbatmouth",
        "txfixbateyes,txfixbatmouth,aviator",
        "txfixbatmaneyes,txfixbatmouth",
        "txfixbateyes,txfixbatmouth,dracula",
        "txfixbateyes,txfixbatmouth,jazz",
        "txfixbateyes,txfixbatmouth,lighthat",
        "txfixbateyes,txfixbatmouth,magician",
        "txfixbateyes,txfixbatmouth",
        "txfixbateyes,txfixbatmouth,urban",
        "txfixbateyes,txfixbatmouth",
        "txfixbateyes,txfixbatmouth,witch",
        "txfixbateyes,txfixbatmouth"
    };

        protected override string[] randomSoundNames { get; } = { "bat_poke" };


        /// <summary>
        /// "Bat" is the asset name that Mascot.Awake loads and instantiates.
        /// </summary>
        public BatMascot() : base(BAT)
        {

        }

        /// <summary>
        /// The random value is cast to int and used to index a four-entry table whose only true
        /// slot is 1. A mark animation plays only on that draw, and it is chosen from markAnimas
        /// with generateRandom(Count).
        /// </summary>
        public void PlayRandomMarkAnima()
        {
            bool[] ifPlayAnim = new bool[] { false, true, false, false };
            if (ifPlayAnim[(int)RandomUtils.generateRandomInRange(0, 3)])
            {
                PlayAnima(markAnimas[RandomUtils.generateRandom(markAnimas.Count)]);
            }
        }
        protected override List<string> markAnimas {get;} = new List<string>
        {
            IDLE_2,
            IDLE_3
        };

        
    }
}
