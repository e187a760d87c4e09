/*
 * Decides what happens when a message fails to deliver, based on the DTO's runtime type. Some
 * types are only logged. Some also show the network-off HUD notice, and some are put back on the
 * login or engine queue to be sent later. After that, a small random share of failures raises an
 * error report. A flag then blocks further reports until an Ack naming UserDump arrives.
 * postProcessIntern sets that flag and ackHandler clears it.
 */
using System;
using UnityEngine;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.domain.feedback;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.dumper;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.controllers.commands;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.bonus;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.jackpots;

namespace com.zalrotor.zenmeria.remoting
{
  public class ZENMERIADeliverProblemHandler : DeliverProblemHandler {
    /// <summary>
    /// Building the single instance runs the constructor, which subscribes ackHandler to ack
    /// events.
    /// </summary>
    public static readonly ZENMERIADeliverProblemHandler ME = new ZENMERIADeliverProblemHandler();

    /// <summary>
    /// Becomes true when a report is raised and false when an Ack naming UserDump arrives; while it
    /// is true, no new report is raised.
    /// </summary>
    private bool userDumpOnQueue;

    private const string TOLERANCE = "Tolerance";
    private const string POPUP = "Popup";
    
    private const string QUEUE = "Queue";
    private const string DUMP = "Dump";

    private ZENMERIADeliverProblemHandler() {
      Ack.COMMAND.ACK += ackHandler;
    }

    //***************************************************************************
    // ackcommand
    //***************************************************************************
    private void ackHandler(Ack ack) {
      // Compares against the short type name, so ack.acked must hold "UserDump" without its
      // namespace.
      if (ack.acked == typeof(UserDump).Name) {
        userDumpOnQueue = false;
      }
    }

    protected override void postProcessIntern(Type clazz, string msg, Dto dto) {
      string tag = "?";

      // Matches on the full namespace-qualified name from Type.ToString, so a type not listed here
      // keeps tag "?" and gets the higher report chance below.
      switch(clazz.ToString()) {

      /* ***********************************************************************
       * Ignore tolerance
       * **********************************************************************/
      case "com.zalrotor.domain.domain.main.Pingo":
      case "com.zalrotor.zenmeria.domain.EnginePing": 
      case "com.zalrotor.zenmeria.domain.jackpots.JackpotNotification": 
      case "com.zalrotor.zenmeria.domain.jackpots.JackpotRequest": {
         Utils.log("[TOLERANCE] " + msg);
         tag = TOLERANCE;
         break;
      }

      /* ***********************************************************************
       * User dump used to send batchs of errors
       * **********************************************************************/
      case "com.zalrotor.domain.domain.dumper.UserDumper": {
        tag = DUMP;
        break;
      }

      case "com.zalrotor.domain.domain.feedback.Feedback": 
      case "com.zalrotor.domain.domain.stats.StatsDiffsBatch": {
        Utils.log("[POPUP] " + msg);
        ZENMERIAHudServices.ME.notifyNetworkOff();
        tag = POPUP;
        break;
      }

     /* ***********************************************************************
      * Stay on Queue: Login service
      * **********************************************************************/
      case "com.zalrotor.domain.domain.valdedex.MHello":
      case "com.zalrotor.zenmeria.domain.bonus.BonusRequest":
      case "com.zalrotor.zenmeria.domain.bonus.BonusCollect":
      case "com.zalrotor.zenmeria.domain.level.LevelUpTrigger":{
        Utils.log("[QUEUE] " + msg);
        ZENMERIAHudServices.ME.notifyNetworkOff();
        LoginDataSource.ME.enqueue(dto);
        tag = QUEUE;
        break;
      }
      }
      
      /* ***********************************************************************
       * Stay on Queue: Games service
       * **********************************************************************/
      if (clazz.IsSubclassOf(typeof(GameHello))) {
        Utils.log("[QUEUE] " + msg);
        ZENMERIAHudServices.ME.notifyNetworkOff();
        EngineDataSource.ME.enqueue(dto);
        tag = QUEUE;
      }

      // No report for dump failures, or while a UserDump is already queued on the login source or
      // awaiting its ack.
      if (tag != DUMP && !LoginDataSource.ME.isQueued(typeof(UserDump)) && !userDumpOnQueue) {
        // UnityEngine.Random.value lies in [0, 1], so TOLERANCE failures report with chance 0.005
        // (one in 200), and every other tag, including "?", with 0.05 (one in 20).
        if ((tag != TOLERANCE && UnityEngine.Random.value < 0.05f) || (tag == TOLERANCE && UnityEngine.Random.value < 0.005f)) {
          userDumpOnQueue = true;
          Utils.log("clazz:" + clazz);
          // The tag becomes the exception message, so reports can be grouped by failure category.
          Utils.logError(new ZalrotorException(tag), false);
        }
      }
    }
  }
}
