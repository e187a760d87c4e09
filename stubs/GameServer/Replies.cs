// Part of the game server stand-in: the replies to each Dto a client sends (login and engine endpoints alike),
// computed from the players' state. Billing and sign-in are not rebuilt: a payment is answered unpaid; an email or
// SMS code is the one made here (printed, as the mail would bring it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace GameServer
{
    static class Replies
    {
        const float JACKPOT_SEED = 25000f;
        static readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        static readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();
        static readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        static readonly Dictionary<string, int> tries = new Dictionary<string, int>();
        static readonly HashSet<string> verified = new HashSet<string>();
        static readonly Dictionary<string, float> jackpots = new Dictionary<string, float> { ["sir"] = JACKPOT_SEED, ["mon"] = JACKPOT_SEED, ["bat"] = JACKPOT_SEED };
        static readonly Dictionary<string, (Ext user, float value, DateTime at)> winners = new Dictionary<string, (Ext, float, DateTime)>();
        static readonly Dictionary<string, string> dictio = new StreamReader(typeof(Replies).Assembly.GetManifestResourceStream("dictio.txt"))
            .ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv[1].Replace("\\n", "\n"));
        static readonly List<object> products = new List<object>
        {
            Product("coins1", "COINS", 0, 1000, 0.99f), Product("coins2", "COINS", 0, 6000, 4.99f), Product("coins3", "COINS", 0, 15000, 9.99f),
            Product("powers1", "POWERS", 20, 0, 0.99f), Product("powers2", "POWERS", 120, 0, 4.99f),
        };
        static int lastSession;

        public static Ext Money(int action, int powers, int coins) => new Ext("w", action, powers, coins);

        static Ext Product(string id, string category, int powers, int coins, float price) =>
            new Ext("mpi", id, "com.example.bingoapp." + id, (coins > 0 ? coins + " coins" : powers + " powers"), category, Money(0, powers, coins), new Ext("pip", price, "$" + price));

        /// <summary>The replies to one Dto, sent with the session's PlayerInfo (null before the welcome).</summary>
        public static List<object> Answer(Ext session, Ext dto)
        {
            Player p = null;
            if (session != null && !sessions.TryGetValue((string)session[1], out p) && dto.alias != "he")
                return new List<object> { new Ext("reload") };
            switch (dto.alias)
            {
                case "he": return Hello(dto);
                case "ep": return new List<object> { new Ext("ep", dto.Int(0)) };
                case "rpw": foreach (DictionaryEntry kv in (IDictionary)dto[0]) p.props[(string)kv.Key] = (string)kv.Value; break;
                case "ifws": foreach (Ext w in (List<object>)dto[0]) p.iflags[w.Int(0)] = w.Int(1); break;
                case "stfw": p.sflags[dto.Int(0)] = (string)dto[1]; break;
                case "g":
                    foreach (var flag in ((List<object>)dto[0]).Select(Convert.ToInt32)) if (!p.flags.Contains(flag)) p.flags.Add(flag);
                    foreach (var flag in ((List<object>)dto[1]).Select(Convert.ToInt32)) p.flags.Remove(flag);
                    break;
                case "dib": foreach (Ext diff in (List<object>)dto[0]) { p.powers += diff.Int(0); p.coins += diff.Int(1); } break;
                case "mobp": return new List<object> { new Ext("pcf", dto[0]) };
                case "br": return new List<object> { Bonus(p) };
                case "bc": return new List<object> { CollectBonus(p) };
                case "lut": return new List<object> { LevelUpSession(dto) };
                case "jr":
                    foreach (Ext juice in (List<object>)dto[0]) jackpots[((Ext)juice[0]).alias] += juice.Int(1);
                    return new List<object> { Jackpots() };
                case "jn":
                    var game = ((Ext)dto[0]).alias;
                    winners[game] = (p.userInfo, jackpots[game], DateTime.Now);
                    jackpots[game] = JACKPOT_SEED;
                    return new List<object> { Jackpots() };
                case "moh": case "sih": case "bah": return new List<object> { new Ext("gw", (++p.gameSession).ToString()) };
                case "crld": return new List<object> { Dispatch((string)dto[1], (string)dto[2]) };
                case "crlv": return new List<object> { Verify(p, (string)dto[1], (string)dto[2], (string)dto[5], (bool)dto[6]) };
            }
            return new List<object>();
        }

        static List<object> Hello(Ext hello)
        {
            var credential = (Ext)hello[0];
            var associate = hello[1] as Ext;
            bool isReplace = (bool)hello[8];
            var key = credential.alias == "crh" ? "HID:" + credential[0] : "UID:" + credential[0];
            if (!players.TryGetValue(key, out var p))
            {
                // a device is a new player at once; a Facebook account the server does not know signs up first
                if (credential.alias == "crf" && !(bool)hello[6]) return new List<object> { new Ext("sgnup", true, new List<object>(), "") };
                players[key] = p = new Player { uid = credential.alias == "crf" ? (string)credential[0] : null };
            }
            var associateKey = associate == null ? null : (associate.alias == "cre" ? "EMAIL:" : associate.alias == "crp" ? "PHONE:" : "UID:") + associate[0];
            if (associateKey != null && verified.Remove(associateKey))
            {
                if (isReplace && players.TryGetValue(associateKey, out var owner)) players[key] = p = owner;
                players[associateKey] = p;
                if (associate.alias == "cre") p.email = (string)associate[0];
                if (associate.alias == "crp") p.phone = (string)associate[0];
            }
            p.logins++;
            p.language = (string)hello[7];
            p.session = (++lastSession).ToString();
            sessions[p.session] = p;
            return new List<object>
            {
                new Ext("p", p.userInfo, p.session, p.logins, p.email != null || p.phone != null, false, true, false, 0, p.language, "USD", 0,
                    false, false, p.props.TryGetValue("TranslationLocale", out var locale) ? locale : p.language, ""),
                p.stats, new Ext("if", p.iflags), new Ext("stf", p.sflags), new Ext("dt", dictio), new Ext("rps", p.props),
                new Ext("ci", 0f, 0f, Random.Shared.Next(), 0f, 1f, 0f, 1f, 0f, 1f),
                new Ext("mpis", products),
                new Ext("wme", p.identity, true, isReplace, ""),
            };
        }

        static int SecondsTo(DateTime at) => Math.Max(0, (int)Math.Ceiling((at - DateTime.Now).TotalSeconds));

        static Ext Bonus(Player p) =>
            new Ext("b", new List<object> { Money(3, 0, 100), Money(3, 10, 1000) }, SecondsTo(p.potBonusAt) / 3600, Money(3, 10, 1000),
                new List<object> { SecondsTo(p.coinBonusAt), SecondsTo(p.potBonusAt) });

        static Ext CollectBonus(Player p)
        {
            var moneys = new List<object>();
            if (SecondsTo(p.coinBonusAt) == 0) { moneys.Add(Money(3, 0, 100)); p.coinBonusAt = DateTime.Now.AddHours(1); }
            if (SecondsTo(p.potBonusAt) == 0) { moneys.Add(Money(3, 10, 1000)); p.potBonusAt = DateTime.Now.AddHours(4); }
            return new Ext("bd", moneys);
        }

        // The wheel of a level-up: a power, dauber, skin or new game while the game has some locked, a respin, coins.
        static Ext LevelUpSession(Ext trigger)
        {
            int level = Convert.ToInt32(trigger[1]);
            var items = new List<object>();
            if ((bool)trigger[4]) items.Add(new Ext("luiw"));
            if ((bool)trigger[3]) items.Add(new Ext("luid"));
            if ((bool)trigger[2]) items.Add(new Ext("luis"));
            if ((bool)trigger[5]) items.Add(new Ext("luiy"));
            items.Add(new Ext("luip", Money(2, 0, 50 * level)));
            for (int i = 1; items.Count < 8; i++) items.Add(new Ext("luim", i % 3 == 0 ? Money(2, 5 * i, 0) : Money(2, 0, 25 * level * i)));
            var shuffled = items.ToArray();
            Random.Shared.Shuffle(shuffled);
            return new Ext("lus", shuffled.ToList());
        }

        static Ext Jackpots() => new Ext("js", jackpots.Select((kv, i) => (object)new Ext("j", i + 1, new Ext(kv.Key), kv.Value,
            winners.TryGetValue(kv.Key, out var w) ? new Ext("jw", w.user, w.value, (int)(DateTime.Now - w.at).TotalSeconds) : null)).ToList());

        static Ext Dispatch(string type, string payload)
        {
            bool valid = type == "EMAIL" ? Regex.IsMatch(payload, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") : Regex.IsMatch(payload, @"^\d{1,3}\.\d{6,14}$");
            if (valid)
            {
                codes[payload] = Random.Shared.Next(1000, 10000).ToString();
                tries[payload] = 0;
                Console.WriteLine("[server] " + type + " code for " + payload + ": " + codes[payload]);
            }
            return new Ext("crldr", type, payload, valid, valid ? null : "INVALID_FORMAT", "");
        }

        static Ext Verify(Player p, string type, string payload, string code, bool acceptReplace)
        {
            bool ok = codes.TryGetValue(payload, out var sent) && sent == code;
            int remaining = 3 - (tries.TryGetValue(payload, out var n) ? tries[payload] = n + 1 : 3);
            if (ok || remaining <= 0) codes.Remove(payload);
            bool willReplace = ok && players.TryGetValue(type + ":" + payload, out var owner) && owner != p;
            if (ok) verified.Add(type + ":" + payload);
            return new Ext("crlvr", type, payload, ok, Math.Max(0, remaining), willReplace, ok && (!willReplace || acceptReplace), "");
        }
    }
}
