/*
 * Builds a coin store list from a prefab and the COINS products, and plays a particle effect after
 * a purchase. Awake creates MAX_ITEMS buttons in one pass. It fills each button from the product
 * at the same index and wires its click to StoreItemHandler, which plays a sound and passes the
 * product to PaymentsController. HideProducts and ShowProducts swap the buttons against the
 * unavailable label, so Awake must have filled items and labelUnavailable first.
 * OnPurchaseComplete builds a temporary particle holder, picks a tier from the purchased coin
 * amount and schedules DestroyHolder to remove the holder two seconds later.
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
    public class ChipsStore : ZENMERIAComponent
    {
        /// <summary>
        /// Number of buttons Awake builds; button i shows product i and icon sprite chips(i+1), so
        /// the filtered product list is read at indexes 0 to 4.
        /// </summary>
        public static readonly int MAX_ITEMS = 5;

        /// <summary>
        /// Holder created by the latest OnPurchaseComplete call and destroyed by DestroyHolder.
        /// </summary>
        private GameObject particleHolder;
        private List<ZalrotorButton> items;
        /// <summary>
        /// Shown by HideProducts and hidden by ShowProducts, opposite to the buttons in both.
        /// </summary>
        private ZalrotorText labelUnavailable;

        public GameObject ItensHolder
        {
            get;
            set;
        }

        public void Awake()
        {
            // FindChild returns null for a missing child, so a prefab without ChipsHolder, or
            // later without any of the named children, makes Awake throw.
            ItensHolder = transform.FindChild("ChipsHolder").gameObject;

            labelUnavailable = ItensHolder.transform.FindChild("labelUnavailable").gameObject
                .AddComponent<ZalrotorText>();
            labelUnavailable.text = Dictio.ME.Upper("productsunavailable");

            GameObject itemPrefab = CommonAssetController.ME.GetAsset<GameObject>("StoreChipButton");
            
            // Each slot indexes this list directly, so it needs at least MAX_ITEMS entries. Its
            // order decides which product lands on which slot and which slots get the offer tags.
            var productList = ZENMERIAProductServices.ME.filter(ZENMERIAProductCategory.COINS);
            
            items = new List<ZalrotorButton>();
            for (int i = 0; i < MAX_ITEMS; i++)
            {
                var newItem = Instantiate<GameObject>(itemPrefab).gameObject.AddComponent<ZalrotorButton>();
                newItem.SetSprites(CommonAssetController.ME.GetSprite("item_chips"),
                    CommonAssetController.ME.GetSprite("item_chips_hit"));

                // Copy of the loop counter for the click lambda. A for loop shares one variable
                // across iterations, so capturing i would make every button read productList[5]
                // when clicked.
                var index = i;

                // Handle buy chips
                newItem.AddClickEvent(() => { StoreItemHandler(productList[index]); });
                newItem.Enable();

                // IconHolder
                GameObject iconHolder = newItem.gameObject.transform.FindChild("IconHolder").gameObject;
                iconHolder.AddComponent<ZalrotorImage>().SetSprite(
                    CommonAssetController.ME.GetSprite("chips" + (i + 1)));

                newItem.transform.SetParent(ItensHolder.transform);
                newItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Stacks buttons 125 units apart from y -80: slot 0 at -80, slot 2 at -330, slot 4
                // at -580.
                newItem.GetComponent<RectTransform>().localPosition = new Vector3(0, -80 - (125 * i), 0);

                // TextAmount
                var textAmount = newItem.transform.FindChild("TextAmount").gameObject.AddComponent<ZalrotorText>();
                int textAmountInt;
                // Strips every non-digit from the title and formats the number, so a title such as
                // "1,500 Chips" becomes 1500. A title with no digits, or with more digits than fit
                // in an int, fails the parse and is shown unchanged.
                textAmount.text = Int32.TryParse(Regex.Replace(productList[i].title, "[^\\d]", ""),
                    out textAmountInt)
                    ? TextUtils.formatNumber(0, textAmountInt)
                    : productList[i].title;

                // TextPrice
                var textPrice = newItem.transform.FindChild("TextPrice").gameObject.AddComponent<ZalrotorText>();
                                textPrice.text = productList[i].beautifulPrice;

                GameObject offerTag = null;
                // Slot 2 gets the most-popular tag and slot 4 the best-offer tag, both with chip
                // styling; other slots get none and offerTag stays null.
                if (i == 2)
                {
                    offerTag = AddGameObject(newItem.transform, "OfferTag", CommonAssetController.ME, "StoreOfferTag").gameObject;
                    offerTag.gameObject.AddComponent<StoreOfferTag>().Initiate(StoreOfferTag.TagType.MOST_POPULAR, true);
                    offerTag.transform.localPosition = new Vector3(-68f, 0, 0);
                }
                else if (i == 4)
                {
                    offerTag = AddGameObject(newItem.transform, "OfferTag", CommonAssetController.ME, "StoreOfferTag").gameObject;
                    offerTag.gameObject.AddComponent<StoreOfferTag>().Initiate(StoreOfferTag.TagType.BEST_OFFER, true);
                    offerTag.transform.localPosition = new Vector3(-68f, 0, 0);
                }
                
                // Gives the tag the price label's sibling index, which moves the price one step
                // later in the order. When both sit under the button, the later sibling draws on
                // top in Unity UI, so the price shows over the tag.
                offerTag?.transform.SetSiblingIndex(textPrice.transform.GetSiblingIndex());
                
                // Unity's object-to-bool test is true only for a live tag, so tagged slots raise
                // the amount label by 7 units.
                textAmount.transform.localPosition = offerTag ? new Vector3(-45, 7, 0) : new Vector3(-45, 0, 0);
                
                // TagSave
                var tagSave = newItem.transform.FindChild("TagSave").gameObject.AddComponent<ZalrotorImage>();
                tagSave.SetSprite(CommonAssetController.ME.GetSprite("tagsavechip"));
                var tagText = newItem.transform.FindChild("TagSave/TextOffer").gameObject.AddComponent<ZalrotorText>();
                if (productList[i].savings > 0)
                {
                    // The @VALUE@ placeholder in the localized tagSave text is filled with the
                    // product's formatted price.
                    tagText.text = Dictio.ME.Upper("tagSave").Replace("@VALUE@", productList[i].beautifulPrice);
                }
                else
                {
                    // The text's parent is TagSave, so this hides the whole save tag, image
                    // included, when the product has no savings.
                    tagText.transform.parent.gameObject.SetActive(false);
                }
                
                // Runs for every slot, savings or not, and only resets y to 0, keeping the
                // prefab's x and z.
                textPrice.transform.localPosition = new Vector3(textPrice.transform.localPosition.x, 0, textPrice.transform.localPosition.z);

                items.Add(newItem);
            }
        }

        /// <summary>
        /// Both this and ShowProducts iterate items, so Awake must have run first; before it the
        /// list is null.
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
        /// the product to PaymentsController to start the purchase.
        /// </summary>
        private void StoreItemHandler(ZENMERIAProduct product)
        {
            Utils.print("Buy Product: " + product.id);
            
            ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));

            PaymentsController.ME.initiatePayment(product);
        }

        public void OnPurchaseComplete(Product product)
        {
            // Each call builds a fresh holder and target and stores the holder in the field so
            // that DestroyHolder can find it.
            particleHolder = new GameObject() {name = "ParticleHolder"};
            var particleTarget = new GameObject() {name = "PartcileTarget"};
            particleTarget.transform.SetParent(particleHolder.transform);

            //Shower
            var shower = GameObject.Instantiate<GameObject>(CommonAssetController.ME.GetAsset<GameObject>("sold_chips"))
                .AddComponent<ZalrotorParticle>().Initiate(particleHolder.transform, 105);

            //Shine
            var showerShine = GameObject.Instantiate<GameObject>(CommonAssetController.ME.GetAsset<GameObject>("sold_chips_shine"))
                .AddComponent<ZalrotorParticle>().Initiate(particleHolder.transform, 105);

            // Tiers run from the largest amount down with strict greater-than. A 5000-coin
            // purchase takes the second branch (start y -2.39, rate 150), and exactly 18000 lands
            // there too. Larger packs start lower, aim higher and emit more.
            if (product.money.coinsEquivalent > 18000)
            {
                shower.transform.position = new Vector3(-1.9f, -3.21f);
                particleTarget.transform.position = new Vector3(1.3f, 9.67f);
                // EmissionModule is a struct that wraps the live particle system, so setting rate
                // on this local copy still changes the shower. Min and max are equal, giving a
                // fixed rate.
                var emission = shower.current.emission;
                emission.rate = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constantMax = 300, constantMin = 300 };
            }
            else if (product.money.coinsEquivalent > 4000)
            {
                shower.transform.position = new Vector3(-1.9f, -2.39f);
                particleTarget.transform.position = new Vector3(1.3f, 8.75f);
                var emission = shower.current.emission;
                emission.rate = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constantMax = 150, constantMin = 150 };
            }
            else if (product.money.coinsEquivalent > 1500)
            {
                shower.transform.position = new Vector3(-1.9f, -0.85f);
                particleTarget.transform.position = new Vector3(1.3f, 7.28f);
                var emission = shower.current.emission;
                emission.rate = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constantMax = 75, constantMin = 75 };
            }
            else if (product.money.coinsEquivalent > 800)
            {
                shower.transform.position = new Vector3(-1.9f, 0.27f);
                particleTarget.transform.position = new Vector3(1.3f, 6.13f);
                var emission = shower.current.emission;
                emission.rate = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constantMax = 50, constantMin = 50 };
            }
            else
            {
                shower.transform.position = new Vector3(-1.9f, 1.59f);
                particleTarget.transform.position = new Vector3(1.3f, 4.83f);
                var emission = shower.current.emission;
                emission.rate = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constantMax = 40, constantMin = 40 };
            }
            
            // Runs after the branch because the target's position is chosen there.
            shower.SetAttraction(particleTarget.transform, 2);
            shower.PlayParticles();
            
            // Invoke calls DestroyHolder by name after two seconds; destroying the holder also
            // destroys its child target.
            Invoke("DestroyHolder", 2);
        }
        
        private void DestroyHolder()
        {
            Destroy(particleHolder);
        }
    }
}
