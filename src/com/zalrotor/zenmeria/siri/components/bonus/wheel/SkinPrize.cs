/*
 * Shows a skin prize as a UI image: Show looks up the sprite for a skin id, places it and lifts it
 * in while fading it in, and Hide lifts it off while fading it out before reset destroys it. Show
 * must run before Hide or reset, which both use the image it creates.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.siri.controllers;
using DG.Tweening;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel
{
    public class SkinPrize : ZENMERIAComponent
    {
        /// <summary>
        /// Maps skin ids 1001 to 1012 to sprite names; any other id makes Show throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, string> skinDictionary = new Dictionary<int, string>
        {
            {1001,"crabhat00"},
            {1002,"crabhat01"},
            {1003,"crabhat02"},
            {1004,"crabhat03"},
            {1005,"crabhat04"},
            {1006,"crabhat05"},
            {1007,"crabhat06"},
            {1008,"crabhat07"},
            {1009,"crabhat08"},
            {1010,"crabhat09"},
            {1011,"crabhat10"},
            {1012,"crabhat11"}
        };
        private ZalrotorImage icon;
        private ZalrotorButton btCollectPrize;
        public UnityEngine.Events.UnityAction OnCollect;

        public void Show(int skin,float delay)
        {
            icon = AddImage(SiriAssetController.ME, skinDictionary[skin]);
            var cavasSortning = icon.gameObject.AddComponent<UnityEngine.Canvas>();
            // Its own Canvas with overrideSorting lets the icon draw at sort order 60 instead of
            // its parent canvas's order.
            cavasSortning.overrideSorting = true;
            cavasSortning.sortingOrder = 60;
            icon.gameObject.SetActive(false);
            icon.transform.localScale = new UnityEngine.Vector3(1.6f, 1.6f, 1.6f);
            icon.transform.localPosition = new UnityEngine.Vector3(0, 120, 0);
            icon.gameObject.SetActive(true);
            var sequence = DOTween.Sequence();
            // The move from y 120 to 125 and the fade to full alpha run together over 0.5 s, since
            // Join starts the fade with the move.
            sequence.Append(icon.transform.DOLocalMoveY(125, 0.5f).SetEase(Ease.OutQuad));
            sequence.Join(icon.GetComponent<UnityEngine.UI.Image>().DOFade(1, 0.5f));
        }

        public void Hide(float delay)
        {
            icon.gameObject.transform.DOKill();
            var sequence = DOTween.Sequence();
            // Unlike Show this moves in world space, to world y 2 over 0.4 s with an ease that
            // starts slow, while the fade to zero alpha runs alongside.
            sequence.Append(icon.transform.DOMoveY(2, 0.4f).SetEase(Ease.InQuad));
            sequence.Join(icon.GetComponent<UnityEngine.UI.Image>().DOFade(0, 0.4f));
            sequence.AppendCallback(reset);
            sequence.SetDelay(delay);
        }
        public void reset()
        {
            icon.transform.DOKill();
            UnityEngine.Object.Destroy(icon.gameObject);
        }
    }
}
