/*
 * Runs the store screen, which has a chips tab and a powers tab built as ChipsStore and PowerStore
 * components on this object. Initiate skins the backgrounds, wires the tab buttons, opens the tab
 * chosen by the caller, and either shows the products or hides them and requests them from
 * PaymentsController. ShowChips and ShowPowers swap the visible items holder, the tab depth and
 * the tab interactivity; the button handlers add a click sound and skip the swap when the tab is
 * already open.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.products;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.navigation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.components.popup.store
{
	public class StoreScreenController : SecondaryScreenController
	{		
		private GameObject				mButtonStoreTab;
		private GameObject				mButtonPowersTab;
		public  ChipsStore				mChipStoreTab;
		public  PowerStore				mPowerStoreTab;
		private GameObject				mShopKeeper;
		/// <summary>
		/// Assigned through Singleton.enforce in Awake and reset to null in OnDestroy, so it refers
		/// to the live store screen only.
		/// </summary>
		public static StoreScreenController ME;

		public UnityAction callbackProducts;

		public override void OnDestroy() {
			base.OnDestroy();
			ME = null;
			Destroy(mShopKeeper);
		}

        public void Awake() {
            ME = Singleton.enforce(ME, this);
        }

	    public override void Initiate(Carry carry)
	    {
		    // Cleared on every open, so a callback left from an earlier opening cannot show
		    // products on this one.
		    callbackProducts = null;

		    gameObject.transform.FindChild("TopBackground").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgloja2"), false);
			gameObject.transform.FindChild("BottomBackground").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgloja1"), false);
			gameObject.transform.FindChild("ItensBackground").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("base_loja"), false);
			gameObject.transform.FindChild("Balloon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("balloon"), true);
			gameObject.transform.FindChild("StoreGuy").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("store_guy_full"), true);
			
			mButtonStoreTab = gameObject.transform.FindChild("ButtonStore").gameObject;
			ZalrotorButton buttonStoreTab = mButtonStoreTab.AddComponent<ZalrotorButton>();
			buttonStoreTab.SetSprites(CommonAssetController.ME.GetSprite("tab_chips"));
			buttonStoreTab.AddDownEvent(StoreTabButtonHandler);
			buttonStoreTab.Enable(true, 0f);

			mButtonPowersTab = gameObject.transform.FindChild("ButtonPowerup").gameObject;
			ZalrotorButton buttonPowersTab = mButtonPowersTab.AddComponent<ZalrotorButton>();
			buttonPowersTab.SetSprites(CommonAssetController.ME.GetSprite("tab_energy"));
			buttonPowersTab.AddDownEvent(PowerTabButtonHandler);
			buttonPowersTab.Enable(true, 0f);

		    // Both tabs must exist before ShowChips or ShowPowers runs, because those methods read
		    // each tab's ItensHolder.
		    mChipStoreTab = gameObject.AddComponent<ChipsStore>();
			mPowerStoreTab = gameObject.AddComponent<PowerStore>();

			// carry must not be null. A true first item opens the chips tab; a null list or false
			// opens the powers tab, and a non-bool first item makes the cast throw.
			if (carry.carry != null && (bool) carry.carry[0])
		    {
			    ShowChips();
		    }
		    else
		    {
			    ShowPowers();
		    }

		    // When the store is not yet available, both product lists stay hidden. The stored
		    // callback, when invoked, marks the store available and shows both lists, after which
		    // a product request is sent.
		    if (!ZENMERIAHudServices.ME.storeAvailable)
		    {
			    mChipStoreTab.HideProducts();
			    mPowerStoreTab.HideProducts();
				callbackProducts = () =>
				{
					ZENMERIAHudServices.ME.storeAvailable = true;
					mChipStoreTab.ShowProducts();
					mPowerStoreTab.ShowProducts();
				};
			    PaymentsController.ME.request();
		    }
		    else
		    {
			    mChipStoreTab.ShowProducts();
			    mPowerStoreTab.ShowProducts();
		    }
	    }

		public void StoreTabButtonHandler() 
		{
			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
            // The sound plays before this guard, so tapping the open tab still clicks but does not
            // re-run ShowChips.
            if (mChipStoreTab.ItensHolder.activeSelf) return;
			ShowChips();
		}

		public void ShowChips() 
		{
			mChipStoreTab.ItensHolder.SetActive(true);
			mPowerStoreTab.ItensHolder.SetActive(false);

			// The open tab moves to the last child index so it renders above every sibling, and
			// the other tab takes the items background's index. The open tab is also made
			// non-interactable.
			mButtonStoreTab.transform.SetSiblingIndex(gameObject.transform.childCount - 1);
			mButtonPowersTab.transform.SetSiblingIndex(gameObject.transform.FindChild("ItensBackground").gameObject.transform.GetSiblingIndex());
			mButtonStoreTab.GetComponent<Button>().interactable = false;
			mButtonPowersTab.GetComponent<Button>().interactable = true;
		}

		public void PowerTabButtonHandler() 
		{
			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
			// Same guard as the chips handler: the sound plays first, then nothing changes if the
			// powers tab is already open.
			if (mPowerStoreTab.ItensHolder.activeSelf) return;
			ShowPowers();
		}

		public void ShowPowers() 
		{
			mChipStoreTab.ItensHolder.SetActive(false);
			mPowerStoreTab.ItensHolder.SetActive(true);

			// Mirror of ShowChips, with the roles of the two tab buttons swapped.
			mButtonStoreTab.transform.SetSiblingIndex(gameObject.transform.FindChild("ItensBackground").gameObject.transform.GetSiblingIndex());
			mButtonPowersTab.transform.SetSiblingIndex(gameObject.transform.childCount - 1);
			mButtonStoreTab.GetComponent<Button>().interactable = true;
			mButtonPowersTab.GetComponent<Button>().interactable = false;
		}

		public void Close() 
		{
			// Releases the store through the secondary-screen path, not the popup path.
			NavigatorServices.MEE.releaseSecondary(Screens.STORE_SCREEN);
		}
	}
}
