/*
 * Shows a slide-in HUD card for a jackpot. NotifyJackpot fills in the game id, the formatted value
 * and the winner's first name. For a winner with an FBUserAnnex it also loads a 70-pixel picture
 * into the Photo child. show slides the card in to X 12, StartTimeShowed waits four seconds, and
 * hide fades the card and slides it back to X -205. When that slide ends, reset restores full
 * alpha, deactivates the object and parks it at (-205, -10) for the next run.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.fb;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.utils;
using com.zalrotor.zenmeria.domain.jackpots;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.components.hud.jackpotnotification {
	public class JackpotNotification : ZENMERIAComponent {

		public void NotifyJackpot( Jackpot jackpot ) {
			transform.FindChild( "GameName" ).GetComponent<Text>().text = jackpot.game.id;
			transform.FindChild( "Money" ).GetComponent<Text>().text = TextUtils.formatNumber( 0, jackpot.value );
			transform.FindChild( "PlayerName" ).GetComponent<Text>().text = jackpot.lastWinner.uinfo.firstName;
			transform.FindChild( "PlayerName" ).GetComponent<Text>().text = jackpot.lastWinner.uinfo.firstName;
			var annex = jackpot.lastWinner.uinfo.annex as FBUserAnnex;
			if ( annex != null )
				FBController.ME.retrievePicture( ( texture, id, type ) => {
					// The picture arrives asynchronously; a null texture leaves the Photo image as
					// it was.
					if ( texture != null ) {
						var photo = transform.FindChild( "Photo" ).gameObject;
						( photo.GetComponent<ZalrotorImage>() ?? photo.AddComponent<ZalrotorImage>() ).SetSprite( Sprite.Create( texture, new Rect( 0, 0, 70, 70 ), Statics.VECTOR2_ZERO ), true );
					}
				}, annex.uid, "small", 70 );
		}

		public void reset() {
			fadeTo( 1, 0 );
			gameObject.SetActive( false );
			gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2( -205, -10 );
		}

		private void show() {
			gameObject.SetActive( true );
			gameObject.GetComponent<RectTransform>().DOAnchorPosX( 12, 0.5f, true ).SetEase( Ease.InSine ).OnComplete(StartTimeShowed);
		}

		private void StartTimeShowed() {
			// Invoke finds hide by its name as a string, so renaming hide would silently stop the
			// card from leaving.
			Invoke( "hide", 4f );
		}

		private void fadeTo( float alpha, float time ) {
			gameObject.GetComponent<Image>().DOFade( alpha, time );
			transform.FindChild( "Chip" ).GetComponent<Image>().DOFade( alpha, time );
			transform.FindChild( "Photo" ).GetComponent<Image>().DOFade( alpha, time );
			transform.FindChild( "Jackpot" ).GetComponent<Text>().DOFade( alpha, time );
			transform.FindChild( "PlayerName" ).GetComponent<Text>().DOFade( alpha, time );
			transform.FindChild( "Money" ).GetComponent<Text>().DOFade( alpha, time );
			transform.FindChild( "GameName" ).GetComponent<Text>().DOFade( alpha, time );
		}

		private void hide() {
			fadeTo( 0, 0.46f );
			gameObject.GetComponent<RectTransform>().DOAnchorPosX( -205, 0.5f, true ).SetEase( Ease.OutSine ).OnComplete(reset);

		}
	}
}
