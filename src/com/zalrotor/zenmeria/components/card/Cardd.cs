/*
 * Base classes for a bingo-style card grid and its numbered slots, plus a blinking info header and
 * a helper for pattern and prize animations. A Cardd holds a width-by-height array of slots.
 * Card-wide work such as dauber changes, stopping animations and missing-number updates loops over
 * that array and hands each cell to its slot. ZENMERIACarddSlot builds its visual children in
 * SetSlot, and Reset, MarkSlot and the tween helpers rely on the objects created there. The State
 * property drives how a slot looks: SetAvailable moves a slot to ON_MARK after a delay, and
 * BumpText then pulses it while the state stays ON_MARK or MISSING.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.zalrotor;
using com.zalrotor.airong.utils.services;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.dataprovider.elements;
using com.zalrotor.domain.dataprovider.social2.services;
using com.zalrotor.domain.ui.container;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.utils;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.components.prizes;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.components.card
{
	/// <summary>
	/// Generic over the slot type so subclasses expose a typed Cs[,] grid; width and height bound
	/// every index loop below, so slotList must be at least width by height.
	/// </summary>
	public abstract class Cardd<Cs> : ZENMERIAComponent where Cs : CarddSlot
	{
		public int width, height;

		protected ZENMERIACardPatterns cardPatterns;

		protected ZalrotorImage cardBorder;
		protected Renderer rendererCardBorder;
		protected ZalrotorButton cardHit;
		public GameObject slotsContainer;
		protected GameObject prizeAlpha;
		protected ZalrotorMovieClip eletricAnim;

		public bool fingersCrossed = false;

		public bool onPrize = false;

		/// <summary>
		/// The first index runs below width and the second below height in the loops of this class;
		/// foreach over it visits every cell.
		/// </summary>
		public abstract Cs[,] slotList { get; set; }

		public abstract void Initiate( int width, int height );

		public abstract void InsertPowerUpSpots();

		public abstract void HidePowerUpSpots( bool preventReset = false );

		public abstract void ShowPowerUpSpots();

		public abstract void EnableBuyExtra();
		
		public abstract void DisableBuyExtra();

		public abstract void HitCard( Vector3 slotPosition );

		public abstract void OnDraw( Draw draw );

		public abstract void HideBorder();

		public abstract void OnBorderExtra();

		/// <summary>
		/// Finds child objects by name and adds components at runtime; FindChild returns null for a
		/// missing child and the chained .gameObject then throws, so the object needs CardBorder,
		/// Slots, PrizeAlpha and EletricPower children.
		/// </summary>
		protected virtual void Awake()
		{
			cardBorder = transform.FindChild( "CardBorder" ).gameObject.AddComponent<ZalrotorImage>();
			rendererCardBorder = cardBorder.image.GetComponent<Renderer>();

			slotsContainer = transform.FindChild( "Slots" ).gameObject;

			prizeAlpha = transform.FindChild( "PrizeAlpha" ).gameObject;
			
			eletricAnim = transform.FindChild( "EletricPower" ).gameObject.AddComponent<ZalrotorMovieClip>();
			// The electric clip plays the poweron_card frames at 24 per second with loop set to 4,
			// and starts hidden.
			eletricAnim.AddMovie( CommonAssetController.ME.GetSprites( "poweron_card" ), 24 );
			eletricAnim.loop = 4;
			eletricAnim.gameObject.SetActive( false );

			cardHit = gameObject.AddComponent<ZalrotorButton>();
		}

		protected void HideEletric()
		{
			// Kills any tween on the animation's transform before hiding, so no running tween
			// keeps acting on the hidden object.
			eletricAnim.transform.DOKill();
			eletricAnim.gameObject.SetActive( false );
		}

		public virtual void ChangeDauber( int dauberIndex, int textColor, int textMarkedColor )
		{
			// Updates the panel's particle first, then passes the same dauber index and colours to
			// each of the width times height slots.
			View.MEE.getDauberPanel().ChangeDauberParticle( dauberIndex );

			for ( int i = 0; i < width; ++i )
			{
				for ( int j = 0; j < height; ++j )
				{
					slotList[ i, j ].ChangeDauber( dauberIndex, textColor, textMarkedColor );
				}
			}

		}

		public void RemovePatternsAnima()
		{

			// Stops only coroutines started on this card component; coroutines on the slots, such
			// as delayed marks, keep running, while each slot's bingo clips are stopped and hidden
			// below.
			StopAllCoroutines();

			foreach ( Cs slot in slotList )
			{
				slot.StopAnimas();
			}
		}

		/// <summary>
		/// Syncs slot MISSING states with a list of pattern results in two passes. The first
		/// returns a slot to AVAILABLE when it is MISSING and a fresh, non-missing produce has
		/// NOTHING at that cell. The second calls SetMissing on every cell that a missing produce
		/// marks MISSING_LAST. Because clearing runs first, a cell cleared by one produce and
		/// flagged by another is set to AVAILABLE and then gets SetMissing.
		/// </summary>
		protected void AddAndRemoveMissingSlots( List<PatternProduce> produces, bool updatePaytable )
		{

			foreach ( PatternProduce produce in produces )
			{
				if ( produce.missing ) continue;

				if ( !produce.fresh )
				{
					continue;
				}

				for ( int i = 0; i < width; ++i )
				{
					for ( int j = 0; j < height; ++j )
					{
						if ( produce.marks[ i, j ] != PatternState.Mark.NOTHING )
						{
							continue;
						}

						if ( slotList[ i, j ].State != CarddSlot.SlotState.MISSING ) continue;

						slotList[ i, j ].State = CarddSlot.SlotState.AVAILABLE;
					}
				}
			}

			foreach ( PatternProduce produce in produces )
			{
				if ( !produce.missing )
				{
					continue;
				}

				for ( int i = 0; i < width; ++i )
				{
					for ( int j = 0; j < height; ++j )
					{
						if ( produce.marks[ i, j ] != PatternState.Mark.MISSING_LAST )
						{
							continue;
						}

						slotList[ i, j ].SetMissing( produce );

						// With updatePaytable, the paytable card for the produce's pattern
						// receives the cell as a Vector2, so i = 1, j = 4 gives (1, 4).
						if ( updatePaytable )
							View.MEE.getPaytable()
							     .GetPaytableCard( produce.pattern )
							     .Missing( new Vector2( i, j ), produce.pattern );
					}
				}
			}
		}

		public Cs getSlot( int number )
		{

			// Scans the flattened grid and returns the first slot whose number matches, or null
			// when slotList is null or no slot has that number; duplicate numbers resolve to the
			// first in the array's row-major order.
			return slotList?.Cast<Cs>().FirstOrDefault( slot => slot.number == number );
		}
		
		/// <summary>
		/// In this base class, only fingersCrossed is cleared.
		/// </summary>
		public virtual void Reset() {
			fingersCrossed = false;
		}
	}

	public abstract class CarddSlot : ZENMERIAComponent
	{

		/// <summary>
		/// The aliases at the end share the numeric value of the member they name, so a State set
		/// to ACTIVE equals ON_MARK and a switch case for ON_MARK also catches LOCKED, MARKABLE and
		/// the rest; a switch cannot list an alias and its target as separate cases.
		/// </summary>
		public enum SlotState
		{
			NOT_AVAILABLE,
			AVAILABLE,
			ON_POWERUP,
			MARKED,
			ON_MARK,
			MISSING,
			ON_PATTERN,
			AWAITING,
			BINGO,
			Bingo,
			CLOSED,
			IDLE,
			NORMAL,
			OFF,
			OPENED,
			PATTERN,
			Premarked,
			SELECTED,
			SPOTED,
			UNMARKABLE,
			WARNING,
			WaitingDraw,
			NumberUnmarked,
			// the games name some of the shared states in words of their own
			ACTIVE = ON_MARK,
			SHOW_PATTERN = ON_MARK,
			LOCKED = ON_MARK,
			MARKABLE = ON_MARK,
			Clicked = ON_MARK,
			PARTOF = Bingo,
			POWERUP_PATTERN = MISSING,
			NumberMarked = BINGO
		}

		/// <summary>
		/// Colours as packed hex integers, like the ones this file passes to ColorUtils.ColorHEX.
		/// </summary>
		public const int MISSING_2_SHADOW = 0xfeff9b,
			MISSING_3_SHADOW = 0xccfffb,
			MISSING_4_SHADOW = 0xf9c4ff,
			MISSING_5_SHADOW = 0x510000,
			EXPECTATION_COLOR = 0xfdfa3a;

		public ZalrotorText text;
		public Shadow textShadow;

		protected ZalrotorText mTextExpectation;

		protected Outline expectationOutline;

		/// <summary>
		/// The setter is private, and within this class only EnableSlot writes it, always to true.
		/// </summary>
		public bool SlotEnabled { get; private set; }

		public bool IsInteractable {
			// False until a ZalrotorButton is assigned, which ZENMERIACarddSlot does in SetSlot.
			get { return button != null && button.IsEnabled; }
		}

		public void EnableSlot()
		{
			// Enables the button, then forces the Image on this same object back to full alpha;
			// without an Image, GetComponent returns null and the colour access throws.
			button.Enable( true, 0.1f );

			Color color = GetComponent<Image>().color;
			color.a = 1;
			GetComponent<Image>().color = color;
			SlotEnabled = true;
		}

		/// <summary>
		/// Unlike EnableSlot, this changes neither the image alpha nor SlotEnabled.
		/// </summary>
		public void EnableInteraction() => button.Enable( true, 0.1f );

		/// <summary>
		/// Writes into mTextExpectation, which ZENMERIACarddSlot creates in SetSlot.
		/// </summary>
		public void SetExpectedPayout( int xpPayout ) => mTextExpectation.text = TextUtils.formatInteger( xpPayout );


		/// <summary>
		/// Backing field that BumpText and WaitForStatusChange read directly, bypassing the
		/// abstract State property.
		/// </summary>
		protected SlotState state;
		protected bool isShaking = false;

		public ZalrotorImage slotPowerup, slotMarked;
		public RectTransform slotRect;
		public ZalrotorImage slotPattern;

		protected ZalrotorImage slotbase;
		protected ZalrotorMovieClip slotMissing, slotMissingDouble;
		protected GameObject slotBingo;
		protected ZalrotorMovieClip bingoBg, bingoText;
		protected ZalrotorButton button;
		public int number;
		protected RectTransform textRect;

		public bool powerupMarked = false;

		public void StopAnimas()
		{
			// Each part is null-checked, so this can run on a slot whose bingo children were never
			// built.
			bingoText?.Stop();
			bingoBg?.Stop();
			slotBingo?.gameObject.SetActive( false );
		}


		public abstract SlotState State { get; set; }
		public abstract void SetAvailable();

		public abstract void SetMissing( PatternProduce ps );

		public abstract void ChangeDauber( int dauberInd, int textColor, int textMarkedColor );

		public abstract void ResetAllTweens();
	}

	/// <summary>
	/// Header with a background image and a text field that starts inactive; ActiveHeader shows it
	/// over its siblings and starts an endless text blink, and DesactiveHeader stops the blink and
	/// hides it.
	/// </summary>
	public class InfoHeader : ZENMERIAComponent
	{
		private int mOriginalTextColor;

		private ZalrotorImage mImageBackground;
		private ZalrotorText mText;

		public int color {
			get { return mImageBackground.image.color.GetHashCode(); }
			// Applies the colour at alpha 1 through a zero-length DOTween colour tween.
			set { mImageBackground.image.DOColor( ColorUtils.ColorHEX( value, 1f ), 0f ); }
		}

		public string text {
			get { return mText.text; }
			set { mText.text = value; }
		}

		public int textColor {
			get { return mText.color.GetHashCode(); }
			set {
				mText.currentText.DOColor( ColorUtils.ColorHEX( value, 1f ), 0f );
				// Stores the last colour set, in the same packed integer form.
				mOriginalTextColor = value;
			}
		}

		public Vector2 size {
			get { return mImageBackground.GetComponent<RectTransform>().sizeDelta; }
			set { mImageBackground.GetComponent<RectTransform>().sizeDelta = value; }
		}

		protected void Awake()
		{
			mImageBackground = AddImage( CommonAssetController.ME, "power_up_helper", true );
			// The text field is created 540 by 40 with an empty string, and the whole header then
			// starts inactive.
			mText = AddTextField( new Vector2( 540, 40 ), "", "HindBold", 0 );
			gameObject.SetActive( false );
		}


		/// <summary>
		/// A null text or a zero header colour keeps the previous value, but the text colour is
		/// always applied, so leaving it out passes 0 to textColor.
		/// </summary>
		public void ActiveHeader( string headerText = null, int headerColor = 0, int headerTextColor = 0 )
		{
			if ( headerText != null ) text = headerText;
			if ( headerColor != 0 ) color = headerColor;

			textColor = headerTextColor;

			// Moves the header to the end of its parent's children so it draws over its siblings.
			transform.SetAsLastSibling();

			gameObject.SetActive( true );

			BlinkText();
		}

		public void DesactiveHeader()
		{
			RemoveBlinkText();
			gameObject.SetActive( false );
		}


		private void BlinkText()
		{
			// Tweens the text colour to white over one second and back, looping forever (-1) in
			// yoyo mode until RemoveBlinkText kills it.
			mText.currentText.DOColor( ColorUtils.ColorHEX( 0xffffff, 1f ), 1f ).SetEase( Ease.InOutSine )
			     .SetLoops( -1, LoopType.Yoyo );
		}

		private void RemoveBlinkText()
		{
			// Kills every tween on the text object, including any one that textColor started.
			mText.currentText.DOKill();
		}
	}


	/// <summary>
	/// Concrete slot visuals: subclasses supply the asset source, the delay used by SetAvailable
	/// and the actual marking in DoMarkSlot.
	/// </summary>
	public abstract class ZENMERIACarddSlot<Ac> : CarddSlot where Ac : AssetController
	{
		protected Color slotColor, slotMarkedColor;

		protected ZalrotorImage mImageMissing1, mImageMissing2, mImageMissing3, mImageMissing4, mImageMissing5;

		protected ZalrotorImage imagePowerup;

		protected ZalrotorParticle mMissingParticle, mJackpotMissingParticle, mActivateMissingParticle;

		/// <summary>
		/// Handles to the running pulse loops, so StopTextEffects can kill them.
		/// </summary>
		private Sequence textSeq, slotSeq;

		protected abstract Ac assetController { get; }

		protected abstract float defaultTime { get; }

		protected abstract void DoMarkSlot( Draw draw, bool powerUp );

		/// <summary>
		/// Holds the letter that TurnOnBingo chooses for the sprite key.
		/// </summary>
		private string str = "";

		/// <summary>
		/// Builds only the Bingo overlay, and assetController must already return sprites at this
		/// point.
		/// </summary>
		protected virtual void Awake()
		{
			slotBingo = transform.FindChild( "Bingo" ).gameObject;
			bingoBg = TransformChildAddComponent<ZalrotorMovieClip>( slotBingo, "bgimg" );
			bingoText = TransformChildAddComponent<ZalrotorMovieClip>( slotBingo, "textimg" );
			bingoBg.AddMovie( assetController.GetSprites( "slot_prize" ), 24 );
		}

		/// <summary>
		/// Builds the rest of the slot from named children, five missing overlays, particles and
		/// the payout text, then sets number, state, button and dauber colours before calling
		/// Reset, which needs these objects.
		/// </summary>
		public virtual void SetSlot( int num )
		{
			text = TransformChildAddComponent<ZalrotorText>( this, "Text" );
			textShadow = text.GetComponent<Shadow>();
			textShadow.enabled = false;
			slotbase = gameObject.AddComponent<ZalrotorImage>();

			textRect = text.GetComponent<RectTransform>();

			slotMarked = TransformChildAddComponent<ZalrotorImage>( this, "Marked" );
			slotRect = slotMarked.GetComponent<RectTransform>();

			slotMissing = TransformChildAddComponent<ZalrotorMovieClip>( this, "Missing" );

			slotPattern = TransformChildAddComponent<ZalrotorImage>( this, "Pattern" );

			slotbase.SetSprite( assetController.GetSprite( "cardslot" ), true );
			slotPattern.SetSprite( assetController.GetSprite( "cardslot2" ), true );

			mMissingParticle = TransformChildAddComponent<ZalrotorParticle>( slotMissing, "missing_normal_shine" );
			// The particles use order 32, higher than the 7 to 10 given to the overlays below.
			mMissingParticle.transform.SetOrderInLayer( 32 );
			mJackpotMissingParticle = TransformChildAddComponent<ZalrotorParticle>( slotMissing, "missing_jack_shine" );
			mJackpotMissingParticle.transform.SetOrderInLayer( 32 );


			mActivateMissingParticle = TransformChildAddComponent<ZalrotorParticle>( this, "activate_missing" );
			mActivateMissingParticle.transform.SetOrderInLayer( 32 );

			// Shared size of 111 by 102 for all five overlays.
			Vector2 missingShine = new Vector2( 111, 102 );

			mImageMissing1 = AddImage( CommonAssetController.ME, "missing1", false );
			mImageMissing1.transform.SetParent( slotMissing.transform );
			mImageMissing1.transform.GetComponent<RectTransform>().sizeDelta = missingShine;
			mImageMissing1.transform.localScale = Statics.VECTOR3_ONE;
			mImageMissing1.transform.SetOrderInLayer( 7 );

			mImageMissing2 = AddImage( CommonAssetController.ME, "missing2", false );
			mImageMissing2.transform.SetParent( slotMissing.transform );
			mImageMissing2.transform.GetComponent<RectTransform>().sizeDelta = missingShine;
			mImageMissing2.transform.localScale = Statics.VECTOR3_ONE;
			mImageMissing2.transform.SetOrderInLayer( 8 );

			mImageMissing3 = AddImage( CommonAssetController.ME, "missing3", false );
			mImageMissing3.transform.SetParent( slotMissing.transform );
			mImageMissing3.transform.GetComponent<RectTransform>().sizeDelta = missingShine;
			mImageMissing3.transform.localScale = Statics.VECTOR3_ONE;
			mImageMissing3.transform.SetOrderInLayer( 8 );

			mImageMissing4 = AddImage( CommonAssetController.ME, "missing4", false );
			mImageMissing4.transform.SetParent( slotMissing.transform );
			mImageMissing4.transform.GetComponent<RectTransform>().sizeDelta = missingShine;
			mImageMissing4.transform.localScale = Statics.VECTOR3_ONE;
			mImageMissing4.transform.SetOrderInLayer( 9 );

			mImageMissing5 = AddImage( CommonAssetController.ME, "missing5", false );
			mImageMissing5.transform.SetParent( slotMissing.transform );
			mImageMissing5.transform.GetComponent<RectTransform>().sizeDelta = missingShine;
			mImageMissing5.transform.localScale = Statics.VECTOR3_ONE;
			mImageMissing5.transform.SetOrderInLayer( 10 );

			mTextExpectation = AddTextField( new Vector2( 100, 45 ), "0", "HindBold", 0 );
			mTextExpectation.name = "TextExpectation";
			mTextExpectation.transform.SetParent( slotMissing.transform );
			// Places the payout text 31 units below the centre of the missing clip.
			mTextExpectation.transform.GetComponent<RectTransform>().localPosition = new Vector2( 0, -31 );
			mTextExpectation.transform.localScale = Statics.VECTOR3_ONE;
			expectationOutline = mTextExpectation.gameObject.AddComponent<Outline>();
			expectationOutline.effectDistance = new Vector2( 2, 2 );
			expectationOutline.effectColor = Color.black;
			number = num;
			text.text = number.ToString();
			State = SlotState.NOT_AVAILABLE;
			slotbase.gameObject.SetActive( false );
			this.gameObject.SetActive( true );
			//Normal Selection
			button = this.gameObject.AddComponent<ZalrotorButton>();
			button.Enable( true, 0.1f );

			// Dauber color
			DauberPanel dauberPanel = View.MEE.getDauberPanel();
			// Reads the stored dauber, defaulting to 1; the colour arrays are indexed from 0, so
			// dauber 1 uses element 0.
			int dauber = ZalrotorSingleton<ZalrotorLocalStorage>.ME.GetInt( dauberPanel.dauberKey, 1 );
			ChangeDauber( dauber, dauberPanel.dauberNumberColor[ dauber - 1 ],
					dauberPanel.dauberNumberMarkedColor[ dauber - 1 ] );

			// Hides the bingo overlay and the activate particle, then Reset clears marks, missing
			// overlays and tweens.
			TurnOffBingo();
			mActivateMissingParticle.gameObject.SetActive( false );
			Reset();
		}

		public void MarkSlot( Draw draw, bool powerUp = false, float delay = 0f )
		{
			// A positive delay defers marking through a coroutine; a delay of zero or less marks
			// at once.
			if ( delay > 0 )
				StartCoroutine( WaitAndMark( draw, powerUp, delay ) );
			else
				DoMarkSlot( draw, powerUp );
		}

		protected IEnumerator WaitAndMark( Draw draw, bool powerUp, float delay )
		{
			yield return new WaitForSeconds( delay );
			DoMarkSlot( draw, powerUp );
		}

		/// <summary>
		/// After defaultTime, a slot that is not MISSING turns ON_MARK; 5 seconds later BumpText is
		/// called whatever the state is.
		/// </summary>
		public override void SetAvailable() => StartCoroutine( WaitForStatusChange() );

		private IEnumerator WaitForStatusChange()
		{
			yield return new WaitForSeconds( defaultTime );
			if ( state != SlotState.MISSING )
				State = SlotState.ON_MARK;

			Invoke( "BumpText", 5f );
		}

		/// <summary>
		/// Each sequence scales up to 1.1 over 0.3 s, back to 1 over 0.3 s, then calls BumpText
		/// again, so the pulse repeats every 0.6 s until the state leaves ON_MARK and MISSING or
		/// StopTextEffects kills it. ON_MARK pulses only the text; MISSING hides the slot base and
		/// pulses the whole slot.
		/// </summary>
		protected void BumpText()
		{
			switch ( state )
			{
			case SlotState.ON_MARK:
				textSeq = DOTween.Sequence()
				     .Append( text.transform.DOScale( new Vector3( 1.1f, 1.1f, 1 ), 0.3f ) )
				     .Append( text.transform.DOScale( Statics.VECTOR3_ONE, 0.3f ) )
				     .AppendCallback( BumpText );
				break;

			case SlotState.MISSING:
				slotbase.image.enabled = false;
				slotSeq = DOTween.Sequence()
				     .Append( transform.DOScale( new Vector3( 1.1f, 1.1f, 1 ), 0.3f ) )
				     .Append( transform.DOScale( Statics.VECTOR3_ONE, 0.3f ) )
				     .AppendCallback( BumpText );
				break;
			}
		}

		protected void StopTextEffects()
		{
			// Re-enables the base image that the MISSING pulse hid, then stops both sequences, any
			// pending BumpText call and other tweens, and puts both scales back to 1.
			slotbase.image.enabled = true;
			if ( textSeq != null ) {
				textSeq.Kill( false );
				textSeq = null;
			}
			
			if ( slotSeq != null ) {
				slotSeq.Kill( false );
				slotSeq = null;
			}
			
			CancelInvoke( "BumpText" );
			transform.DOKill( false );
			text.transform.DOKill( false );
			transform.localScale = Statics.VECTOR3_ONE;
			text.transform.localScale = Statics.VECTOR3_ONE;
		}

		/// <summary>
		/// Returns the slot to its unmarked look: slot colour text, all overlays and particles
		/// hidden, the outline back to 1 by 1 black, and any powerup image destroyed.
		/// </summary>
		protected virtual void Reset()
		{
			text.color = slotColor;

			StopTextEffects();

			slotbase.image.color = Color.white;

			mMissingParticle.gameObject.SetActive( false );
			mJackpotMissingParticle.gameObject.SetActive( false );

			mImageMissing1.gameObject.SetActive( false );
			mImageMissing2.gameObject.SetActive( false );
			mImageMissing3.gameObject.SetActive( false );
			mImageMissing4.gameObject.SetActive( false );
			mImageMissing5.gameObject.SetActive( false );

			slotMarked.gameObject.SetActive( false );
			slotMissing.gameObject.SetActive( false );

			slotPattern.gameObject.SetActive( false );

			isShaking = false;

			textShadow.enabled = false;

			expectationOutline.effectDistance = new Vector2( 1, 1 );
			expectationOutline.effectColor = Color.black;

			if ( imagePowerup != null ) Destroy( imagePowerup.gameObject );
		}

		public void DisableInteraction()
		{
			button.Disable();
			ResetAllTweens();
		}

		public void ForceAllDisable()
		{
			button.Disable();
			// Also calls IgnoreButtonOnWorld, which DisableInteraction does not.
			button.IgnoreButtonOnWorld();
		}


		/// <summary>
		/// Sets loop to 0 on the background clip before playing it. bingoIndex 0 to 4 picks slot_b,
		/// slot_i, slot_n, slot_g or slot_o, -1 skips the letter clip, and any other index leaves
		/// str empty, so the key becomes plain slot_. The overlay hides itself after animaTime
		/// seconds.
		/// </summary>
		public virtual void TurnOnBingo( int bingoIndex, float animaTime )
		{
			bingoBg.loop = 0;
			bingoBg.Play();
			if ( bingoIndex != -1 )
			{
				str = "";
				switch ( bingoIndex )
				{
				case 0:
					str = "b";
					break;
				case 1:
					str = "i";
					break;
				case 2:
					str = "n";
					break;
				case 3:
					str = "g";
					break;
				case 4:
					str = "o";
					break;
				}
				bingoText.RemoveAllMovie();
				bingoText.AddMovie( assetController.GetSprites("slot_" + str), 24 );
				bingoText.Play();
			}

			slotBingo.gameObject.SetActive( true );

			Invoke( "TurnOffBingo", animaTime );
		}

		/// <summary>
		/// Cancels a pending pulse and resets text rotation and scale, but unlike StopTextEffects
		/// it leaves the slot's own scale and base image as they are.
		/// </summary>
		public override void ResetAllTweens()
		{
			CancelInvoke( "BumpText" );
			isShaking = false;
			textRect.Rotate( Statics.VECTOR3_ZERO );
			text.transform.localRotation = Quaternion.Euler( 0, 0, 0 );
			text.transform.Rotate( Statics.VECTOR3_ZERO );
			text.transform.localScale = Statics.VECTOR3_ONE;
			text.transform.DOKill( false );
		}

		public override void ChangeDauber( int dauberInd, int textColor, int textMarkedColor )
		{
			// Takes the marked sprite from the panel's dauberList at dauberInd and caches both
			// colours so Reset can restore the text colour.
			slotMarked.SetSprite( assetController.GetSprite( View.MEE.getDauberPanel().dauberList[ dauberInd ] ),
					true );
			slotColor = ColorUtils.ColorHEX( textColor );
			slotMarkedColor = ColorUtils.ColorHEX( textMarkedColor );

			text.color = slotColor;
		}

		public virtual void TurnOffBingo() => slotBingo.gameObject.SetActive( false );
	}

	/// <summary>
	/// Base for pattern and bingo animations on a card, owning the click area over the prize
	/// overlay.
	/// </summary>
	public abstract class ZENMERIACardPatterns : ZENMERIAComponent
	{
		protected ZalrotorButton prizeAlphaButton;
		protected PrizeAnimation currentPrizeAnimation;
		protected ZalrotorParticle markParticle;

		public abstract void PlayAnimaPattern( string patternId );
		public abstract void PlayAnimaBingo();

		public virtual void Initiate( GameObject prizeAlpha )
		{
			prizeAlphaButton = prizeAlpha.AddComponent<ZalrotorButton>();
			// The lambda reads currentPrizeAnimation when clicked, so a click ends whichever
			// animation is current at that moment.
			prizeAlphaButton.AddClickEvent( () => CancelAnima( currentPrizeAnimation ) );
			prizeAlpha.SetActive( false );
		}

		public virtual void CancelAnima(PrizeAnimation pa)
		{
			pa.EndAnima();
		}

	}


}
