using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace com.zalrotor.domain.domain.games
{
	// A game of the catalog. Its remote alias names it on the wire; Get(id) gives the first instance made (its ME).
	public class Gamee : RequestReplyDto
	{
		private static readonly Dictionary<string, Gamee> games = new Dictionary<string, Gamee>();

		public readonly int versionTag;
		public readonly int code;
		public readonly string id;
		public readonly string key;

		protected Gamee(int versionTag, int code, string id, string key)
		{
			this.versionTag = versionTag;
			this.code = code;
			this.id = id;
			this.key = key;
			// makes the game's static ME first, so that it is the instance Get(id) gives
			RuntimeHelpers.RunClassConstructor(GetType().TypeHandle);
			// A later instance with the same id doesn't replace the registered one; Get(id) keeps
			// giving the first.
			if (!games.ContainsKey(id))
				games[id] = this;
		}

		public static Gamee Get(string id)
		{
			// An id never constructed throws KeyNotFoundException rather than returning null.
			return games[id];
		}
	}
}
