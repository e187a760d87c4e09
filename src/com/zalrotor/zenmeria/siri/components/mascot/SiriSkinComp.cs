/*
 * Siri's skin picker: the generic SkinComp bound to Siri's asset controller and skin flags. A skin
 * choice runs the base handling and then applies the chosen skin id to the Siri mascot. OnDown
 * runs the base handling and then calls the mascot's SkinBackEvent.
 */
using com.zalrotor.zenmeria.components.mascots.skin;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.siri.components.mascot
{
    public class SiriSkinComp : SkinComp<SiriAssetController, SiriGameEngine>
    {
        protected override SiriAssetController assetController
        {
            get { return SiriAssetController.ME; }
        }

        protected override int[] ZENMERIAFlagInventorySkins
        {
            get { return ZENMERIAFlagInventory.SIRI_SKINS; }
        }

        protected override void OnSkinChoice(SkinSlot target)
        {
            base.OnSkinChoice(target);
            SiriMascotController.ME.ApplySkin(target.skinId);
        }

        protected override void OnDown()
        {
            base.OnDown();
            SiriMascotController.ME.SkinBackEvent();
        }
    }
}
