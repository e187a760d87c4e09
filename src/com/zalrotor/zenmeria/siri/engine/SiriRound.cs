/*
 * Defines the Siri round, built from the NewRound settings and compared with other rounds by hit
 * count.
 */
using com.zalrotor.zenmeria.domain.jackpots;

using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.main;

using com.zalrotor.zenmeria.stats;
using com.zalrotor.domain.domain.stats;

using com.zalrotor.zenmeria.engine;


using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.zenmeria.engine.control;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.views.components;
using com.zalrotor.zenmeria.siri.engine;

namespace com.zalrotor.zenmeria.siri.engine {
	// reperesents the params/results of a single SiriGameEngine round
	// used during normal and extra rounds
	public class SiriRound : ZENMERIARound<SiriGameEngine, SiriCard>, Control<SiriRound> {

        public SiriRound(NewRound newRound) : base(newRound) { }
        
		/// <summary>
		/// Strictly more hits wins, so an equal count returns false.
		/// </summary>
		public bool betterThan(SiriRound t) => hits() > t.hits();
	}
	
}
