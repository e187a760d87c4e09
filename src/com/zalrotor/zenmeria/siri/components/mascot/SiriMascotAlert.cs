/*
 * Siri's mascot alert: the generic MascotAlert with SiriAssetController.ME as its asset source.
 */
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.zenmeria.siri.controllers;

namespace com.zalrotor.zenmeria.siri.components.mascot
{
    public class SiriMascotAlert : MascotAlert<SiriAssetController>
    {
        protected override SiriAssetController assetController
        {
            get { return SiriAssetController.ME; }
        }
    }
}
