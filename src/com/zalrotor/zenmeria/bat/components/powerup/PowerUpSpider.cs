/*
 * Controls one spider sprite, which sits on one of five card columns, plays its entrance, and
 * plays a per-row end animation or an exit, hiding itself when either finishes.
 */
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.bat.components.powerup {
    public class PowerUpSpider : ZalrotorComponent  {
        private ZalrotorAnimator mSpider;
        /// <summary>
        /// X offsets for columns 0 to 4, spaced 2.1 apart.
        /// </summary>
        private readonly List<float> mListSpiderColumnPos = new List<float> { -4.2f, -2.1f, 0f, 2.1f, 4.2f };

        public void Awake () {
            mSpider = TransformChildAddComponent<ZalrotorAnimator>(transform, "SpiderPowerAnim");
        }

        public void InitiateSpider() {
            mSpider.PlayFromBeginning("SpiderPowerStart");
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Moves the whole spider object, not just its animator child, so the column must be 0 to
        /// 4. It also plays a sound each time it is called.
        /// </summary>
        internal void SetSpiderColumn(int column) {
            transform.localPosition = new Vector3 (mListSpiderColumnPos [column], transform.localPosition.y, transform.localPosition.z);
            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerSpider1"), 1f);
        }

        internal void MarkSlotAnim(int line) {
            // The row is appended to the state name, so row 2 plays "SpiderPowerEnd2".
            mSpider.PlayFromBeginning("SpiderPowerEnd"+line, () => gameObject.SetActive(false));
        }

        internal void LeaveScreen() {
            mSpider.PlayFromBeginning("SpiderExit", () => gameObject.SetActive(false));
        }
    }
}
