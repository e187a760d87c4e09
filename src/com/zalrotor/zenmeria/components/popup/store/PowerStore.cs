/*
 * Builds the power store list from a prefab and the POWERS products, and plays a particle effect
 * after a purchase. Awake creates MAX_ITEMS buttons, fills each from the product at the same index
 * and wires its click to StoreItemHandler, which plays a sound and passes the product to
 * PaymentsController. HideProducts and ShowProducts swap the buttons against the unavailable label
 * and need Awake to have run. OnPurchaseComplete sets up a temporary holder and target, picks a
 * tier from the purchased power count and schedules DestroyHolder to remove them two seconds
 * later.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.products;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.utils;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.gameSave;
using com.zalrotor.zenmeria.domain.products;
using com.zalrotor.zenmeria.view.base2d;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.popup.store
{
    public class PowerStore : ZENMERIAComponent
    {
        /// <summary>
        /// Number of power buttons; slot i shows product i and icon energy(i+1), so the filtered
        /// list needs at least three entries.
        /// </summary>
        public static readonly int MAX_ITEMS = 3;

        private List<ZalrotorButton> items;

        private GameObject particleHolder;
        private ZalrotorText labelUnavailable;

        public GameObject ItensHolder
        {
            get;
            set;
        }

        public void Awake()
        {
            // FindChild returns null for a missing child, so the prefab must contain PowersHolder
            // and every child named below or Awake throws.
            ItensHolder = transform.FindChild("PowersHolder").gameObject;

            labelUnavailable = ItensHolder.transform.FindChild("labelUnavailable").gameObject
                .AddComponent<ZalrotorText>();
            labelUnavailable.text = Dictio.ME.Upper("productsunavailable");

            items = new List<ZalrotorButton>();

            GameObject itemPrefab = CommonAssetController.ME.GetAsset<GameObject>("StorePowerButton");

            var productList = ZENMERIAProductServices.ME.filter(ZENMERIAProductCategory.POWERS);

            for (int i = 0; i < MAX_ITEMS; i++)
            {
                var newItem = Instantiate<GameObject>(itemPrefab).gameObject.AddComponent<ZalrotorButton>();
                newItem.SetSprites(CommonAssetController.ME.GetSprite("item_power"),
                    CommonAssetController.ME.GetSprite("item_power_hit"));

                // Copy of i for the click lambda. The for loop's variable is shared across
                // iterations, so capturing i directly would make each button read productList[3].
                var index = i;

                // Handle buy power
                newItem.AddClickEvent(() => { StoreItemHandler(productList[index]); });
                newItem.Enable();

                // IconHolder
                GameObject iconHolder = newItem.gameObject.transform.FindChild("IconHolder").gameObject;
                iconHolder.AddComponent<ZalrotorImage>().SetSprite(
                    CommonAssetController.ME.GetSprite("energy" + (i + 1)));

                newItem.transform.SetParent(ItensHolder.transform);
                newItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                // Buttons sit 200 units apart from y -150: slot 0 at -150, slot 1 at -350, slot 2
                // at -550.
                newItem.GetComponent<RectTransform>().localPosition = new Vector3(0, -150 - (200 * i), 0);

                // TextAmount
                var textAmount = newItem.transform.FindChild("TextAmount").gameObject.AddComponent<ZalrotorText>();
                int textAmountInt;
                // Keeps only the digits of the title and formats them as a number, so "30 Powers"
                // shows 30. A title with no digits, or one that overflows an int, fails the parse
                // and is shown as is.
                textAmount.text = Int32.TryParse(Regex.Replace(productList[i].title, "[^\\d]", ""),
                    out textAmountInt)
                    ? TextUtils.formatNumber(0, textAmountInt)
                    : productList[i].title;

                // TextPrice
                var textPrice = newItem.transform.FindChild("TextPrice").gameObject.AddComponent<ZalrotorText>();
                textPrice.text = productList[i].beautifulPrice;

                GameObject offerTag = null;
                // Slot 1 gets the most-popular tag and slot 2 the best-offer tag, both with power
                // styling; slot 0 gets none.
                if (i == 1)
                {
                    offerTag = AddGameObject(newItem.transform, "OfferTag", CommonAssetController.ME, "StoreOfferTag").gameObject;
                    offerTag.gameObject.AddComponent<StoreOfferTag>().Initiate(StoreOfferTag.TagType.MOST_POPULAR, false);
                    offerTag.transform.localPosition = new Vector3(-65, 4f, 0);
                }
                else if (i == 2)
                {
                    offerTag = AddGameObject(newItem.transform, "OfferTag", CommonAssetController.ME, "StoreOfferTag").gameObject;
                    offerTag.gameObject.AddComponent<StoreOfferTag>().Initiate(StoreOfferTag.TagType.BEST_OFFER, false);
                    
                    offerTag.transform.localPosition = new Vector3(-65, 4f, 0);
                }
                
                // Takes the price label's sibling index, pushing the price later so that it draws
                // over the tag when both sit under the button.
                offerTag?.transform.SetSiblingIndex(textPrice.transform.GetSiblingIndex());
                
                // A live tag converts to true, so tagged slots drop the amount label 10 units
                // lower.
                textAmount.transform.localPosition = offerTag ? new Vector3(-55, -10f, 0) : new Vector3(-55, 0, 0);

                // TagSave
                var tagSave = newItem.transform.FindChild("TagSave").gameObject.AddComponent<ZalrotorImage>();
                tagSave.SetSprite(CommonAssetController.ME.GetSprite("tagsavepower"));
                var tagText = newItem.transform.FindChild("TagSave/TextOffer").gameObject.AddComponent<ZalrotorText>();
                
                // Unlike the chip store, the price is reset to y 0 only for products without
                // savings; with savings it keeps the prefab's height.
                if (productList[i].savings > 0)
                {
                    tagText.text = Dictio.ME.Upper("tagSave").Replace("@VALUE@", productList[i].beautifulPrice);
                }
                else
                {
                    // Hiding the parent hides the whole TagSave group, image and text.
                    tagText.transform.parent.gameObject.SetActive(false);
                    textPrice.transform.localPosition = new Vector3(textPrice.transform.localPosition.x, 0, textPrice.transform.localPosition.z);
                }
                
                items.Add(newItem);
            }
        }

        /// <summary>
        /// Needs items from Awake; before Awake the list is null.
        /// </summary>
        public void HideProducts()
        {
            labelUnavailable.gameObject.SetActive(true);
            foreach (var item in items) item.gameObject.SetActive(false);
        }

        public void ShowProducts()
        {
            labelUnavailable.gameObject.SetActive(false);
            foreach (var item in items) item.gameObject.SetActive(true);
        }

        /// <summary>
        /// Click path for every button: it logs the product id, plays the button sound, then hands
        /// the product to PaymentsController.
        /// </summary>
        private void StoreItemHandler(ZENMERIAProduct product)
        {
            Utils.print("Buy Product: " + product.id);
            
            ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));

            PaymentsController.ME.initiatePayment(product);
        }

        public void OnPurchaseComplete(Product product)
        {
            // Fresh holder per call, kept in the field for DestroyHolder.
            particleHolder = new GameObject() {name = "ParticleHolder"};
            var particleTarget = new GameObject() {name = "PartcileTarget"};
            particleTarget.transform.SetParent(particleHolder.transform);

            //Shower
            var shower = GameObject.Instantiate<GameObject>(CommonAssetController.ME.GetAsset<GameObject>("sold_power"))
                .AddComponent<ZalrotorParticle>().Initiate(particleHolder.transform, 105);

            // Thresholds are inclusive and checked from the top. 100 or more powers emits 100, 30
            // to 99 emits 30 and fewer emits 10. Only the start height differs; the target stays
            // at (0.8, 4.6).
            if (product.money.powers >= 100)
            {
                shower.transform.position = new Vector3(-1.9f, -0.85f);
                particleTarget.transform.position = new Vector3(0.8f, 4.6f);
                // EmissionModule is a struct wrapper over the live system, so setting rate here
                // changes the shower. Equal min and max give a constant rate.
                var emission = shower.current.emission;
                emission.rate = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constantMax = 100, constantMin = 100 };
            }
            else if (product.money.powers >= 30)
            {
                shower.transform.position = new Vector3(-1.9f, 0.27f);
                particleTarget.transform.position = new Vector3(0.8f, 4.6f);
                var emission = shower.current.emission;
                emission.rate = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constantMax = 30, constantMin = 30 };
            }
            else
            {
                shower.transform.position = new Vector3(-1.9f, 1.59f);
                particleTarget.transform.position = new Vector3(0.8f, 4.6f);
                var emission = shower.current.emission;
                emission.rate = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constantMax = 10, constantMin = 10 };
            }
            
            // Called after the branch so that the tier's positions are in place.
            shower.SetAttraction(particleTarget.transform, 2);
            shower.PlayParticles();
            
            // After two seconds Invoke calls DestroyHolder by name, which removes the holder with
            // its child target.
            Invoke("DestroyHolder", 2);
        }
        
        private void DestroyHolder()
        {
            Destroy(particleHolder);
        }
    }
}
