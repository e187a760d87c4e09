/*
 * Sets up the monkey theme's dauber panel by filling the generic dauber base class with monkey
 * assets, view and lists. The constructor builds four lists of ten entries each, matched by index,
 * so entry 3 of each list describes the same dauber. The two view hooks switch between the game
 * settings panel and dauber mode in mirrored order. The asset controller and view come from the
 * monkey singletons rather than from fields.
 */
using System.Collections.Generic;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.main;

namespace com.zalrotor.zenmeria.monkey.components.dauber
{
    public class MonkeyDauberPanel : ZENMERIADauberPanel<MonkeyAssetController, MonkeyView> 
    {
        protected override MonkeyAssetController assetController
        {
            get { return MonkeyAssetController.ME; }
        }
        protected override MonkeyView view
        {
            get { return MonkeyView.ME; }
        }

        /// <summary>
        /// The key and the four lists are get-only and set once in the constructor, so any change
        /// of entries belongs there.
        /// </summary>
        public override string dauberKey { get; }
        public override List<string> dauberNameList { get; }
        public override List<string> dauberParticleNameList { get; }
        public override List<int> dauberNumberColor { get; }
        public override List<int> dauberNumberMarkedColor { get; }
        protected override int[] ZENMERIAFlagInvetoryDauberItems { get; }

        public MonkeyDauberPanel() : base()
        {
            dauberKey = "monkeyDauber";
            // Names, particle names, number colors and marked colors are matched by position.
            // Adding or removing a dauber means editing all four lists at the same index, or later
            // entries will pair with the wrong particle and colors.
            dauberNameList = new List<string>{
                "db_x",
                "db_ice",
                "db_ink",
                "db_fuji",
                "db_water",
                "db_grass",
                "db_flower",
                "db_sakura",
                "db_white",
                "db_black"
            };

            // Particle names do not always repeat the dauber name. For example, db_flower at index
            // 6 pairs with monkey_mark_lotus, so the match is by position only.
            dauberParticleNameList = new List<string>{
                "monkey_mark_x",
                "monkey_mark_ice",
                "monkey_mark_ink",
                "monkey_mark_fuji",
                "monkey_mark_water",
                "monkey_mark_grass",
                "monkey_mark_lotus",
                "monkey_mark_sakura",
                "monkey_mark_white_go",
                "monkey_mark_dark_go"
            };

            // Every entry is zero, so all daubers share one unmarked number color, while the
            // marked colors below differ per dauber.
            dauberNumberColor = new List<int>
            {
               0x0,//db_x
               0x0,//db_ice
               0x0,//db_ink
               0x0,//db_fuji
               0x0,//db_water
               0x0,//db_grass
               0x0,//db_flower
               0x0,//db_sakura
               0x0,//db_white
               0x0//db_black
            };

            dauberNumberMarkedColor = new List<int>
            {
                0x813414,//db_x
                0x86C6,//db_ice
                0x60757A,//db_ink
                0xffffff,//db_fuji
                0xffffff,//db_water
                0x4E5E12,
                0xAA8063,//db_flower
                0xDBCB84,//db_sakura
                0xA15D20,//db_white
                0x623F15 //db_black
            };

            // Reads the monkey dauber item flags from the shared inventory stats so the base class
            // can tell which daubers the player holds.
            ZENMERIAFlagInvetoryDauberItems = stats.ZENMERIAFlagInventory.MONKEY_DAUBERS;
        }

        protected override void CheckNewDaubers() => view.gameSettings.CheckNewsDaubers();

        /// <summary>
        /// Disables game settings before entering dauber mode, and DisableDauberOnView restores
        /// them only after leaving it, so the two panels are never active together.
        /// </summary>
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
