/*
 * Fills the generic game settings panel with the monkey asset controller, and styles the
 * instructions screen with the monkey end sprite, localized end label and header layout.
 */
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.components.gamesettings;
using com.zalrotor.zenmeria.monkey.controllers;
using UnityEngine;
using com.zalrotor.zenmeria.monkey.main;

namespace com.zalrotor.zenmeria.monkey.components.gamesettings
{
    public class MonkeyGameSettingsPanel : GameSettingsPanel<MonkeyView, MonkeyAssetController>
    {
        protected override MonkeyAssetController assetController
        {
            get { return MonkeyAssetController.ME; }
        }
    }

    public class MonkeyInstructions : Instructions
    {
        protected override void Awake()
        {
            // Base Awake runs first so that endbg, endlabel and infoHeader exist before the monkey
            // sprite, text, position and size are applied to them.
            base.Awake();
            endbg.SetSprite(MonkeyAssetController.ME.GetSprite("helpend"), true);
            endlabel.text = Dictio.ME.Get("endLabel");
            infoHeader.transform.localPosition = new Vector3(0, 100, -57.07f);
            infoHeader.size = new Vector2(436, 45.2f);
        }
    }
}
