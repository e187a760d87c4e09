/*
 * Makes a game object into a clickable power-up icon that reports to a caller and can spin while
 * its power is in use. Awake adds a convex MeshCollider, shader and sorting setup, and a button
 * wired to OnClickEvent. A click disables the button and invokes whichever callback SetCallback
 * stored. It can also start a DOTween spin that re-queues itself on completion until StopRotation
 * kills it. iconActive and isActive track the handoff from click to spin and whether a spin is
 * running. setInfo only stores data for other code to read.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


namespace com.zalrotor.zenmeria.components.powerup
{
    public class PowerupIcon : ZENMERIAComponent
    {
        public const String CLAW         =   "Claw";
        public const String CLOUD        =   "Cloud";
        public const String LEAF         =   "Leaf";
        public const String ROCKET       =   "Rocket";
        public const String SHELL        =   "Shell";
        public const String SUN          =   "Sun";
        public const String ENERGY_PLUS  =   "Plus";
        public const String KATANA       =   "Katana";
        public const String DICE         =   "Dice";
        public const String DARUMA       =   "Daruma";
        public const String COIN         =   "Coin";
        public const String SNOWBALL     =   "Snowball";

        /// <summary>
        /// The five ...Power identifiers and CRYSTAL are not included in POWERUP_LIST.
        /// </summary>
        public const String FLASHLIGHT     =   "FlashlightPower";
        public const String SPIDER         =   "SpiderPower";
        public const String STALACTITE     =   "StalactitePower";
        public const String MUSHROOM       =   "MushroomPower";
        public const String SLOTBALL       =   "SlotPower";

        public const String CRYSTAL                =  "CrystalPower";


        public int powerType;
        public string powerName;
        public string powerDesc;

        //Inside constants
        public static readonly List<string> POWERUP_LIST = new List<string>()
        {
            LEAF,
            SUN,
            CLAW,
            CLOUD,
            ROCKET,
            SHELL,
            ENERGY_PLUS,
            KATANA,
            DICE,
            DARUMA,
            COIN,
            SNOWBALL
        };

        /// <summary>
        /// The identifier handed to the string callback on click; it is public and assigned
        /// elsewhere.
        /// </summary>
        public string mStringPowerup;
        /// <summary>
        /// Each SetCallback overload sets one of these two callbacks and clears the other, so at
        /// most one is non-null after a SetCallback call.
        /// </summary>
        UnityAction callbackAction;
        UnityAction<string> callbackStringAction;
        bool rotationOnClick;
        ZalrotorButton button;

        public bool iconActive = false;

        public bool isActive = false;

        protected PowerupIcon()
        {
        }
        
        //Methods
        public void Awake()
        {

            gameObject.AddComponent<MeshCollider>().convex = true;

            GameObjectUtils.AddShadersToObject(transform, false);
            GameObjectUtils.SetOrderInLayer(transform, 45);
            button = gameObject.AddComponent<ZalrotorButton>();
            button.AddClickEvent(OnClickEvent);
            button.Enable(true);
        }

        void OnClickEvent()
        {
            iconActive = true;

            // The button stays disabled until StopRotation re-enables it, and that only happens
            // when a spin set isActive. If rotationOnClick is false, no spin starts, isActive
            // stays false, and StopRotation leaves the button disabled.
            button.Enable(false);
            // Null checks let a click with no callback registered still disable the button and, if
            // enabled, start the spin.
            if (callbackStringAction != null)
            {
                callbackStringAction(mStringPowerup);
            }

            if (callbackAction != null)
            {
                callbackAction();
            }

            if (rotationOnClick)
            {
                StartRotation();
            }

        }

		public void StartRotation()
		{
			// The first full turn takes 1.5 seconds. After that, LoopRotation chains 3-second
			// turns indefinitely, each one queued from the previous tween's OnComplete.
			this.gameObject.transform.DORotate(new Vector3(0, 360, 0), 1.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(LoopRotation);
			// iconActive is true only between the click in OnClickEvent and this line.
			iconActive = false;

			isActive = true;
		}

		void LoopRotation()
		{
			this.gameObject.transform.Rotate(Statics.VECTOR3_ZERO);
			this.gameObject.transform.DORotate(new Vector3(0, 360, 0), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(LoopRotation);
		}

		public void StopRotation()
		{
			// DOKill stops the current tween without firing its OnComplete, which ends the
			// LoopRotation chain.
			this.gameObject.transform.DOKill();
            if (isActive == true)
            {
				button.Enable(true);
				// A running spin eases to 180 degrees over 3 seconds and re-enables the button.
				// Otherwise the icon snaps to 180 with a zero-length tween.
				this.gameObject.transform.DORotate(new Vector3(0, 180, 0), 3, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            }
            else
            {
				this.gameObject.transform.DORotate(new Vector3(0, 180, 0), 0, RotateMode.Fast);
            }

			
			isActive = false;
		}

        /// <summary>
        /// rotationOnClick defaults to true, so a click starts the spin unless false is passed.
        /// </summary>
        public void SetCallback(UnityAction callback, bool rotationOnClick = true)
        {
            callbackStringAction = null;
            callbackAction = callback;
            this.rotationOnClick = rotationOnClick;
        }

        public void SetCallback(UnityAction<string> callback, bool rotationOnClick = true)
        {
            callbackAction = null;
            callbackStringAction = callback;
            this.rotationOnClick = rotationOnClick;
        }

        /// <summary>
        /// Only stores the values in the public fields; nothing on the icon changes visually.
        /// </summary>
        public void setInfo(string name, string desc, int type)
        {
            powerName = name;
            powerDesc = desc;
            powerType = type;
        }
    }
}
