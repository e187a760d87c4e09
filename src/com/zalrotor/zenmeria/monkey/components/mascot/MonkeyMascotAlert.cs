/*
 * Binds the generic mascot alert to the monkey asset controller singleton.
 */
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.zenmeria.monkey.controllers;

namespace com.zalrotor.zenmeria.monkey.components.mascot
{
    public class MonkeyMascotAlert : MascotAlert<MonkeyAssetController>
    {
        protected override MonkeyAssetController assetController
        {
            get { return MonkeyAssetController.ME; }
        }
    }
}
