/*
 * Sets up a coin model's look on wake. On request it spins the coin, hops it upward and shrinks it
 * to nothing, then destroys its object.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.error;
using com.zalrotor.airong.facades;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.bat.components.bonus.coin
{
    public class BigCoin : ZENMERIAComponent
    {
        private void Awake()
        {
            GameObjectUtils.AddShadersToObject(this.transform, true);
            Renderer renderer = this.GetComponent<Renderer>();
            // Sort order 500 draws the coin above renderers with a lower order in the same sorting
            // layer.
            renderer.sortingOrder = 500;

            this.transform.localScale = new Vector3(40f, 40f, 40f);
            this.transform.rotation = Quaternion.Euler(90, 0, 0);

        }

        public void AnimateToHud()
        {

            float duration = 0.3f;

            // The rotation starts from X 90 to keep the tilt set in Awake. Each 0.3 s loop adds a
            // full Z turn, and it repeats with no end until the object is gone.
            this.transform.DORotate(new Vector3(90, 0, 360), duration, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            this.transform.DOJump(new Vector3(transform.position.x, transform.position.y + 1.9f, transform.position.z), 2, 1, 1f, false);
            // A 0.4 s delay plus 0.6 s ends the shrink at 1.0 s, as the 1 s jump lands. The
            // completion callback then destroys the coin.
            this.transform.DOScale(Statics.VECTOR3_ZERO, 0.6f).SetDelay(0.4f).SetEase(Ease.Linear).OnComplete(KillCoin);
        }

        public void KillCoin()
        {
            Destroy(this.gameObject);
        }
    }
}
