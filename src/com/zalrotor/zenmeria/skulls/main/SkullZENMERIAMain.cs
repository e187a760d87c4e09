/*
 * This Unity entry component keeps one persistent instance and holds off starting the game engine
 * until three separate signals have arrived. The signals are that game assets are loaded, that
 * common assets are loaded, and that the welcome step has happened; overridePreWelcome can waive
 * the welcome. Each signal sets its flag and calls tryInitiate, which starts the engine and
 * attaches the current game's component to the main camera once the flags allow it. The bonus and
 * game welcome notifications are accepted and ignored here.
 */
using System;
using System.Linq;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.settings;
using com.zalrotor.zenmeria.domain.bonus;
using UnityEngine;
using com.zalrotor.zenmeria.net.registry;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.profiles;
using com.zalrotor.zenmeria.main.save;
using com.zalrotor.zenmeria.assets;
using com.zalrotor.zenmeria.uiconstructor.ui;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.ui.panels.helpers.messages;
using com.zalrotor.zenmeria.sceneflow;
using com.zalrotor.airong.ui.effects;
using com.zalrotor.zenmeria.utils;
using com.zalrotor.zenmeria.audio;
using com.zalrotor.airong.ui.ucss;
using Ucss;
using com.zalrotor.airong.ui.controllers;
using com.zalrotor.zenmeria.domain.jackpots.syncers;
using com.zalrotor.airong.net;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.games;
using com.zalrotor.airong.ui;
using com.zalrotor.airong.ui.components.animate;
using com.zalrotor.zenmeria.ui.components;
using com.zalrotor.airong.ui.controllers.input;
using com.zalrotor.zenmeria.domain.external;
using com.zalrotor.zenmeria.domain.extended;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.phases;
using com.zalrotor.zenmeria.ui.panels;
using com.zalrotor.zenmeria.ui.screens;
using com.zalrotor.zenmeria.ui.socket;
using com.zalrotor.airong.ui.panels;
using com.zalrotor.zenmeria.main.gamevars;
using com.zalrotor.zenmeria.social;
using com.zalrotor.zenmeria.spaces;
using com.zalrotor.zenmeria.domain.achievement;
using com.zalrotor.zenmeria.domain.speed;
using com.zalrotor.zenmeria.sound;
using com.zalrotor.zenmeria.tutorial;
using com.zalrotor.zenmeria.assets.store;
using com.zalrotor.zenmeria.domain.fairness;
using com.zalrotor.zenmeria.ui;
using com.zalrotor.zenmeria.ui.behaviors;
using DarkTonic.MasterAudio;
using com.zalrotor.airong.ui.controllers.camera;
using com.zalrotor.airong.ui.panels.helpers.messages;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.skulls.stats;
using com.zalrotor.zenmeria.skulls.ui.panels;
using com.zalrotor.zenmeria.leak;

namespace com.zalrotor.zenmeria.skulls.main
{
    public class SkullZenmeriaMain : ZENMERIAMain
    {
        public Type currentGameType;
        public bool overridePreWelcome = false; // Serve para quando não for necessário passar pelo Wellcome. Ex: Cair na PreContent e querer ir direto para o jogo.

        /// <summary>
        /// The engine starts as null and is called without a check, so it must be assigned before
        /// the last signal arrives.
        /// </summary>
        public com.zalrotor.zenmeria.main.games.Engine gameEngine = null;

        /// <summary>
        /// This is set only by GameAssetsLoaded; nothing here sets it back to false.
        /// </summary>
        bool gameAssetsLoaded = false;

        public override void Awake()
        {
            //Unique instance
            ME = Singleton.enforce<ZENMERIAMain>(ME, this);
            //GameObjects dont get destroyed from scene to scene
            DontDestroyOnLoad(this.gameObject);
        }

        public override void notifyWelcome()
        {
            Utils.log("Pre Welcome is here!");
            initiateWelcome = true;

            // With the override on, the welcome does not trigger initiation, and the engine starts
            // from whichever asset callback comes last.
            if (!overridePreWelcome)
                tryInitiate();
        }

        public void CommonAssetsLoaded()
        {
            Utils.log("Common Assets Loaded!");
            
            // This registers 25 sheet names with the common asset controller before the flag is
            // raised, so they are in place by the time tryInitiate can pass its gate.
            CommonAssetController.ME.SetSpriteSheet(new string[] {
                    "hudA",
                    "hudB",
                    "hudC",
                    "hudD",
                    "storeA",
                    "storeB",
                    "storeC",
                    "storeD",
                    "dailyA",
                    "dailyB",
                    "dailyC",
                    "powersA",
                    "powersB",
                    "powersC",
                    "commonsA",
                    "commonsB",
                    "commonsC",
                    "commonsU",
                    "loadmonkeyA",
                    "loadmonkeyB",
                    "loadsiriA",
                    "loadsiriB",
                    "loadsiriC",
                    "loadbatA",
                    "loadbatB"
                });

            commonAssetsLoaded = true;

            tryInitiate();
        }

        public void GameAssetsLoaded()
        {
            Utils.log("Game Assets Loaded!");
            gameAssetsLoaded = true;

            tryInitiate();
        }

        protected override void tryInitiate()
        {
            // The method returns early until both asset flags are set and the welcome is done or
            // waived. For example, with no override, if game assets arrive, then common assets,
            // then the welcome, only the third call gets past this check.
            if (!gameAssetsLoaded ||
                !commonAssetsLoaded ||
                (!overridePreWelcome && !initiateWelcome))
                return;

            //Initiate GameEngine
            gameEngine.initiate();

            // Camera.main finds the enabled camera tagged MainCamera. The game type is added as a
            // component there only when one has been chosen.
            if (currentGameType != null)
                Camera.main.gameObject.AddComponent(currentGameType);
        }

        /// <summary>
        /// Bonus, bonus collected and game welcome notifications have empty bodies in this variant.
        /// </summary>
        public override void notifyBonus(Bonus bonus)
        {
        }

        public override void notifyBonusCollected(BonusCollected bonusCollected)
        {
        }

        public override void notifyGameWelcome(zenmeria.domain.games.ZENMERIAGamee game)
        {
        }
    }
}
