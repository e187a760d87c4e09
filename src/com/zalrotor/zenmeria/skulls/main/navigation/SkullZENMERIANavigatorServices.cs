/*
 * This navigation service for the Skull variant has a single instance, ME, which the factory hands
 * to the domain. Every navigation hook it overrides has an empty body, so reloading, loading a
 * primary screen, wait dialogs, internal invocations, secondary panels and popups all do nothing.
 * The only effect is through SetPrimaryScreen, which stores the screen passed to it in the
 * inherited Primary member directly.
 */
using System.Runtime.CompilerServices;
using com.zalrotor.domain.navigation;
using UnityEngine;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.sceneflow;
using com.zalrotor.airong.net;
using com.zalrotor.zenmeria.ui.panels;
using com.zalrotor.airong.ui.panels;
using com.zalrotor.zenmeria.audio;
using com.zalrotor.airong.ui.controllers;
using com.zalrotor.airong.ui.panels.helpers.messages;
using com.zalrotor.domain.domain.controllers;
using com.zalrotor.zenmeria.ui.panels.helpers;
using com.zalrotor.zenmeria.ui.panels.helpers.popups;
using com.zalrotor.zenmeria.ui.screens;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.sceneflow.transition;
using com.zalrotor.zenmeria.ui.gamehud;
using com.zalrotor.zenmeria.assets;
using DarkTonic.MasterAudio;
using com.zalrotor.zenmeria.skulls.ui.panels;

namespace com.zalrotor.zenmeria.skulls.main.navigation
{
    public class SkullZENMERIANavigatorServices : NavigatorServices
    {
        /// <summary>
        /// The constructor is private, so this field is the only instance, and SkullZENMERIAFactory
        /// returns it on every call.
        /// </summary>
        public static SkullZENMERIANavigatorServices ME = new SkullZENMERIANavigatorServices();

        //----------------------------------------------------------
        // Construtores
        //----------------------------------------------------------
        private SkullZENMERIANavigatorServices()
        {}

        public void SetPrimaryScreen(PrimaryScreen screen)
        {
            // This assigns the screen without any loading or transition, because
            // load(PrimaryScreen) does nothing here.
            Primary = screen;
        }

        public override void reload()
        {
        }
        //----------------------------------------------------------
        // Primary/Secondary Navigation
        //----------------------------------------------------------

        public override void load(PrimaryScreen primary)
        {
        }
        //----------------------------------------------------------
        // Carregamento do Diálogo de Espera
        //----------------------------------------------------------

        public override void triggerLoad(LoaderScreen load)
        {
        }

        /// <summary>
        /// Both release methods are empty, so a call made after triggerLoad has nothing to undo.
        /// </summary>
        public override void releaseLoad()
        {
            
        }

        public override void tryReleaseLoad()
        {
            
        }

        protected override void triggerIntern(Invocation invocation)
        {
        }

        protected override void releaseInternSecondary()
        {
        }

        protected override void releaseInternPopup()
        {
        }
    }
}
