// Part of the game server stand-in: what the server keeps of one player, in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed class Player
    {
        static int lastPid;

        public readonly int pid = ++lastPid;
        public string session, language = "en", uid, email, phone;
        public bool blocked;
        public int timeout;
        public int coins = GameServerHost.coins, powers = GameServerHost.powers, logins, gameSession;
        public readonly List<int> flags = new List<int> { 1001, 2001 };
        public readonly Dictionary<int, int> iflags = new Dictionary<int, int>();
        public readonly Dictionary<int, string> sflags = new Dictionary<int, string>();
        public readonly Dictionary<string, string> props = new Dictionary<string, string> { ["LevelMultiplier"] = "25" };
        public DateTime bonusAt = DateTime.Now;
        public int bonuses;
        // what the server has for the player, pushed once (Replies.Pushes): inbox messages, reverses, coins for a fan page like
        public readonly List<Ext> inbox = new List<Ext>(), reverses = new List<Ext>();
        public int fanpageLike;
        public string pushToken, log = "";
        public readonly List<string> feedback = new List<string>();

        public Ext userInfo => new Ext("u", "Player " + pid, "", "", pid, null);

        public Ext identity => new Ext("idy", pid, uid, "Player " + pid, "", "", email, phone, false, "");

        public Ext stats => new Ext("s", Replies.Money(1, powers, coins), new Ext("h", new Dictionary<int, int>()), new Ext("g", flags.Union(GameServerHost.granted).ToList()));
    }
}
