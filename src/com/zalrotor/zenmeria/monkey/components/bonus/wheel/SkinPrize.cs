/*
 * Shows the won outfit as a UI image that fades in while moving up, and later fades it out and
 * destroys it. Show looks up the sprite name for a skin id, creates a fresh image and runs a
 * delayed move-and-fade sequence; Hide runs the fade-out and then calls reset. Hide and reset need
 * a prior Show, since they use the icon it creates.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.controllers;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
    public class SkinPrize : ZENMERIAComponent
    {
        /// <summary>
        /// Ids run consecutively from 1013 to 1024, so id 1020 gives "outfit07"; any other id
        /// throws KeyNotFoundException in Show before an image is made.
        /// </summary>
        readonly Dictionary<int, string> skinDictionary = new Dictionary<int, string>()
        {
            { 1013,"outfit00" },  { 1014,"outfit01" },  { 1015,"outfit02" },  { 1016,"outfit03" },
            { 1017,"outfit04" },  { 1018,"outfit05" },  { 1019,"outfit06" },  { 1020,"outfit07" },
            { 1021,"outfit08" },  { 1022,"outfit09" },  { 1023,"outfit10" },  { 1024,"outfit11" }
        };
       
        ZalrotorImage icon;

        public void Show(int skin,float delay)
        {
            icon = AddImage(MonkeyAssetController.ME, skinDictionary[skin],true);
            icon.gameObject.SetActive(false);
            // Alpha drops to zero at once, so the image stays invisible until the sequence fades
            // it in.
            icon.GetComponent<UnityEngine.UI.Image>().DOFade(0, 0);

            icon.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            icon.transform.localPosition = new Vector3(0, 0, 0);

            icon.gameObject.SetActive(true);

            DOTween.Sequence()
                .Append(icon.transform.DOMoveY(2f, 0.5f)
                .SetEase(Ease.OutCubic))
                .Join(icon.GetComponent<UnityEngine.UI.Image>()
                .DOFade(1, 0.5f))
                .SetDelay(delay);
        }

        public void Hide(float delay)
        {
            DOTween.Sequence()
                .Append(icon.transform.DOMoveY(2f, 0.4f)
                .SetEase(Ease.OutCubic))
                .Join(icon.GetComponent<UnityEngine.UI.Image>()
                .DOFade(0, 0.4f))
                .AppendCallback(reset)
                .SetDelay(delay);
        }

        public void reset() {
            icon.transform.DOKill();
            Destroy(icon.gameObject);
        }
    }
}
