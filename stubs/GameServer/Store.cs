// The servers' state: accounts, the players on the game server, and what the data folder holds
// (server list, agreement, notices, the new player, the config tables). Players are the game's
// own Player and PlayerExtra objects, read from JSON and sent with their own Write methods.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed class Account
    {
        public long id;
        public string name;
        public string password;
        public string token;
        public bool guest;
    }

    /// <summary>One player on the game server, with what its jobs keep (each area adds its part).</summary>
    public sealed partial class PlayerState
    {
        public Account account;
        public Player player;
        public PlayerExtra extra;
        public List<Notice> notices = new List<Notice>();
    }

    public sealed partial class Store
    {
        private readonly object sync = new object();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly Dictionary<long, PlayerState> players = new Dictionary<long, PlayerState>();
        private long nextAccountId = 10001;
        private long nextPlayerId = 1000001;
        private int nextGuest = 1;

        public readonly string DataPath;
        public readonly string HostUrl;
        public readonly JsonData Server;
        public readonly Resources Resources;

        public Store(string dataPath, string hostUrl, string gameAddress)
        {
            DataPath = dataPath;
            HostUrl = hostUrl;
            Server = Read("server.json");
            foreach (JsonData s in Server["servers"])
            {
                s["address"] = gameAddress;
            }
            Resources = new Resources(dataPath, hostUrl + "res/");
            foreach (JsonData a in Read("accounts.json"))
            {
                Account account = Register((string)a["name"], (string)a["password"], false);
                if (a.Keys.Contains("player"))
                {
                    CreatePlayer(account, (string)a["player"], 1, a.Keys.Contains("state") ? a["state"] : null);
                }
            }
            // The players' relations (and so their helpers), which the client reads at login.
            SocialReady();
        }

        private readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();

        /// <summary>The rows of a config table (read once), as the client reads them from the resource update.</summary>
        public List<T> Table<T>()
        {
            lock (tables)
            {
                object rows;
                if (!tables.TryGetValue(typeof(T), out rows))
                {
                    rows = To<List<T>>(ReadMerged(Path.Combine(DataPath, "tables"), typeof(T).Name + ".json"));
                    tables[typeof(T)] = rows;
                }
                return (List<T>)rows;
            }
        }

        /// <summary>
        /// A data file, with what each area adds to it: "name.json" and the files "name.area.json"
        /// beside it, whose objects' members are merged in and whose lists' items are added.
        /// </summary>
        public JsonData Read(string file)
        {
            return ReadMerged(DataPath, file);
        }

        public static JsonData ReadMerged(string folder, string file)
        {
            JsonData data = JsonMapper.ToObject(File.ReadAllText(Path.Combine(folder, file)));
            string stem = Path.GetFileNameWithoutExtension(file);
            foreach (string part in Directory.GetFiles(folder, stem + ".*.json").OrderBy(p => p, StringComparer.Ordinal))
            {
                Merge(data, JsonMapper.ToObject(File.ReadAllText(part)));
            }
            return data;
        }

        private static void Merge(JsonData into, JsonData part)
        {
            if (part.IsArray)
            {
                foreach (JsonData item in part) into.Add(item);
                return;
            }
            foreach (string key in part.Keys)
            {
                if (into.Keys.Contains(key) && (part[key].IsObject || part[key].IsArray) && (into[key].IsObject || into[key].IsArray))
                {
                    Merge(into[key], part[key]);
                }
                else
                {
                    into[key] = part[key];
                }
            }
        }

        public static T To<T>(JsonData data)
        {
            return JsonMapper.ToObject<T>(data.ToJson());
        }

        public static long Now { get { return (DateTime.UtcNow.Ticks - 621355968000000000L) / 10000; } }

        // ---- accounts ---------------------------------------------------------------------------

        public Account FindAccount(string name)
        {
            lock (sync)
            {
                Account a;
                return accounts.TryGetValue(name, out a) ? a : null;
            }
        }

        public Account FindAccount(long id)
        {
            lock (sync) return accounts.Values.FirstOrDefault(a => a.id == id);
        }

        /// <summary>A new account, or null when the name is taken.</summary>
        public Account Register(string name, string password, bool guest)
        {
            lock (sync)
            {
                if (accounts.ContainsKey(name)) return null;
                var account = new Account { id = nextAccountId++, name = name, password = password, guest = guest };
                accounts[name] = account;
                return account;
            }
        }

        /// <summary>
        /// A guest account with a name and password the server makes: the prefix and ten digits,
        /// and eight letters and digits, the forms the client accepts for guests.
        /// </summary>
        public Account RegisterGuest(string prefix)
        {
            lock (sync)
            {
                while (accounts.ContainsKey(prefix + (1000000000 + nextGuest))) nextGuest++;
                string password = Guid.NewGuid().ToString("N").Substring(0, 8);
                return Register(prefix + (1000000000 + nextGuest++), password, true);
            }
        }

        /// <summary>Gives a guest account a name and password of its own.</summary>
        public bool Bind(Account guest, string name, string password)
        {
            lock (sync)
            {
                if (accounts.ContainsKey(name)) return false;
                accounts.Remove(guest.name);
                guest.name = name;
                guest.password = password;
                guest.guest = false;
                accounts[name] = guest;
                return true;
            }
        }

        public string NewToken(Account account)
        {
            account.token = Guid.NewGuid().ToString("N");
            return account.token;
        }

        // ---- players ----------------------------------------------------------------------------

        public PlayerState FindPlayer(long accountId)
        {
            lock (sync)
            {
                PlayerState p;
                return players.TryGetValue(accountId, out p) ? p : null;
            }
        }

        public bool NameTaken(string name)
        {
            lock (sync) return players.Values.Any(p => p.player.name == name);
        }

        /// <summary>
        /// A new player from data/newplayer.json, with its name and head; a player of accounts.json
        /// may have a "state" that is merged into that template ({"player": ..., "extra": ...}),
        /// whose roles stand in place of the template's roles of the same id.
        /// </summary>
        public PlayerState CreatePlayer(Account account, string name, int head, JsonData overlay = null)
        {
            JsonData template = Read("newplayer.json");
            if (overlay != null) Merge(template, overlay);
            var state = new PlayerState
            {
                account = account,
                player = To<Player>(template["player"]),
                extra = To<PlayerExtra>(template["extra"])
            };
            state.extra.fighters = state.extra.fighters.GroupBy(r => r.roleId).Select(g => g.Last()).ToList();
            lock (sync)
            {
                state.player.playerId = nextPlayerId++;
                state.player.name = name;
                state.player.head = head;
                state.player.lastEnergyRecoverTime = Now;
                foreach (DollHouse house in state.extra.dollHouseList) house.playerId = state.player.playerId;
                players[account.id] = state;
            }
            foreach (JsonData n in Server["notices"])
            {
                state.notices.Add(To<Notice>(n));
            }
            return state;
        }

        public List<PlayerState> AllPlayers()
        {
            lock (sync) return players.Values.ToList();
        }
    }
}
