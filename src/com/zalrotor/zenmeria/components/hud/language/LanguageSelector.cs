/*
 * Builds a settings panel that lists every locale as a radio toggle and applies the chosen one to
 * PlayerInfo.translationLocale. Awake lays out the background, one toggle per locale sorted by
 * name, and a green apply button. ToggleOn keeps only the active label highlighted.
 * applyButtonClick compares the checked toggle with currentLanguage: no change cancels, and a
 * change is applied at once from the lobby. Anywhere else, the change is routed through the
 * CHANGE_LANGUAGE screen, with ChangeLanguage and CancelLanguage as its two actions. Both outcomes
 * close the screen through Hud's settings controller.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.domain.navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.components.hud.language {

	public class LanguageSelector : ZENMERIAComponent {

		private ToggleGroup tGroup;
		/// <summary>
		/// Gap added to a fixed 60 units per item, so rows sit 105 units apart.
		/// </summary>
		readonly int spacer = 45;
		List<Locale> languageList;
		List<Toggle> toggleList;
		ZalrotorButton applyButton;
		bool initiated;
		Toggle currentLanguage;
		void Awake() {
			// Anchors the background to stretch along the panel's top edge, 300 units tall.
			RectTransform rt = transform.FindChild( "Image" ).GetComponent<RectTransform>();
			rt.anchorMin = new Vector2( 0, 1 );
			rt.anchorMax = Statics.VECTOR2_ONE;
			rt.offsetMin = Statics.VECTOR2_ZERO;
			rt.offsetMax = Statics.VECTOR2_ZERO;
			rt.sizeDelta = new Vector2( 0, 300 );

			transform.FindChild( "Image" ).gameObject.AddComponent<ZalrotorImage>().SetSprite( CommonAssetController.ME.GetSprite( "bgpop" ), false );

			tGroup = gameObject.AddComponent<ToggleGroup>();

			Vector3 pos;
			// The first column's X depends on device shape; Y 440 is the top row in every case.
			if ( VariantController.ME.DeviceIsLongRatio )
				pos = new Vector3( 40, 440, 0 );
			else if ( VariantController.ME.DeviceIsTablet )
				pos = new Vector3( 200, 440 );
			else
				pos = new Vector3( 140, 440 );

			languageList = LocaleManager.MEE.ALL().OrderBy( x => x.name ).ToList();
			toggleList = new List<Toggle>();
			for ( int i = 0; i < languageList.Count; i++ ) {
				Toggle item = Instantiate( CommonAssetController.ME.GetAsset<GameObject>( "LanguageItem" ) ).gameObject.GetComponent<Toggle>();
				RectTransform itemRectTransform = item.GetComponent<RectTransform>();
				item.transform.SetParent( transform );
				item.transition = Selectable.Transition.None;
				itemRectTransform.anchoredPosition3D = pos;
				item.transform.localScale = transform.localScale;
				item.toggleTransition = Toggle.ToggleTransition.Fade;
				item.group = tGroup;
				ZalrotorText t = item.transform.FindChild( "Label" ).gameObject.AddComponent<ZalrotorText>();
				// The label shows the uppercased name, and ChangeLanguage relies on this when it
				// matches the label back to a locale.
				t.text = languageList[i].name.ToUpper();
				t.currentText.resizeTextMinSize = 15;
				item.transform.FindChild( "Background" ).gameObject.AddComponent<ZalrotorImage>().SetSprite( CommonAssetController.ME.GetSprite( "btselect1" ), true );
				item.transform.FindChild( "Background/Checkmark" ).gameObject.AddComponent<ZalrotorImage>().SetSprite( CommonAssetController.ME.GetSprite( "btselect2" ), true );
				pos.y -= spacer + 60;
				// The listener is attached before isOn is set below, so checking the player's
				// current locale also runs ToggleOn and highlights that label.
				item.onValueChanged.AddListener( new UnityEngine.Events.UnityAction<bool>( ToggleOn ) );
				toggleList.Add( item );
				if (PlayerInfo.ME.translationLocale.code == languageList[i].code ) {
					item.isOn = true;
					currentLanguage = item;
				}
				// After the ninth item (index 8), a second column starts 330 units to the right at
				// the top row. The first column runs from 440 down in 105 steps to -400, and every
				// item from index 9 on falls in the second column.
				if ( i == 8 )
					pos = new Vector3(pos.x + 330,  440, 0 );
			}

			applyButton = AddGenericButton( GenericButton.ButtonColor.GREEN, Dictio.ME.Get( "apply" ).ToUpper() );
			applyButton.GetComponent<RectTransform>().anchoredPosition = (Vector2) new Vector3( 0, -509, 0 );
			applyButton.AddClickEvent(new UnityEngine.Events.UnityAction(applyButtonClick));
			applyButton.Enable( true, 0.8f );
			initiated = true;
		}

		/// <summary>
		/// The bool is ignored because the group raises this for the toggle being unchecked as well
		/// as the one being checked. Every label is reset to the base colour, then the first active
		/// toggle is recoloured.
		/// </summary>
		private void ToggleOn(bool x) {
			SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "botao_v2" ) );
			foreach(var t in toggleList) {
				t.transform.FindChild( "Label" ).gameObject.GetComponent<ZalrotorText>().color = ColorUtils.ColorHEX( 0x966B1D, 1f );
			}
			var activeToggle = tGroup.ActiveToggles().ElementAt( 0 );
			var label = activeToggle.transform.FindChild( "Label" ).gameObject.GetComponent<ZalrotorText>();
			label.color = ColorUtils.ColorHEX( 0x545000, 1f );
		}

		private void applyButtonClick() {
			SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "botao_v2" ) );
			
			// True when the checked toggle is still the one that was current when the panel was
			// built or last applied.
			var equal = toggleList.Any( t => t.isOn && t == currentLanguage );

			if (equal) {
				CancelLanguage();
			} else {
				if (NavigatorServices.MEE.Primary == Screens.LOBBY) {
					ChangeLanguage();
				} else {
					Screens.CHANGE_LANGUAGE.trigger(new Carry(new Action(ChangeLanguage), new Action(CancelLanguage)));
				}

			}
		}

		private void CancelLanguage() {
			// Checking the old toggle makes the group uncheck the new one, undoing the choice that
			// was not applied.
			currentLanguage.isOn = true;
			Hud.ME.mSettingsController.CloseLanguageScreen( 0.2f );
		}

		private void ChangeLanguage() {
			Hud.ME.mSettingsController.CloseLanguageScreen( 0.2f );
			// The locale is found by comparing label text, not by index, so the uppercase label
			// matches the locale name only through OrdinalIgnoreCase. If no name matches,
			// translationLocale is left unchanged.
			currentLanguage = tGroup.ActiveToggles().ElementAt( 0 );
			foreach ( Locale loc in languageList ) {
				if ( string.Equals( currentLanguage.transform.FindChild( "Label" ).gameObject.GetComponent<ZalrotorText>().text, loc.name, StringComparison.OrdinalIgnoreCase ) ) {
					PlayerInfo.ME.translationLocale = loc;
					break;
				}
			}
		}

		public void setButtonText( string label ) {
			// Ignores calls made before Awake has built the button.
			if ( initiated && applyButton != null )
				applyButton.transform.Find( "Text" ).GetComponent<ZalrotorText>().text = label;
		}
	}
}
