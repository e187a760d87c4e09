using UnityEngine;

using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.components.general;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.components.powerup
{
    /// <summary>
    /// LABEL COMPONENT for Powerups
    /// </summary>
    public class PowerUpLabel : NewItemComponent
    {
    }
}
