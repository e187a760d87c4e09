/*
 * Siri's game settings panel: the generic GameSettingsPanel bound to SiriView, with
 * SiriAssetController.ME as its asset source.
 */
using com.zalrotor.zenmeria.components.gamesettings;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.main;

namespace com.zalrotor.zenmeria.siri.components.gamesettings
{
    public class SiriGameSettingsPanel : GameSettingsPanel<SiriView, SiriAssetController>
    {
        protected override SiriAssetController assetController
        {
            get { return SiriAssetController.ME; }
        }
    }
}
