/*
 * Its Awake and Init do nothing; Close hides the transition canvas held by the shared BatView
 * instance.
 */
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.ui.level;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.main;
using DG.Tweening;
using UnityEngine;
using com.zalrotor.zenmeria.components.bonus.transition;
using com.zalrotor.zenmeria.bat.main;

namespace com.zalrotor.zenmeria.bat.components.bonus.transition
{
  public class BonusWheelTransitionController : ZENMERIAComponent
  {
    void Awake()
    {
    }
    public void Init()
    {

    }


    public void Close()
    {
         // Only the canvas component is disabled, so its GameObject stays active.
         BatView.ME.canvasTransition.enabled = false;
    }

  }
}
