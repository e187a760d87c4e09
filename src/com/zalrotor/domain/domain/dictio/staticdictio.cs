/*
 * Holds a small fixed set of connection and error texts, chosen by the device language, so they
 * can be shown without any server data. initiate fills the table with the Portuguese set, the
 * Spanish set or the default set, and Get and Upper read from it. Unknown keys log two errors and
 * yield the "A0?" placeholder.
 */
using System.Collections.Generic;
using UnityEngine;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.domain.dictio
{
	public class StaticDictio
	{
		public static readonly StaticDictio ME = new StaticDictio();

		private readonly Dictionary<string, string> keys = new Dictionary<string, string>();

		/// <summary>
		/// Call this only once: a second call throws, because Dictionary.Add rejects keys that are
		/// already present. Until it runs, every Get misses.
		/// </summary>
		public void initiate()
		{
			if (Application.systemLanguage == SystemLanguage.Portuguese)
			{
				keys.Add("errorLoadAsset", "Erro ao baixar arquivo");
				keys.Add("connectionfailed", "Sem conexão");
				keys.Add("tryagain", "Tente Novamente");
				keys.Add("reconnect", "Reconectando");
				keys.Add("maintenanceMsg", "Estamos em manutenção.\nVoltaremos em breve.");
				keys.Add("error", "Algo deu errado.\nPor favor tente novamte.");
				keys.Add("ops", "Ops...");
				keys.Add("reload", "Recarregar");
			}
			else if (Application.systemLanguage == SystemLanguage.Spanish)
			{
				keys.Add("errorLoadAsset", "");
				keys.Add("connectionfailed", "Sin conexión");
				keys.Add("tryagain", "Inténtelo de nuevo");
				keys.Add("reconnect", "Reconectando");
				keys.Add("maintenanceMsg", "Estamos en mantenimiento.\nVolvemos en breve.");
				keys.Add("error", "Algo salió mal.\nVuelve a intentarlo.");
				keys.Add("ops", "Ups...");
				keys.Add("reload", "Recargar");
			}
			else
			{
				keys.Add("errorLoadAsset", "Error de descarga de archivos");
				keys.Add("connectionfailed", "No connection");
				keys.Add("tryagain", "Try Again");
				keys.Add("reconnect", "Reconnecting");
				keys.Add("maintenanceMsg", "We are currently under maintenance.\nPlease come back later.");
				keys.Add("error", "Something went wrong.\nPlease try again.");
				keys.Add("ops", "Oops...");
				keys.Add("reload", "Reload");
			}
		}

		public string Get(string key)
		{
			if (keys.ContainsKey(key))
				return keys[key];
			else
			{
				Utils.logError("missing key=" + key);
				Utils.logError("missing StaticDictio key");
				return "A0?";
			}
		}

		/// <summary>
		/// Upper-cases whatever Get returns, including the placeholder.
		/// </summary>
		public string Upper(string key)
		{
			return Get(key).ToUpper();
		}
	}
}
