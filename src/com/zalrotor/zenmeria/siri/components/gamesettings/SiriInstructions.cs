/*
 * Siri's instructions screen. After the base Awake it sets the end background sprite, the
 * localized end label, and the header's position and size. ShowClawInstructions puts the
 * upper-cased "ChooseOneNumber" text on that header, and HideClawInstructions takes it down.
 */
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.zenmeria.components.gamesettings;
using com.zalrotor.zenmeria.siri.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.gamesettings
{
    public class SiriInstructions : Instructions
    {
        protected override void Awake()
        {
            base.Awake();
            endbg.SetSprite(SiriAssetController.ME.GetSprite("helpend"), true);
            endlabel.text = Dictio.ME.Get("endLabel");
            infoHeader.transform.localPosition = new Vector3(0, 100, -57.07f);
            infoHeader.size = new Vector2(436, 45.2f);
        }

        public void ShowClawInstructions()
        {
            infoHeader.ActiveHeader(Dictio.ME.Upper("ChooseOneNumber"), 0x369e3b, 0);
        }

        public void HideClawInstructions()
        {
            infoHeader.DesactiveHeader();
        }
    }
}
