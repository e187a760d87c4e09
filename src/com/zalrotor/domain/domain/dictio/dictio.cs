/*
 * Keeps the server-sent string table for UI text and answers lookups from it. execute stores the
 * Diction reply and merges in any pairs queued earlier with PreLoad, overwriting server values
 * that share a key. Before the reply arrives, and for keys the table lacks, Get logs and returns
 * the "A0?" placeholder.
 */
using System.Collections.Generic;
using UnityEngine;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.dictio
{

	public sealed class Dictio : XRemoteCommand<Diction>
	{
		public static readonly Dictio ME = new Dictio();

		private Diction dictio;
		private readonly List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
		private Dictio() { }

		public bool isNull => dictio.isNull();

		public string Get(string key, params KeyValuePair<string, string>[] vars)
		{
			var ret = Get(key);
			var ret2 = ret;
			foreach (var p in vars)
				ret2 = ret2.Replace("@" + p.Key + "@", p.Value);
			return ret2;
		}

		public string Get(string key)
		{
			// When dictio is null, the ?. makes the whole expression null, which does not equal
			// true, so the missing-key branch runs.
			if (dictio?.keys.ContainsKey(key) == true)
				return dictio.keys[key];
			else
			{
				if (dictio.isNull())
					Utils.logWarning("dictio is null");
				else
				{
					Utils.logError("missing key=" + key);
					Utils.logError("missing Dictio key");
				}
				return "A0?";
			}
		}

		public string Upper(string key)
		{
			return Get(key).ToUpper();
		}

		protected override void execute(Diction dictio)
		{
			this.dictio = dictio;
			// The queued pairs are written into the received table after it is stored, so a queued
			// value wins over a server value with the same key.
			foreach (var kv in keys)
				dictio.keys[kv.Key] = kv.Value;
		}

		public Dictio PreLoad(string key, string value)
		{
			if (keys.isNull())
				throw new System.Exception("do not add keys after the dictio has been initialized");
			keys.Add(new KeyValuePair<string, string>(key, value));

			return this;
		}

	}

	public class Diction : ReplyDto
	{
		public Dictionary<string, string> keys;
		public override string ToString () => "Dictio[" + (keys?.Count ?? 0) + "]";

		public override void ReadExternal(AMF.IDataInput input)
		{
			keys = input.ReadDictionary<string, string>();
		}
	}
}
