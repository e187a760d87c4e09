/*
 * Registers the six Siri power-up types with the generic PowerUpController and binds it to the
 * Siri engine and view singletons. The class has a private constructor and a static ME instance,
 * so only that one controller exists. The engine, the power-ups and SiriValidation all reach it
 * through ME.
 */
using System;
using System.Collections.Generic;

using com.zalrotor.zenmeria.engine;

using powerups = com.zalrotor.zenmeria.siri.engine.powerups;

using com.zalrotor.zenmeria.siri.main;
using com.zalrotor.zenmeria.siri.trailmap.main;
using com.zalrotor.zenmeria.siri.trailmap.runtime;
using com.zalrotor.zenmeria.siri.trailmap.runtime.view;

using com.zalrotor.zenmeria.siri.controllers;

using com.zalrotor.airong.utils;
using com.zalrotor.airong.constant;
using com.zalrotor.domain.profile.time;
using com.zalrotor.domain.profile;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.views;

using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.airong.error;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.utils;

namespace com.zalrotor.zenmeria.siri.engine {
	public class SiriPowerUpController : PowerUpController<SiriGameEngine, SiriView, SiriDraw, SiriPowerUp> {

		protected override SiriGameEngine engine { get { return SiriGameEngine.ME; } }
		protected override SiriView view { get { return SiriView.ME; } }
		
		/// <summary>
		/// Type handles for the six power-ups, in the same order as the list passed to the base
		/// constructor.
		/// </summary>
		public static readonly Type LEAF = typeof(powerups.LeafPowerUp);
		public static readonly Type CLOUD = typeof(powerups.CloudPowerUp);
		public static readonly Type ROCKET = typeof(powerups.RocketPowerUp);
		public static readonly Type CLAW = typeof(powerups.ClawPowerUp);
		public static readonly Type SUN = typeof(powerups.SunPowerUp);
		public static readonly Type SHELL = typeof(powerups.ShellPowerUp);

        // lifetime singleton: the object is created when the class is first accessed
        public static readonly SiriPowerUpController ME = new SiriPowerUpController();

		/// <summary>
		/// The base controller receives the type list in the order LEAF, CLOUD, ROCKET, CLAW, SUN,
		/// SHELL.
		/// </summary>
		private SiriPowerUpController() : base(new List<Type> { LEAF, CLOUD, ROCKET, CLAW, SUN, SHELL }) { }
		
	}

}
