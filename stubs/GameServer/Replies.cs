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
        static readonly Dictionary<string, string> devices = new Dictionary<string, string>(); // the device of each session
        // by device (the uniqueId a credential request starts with): the code last sent for it, and the credential it verified
        static readonly Dictionary<string, (string payload, string code, int tries)> codes = new Dictionary<string, (string, string, int)>();
        static readonly Dictionary<string, string> verified = new Dictionary<string, string>();
        static readonly Dictionary<string, float> jackpots = new Dictionary<string, float> { ["sir"] = JACKPOT_SEED, ["mon"] = JACKPOT_SEED, ["bat"] = JACKPOT_SEED };
        static readonly Dictionary<string, (Ext user, float value, DateTime at)> winners = new Dictionary<string, (Ext, float, DateTime)>();
        static readonly Dictionary<string, string> dictio = new StreamReader(typeof(Replies).Assembly.GetManifestResourceStream("dictio.txt"))
            .ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv[1].Replace("\\n", "\n"));
        static readonly List<object> products = new List<object>
        {
            Product("coins1", "COINS", 0, 1000, 0.99f), Product("coins2", "COINS", 0, 2500, 1.99f), Product("coins3", "COINS", 0, 7000, 4.99f),
            Product("coins4", "COINS", 0, 15000, 9.99f), Product("coins5", "COINS", 0, 35000, 19.99f),
            Product("powers1", "POWERS", 20, 0, 0.99f), Product("powers2", "POWERS", 60, 0, 2.99f), Product("powers3", "POWERS", 150, 0, 6.99f),
        };
        static int lastSession;

        public static Ext Money(int action, int powers, int coins) => new Ext("w", action, powers, coins);

        static Ext Product(string id, string category, int powers, int coins, float price) =>
            new Ext("mpi", id, "com.example.bingoapp." + id, (coins > 0 ? coins + " coins" : powers + " powers"), category, Money(0, powers, coins), new Ext("pip", price, "$" + price));

        /// <summary>The replies to one Dto, sent with the session's PlayerInfo (null before the welcome).</summary>
        public static List<object> Answer(Ext session, Ext dto)
        {
            if (GameServerHost.maintenance) return new List<object> { new Ext("err", "MAINTENANCE") };
            Player p = null;
            if (session?[1] is string id && !sessions.TryGetValue(id, out p) && dto.alias != "he")
                return new List<object> { new Ext("reload") };
            // a blocked player may still connect another account: its credential dispatch and verify, and the hello after them, are
            // answered as anyone's
            if (p != null && p.blocked && dto.alias is not ("crld" or "crlv" or "he")) return new List<object> { new Ext("blocked") };
            // the player logged in on another device since: this one's requests are refused (a duplicate login)
            if (p != null && dto.alias != "he" && devices[(string)session[1]] != devices[p.session]) return new List<object> { new Ext("err", "NOT_VALIDATED") };
            switch (dto.alias)
            {
                case "he": return Hello(dto);
                case "ep": return new List<object> { new Ext("ep", dto.Int(0)) };
                case "rpw" when p != null:
                    foreach (DictionaryEntry kv in (IDictionary)dto[0]) p.props[(string)kv.Key] = (string)kv.Value;
                    // another language: the client reloads, and logs in again with the texts in it
                    return ((IDictionary)dto[0]).Contains("TranslationLocale") ? new List<object> { new Ext("reload") } : new List<object>();
                case "pg" when p != null: case "aa" when p != null: return Pushes(p);
                case "feed": p.feedback.Add((string)dto[0]); break;
                case "ptn": p.pushToken = (string)dto[0]; break;
                case "rg" when p != null: p.log += (string)dto[0]; break;
                case "dump": return new List<object> { new Ext("ak", "UserDump") };
                case "ifws": foreach (Ext w in (List<object>)dto[0]) p.iflags[w.Int(0)] = w.Int(1); break;
                case "stfw": p.sflags[dto.Int(0)] = (string)dto[1]; break;
                case "g":
                    foreach (var flag in ((List<object>)dto[0]).Select(Convert.ToInt32)) if (!p.flags.Contains(flag)) p.flags.Add(flag);
                    foreach (var flag in ((List<object>)dto[1]).Select(Convert.ToInt32)) p.flags.Remove(flag);
                    break;
                case "dib": foreach (Ext diff in (List<object>)dto[0]) { p.powers += diff.Int(0); p.coins += diff.Int(1); } break;
                case "mobp": return new List<object> { Validate((string)dto[0], (string)dto[1]) };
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
                case "crld": return new List<object> { Dispatch((string)dto[0], (string)dto[1], (string)dto[2]) };
                case "crlv": return new List<object> { Verify(p, (string)dto[0], (string)dto[1], (string)dto[2], (string)dto[5], (bool)dto[6]) };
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
                if (credential.alias == "crh") GameServerHost.Send((string)credential[0]);
            }
            var associateKey = associate == null ? null : (associate.alias == "cre" ? "EMAIL:" : associate.alias == "crp" ? "PHONE:" : "UID:") + associate[0];
            if (associateKey != null && verified.GetValueOrDefault((string)credential[0]) == associateKey && verified.Remove((string)credential[0]))
            {
                if (isReplace && players.TryGetValue(associateKey, out var owner)) players[key] = p = owner;
                players[associateKey] = p;
                if (associate.alias == "cre") p.email = (string)associate[0];
                if (associate.alias == "crp") p.phone = (string)associate[0];
            }
            // the client counts a timeout down in its game time, which the server cannot see: the timeout is answered to one hello,
            // and the next one, the client's reload at the end of its countdown, logs in
            if (p.timeout > 0)
            {
                var timeout = new Ext("timeout", p.identity, p.timeout, p.email != null || p.phone != null ? new List<object> { p.identity } : new List<object>(), "");
                p.timeout = 0;
                return new List<object> { new Ext("dt", Texts(p.language)), timeout };
            }
            p.logins++;
            p.language = (string)hello[7];
            p.session = (++lastSession).ToString();
            sessions[p.session] = p;
            devices[p.session] = (string)credential[0];
            var welcome = new List<object>
            {
                new Ext("p", p.userInfo, p.session, p.logins, p.email != null || p.phone != null, false, true, false, 0, p.language, "USD", 0,
                    false, false, p.props.TryGetValue("TranslationLocale", out var locale) ? locale : p.language, ""),
                p.stats, new Ext("if", p.iflags), new Ext("stf", p.sflags), new Ext("dt", Texts(locale)), new Ext("rps", p.props),
                new Ext("ci", 0f, 0f, Random.Shared.Next(), 0f, 1f, 0f, 1f, 0f, 1f),
                new Ext("mpis", products),
                new Ext("wme", p.identity, p.logins > 1, isReplace, ""), // canReplace (the settings' CHANGE): on its first login a device takes an account over at once (acceptReplace)
            };
            if ((int)hello[4] < GameServerHost.version) welcome.Add(new Ext("vi", true, false)); // an older client: the update notice
            welcome.AddRange(Pushes(p));
            return welcome;
        }

        // The texts in a language: the English ones, each replaced where the language's file (dictio.<locale>.txt) has it.
        static Dictionary<string, string> Texts(string locale)
        {
            var texts = new Dictionary<string, string>(dictio);
            var file = typeof(Replies).Assembly.GetManifestResourceStream("dictio." + locale + ".txt");
            foreach (var kv in file == null ? new string[0][] : new StreamReader(file).ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('=', 2)))
                texts[kv[0]] = kv[1].Replace("\\n", "\n");
            return texts;
        }

        // What the server has for the player, pushed once with a welcome, a ping or an app activation: an inbox message (one at a
        // time), the reverses owed, the offer of coins for a fan page like.
        static List<object> Pushes(Player p)
        {
            var pushes = new List<object>();
            if (p.inbox.Count > 0) { pushes.Add(new Ext("ixs", new List<object> { p.inbox[0] })); p.inbox.RemoveAt(0); }
            if (p.reverses.Count > 0) pushes.Add(new Ext("rsl", new List<object>(p.reverses)));
            if (p.fanpageLike > 0) pushes.Add(new Ext("fpl", p.fanpageLike));
            p.reverses.Clear();
            p.fanpageLike = 0;
            return pushes;
        }

        public static Player Of(string hid) => players["HID:" + hid];

        static int SecondsTo(DateTime at) => Math.Max(0, (int)Math.Ceiling((at - DateTime.Now).TotalSeconds));

        // The time bonus: one every hour, in a row (the client shows the next four); each 29th is the big bonus, after the 28 balls
        // of the glass. Bonuses left uncollected pile up to four.
        const int BALLS = 28;
        static Ext BonusMoney(int k) => k % (BALLS + 1) == BALLS ? Money(3, 10, 1000) : Money(3, 0, 100);

        static Ext Bonus(Player p)
        {
            if (p.bonusAt < DateTime.Now.AddHours(-3)) p.bonusAt = DateTime.Now.AddHours(-3);
            return new Ext("b", Enumerable.Range(p.bonuses, 4).Select(k => (object)BonusMoney(k)).ToList(), BALLS - p.bonuses % (BALLS + 1), BonusMoney(BALLS),
                Enumerable.Range(0, 4).Select(i => (object)SecondsTo(p.bonusAt.AddHours(i))).ToList());
        }

        static Ext CollectBonus(Player p)
        {
            var moneys = new List<object>();
            for (; moneys.Count < 4 && SecondsTo(p.bonusAt) == 0; p.bonusAt = p.bonusAt.AddHours(1)) moneys.Add(BonusMoney(p.bonuses++));
            return new Ext("bd", moneys);
        }

        // The wheel of a level-up: a power, dauber, skin or new game while the game has some locked, a gift of coins and energy
        // with a respin, coins or energy.
        static Ext LevelUpSession(Ext trigger)
        {
            int level = Convert.ToInt32(trigger[1]);
            var items = new List<object>();
            if ((bool)trigger[4]) items.Add(new Ext("luiw"));
            if ((bool)trigger[3]) items.Add(new Ext("luid"));
            if ((bool)trigger[2]) items.Add(new Ext("luis"));
            if ((bool)trigger[5]) items.Add(new Ext("luiy"));
            items.Add(new Ext("luip", Money(2, 5, 50 * level)));
            for (int i = 1; items.Count < 8; i++) items.Add(new Ext("luim", i % 3 == 0 ? Money(2, 5 * i, 0) : Money(2, 0, 25 * level * i)));
            var shuffled = items.ToArray();
            Random.Shared.Shuffle(shuffled);
            return new Ext("lus", shuffled.ToList());
        }

        // A payment is valid once the app store's back end says its receipt was paid (the client collects it, as a StatsDiffs).
        static Ext Validate(string id, string transaction) => Stores.AppStore.Paid(transaction) ? new Ext("mobp", id, transaction) : new Ext("pcf", id);

        static Ext Jackpots() => new Ext("js", jackpots.Select((kv, i) => (object)new Ext("j", i + 1, new Ext(kv.Key), kv.Value,
            winners.TryGetValue(kv.Key, out var w) ? new Ext("jw", w.user, w.value, (int)(DateTime.Now - w.at).TotalSeconds) : null)).ToList());

        public static void Hold(string hid, bool blocked, int seconds)
        {
            var p = players["HID:" + hid];
            p.blocked = blocked;
            p.timeout = seconds;
        }

        static Ext Dispatch(string device, string type, string payload)
        {
            bool valid = type == "EMAIL" ? Regex.IsMatch(payload, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") : Regex.IsMatch(payload, @"^\d{1,3}\.\d{6,14}$");
            if (valid)
            {
                codes[device] = (payload, Random.Shared.Next(1000, 10000).ToString(), 0);
                Console.WriteLine("[server] " + type + " code for " + payload + ": " + codes[device].code);
            }
            return new Ext("crldr", type, payload, valid, valid ? null : "INVALID_PAYLOAD", "");
        }

        // Three tries a code; a credential of another player offers the replace, signed in at once if the client accepts it.
        static Ext Verify(Player p, string device, string type, string payload, string code, bool acceptReplace)
        {
            bool sent = codes.TryGetValue(device, out var c) && c.payload == payload, ok = sent && c.code == code;
            int remaining = sent ? 2 - c.tries : 0;
            if (ok || remaining <= 0) codes.Remove(device);
            else codes[device] = (payload, c.code, c.tries + 1);
            bool willReplace = ok && players.TryGetValue(type + ":" + payload, out var owner) && owner != p;
            if (ok) verified[device] = type + ":" + payload;
            return new Ext("crlvr", type, payload, ok, Math.Max(0, remaining), willReplace, ok && (!willReplace || acceptReplace), "");
        }
    }
}
