/**
 * Classe de controle do mascote
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.interfaces;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.config;
using com.zalrotor.airong.utils.services;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.ui.d2;
using UnityEngine;

namespace com.zalrotor.zenmeria.controllers
{
	public abstract partial class MascotController<C,M,Ma,V,Ac> : ZalrotorSingleton<C> 
		where C : MascotController<C,M,Ma,V,Ac>
		where M : Mascot
		where Ma : MascotAlert<Ac>
		where V : View
		where Ac : AssetController
	{
		#region VARS
		protected M mascot;
		/** alerta que aparece para o usuario */
		protected Ma alert;
		/** tipo da alerta atual */
		protected AlertType currentAlertType = AlertType.NONE;
		
		/** lista de tipos de alerta */
		protected readonly List<AlertType> alertList = new List<AlertType>();
		private bool inGame = false;
		/** se esta ativo, ou pausado */
		private bool isEnabled = false;
		#endregion

		#region ASSULTS
		protected abstract Ac assetController { get; }
		public abstract void SkinEvent();
		protected abstract void ShowAlert( AlertType type );
		public abstract void SetMascotEvent(UnityEngine.Events.UnityAction callback);
		public abstract void RandomAnimaEvent();
		protected V view {get{return (V)View.MEE;}}
		protected SoundController sound{get {return ZalrotorSingleton<SoundController>.ME;} }
		#endregion

		#region SETS/GETS
		public bool InGame
		{
			get { return inGame; }
			set { 
				inGame = value;
				
				if( inGame )
				{	//coloca alerta na lista
					// Entering the game parks the on-screen alert in the list; COIN and ENERGY
					// alerts stay visible and keep the current mascot animation.
					AddAlertToList();
					
					//troca a animacao do mascote
					if( currentAlertType != AlertType.COIN && currentAlertType != AlertType.ENERGY )
						SetMascotEvent(RandomAnimaEvent);						
				}
				else
				{	//mostra o proximo icone da lista
					// Leaving the game shows the next queued alert.
					ShowAlertFromList();
				}
				
				// The level bar is rechecked on both transitions.
				view.getLevelBar().CheckFilled();
			}
		}
		/** se esta ativo, ou pausado */
		public bool IsEnabled
		{
			// Pausing parks the current alert; resuming shows queued alerts only when not in a
			// game.
			set{ 
				isEnabled = value;
				
				if( isEnabled )
				{	//ativa de novo
					if( !inGame )
					{	//se mostra o alerta
						ShowAlertFromList();
					}
				}
				else
				{	//pausa o alerta atual
					AddAlertToList();
				}
			}
		}
		#endregion
		#region METODOS

		/** mostra uma nova alerta com o tipo indicado */
		public void AlertNewItem( AlertType type ) 
		{
			// BONUS alerts arriving during a game are queued, not shown; every other type replaces
			// the current alert immediately.
			if( InGame && type == AlertType.BONUS )
			{
				alertList.Add( type );
			}
			else
			{
				currentAlertType = type;
				alert.SetAlert ( type );
				
				ShowAlert ( type );
			}
		}

		/**
		 * Jah estou no jogo, para colocar o alerta que esta na tela na lista, e nao mostrar este alerta
		 */
		private void AddAlertToList()
		{
			// NONE, COIN and ENERGY are never queued. The Contains check keeps the list free of
			// duplicates.
			if( currentAlertType != AlertType.NONE && currentAlertType != AlertType.COIN && currentAlertType != AlertType.ENERGY )
			{	
				//se nao estah na lista, coloca atual na lista
				if( !alertList.Contains( currentAlertType ) )
					alertList.Add( currentAlertType );
				
				//some da tela
				HideAlert();
			}
		}

		/** esconde o alerta */
		public void HideAlert()
		{
			for (int i = 0; i < alertList.Count; i++)
			{
				if (alertList[i] == currentAlertType)
				{
					alertList.Remove (currentAlertType);
				}
			}

			// This stops every coroutine on this component, not only the alert ones.
			StopAllCoroutines();

			currentAlertType = AlertType.NONE;
			
			//resets the button and alert callback
			mascot.button.RemoveAllEvents();
			alert.RemoveAllEvents();

			alert.HideAlert();
		}
		#endregion
	}
}
