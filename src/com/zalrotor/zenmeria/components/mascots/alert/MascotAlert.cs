/*
 * Shows a balloon with an icon for an alert type: it pops in with a scale tween and bobs, and
 * hides by shrinking and then deactivating. Alerts raised while disabled, or current at the moment
 * of disabling, are kept in alertTypes, and setting IsEnabled back to true pops the newest and
 * shows it. Subclasses supply the asset controller for the bonus icon. Click handlers go on a
 * ZalrotorButton added in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using com.zalrotor.domain.ui;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.airong.error;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.components.mascots.alert
{
    public abstract class MascotAlert<Ac> : ZENMERIAComponent where Ac : AssetController
    {

        //VARIAVEIS DE CONTROLE DO BALÃO
        private SpriteRenderer item;
        /// <summary>
        /// Full-size scale captured in Draw; ShowAlert tweens from zero up to it.
        /// </summary>
        private Vector3 balloonScale;
        /// <summary>
        /// Set after the first SetAlert so the canvas ratio is applied to the icon scale only once.
        /// </summary>
        private bool multiplied = false;
        /// <summary>
        /// Used as a stack: SetAlert and disabling push, and enabling pops the last entry.
        /// </summary>
        private readonly List<AlertType> alertTypes = new List<AlertType>();
        private GameObject balloon;
        private ZalrotorButton button;
        public AlertType currentType;
        private bool isEnabled = false;
        /// <summary>
        /// Seconds before ShowAlert auto-hides; a value at or below 0 schedules nothing.
        /// </summary>
        private float hideTime = -1;

        protected abstract Ac assetController { get; }

        public bool IsEnabled {
            get {
                return isEnabled;
            }
            // Enabling pops the newest pending alert and shows it unless it is NONE; the entry is
            // removed either way. Disabling saves currentType (unless it is NONE or already
            // pending) so a later enable restores it, then hides the balloon.
            set {
                this.isEnabled = value;
                if (isEnabled) {
                    if (this.alertTypes == null || this.alertTypes.Count == 0)
                        return;
                    if (this.alertTypes[alertTypes.Count - 1] != AlertType.NONE) {
                        this.ShowAlert();
                        this.SetAlert(this.alertTypes[alertTypes.Count - 1]);
                    }
                    this.alertTypes.RemoveAt(alertTypes.Count - 1);
                } else {
                    if (!this.alertTypes.Contains(currentType) && currentType != AlertType.NONE)
                        this.alertTypes.Add(currentType);
                    this.HideAlert();
                }
            }
        }

        public bool IsActive {
            get {
                return gameObject.activeSelf;
            }
        }

        private void Awake()
        {
            // Draw must come first, since the setter can call ShowAlert and SetAlert, which need
            // balloon and item. With the queue still empty, the setter returns right after storing
            // the flag.
            this.Draw();
            this.IsEnabled = true;
            this.button = gameObject.AddComponent<ZalrotorButton>();
        }

        //MÉTODO DE INICIALIZAÇÃO
        public void Draw()
        {
            this.item = transform.Find("Texture").gameObject
                .GetComponent<SpriteRenderer>();
            this.balloon = transform.FindChild("balloon").gameObject;
            this.balloonScale = transform.localScale;
            this.HideAlert();
        }

        //MÉTODOS DE CONFIGURAÇÃO DAS ANIMAÇÕES
        public void SetAlert(AlertType type)
        {
            // Only BONUS and SKIN are queued while disabled; the icon is still set below.
            if ((type == AlertType.BONUS || type == AlertType.SKIN) && !this.isEnabled) {
                this.alertTypes.Add(type);
            } 
            this.currentType = type;

            // On the first call the y scale is multiplied by CanvasScale.y / size-variant y, e.g.
            // 1 × 2 / 1 = 2. Later calls keep the already corrected y, so the ratio isn't
            // compounded.
            var scaleY = (this.multiplied) ? this.item.transform.localScale.y :
                this.item.transform.localScale.y *
                (VariantController.ME.CanvasScale.y / VariantController.ME.GetSizeVariant().y);

            this.multiplied = true;

            var spritesController = CommonAssetController.ME;

            switch (type) {
                case AlertType.ENERGY:
                    this.ShowItems(spritesController.GetSprite("btnoenergy"));
                    break;
                case AlertType.BONUS:
                    // The bonus icon comes from the subclass's controller, and BONUS also turns
                    // off auto-hide.
                    this.ShowItems(this.assetController.GetSprite("btroleta"));
                    this.hideTime = -1;
                    break;
                case AlertType.COIN:
                    this.ShowItems(spritesController.GetSprite("btnochips"));
                    break;
                case AlertType.SKIN:
                    this.ShowItems(spritesController.GetSprite("btoutfit"));
                    break;

                default:
                    // Any other type, NONE included, throws here.
                    throw new ZalrotorException("UNKNOWN SIRI MASCOT ALERT: " + type);
            }

            this.item.transform.localScale = Statics.VECTOR3_ONE * scaleY;
        }

        //MÉTODO RESPONSÁVEL POR EXIBIR O BALÃO
        public void ShowAlert()
        {
            // Stops a pending timed hide and any running tweens so they can't shrink or move the
            // balloon while it shows.
            CancelInvoke("HideAlert");
            transform.DOKill();
            var oldY = transform.localPosition.y;
            gameObject.SetActive(true);
            transform.localScale = Statics.VECTOR3_ZERO;
            transform.DOScale(this.balloonScale, 0.3f);
            // Six yoyo loops of 0.25 s make three rises of 0.45 and returns, 1.5 s in total,
            // ending back at oldY.
            transform.DOLocalMoveY(oldY + 0.45f, 0.25f).SetLoops(6, LoopType.Yoyo);
            this.balloon.SetActive(true);

            if(hideTime > 0)
                Invoke("HideAlert", hideTime);
        }

        //MÉTODO RESPONSÁVEL POR ESCONDER O BALÃO
        public void HideAlert()
        {
            // Skips an already hidden balloon; otherwise it shrinks over 0.3 s and deactivates
            // when the tween completes.
            if(!this.gameObject.activeSelf)
                return;   
            transform.DOScale(0f, 0.3f).OnComplete(() => {
                gameObject.SetActive(false);
            });
        }

        //MÉTODO RESPONSÁVEL POR EXIBIR OS ITENS ADEQUADOS DE ACORDO COM O CÓDIGO DO BALÃO
        private void ShowItems(Sprite sprite)
        {
            this.balloon.SetActive(true);
            this.item.gameObject.SetActive(true);
            this.item.sprite = sprite;
        }

        //MÉTODO DE ADIÇÃO DE CALL BACK PERMITINDO MUDAR O CALL BACK CONFORME O NECESSÁRIO.
        public void SetCallback(UnityEngine.Events.UnityAction callback, UnityEngine.Events.UnityAction downCallback)
        {
            // Handlers are added rather than replaced; RemoveAllEvents clears them.
            this.button.AddClickEvent(callback);
            this.button.AddDownEvent(downCallback);
            this.button.Enable(false, 0.8f);
        }

        //Método para retirar o evento OnClick do balão quando necessário.  
        public void RemoveAllEvents()
        {
            this.button.RemoveAllEvents();
        }
    }
}
