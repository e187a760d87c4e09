/*
 * Shows a skin image chosen by its number through skinDictionary, fading it in as it moves up,
 * then fades it out and destroys it. Each Show creates a new image and keeps only the latest one
 * in icon, so Hide and reset act on that one.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.main;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core.Easing;
using System.Linq;

namespace com.zalrotor.zenmeria.bat.components.bonus.wheel
{
	public class SkinPrize : ZENMERIAComponent
	{
		readonly Dictionary<int, string> skinDictionary = new Dictionary<int,string>();

        ZalrotorImage icon;

        public void Show(int skin, float delay)
        {
            // Indexing the dictionary throws if the skin number has no entry.
            icon = AddImage(BatAssetController.ME, skinDictionary[skin]);
            icon.gameObject.SetActive(false);
            // A zero-length fade snaps alpha to 0, so the delayed fade-in starts from invisible.
            icon.GetComponent<Image>().DOFade(0f, 0f);
            icon.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            icon.transform.localPosition = new Vector3(0f, 0f, 0f);
            icon.gameObject.SetActive(true);

            // SetDelay holds the whole sequence, so the icon waits unseen at local origin until
            // delay passes.
            DOTween.Sequence()
            .Append(icon.transform.DOMoveY(2, 0.5f).SetEase(Ease.OutCubic))
            .Join(icon.GetComponent<Image>().DOFade(1, 0.5f))
            .SetDelay(delay);
        }

        public void Hide(float delay)
        {

            // The move targets the same Y 2 as Show; once Show's tween is done, the icon only
            // fades over 0.4 s before reset destroys it.
            DOTween.Sequence()
            .Append(icon.transform.DOMoveY(2, 0.4f).SetEase(Ease.OutCubic))
            .Join(icon.GetComponent<Image>().DOFade(0, 0.4f))
            .SetDelay(delay)
            .AppendCallback(this.reset);
        }

        public void reset()
        {
            icon.transform.DOKill();
            Destroy(icon.gameObject);
        }
    }
}
