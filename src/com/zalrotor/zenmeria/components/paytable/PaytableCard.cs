/*
 * Builds and recolours a 5 by 5 grid of slots that previews one payout pattern on a paytable card.
 * Initiate reads the colour overrides, wires up the prefab's text labels and background, then
 * instantiates and lays out the slot grid. It must run before any other method, because they all
 * use slotList and background. SetPattern is the single repaint path: Activate, Clear, Missing and
 * RemoveMissing each change the active flag, the per-slot isMissing flags or currentMissingColor,
 * then call it to recolour every cell.
 */
using System.Collections.Generic;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.engine;
using UnityEngine;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.components.paytable
{
    public class PaytableCard : ZENMERIAComponent
    {
        private const int TOTAL_SLOTS_WIDTH = 5;
        private const int TOTAL_SLOTS_HEIGHT = 5;

        /// <summary>
        /// Keys looked up in the colors dictionary passed to Initiate; an absent key leaves the
        /// matching field at its default.
        /// </summary>
        public static string BG_COLOR         = "backgroundColor";
        public static string IDLE_COLOR       = "idleColor";
        public static string MISSING_PATTERN_COLOR = "missingPatternColor";
        public static string MISSING_COLOR    = "missingColor";
        public static string MARKED_COLOR	  = "markedColor";
        private const int ACTIVE_COLOR        = 0xF7E52C;

        /// <summary>
        /// When true, matched cells paint with the marked colour; when false, they paint with
        /// currentMissingColor.
        /// </summary>
        private bool active;

        public List<PaytableCardSlot> 	slots;

        /// <summary>
        /// Indexed [i, j] as built in Initiate, where i steps down one row and j steps across one
        /// column.
        /// </summary>
        private PaytableCardSlot[,]	slotList;
        private Text labelValue;
        private Text labelJackpot;
        public Text labelNumberCount;

        private int mBackgroundColor = 0xF2CFBA;
        private int mPatternMissingColor = 0xFF0000;
        private int mPatternMarkedColor = 0xF7E52C;
        private int mPatternIdleColor;
        private int mPatternMissingPatternColor;
        /// <summary>
        /// Colour for matched cells while the card is inactive: normally the idle colour, switched
        /// to the missing-pattern colour by Missing and back by RemoveMissing or Clear.
        /// </summary>
        private int currentMissingColor;

        private Image background;

        public Pattern pattern;
        private bool isJackpot;

        /// <summary>
        /// Inicializando os slots do card
        /// </summary>
        /// <param name="ac">Asset Controller para requisitar assets</param>
        public void Initiate(AssetController ac,
                                bool isJackpotCard,
                                Vector3[] jackpotTextPos,
                                Dictionary<string, int> colors) {

            if (colors.ContainsKey(BG_COLOR))
                mBackgroundColor = colors[BG_COLOR];
            // IDLE_COLOR seeds both the idle and the missing-pattern colours, so the
            // MISSING_PATTERN_COLOR check must come after it to override the second. Without
            // either key, both stay 0.
            if (colors.ContainsKey(IDLE_COLOR))
                mPatternIdleColor = mPatternMissingPatternColor = colors[IDLE_COLOR];
            if (colors.ContainsKey(MISSING_PATTERN_COLOR))
                mPatternMissingPatternColor = colors[MISSING_PATTERN_COLOR];
            if (colors.ContainsKey(MISSING_COLOR))
                mPatternMissingColor = colors[MISSING_COLOR];
            if (colors.ContainsKey(MARKED_COLOR))
                mPatternMarkedColor = colors[MARKED_COLOR];

            currentMissingColor = mPatternIdleColor;
            //Referencias dos textos que já vieram na prefab
            Text[] labels = GetComponentsInChildren<Text>();
            labelValue = labels[0];
            labelJackpot = labels[1];
            if(labels.Length == 3)
            {
                labelNumberCount = labels[2];
                labelNumberCount.gameObject.SetActive(false);
            }
            background = transform.Find("Background").gameObject.GetComponent<Image>();
            background.color = ColorUtils.ColorHEX(mPatternMissingPatternColor);
            background.gameObject.SetActive(false);

            isJackpot = isJackpotCard;

            // Jackpot cards use jackpotTextPos[0] for the jackpot label position and [1] for the
            // value label, so the array needs at least two entries; an optional third gives the
            // value label's size.
            if (isJackpot)
            {
                labelJackpot.gameObject.SetActive(true);
                background.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(74, 73);
                RectTransform txtPos = labelJackpot.GetComponent<RectTransform>();
                txtPos.anchoredPosition3D = new Vector3(jackpotTextPos[0].x, jackpotTextPos[0].y, 0);
                txtPos = labelValue.GetComponent<RectTransform>();
                txtPos.anchoredPosition3D = new Vector3(jackpotTextPos[1].x, jackpotTextPos[1].y, 0);
                if (jackpotTextPos.Length > 2)
                {
                    txtPos.sizeDelta = new Vector2(jackpotTextPos[2].x, jackpotTextPos[2].y);
                }
            }
            else
            {
                labelJackpot.gameObject.SetActive(false);
            }
            

            RectTransform mySize = GetComponent<RectTransform>();

            GameObject slotObj = ac.GetAsset<GameObject>("PaytableSlot");
            Vector2 margin = new Vector2(3.5f, 3.5f);

            // The margin is applied twice, once here and once again in posX/posY, so the first
            // slot sits 7 units in from the top-left corner. For a 100 by 100 card it lands at
            // (-43, 43).
            Vector3 startPos = new Vector3((-mySize.sizeDelta.x / 2f) + margin.x, (mySize.sizeDelta.y / 2f) - margin.y, 0);

            Vector2 diffSlot = new Vector2(2, 2);

            slotList = new PaytableCardSlot[TOTAL_SLOTS_WIDTH, TOTAL_SLOTS_HEIGHT];

            float posX = margin.x + startPos.x;
            float posY = startPos.y - margin.y;

            for (int i = 0; i < TOTAL_SLOTS_WIDTH; i++)
            {
                GameObject temp = null;
                for (int j = 0; j < TOTAL_SLOTS_HEIGHT; j++)
                {
                    temp = null;
                    temp = Instantiate(slotObj);
                    temp.transform.SetParent(transform);
                    temp.transform.SetAsLastSibling();
                    temp.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(posX, posY, startPos.z);
                    temp.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ONE;
                    PaytableCardSlot slotScript = temp.AddComponent<PaytableCardSlot>();
                    temp.name = "slot_" + i + "_" + j;
                    slotScript.Initiate();
                    slotList[i, j] = slotScript;

                    // Each column advances by the slot width plus a 2-unit gap. Each finished row
                    // resets posX and drops posY by the slot height plus 2, using the last slot
                    // created as the size reference.
                    posX += (temp.GetComponent<RectTransform>().rect.width + diffSlot.x);
                }
                posX = margin.x + startPos.x;
                posY -= (temp.GetComponent<RectTransform>().rect.height + diffSlot.y);
            }
            // Moving the counter to the last sibling index makes it render above the slots just
            // added.
            labelNumberCount?.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Stores p for later repaints and shows its payout. For each cell, a missing flag wins
        /// over everything; otherwise active chooses marked or background colour, and when
        /// inactive, matched cells take currentMissingColor. p.geoMatches must be no larger than 5
        /// by 5, or the slotList indexing throws. For example, after Missing on an inactive card, a
        /// matched, non-missing cell shows the missing-pattern colour.
        /// </summary>
        public void SetPattern(Pattern p)
        {
            pattern = p;
            labelValue.text = p.payout.ToString();

            bool[,] matches = p.geoMatches;

            for (int i = 0; i < matches.GetLength(0); i++)
            {
                for (int j = 0; j < matches.GetLength(1); j++)
                {
                    if (slotList[i, j].isMissing)
                        slotList[i, j].currentImage.color = ColorUtils.ColorHEX(mPatternMissingColor);
                    else if (active) //if pattern is active
                        slotList[i, j].currentImage.color = ColorUtils.ColorHEX(matches[i, j] ? mPatternMarkedColor : mBackgroundColor);
                    else
                        slotList[i, j].currentImage.color = ColorUtils.ColorHEX(matches[i, j] ? currentMissingColor : mBackgroundColor);
                }
            }
        }

        /// <summary>
        /// Reseta a cor dos slots
        /// </summary>
        public void ResetSlots()
        {
            // Paints every cell white without touching isMissing or active, so the next SetPattern
            // call restores the pattern colours.
            foreach (PaytableCardSlot s in slotList)
                s.currentImage.color = ColorUtils.ColorHEX(0xFFFFFF);
        }


        /// <summary>
        /// Reseta o estado de miss dos slots
        /// </summary>
        public void ResetMissing()
        {
            // Clears only the flags; the colours stay as they are until the next SetPattern.
            foreach (PaytableCardSlot s in slotList)
            {
                s.isMissing = false;
            }
        }


        /// <summary>
        /// Atualiza estado pra ativo
        /// </summary>
        public void Activate()
        {
            background.gameObject.SetActive(false);
            active = true;
            // Relies on a pattern already stored by SetPattern; with none stored, reading payout
            // throws a NullReferenceException.
            SetPattern(pattern);
        }

        /// <summary>
        /// Atualiza estado para vazio
        /// </summary>
        public void Clear() {
            currentMissingColor = mPatternIdleColor;
            background.gameObject.SetActive(false);

            // isMissing is cleared only if the card was active before this call. The check must
            // come before active is set to false, or the flags would survive.
            foreach (PaytableCardSlot s in slotList)
                if (active)
                    s.isMissing = false;

            active = false;
            SetPattern(pattern);
        }


        /// <summary>
        /// Coloca um slot como miss
        /// </summary>
        public void Missing(Vector2 v, Pattern p)
        {
            // Jackpot cards never show the background highlight.
            if (!isJackpot)
                background.gameObject.SetActive(true);
            // v is truncated to int and must lie within 0 to 4 on both axes. SetPattern repeats
            // this paint, and the isMissing flag keeps this cell in the missing colour.
            slotList[(int)v.x, (int)v.y].currentImage.color = ColorUtils.ColorHEX(mPatternMissingColor);
            slotList[(int)v.x, (int)v.y].isMissing = true;
            currentMissingColor = mPatternMissingPatternColor;
            SetPattern(p);
        }

        public void RemoveMissing(Vector2 v, Pattern p)
        {
            background.gameObject.SetActive(false);
            // SetPattern below repaints this cell anyway, from the pattern match and the active
            // state.
            slotList[(int)v.x, (int)v.y].currentImage.color = ColorUtils.ColorHEX(mPatternIdleColor);
            slotList[(int)v.x, (int)v.y].isMissing = false;
            currentMissingColor = mPatternIdleColor;
            SetPattern(p);
        }
    }
}
