/*
 * Shows the coin total and a per-round earnings badge. UpdateStats sets a target coin count; for
 * an upward change with animation on, Update counts the shown number from the previous value to
 * the target, otherwise the text is set at once. UpdateCollectables slides and fades the badge in
 * when earnings are positive, and when they come back as zero or less it waits three seconds and
 * then slides and fades it out. Awake looks up named children and sets their sprites, so
 * "StatsDisplay", "RoundEarnings" and their own children must exist.
 */
using com.zalrotor.domain.utils;
using com.zalrotor.zenmeria.controllers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.controllers;

namespace com.zalrotor.zenmeria.components.hud {
    public class HudStatsDisplay : MonoBehaviour {

        /// <summary>
        /// Applied to the money text by NormalizeTextMoney.
        /// </summary>
        private readonly Color mTextMoneyColor = ColorUtils.ColorHEX( 0xCEDBE3 );
        private Text mTextMoney;
        private Text mTextEarnings;
        private GameObject mRoundEarnings;

        /// <summary>
        /// The last positive earnings. The fade-out shows this value again, and it is set back to 0
        /// when the fade sequence finishes.
        /// </summary>
        private int lastCoins = 0;

        #region Lifecycle

        public void Awake() {
            var statsDisplay = transform.FindChild("StatsDisplay").gameObject;
            statsDisplay.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("hudchips"));
            statsDisplay.transform.FindChild("ChipIcon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconchip"));

            mTextMoney = statsDisplay.transform.FindChild("StatsText").gameObject.GetComponent<Text>();

            mRoundEarnings = transform.FindChild("RoundEarnings").gameObject;
            mRoundEarnings.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("PrizeHud"));
            mTextEarnings =  mRoundEarnings.transform.FindChild("EarningsText").gameObject.GetComponent<Text>();
            mRoundEarnings.SetActive( false );
        }

        /// <summary>
        /// True while the delayed fade-out sequence is pending. Another non-positive update during
        /// that time hides the badge at once instead of starting a second sequence.
        /// </summary>
        private bool onAnimate = false;
        private Sequence mFadeSequence;

        internal void UpdateCollectables( int coins, bool ignoreUpdateView ) {
            mTextEarnings.text = "+" + coins;

            if ( coins > 0 ) {
                mTextEarnings.color = ColorUtils.ColorHEX( 0x4AE765 );
                mRoundEarnings.SetActive( true );
                lastCoins = coins;
                // If the badge is not already resting at y 10 (within .01), it is snapped to y 45,
                // scale 0.8 and full transparency, so it slides down into place while fading in.
                if ( Mathf.Abs( mRoundEarnings.transform.localPosition.y - 10 ) > .01 ) {
                    mRoundEarnings.transform.DOLocalMoveY( 45f, 0f );
                    mRoundEarnings.transform.localScale = new Vector3( .8f, .8f, 0f );

                    mRoundEarnings.GetComponent<Image>().DOFade( 0f, 0f );
                    mTextEarnings.DOFade( 0f, 0f );
                }
                    

                mRoundEarnings.transform.DOLocalMoveY( 10f, .3f ).SetEase( Ease.Linear );

                mRoundEarnings.GetComponent<Image>().DOFade( 1f, .3f );
                mTextEarnings.DOFade( 1f, .3f );

                // Cancels a pending fade-out, so new positive earnings keep the badge on screen.
                if ( mFadeSequence != null ) mFadeSequence.Kill();
                onAnimate = false;
            } else if ( !ignoreUpdateView ) {
                mTextEarnings.color = ColorUtils.ColorHEX( 0x6E6E6E );
                if ( onAnimate ) {
                    mRoundEarnings.SetActive( false );
                } else {
                    onAnimate = true;
                    mTextEarnings.text = "+" + lastCoins;
                    mFadeSequence = DOTween.Sequence()
                        .AppendInterval( 3f )
                        .Append( mRoundEarnings.transform.DOLocalMoveY( 45f, .3f ).SetEase( Ease.Linear ) )
                        .Join( mRoundEarnings.GetComponent<Image>().DOFade( 0f, .3f ) )
                        .Join( mTextEarnings.DOFade( 0f, .3f ) )
                        .AppendCallback( () => {
                            onAnimate = false;
                            mRoundEarnings.SetActive( false );
                            lastCoins = 0;
                        } );
                }
                

            }
        }

        #endregion

        private void NormalizeTextMoney() {
            mTextMoney.color = mTextMoneyColor;
        }

        #region updates
        
        /// <summary>
        /// Animation runs only when the count rises, since endValue must be greater than
        /// startValue. A drop, or animate false, writes the text and lastValue at once.
        /// </summary>
        internal void UpdateStats( int coins, bool animate = true ) {

            fpsLimiter = 0;
            endValue = (float) coins;
            startValue = (float) lastValue;

            if ( animate && endValue > startValue) {
                if (Mathf.Abs(endValue - startValue) > 0.01 )
                    updateStats = true;
            }
            else {
                lastValue = coins;
                mTextMoney.text = TextUtils.formatNumber( 0, coins );
            }

            float scale = mRoundEarnings.transform.localScale.x;
            // The badge grows by coins/1000 up to 1.1. For example, scale 0.8 with 200 coins gives
            // 1.0, and with 500 coins it caps at 1.1.
            float newScale = scale + coins/1000f;
            if ( newScale > 1.1f ) newScale = 1.1f;

            mRoundEarnings.transform.DOScale(new Vector3(newScale, newScale, 0), .1f);
        }
        private bool updateStats = false;
        private float t = 0;

        private float endValue = -1;
        private float startValue = -1;
        private int fpsLimiter = 0;
        private int lastValue = 0;

        /// <summary>
        /// The count-up lasts log10 of the difference in seconds: 100 to 1100 takes 3 s, and a
        /// difference of 1 gives log10 0, which falls back to 0.3 s. Lerp clamps t, so the frame
        /// where t reaches 1 still shows the exact target before lastValue is updated. The collect
        /// sound plays on frames 1, 21, 41 and so on of each run.
        /// </summary>
        public void Update() {

            if (updateStats) {
                float smooth = Mathf.Lerp(startValue, endValue, t);
                mTextMoney.text = TextUtils.formatNumber(0, (int) smooth);

                if (endValue > startValue)
                    if (fpsLimiter%20 == 1) {
                        SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "game_collect" ) );
                    }
                fpsLimiter ++;

                float d = Mathf.Log10( Mathf.Abs( startValue - endValue ) );
                float statsDuration = d > 0 ? d : .3f;
                if ( t < 1 ) t += Time.deltaTime / statsDuration;
                else {
                    t = 0;
                    updateStats = false;
                    lastValue = (int) endValue;
                }
            }
        }
        #endregion

    }
}
