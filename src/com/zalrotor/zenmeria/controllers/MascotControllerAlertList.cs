/*
 * Shows queued alerts one at a time: ShowAlertFromList removes the oldest alert type from
 * alertList and passes it to AlertNewItem. An empty list does nothing.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.zenmeria.main.games;

namespace com.zalrotor.zenmeria.controllers
{
	public abstract partial class MascotController<C,M,Ma,V,Ac>
	{
		/** mostra o proximo alerta da lista */
		private void ShowAlertFromList()
		{
			if( alertList.Count == 0 )
				return;

			AlertType type = alertList[0];
			alertList.RemoveAt(0);
			AlertNewItem( type );
		}
	}
}
