/*
 * Drives one numbered slot of a bingo card. A tap calls MarkSlot with the current draw, and
 * DoMarkSlot then either marks the slot or shakes it. A slot is marked only when it is showing a
 * pattern or is the missing number and its number matches the draw. A mark reports to the card,
 * commits the draw and chooses the next round step: a power-up check, a state check, the next
 * ball, an extra ball, or an auto-buy. SetMissing styles a slot that is one number short of a
 * pattern. The State setter resets and restyles the slot on each change, and CheckPowerUpDauber
 * lays a power-up icon over slots that a power-up marked.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.constants;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.siri.constants;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.engine.powerups;
using com.zalrotor.zenmeria.siri.main;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.card
{
    public class SiriCarddSlot : ZENMERIACarddSlot<SiriAssetController>
    {


        private const float DEFAULT_TIME = 0;

        protected override float defaultTime => DEFAULT_TIME;

        protected override SiriAssetController assetController => SiriAssetController.ME;

        /// <summary>
        /// Built once per slot; the pattern text and the power-up dauber tint both use it, so the
        /// two always match.
        /// </summary>
        private readonly Color SLOT_PATTERN_COLOR = ColorUtils.ColorHEX(0x071138);

        /// <summary>
        /// When null, CheckPowerUpDauber fills it with the most recently called power-up. After
        /// that the stored value is kept and reused for later marks of this slot.
        /// </summary>
        public SiriPowerUp powerupForCheck;

        public override void SetSlot(int num)
        {
            base.SetSlot( num );
            // The lambda reads safeCurrentDraw at click time, not when SetSlot runs; false marks
            // the tap as a normal tap, not a power-up mark.
            button.AddClickEvent( () => MarkSlot( SiriRoundController.ME.safeCurrentDraw, false ) );
        }

        protected override void DoMarkSlot( Draw draw, bool powerup )
        {    
            // This is stored before any early return, so even a shaking or rejected tap updates
            // powerupMarked, which CheckPowerUpDauber reads later.
            this.powerupMarked = powerup;
            
            // Claw selection comes before the shake and number checks, so any slot not yet marked
            // can be chosen for the claw whatever number was drawn.
            if( State != SlotState.MARKED && SiriRoundController.ME.onUsingPowerup && SiriView.ME.powerUpComp.currentType == typeof( ClawPowerUp ) && !SiriView.ME.powerUpComp.onUseClaw )
            {
                Utils.log( $"OnSlotClawChosen" );

                SiriView.ME.powerUpComp.OnSlotClawChosen( this );
            }

            // Taps are ignored while the shake tween runs; its OnComplete clears isShaking.
            if( isShaking )
                return;

            // The mascot reacts to any tap on a SHOW_PATTERN slot, including taps whose number
            // does not match.
            if( State == SlotState.SHOW_PATTERN )
                SiriMascotController.ME.PlayRandomMarkAnima();


            // Example: slot 12 in MISSING with draw 12 is marked; the same slot with draw 7, or a
            // slot in OPENED or CLOSED, goes to the shake branch.
            if( ( State == SlotState.SHOW_PATTERN || State == SlotState.MISSING ) && this.number == draw.number )
            {
                SiriCardd.ME.lastSlotUpdated = this;
                // Setting State runs the setter: Reset, the marked colors, and the power-up dauber
                // if powerupMarked is true.
                State = SlotState.MARKED;
                
                // The draw must be a SiriDraw here; any other Draw type throws
                // InvalidCastException.
                bool hasMatchedPattern = SiriCardd.ME.OnMarkSlot( (SiriDraw)draw, this, powerupMarked ); 
                SiriCardd.ME.HitCard( this.transform.position );
                StopTextEffects();

                SoundController.ME.RandomPlayFx( new AudioClip[]{
                    CommonAssetController.ME.GetAsset<AudioClip>( "marcacaov3_1" ),
                    CommonAssetController.ME.GetAsset<AudioClip>( "marcacaov3_2" ),
                    CommonAssetController.ME.GetAsset<AudioClip>( "marcacaov3_3" ) } );

                bool callCheckState = true;

                // Only draws matched by number are committed; power-up marks are not.
                if( draw.matched && !powerupMarked )
                {
                    SiriGameEngine.ME.commitDraw( draw );                 
                }

                // The state check is skipped in one case only: a normal mark outside the extra
                // phase that completes no pattern while OnShell() is true.
                if( SiriRoundController.ME.onExtra == false && powerupMarked == false && hasMatchedPattern == false && SiriRoundController.ME.OnShell() )
                {
                    callCheckState = false;
                }

                // Power-up marks and marks that complete no pattern check the power-up; a normal
                // mark that completes a pattern skips both calls.
                if( powerupMarked || hasMatchedPattern == false )
                {
                    SiriRoundController.ME.CheckPowerUp();

                    if( callCheckState )
                        SiriRoundController.ME.CheckState();
                }

                // A normal mark outside the extra phase with no pattern calls NextBall. In the
                // extra phase the extra ball is dispatched unless a power-up made the mark. Other
                // cases advance nothing here.
                if( SiriRoundController.ME.onExtra == false && powerupMarked == false && hasMatchedPattern == false )
                {
                    SiriRoundController.ME.NextBall();
                }
                else if( SiriRoundController.ME.onExtra )
                {
                    if( SiriRoundController.ME.lastBallMatch == false && hasMatchedPattern == false )
                    {
                        if( SiriRoundController.ME.onUsingPowerup && SiriView.ME.powerUpComp.currentType == typeof( ClawPowerUp ) )
                            SiriRoundController.ME.DisableBuyExtra(false);
                    }

                    if( powerupMarked == false )
                        SiriRoundController.ME.OnDispatchExtra();
                }

                // Everything below runs only with shellAutoBuy set, in either phase: a completed
                // pattern finishes the shell, and otherwise another extra ball is bought.
                if( SiriRoundController.ME.shellAutoBuy == false )
                    return;

                if( hasMatchedPattern )
                    SiriRoundController.ME.OnPatternShellComplete();
                else 
                    SiriRoundController.ME.BuyExtraBall();

            }
            else
            {
                // Reached for a wrong number or for states other than SHOW_PATTERN and MISSING; a
                // slot that is already marked returns here with no shake and no sound.
                if( State == SlotState.MARKED ) return;
 
                isShaking = true;

                text.transform.DOShakeRotation( 0.4f, 45, 10, 90, true ).OnComplete( () => isShaking = false );
                SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "disparo_bola" ), 1f, 0 );

                // The button is re-enabled so that the slot can be tapped again after a wrong
                // number.
                button.Enable( true, 0.1f );
            }
        }
    
        /// <summary>
        /// The activation particle plays only when the slot first turns MISSING; later calls only
        /// restyle the slot, because the setter ignores a state that is already set.
        /// </summary>
        public override void SetMissing( PatternProduce ps )
        {
            if( State != SlotState.MISSING )
            {
                mActivateMissingParticle.gameObject.SetActive( true );
                mActivateMissingParticle.PlayParticles( false, 0f );            
            }

            State = SlotState.MISSING;

            SetMissingPattern( ps.pattern );
        }

        private void SetMissingPattern( Pattern pattern )
        {

            // Base styling comes first and every branch builds on it; the jackpot branch enlarges
            // the label from 100×45 to 110×55.
            mTextExpectation.color = ColorUtils.ColorHEX( 0xFDFA3A, 1f );
            mTextExpectation.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 100, 45 );

#region JACKPOT
            if( pattern.id == SiriPatterns.JACKPOT.id )
            {      
                mImageMissing5.gameObject.SetActive( true );
                text.color = Color.white;
                textShadow.enabled = true;
                textShadow.effectColor = ColorUtils.ColorHEX( 0x510000, 1f );
                expectationOutline.effectColor = ColorUtils.ColorHEX( 0x931503, 1f );
                expectationOutline.effectDistance = new Vector2( 3, 3 );
                mTextExpectation.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 110, 55 );

                // fingersCrossed on the card makes this sound play once, until something clears
                // the flag.
                if( SiriCardd.ME.fingersCrossed == false )
                {
                    SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "zcrossfinger" ), 1f, 0 );
                    SiriCardd.ME.fingersCrossed = true;
                }

                SiriCardd.ME.patternMissingState |= SiriCardd.PatternMissingState.NONE;

                mJackpotMissingParticle.gameObject.SetActive( true );
                mJackpotMissingParticle.PlayParticles( true, 0 );
            }
#endregion



#region BOX
            else if( pattern.id == SiriPatterns.BOX.id )
            {   
                mImageMissing4.gameObject.SetActive( true );
                text.color = Color.black;
                textShadow.enabled = true;
                textShadow.effectColor = ColorUtils.ColorHEX( 0xF9C4FF, 1f );

                // BOX, X and CROSS all switch to the same music. Their |= calls add bits to
                // patternMissingState, so several near-complete patterns can be recorded at once.
                SoundController.ME.FadeChangeMusic( SiriAssetController.ME.GetAsset<AudioClip>( "trilha_siri_game_hot_v2" ), SiriRoundController.MUSIC_FADE_TIME, SiriRoundController.GAME_HOT_MUSIC_VOLUME, true, true, false );

                SiriCardd.ME.patternMissingState |= SiriCardd.PatternMissingState.BOX;
                mMissingParticle.gameObject.SetActive( true );
                mMissingParticle.PlayParticles( true, 0 );
            }
#endregion

#region X
            else if( pattern.id == SiriPatterns.EX.id )
            {
                mImageMissing2.gameObject.SetActive( true );
                text.color = Color.black;
                textShadow.enabled = true;
                textShadow.effectColor = ColorUtils.ColorHEX( 0xFEFF9B, 1f );

                SoundController.ME.FadeChangeMusic( SiriAssetController.ME.GetAsset<AudioClip>( "trilha_siri_game_hot_v2" ), SiriRoundController.MUSIC_FADE_TIME, SiriRoundController.GAME_HOT_MUSIC_VOLUME, true, true, false );
 
                SiriCardd.ME.patternMissingState |= SiriCardd.PatternMissingState.EX;
                mMissingParticle.gameObject.SetActive( true );
                mMissingParticle.PlayParticles( true, 0 );
            }
#endregion


#region CROSS
            else if ( pattern.id == SiriPatterns.CROSS.id )
            {
                mImageMissing3.gameObject.SetActive( true );
                text.color = Color.black;
                textShadow.enabled = true;
                textShadow.effectColor = ColorUtils.ColorHEX( 0xCCFFFB, 1f );

                SoundController.ME.FadeChangeMusic( SiriAssetController.ME.GetAsset<AudioClip>( "trilha_siri_game_hot_v2" ), SiriRoundController.MUSIC_FADE_TIME, SiriRoundController.GAME_HOT_MUSIC_VOLUME, true, true, false );

                SiriCardd.ME.patternMissingState |= SiriCardd.PatternMissingState.CROSS;
                mMissingParticle.gameObject.SetActive( true );
                mMissingParticle.PlayParticles( true, 0 );
            }
#endregion

#region ELSE
            else
            {
                // An unknown pattern id switches no music, sets no card flag, turns off the text
                // shadow and hides both missing particles.
                text.color = Color.black;
                textShadow.enabled = false;
                mImageMissing1.gameObject.SetActive( true );
                mMissingParticle.gameObject.SetActive( false );
                mJackpotMissingParticle.gameObject.SetActive( false );
            }
#endregion

        }
    
        public override SlotState State
        {
            get { return state; }          
            set {            

                // Assigning the current state again does nothing, so visuals are not reset and
                // effects do not replay.
                if( state == value ) 
                    return;

                state = value;
                                
                // Reset runs on every change, and the text offsets then go back to their defaults
                // (0,20)/(0,-30); only MISSING overrides them below.
                Reset();
                                
                text.GetComponent<RectTransform>().offsetMax = new Vector2(0, 20);
                text.GetComponent<RectTransform>().offsetMin = new Vector2(0, -30);

                switch( state )
                {
                    case SlotState.OPENED:
                        break;
                    case SlotState.SHOW_PATTERN:
                        break;
                    case SlotState.SELECTED:                     
                        break;
                    case SlotState.MARKED:
                        slotbase.image.color = Color.white;
                        text.color = slotMarkedColor;
                        slotMarked.gameObject.SetActive( true );
                        CheckPowerUpDauber( state );

                        break;
                    case SlotState.MISSING:

                        text.GetComponent<RectTransform>().offsetMax = new Vector2(0, 33);
                        text.GetComponent<RectTransform>().offsetMin = new Vector2(0, -20);

                        slotMissing.gameObject.SetActive( true );

                        // Moving the slot to the last sibling index draws it above the other
                        // slots, since Unity UI renders later siblings on top.
                        this.transform.SetSiblingIndex( SiriCardd.ME.slotsContainer.transform.childCount - 1 );
                        // A Yoyo with two loops grows the slot to 1.2 in 0.2 s and shrinks it back
                        // in another 0.2 s.
                        slotMissing.transform.DOScale( new Vector3( 1.2f, 1.2f, 1.2f ), 0.2f ).SetLoops( 2, LoopType.Yoyo );

                        BumpSlot();
                        break;
                    case SlotState.CLOSED:
                        slotbase.image.color = Color.white;
                        slotMarked.gameObject.SetActive( false );
                        break;
                    case SlotState.PATTERN:
                        
                        slotPattern.gameObject.SetActive( true );
                        text.color = SLOT_PATTERN_COLOR;
                        CheckPowerUpDauber( state );
                        break;
                }
            }
        }

        private void BumpSlot() 
        {
            // Scales x and y to 1.1 and back to one, 0.4 s in total; z stays at 1.
            DOTween.Sequence().Append(transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.2f)).Append(transform.DOScale(Statics.VECTOR3_ONE, 0.2f));
        }

        private void CheckPowerUpDauber( SlotState state )
        {
            if( powerupMarked )
            {
                string assetName = null;

                // Takes the last entry, so the list must hold at least one item when this runs
                // with powerupForCheck null.
                if( powerupForCheck == null && SiriPowerUpController.ME.calledPowerups != null )
                    powerupForCheck = SiriPowerUpController.ME.calledPowerups[SiriPowerUpController.ME.calledPowerups.Count - 1];

                // The number text is hidden for every power-up mark, even when the power-up type
                // has no icon below.
                text.currentText.enabled = false;
                
                // Exact type comparison: subclasses of these power-ups do not match, and a null
                // powerupForCheck leaves assetName null.
                if( powerupForCheck?.GetType() == typeof( LeafPowerUp ) )
                    assetName = "db_power_leaf";
                else if( powerupForCheck?.GetType() == typeof( CloudPowerUp ) )
                    assetName = "db_power_cloud";
                else if( powerupForCheck?.GetType() == typeof( RocketPowerUp ) )
                    assetName = "db_power_rocket";
                else if( powerupForCheck?.GetType() == typeof( ClawPowerUp ) )
                    assetName = "db_power_claw";

                if( assetName != null )
                {
                    // Each call instantiates a new icon and stores only the newest one in
                    // imagePowerup.
                    imagePowerup = Instantiate( assetController.GetAsset<GameObject>( "DbPowerup" ) ).gameObject.AddComponent<ZalrotorImage>();
                    imagePowerup.SetSprite( assetController.GetSprite( assetName ), true );
                    // The tint follows the text color of the state, so the icon matches the color
                    // the number would have had.
                    imagePowerup.image.color = state == SlotState.PATTERN ? SLOT_PATTERN_COLOR : slotMarkedColor;
                    imagePowerup.transform.SetParent( this.transform );
                    imagePowerup.transform.localPosition = Statics.VECTOR3_ZERO;
                    imagePowerup.transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
                }

                // In PATTERN the icon stays hidden for 2.5 s; Invoke then calls ShowPowerupDauber
                // by its string name.
                if( state == SlotState.PATTERN )
                {
                    imagePowerup.gameObject.SetActive( false );
                    Invoke( "ShowPowerupDauber", 2.5f );
                }
            }
        }

        private void ShowPowerupDauber() => imagePowerup.gameObject.SetActive( true );

        public override void ChangeDauber( int dauberInd, int textColor, int textMarkedColor )
        {
            base.ChangeDauber( dauberInd, textColor, textMarkedColor );

            // The base runs first and this size overrides it: dauber 3 gets 107×102, and every
            // other dauber gets 91×88.
            slotRect.sizeDelta = dauberInd == 3 ? new Vector2( 107, 102 ) : new Vector2( 91, 88 );
        }
    

    }
}
