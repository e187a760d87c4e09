using UnityEngine;
using System;
namespace com.zalrotor.zenmeria.components.powerup
{
    /// <summary>
    /// OnPowerUpComplete starts null, so subclasses need a null check before invoking it.
    /// </summary>
    public abstract class PowerUpComp : ZENMERIAComponent
    {
        /**A callback to get notified to do what should be done when a powerup is triggered*/
        public UnityEngine.Events.UnityAction OnPowerUpComplete;

        /** Method that basicaly triggers the powerup */
        public abstract void DispatchPowerUp();

        public abstract void StandBy ();

        /**Logic to what should happen when actualy setting a powerup up, hence its activation*/
        public abstract void SetPowerUp(Type type);
    }
}
