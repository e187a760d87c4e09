/*
 * Builds and plays the win effects of a bingo card. Initiate creates four particle systems and
 * four prize animation components before handing over to the base setup. PlayAnimaPattern saves
 * the mascot's world pose and shows the prize button disabled. It then picks an animation, a
 * particle system and a sound by pattern id, and enables the button one second later.
 * PlayAnimaBingo plays only the card-wide particle. CancelAnima needs PlayAnimaPattern to have run
 * first, because it restores the mascot pose that method saved before stopping the pattern
 * particles.
 */
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.prizes;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.service;
using com.zalrotor.zenmeria.siri.components.prizes;
using com.zalrotor.zenmeria.siri.constants;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.main;
using DG.Tweening;
using System;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.card
{
    public class SiriCardPatterns : ZENMERIACardPatterns
    {
        /// <summary>
        /// Played only by PlayAnimaBingo; the three particlePrize fields belong to single patterns
        /// and are the ones CancelAnima stops.
        /// </summary>
        ZalrotorParticle particleCard;
        ZalrotorParticle particlePrizeCross;
        ZalrotorParticle particlePrizeX;
        ZalrotorParticle particlePrizeSquare;
        private PrizeCrossAnimation prizeCrossAnima;
        private PrizeJackAnimation prizeJackAnima;
        private PrizeSquareAnimation prizeSquareAnima;
        private PrizeXAnimation prizeXAnima;
        private Vector3 siriInnerPosition;
        private Quaternion siriInnerRotation;
        /// <summary>
        /// Invoke finds the method by this string, so it must match the name of
        /// InvokeEnableCancelAnimation exactly, or the button is never re-enabled and no compile
        /// error warns of it.
        /// </summary>
        private const String INVOKE_ENABLE_CANCEL_ANIMATION = "InvokeEnableCancelAnimation";

        public override void Initiate( GameObject prizeAlpha )
        {
            
            // Each Instantiate makes its own copy, so particleCard and particlePrizeCross come
            // from the same asset but start and stop separately.
            GameObject particleCardObject = GameObject.Instantiate(SiriAssetController.ME.GetAsset<GameObject>( "particle_bingo_cross" ));
            particleCard = particleCardObject.AddComponent<ZalrotorParticle>().Initiate(this.transform, 36);
            // All four particle systems get the same local offset, so every effect plays from one
            // spot on the card.
            particleCard.transform.localPosition = new Vector3(-1.6f, 1.2f, -5);

            GameObject particleCardPrizeCrossObject = GameObject.Instantiate(SiriAssetController.ME.GetAsset<GameObject>( "particle_bingo_cross" ));
            particlePrizeCross = particleCardPrizeCrossObject.AddComponent<ZalrotorParticle>().Initiate(this.transform, 36);
            particlePrizeCross.transform.localPosition = new Vector3(-1.6f, 1.2f, -5);

            GameObject particleCardPrizeXObject = GameObject.Instantiate(SiriAssetController.ME.GetAsset<GameObject>( "particle_bingo_x" ));
            particlePrizeX = particleCardPrizeXObject.AddComponent<ZalrotorParticle>().Initiate(this.transform, 36);
            particlePrizeX.transform.localPosition = new Vector3(-1.6f, 1.2f, -5);

            GameObject particleCardPrizeSquareObject = GameObject.Instantiate(SiriAssetController.ME.GetAsset<GameObject>( "particle_bingo_square" ));
            particlePrizeSquare = particleCardPrizeSquareObject.AddComponent<ZalrotorParticle>().Initiate(this.transform, 36);
            particlePrizeSquare.transform.localPosition = new Vector3(-1.6f, 1.2f, -5);

			// The added animation components are the targets that PlayAnimaPattern stores in
			// currentPrizeAnimation, which the base class then works with.
			prizeCrossAnima = this.AddGameObject( transform, "PrizeCross", SiriAssetController.ME, "PrizeCross" ).gameObject.AddComponent<PrizeCrossAnimation>();
            prizeJackAnima = this.AddGameObject( transform, "PrizeJack", SiriAssetController.ME, "PrizeJack" ).gameObject.AddComponent<PrizeJackAnimation>();
		    prizeSquareAnima = this.AddGameObject( transform, "PrizeSquare", SiriAssetController.ME, "PrizeSquare" ).gameObject.AddComponent<PrizeSquareAnimation>();
            prizeXAnima = this.AddGameObject( transform, "PrizeX", SiriAssetController.ME, "PrizeX" ).gameObject.AddComponent<PrizeXAnimation>();

            base.Initiate( prizeAlpha );
        }

        public override void PlayAnimaPattern( string patternId )
        {
            // The pose is saved on every play so that CancelAnima can return the mascot to it
            // after killing its tweens.
            siriInnerPosition = SiriView.ME.mascot.MascotGameObject.transform.position;
            siriInnerRotation = SiriView.ME.mascot.MascotGameObject.transform.rotation;

            prizeAlphaButton.gameObject.SetActive( true );
            prizeAlphaButton.Disable();
            // Pattern ids are strings, and == compares their contents. An unknown id starts
            // nothing and leaves currentPrizeAnimation unchanged, but the button is still shown
            // and enabled later.
            if( patternId == SiriPatterns.EX.id )
            {
                currentPrizeAnimation = prizeXAnima;
                prizeXAnima.Play();   
                particlePrizeX.gameObject.SetActive( true );
                particlePrizeX.PlayParticles( false );
                SoundController.ME.PlayFx( SiriAssetController.ME.GetAsset<AudioClip>( "patternX" ), 0.2f );
            }
            else if( patternId == SiriPatterns.CROSS.id )
            {
                currentPrizeAnimation = prizeCrossAnima;
                prizeCrossAnima.Play();
                particlePrizeCross.gameObject.SetActive( true );
                particlePrizeCross.PlayParticles( false );
                SoundController.ME.PlayFx( SiriAssetController.ME.GetAsset<AudioClip>( "patternPlus" ), 0.2f );
            }
            else if( patternId == SiriPatterns.BOX.id )
            {
                currentPrizeAnimation = prizeSquareAnima;
                prizeSquareAnima.Play();   
                particlePrizeSquare.gameObject.SetActive( true );
                particlePrizeSquare.PlayParticles( false );
                SoundController.ME.PlayFx( SiriAssetController.ME.GetAsset<AudioClip>( "patternSquare" ), 0.2f );
            }
            else if( patternId == SiriPatterns.JACKPOT.id )
            {
                currentPrizeAnimation = prizeJackAnima;
                prizeJackAnima.Play();
                // The jackpot reuses the X particle system, so stopping particlePrizeX in
                // CancelAnima also covers the jackpot.
                particlePrizeX.gameObject.SetActive( true );
                particlePrizeX.PlayParticles( false );
                SoundController.ME.PlayFx( SiriAssetController.ME.GetAsset<AudioClip>( "patternJackpot" ), 0.2f );
            }
            Invoke( INVOKE_ENABLE_CANCEL_ANIMATION, 1f );
        }

        private void InvokeEnableCancelAnimation() => prizeAlphaButton.Enable( false, 0.8f );

        /// <summary>
        /// Bingo plays only the card-wide particle; it does not touch the prize button or the
        /// mascot.
        /// </summary>
        public override void PlayAnimaBingo() => particleCard.PlayParticles( false );

        public override void CancelAnima( PrizeAnimation pa )
        {
            // Tweens are killed first so that none of them writes over the restored pose on a
            // later frame. Passing false stops them where they are instead of jumping them to
            // their end values.
            ShortcutExtensions.DOKill( SiriView.ME.mascot.MascotGameObject.transform, false );
            SiriView.ME.mascot.MascotGameObject.transform.position = siriInnerPosition;
            SiriView.ME.mascot.MascotGameObject.transform.rotation = siriInnerRotation;
            // After the world pose is back, the mascot's own local offset is reset. Rotate applies
            // the default Euler angles on top of the current rotation rather than assigning them.
            SiriView.ME.mascot.transform.localPosition = SiriView.ME.mascotDefLocalPosition;
            SiriView.ME.mascot.transform.Rotate( SiriView.ME.mascotDefLocalRotation );
            // The base handles the animation first; the pattern particles are then force-stopped,
            // while particleCard is left running.
            base.CancelAnima( pa );
            particlePrizeX.ForceStopParticles();
            particlePrizeCross.ForceStopParticles();
            particlePrizeSquare.ForceStopParticles();
        }
        
    }
}
