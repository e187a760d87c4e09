/*
 * Siri's dauber panel. It gives the generic ZENMERIADauberPanel the Siri asset controller and view
 * singletons, and it fills ten dauber entries with art names, particle names and number colors. It
 * also points the inventory items at the Siri dauber flags. Turning a dauber on disables the game
 * settings before the view's OnDauber. Turning it off undoes both steps in reverse order, so the
 * settings stay disabled while a dauber is on.
 */
using System.Collections.Generic;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.main;

namespace com.zalrotor.zenmeria.siri.components.dauber
{
    public class SiriDauberPanel : ZENMERIADauberPanel<SiriAssetController, SiriView>
    {
        protected override SiriAssetController assetController
        {
            get { return SiriAssetController.ME; }
        }
        protected override SiriView view
        {
            get { return SiriView.ME; }
        }

        public override string dauberKey { get; }
        public override List<string> dauberNameList { get; }
        public override List<string> dauberParticleNameList { get; }
        public override List<int> dauberNumberColor { get; }
        public override List<int> dauberNumberMarkedColor { get; }
        protected override int[] ZENMERIAFlagInvetoryDauberItems { get; }

        public SiriDauberPanel() : base()
        {
            dauberKey = "siriDauber";
            dauberNameList = new List<string>();
            dauberParticleNameList = new List<string>();
            dauberNumberColor = new List<int>();
            dauberNumberMarkedColor = new List<int>();

            // the art names of the daubers are not in the tree: db_1 .. db_10 and their mark particles
            for (int i = 1; i <= 10; i++)
            {
                dauberNameList.Add("db_" + i);
                dauberParticleNameList.Add("siri_mark_" + i);
                // Every entry gets number color 0x0 and marked color 0xffffff. Index i-1 of each
                // of the four lists belongs to dauber db_i, so index 0 holds db_1 and siri_mark_1.
                dauberNumberColor.Add(0x0);
                dauberNumberMarkedColor.Add(0xffffff);
            }

            ZENMERIAFlagInvetoryDauberItems = stats.ZENMERIAFlagInventory.SIRI_DAUBERS;
        }

        protected override void CheckNewDaubers() => view.gameSettings.CheckNewsDaubers();

        protected override void EnableDauberOnView()
        {
            view.gameSettings.Disable();
            view.OnDauber();
        }

        protected override void DisableDauberOnView()
        {
            view.OffDauber();
            view.gameSettings.Enable();
        }
    }
}
