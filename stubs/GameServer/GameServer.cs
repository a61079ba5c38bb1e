// Stand-in for the game's own server (what BGProtocol talks to): a small HTTP server on 127.0.0.1 keeping its data in a file of the GAME_DATA_DIR folder, seeded from GameServerData.json.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

/// <summary>
/// The start and the tests launch it: <c>string url = server.Start(port)</c> on a <c>new GameServer()</c>
/// (port 0 takes a free one), point GAME_SERVER_URL at the url, and <c>server.Stop()</c> at the end.
/// Each Start goes on from the data it keeps in the GAME_DATA_DIR folder (GameServer.json, written after
/// each request), else begins from the data file. Requests are form posts to base url + path (see
/// BGProtocol); replies are JSON objects with the fields the game reads, errors an HTTP error status
/// with {"error": text}.
/// </summary>
public class GameServer
{
	public const string DataFileName = "GameServerData.json";
	const string KeptFileName = "GameServer.json";
	const string TimeFormat = "yyyy-MM-dd HH:mm:ss";	// the game's clock, as GameData reads server times

	HttpListener listener;
	Thread thread;
	ServerData data;
	string keptFile;

	/// <summary>The base address while running ("http://127.0.0.1:port/"), else null.</summary>
	public string BaseUrl { get; private set; }

	public string Start(int port = 0, string dataFile = null) {
		Stop();
		keptFile = Path.Combine(UnityEngine.Application.persistentDataPath, KeptFileName);
		data = File.Exists(keptFile) ? ServerData.Read(keptFile) : ServerData.Load(dataFile ?? FindDataFile(), DateTime.Now);
		if (port == 0) port = FreePort();
		BaseUrl = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(BaseUrl);
		listener.Start();
		HttpListener own = listener;
		thread = new Thread(() => Serve(own)) { IsBackground = true, Name = "GameServer" };
		thread.Start();
		return BaseUrl;
	}

	public void Stop() {
		if (listener == null) return;
		try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
		thread.Join(2000);
		listener = null;
		thread = null;
		BaseUrl = null;
	}

	static int FreePort() {
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Next to the build output (GameServer/GameServerData.json), else stubs/GameServer in a folder above.
	static string FindDataFile() {
		string beside = Path.Combine(AppContext.BaseDirectory, "GameServer", DataFileName);
		if (File.Exists(beside)) return beside;
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() }) {
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent) {
				string f = Path.Combine(d.FullName, "stubs", "GameServer", DataFileName);
				if (File.Exists(f)) return f;
			}
		}
		throw new FileNotFoundException("GameServer: no " + DataFileName + " beside the build output or in stubs/GameServer above it");
	}

	void Serve(HttpListener own) {
		while (own.IsListening) {
			HttpListenerContext context;
			try {
				context = own.GetContext();
			} catch (Exception) {
				return;		// stopped
			}
			try {
				Answer(context);
			} catch (Exception e) {
				Console.Error.WriteLine("GameServer: " + e);
			}
		}
	}

	void Answer(HttpListenerContext context) {
		int status = 200;
		JsonObject reply;
		try {
			if (context.Request.HttpMethod != "POST") throw new RequestError(405, "requests are posted");
			NameValueCollection form = ReadForm(context.Request);
			string path = context.Request.Url.AbsolutePath.Trim('/');
			lock (data) {
				try {
					reply = data.Handle(path, form, DateTime.Now);
				} finally {
					data.Write(keptFile);
				}
			}
		} catch (RequestError e) {
			status = e.status;
			reply = new JsonObject { ["error"] = e.Message };
		} catch (Exception e) {
			Console.Error.WriteLine("GameServer: " + e);
			status = 500;
			reply = new JsonObject { ["error"] = e.Message };
		}
		byte[] body = Encoding.UTF8.GetBytes(reply.ToJsonString());
		context.Response.StatusCode = status;
		context.Response.ContentType = "application/json; charset=utf-8";
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.OutputStream.Close();
	}

	// The posted form (urlencoded, as the engine's WWWForm sends it) and the query string, as one set of fields.
	static NameValueCollection ReadForm(HttpListenerRequest request) {
		NameValueCollection form = new NameValueCollection(request.QueryString);
		using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
			form.Add(System.Web.HttpUtility.ParseQueryString(reader.ReadToEnd()));
		}
		return form;
	}

	class RequestError : Exception
	{
		public readonly int status;
		public RequestError(int status, string message) : base(message) { this.status = status; }
	}

	// One player's row in a city's round.
	class Entry
	{
		public string uNo, nickname, group;		// group: "1" infect, "0" cure (the reply's ud_infection)
		public int bird, infection, distance;	// bird one-based (ud_ci_no)
	}

	class City
	{
		public int grNo, prev, next;
		public string name;
		public int round, infectCnt, cureCnt, playCnt;
		public DateTime rdate, edate;
		public Dictionary<int, List<Entry>> rounds = new Dictionary<int, List<Entry>>();

		[System.Text.Json.Serialization.JsonIgnore]
		public List<Entry> Current { get { return rounds[round]; } }
	}

	class Player
	{
		public string uNo, uuid, nickname = "", group = "";	// group: "1" infect, "0" cure (as BGProtocol sends it), "" none
		public int bird;
		public HashSet<int> cureBirds = new HashSet<int>(), infectBirds = new HashSet<int>();
		public DateTime groupLimit = DateTime.MinValue;	// until then the bird group stays
		public int city, cityRound;						// joined city and its round (0: none)
		public DateTime joinedAt;
		public int reviews;
	}

	class Game
	{
		public int lgNo;
		public string uNo;
		public int city, round;		// 0 for a single game
		public bool credited;
	}

	class ServerData
	{
		public JsonObject protocol, pushMessage;
		public string moreGameUrl, reviewUrl;
		public int gameCounter, userCounter, roundDays, freePlayMinutes, birdGroupResetHours, firstCity;
		public Dictionary<int, City> cities = new Dictionary<int, City>();
		public List<Player> players = new List<Player>();
		public Dictionary<int, Game> games = new Dictionary<int, Game>();

		static readonly JsonSerializerOptions kept = new JsonSerializerOptions { IncludeFields = true };

		public static ServerData Read(string file) { return JsonSerializer.Deserialize<ServerData>(File.ReadAllText(file), kept); }

		public void Write(string file) { File.WriteAllText(file, JsonSerializer.Serialize(this, kept)); }

		public static ServerData Load(string file, DateTime now) {
			JsonNode root = JsonNode.Parse(File.ReadAllText(file));
			ServerData d = new ServerData();
			d.protocol = root["protocol"].AsObject();
			d.pushMessage = root["push_message"].AsObject();
			d.moreGameUrl = (string)root["more_game_url"];
			d.reviewUrl = (string)root["review_url"];
			d.gameCounter = (int)root["game_counter"];
			d.userCounter = (int)root["user_counter"];
			d.roundDays = (int)root["round_days"];
			d.freePlayMinutes = (int)root["free_play_minutes"];
			d.birdGroupResetHours = (int)root["bird_group_reset_hours"];
			d.firstCity = (int)root["first_city"];
			DateTime rdate = now.Date.AddDays(-(int)root["round_started_days_ago"]);
			foreach (JsonNode c in root["cities"].AsArray()) {
				City city = new City {
					grNo = (int)c["gr_no"], name = (string)c["name"], prev = (int)c["prev"], next = (int)c["next"],
					round = (int)c["gpr_no"], infectCnt = (int)c["infect_cnt"], cureCnt = (int)c["cure_cnt"],
					playCnt = (int)c["play_cnt"], rdate = rdate, edate = rdate.AddDays(d.roundDays),
				};
				city.rounds[city.round] = ReadEntries(c["players"]);
				city.rounds[city.round - 1] = ReadEntries(c["prev_players"]);
				d.cities[city.grNo] = city;
			}
			return d;
		}

		static List<Entry> ReadEntries(JsonNode list) {
			return list.AsArray().Select(p => new Entry {
				uNo = (string)p["u_no"], nickname = (string)p["nickname"], group = (string)p["group"] == "infect" ? "1" : "0",
				bird = (int)p["bird"], infection = (int)p["infection"], distance = (int)p["distance"],
			}).ToList();
		}

		public JsonObject Handle(string path, NameValueCollection form, DateTime now) {
			foreach (City c in cities.Values) Roll(c, now);
			Player player = FindPlayer(form);
			switch (path) {
			case "login":
				if (player.nickname == "") player.nickname = "Player" + player.uNo;
				return new JsonObject {
					["u_no"] = player.uNo, ["u_rndkey"] = Guid.NewGuid().ToString("N"), ["u_nickname"] = player.nickname,
					["infection_hour"] = now < player.groupLimit ? player.groupLimit.ToString(TimeFormat, CultureInfo.InvariantCulture) : "0",
					["ud_infection"] = player.group == "" ? null : player.group == "1" ? "0" : "1",	// as RespLoginSuccess reads it: "1" cure
				};
			case "city_info": return CityInfo(GetCity(form["gr_no"], player), now);
			case "city_user_info": return Ranking(GetCity(form["gr_no"], player), form, 0);
			case "city_before_ranking": return Ranking(GetCity(form["gr_no"], player), form, -1);
			case "join_city": return JoinCity(GetCity(form["gr_no"], player), form, player, now);
			case "check_change_city": return new JsonObject { ["time"] = ChangeCityWait(player, now) };
			case "have_my_bird": return HaveMyBird(form, player);
			case "select_bird_group": return SelectBirdGroup(form, player, now);
			case "single_game_start": return GameStart(form, player, null);
			case "multi_game_start": return GameStart(form, player, GetCity(form["gr_no"], player));
			case "game_protocol":
				return new JsonObject {
					["T_FreeCoin"] = protocol["T_FreeCoin"].ToString(), ["T_AccessPush"] = protocol["T_AccessPush"].ToString(),
					["M_FreeCoin"] = protocol["M_FreeCoin"].ToString(),
				};
			case "push_info":
				JsonNode message = pushMessage[form["language"] ?? ""] ?? pushMessage["English"];
				return new JsonObject { ["accessMessage"] = (string)message };
			case "more_game": return new JsonObject { ["url"] = moreGameUrl };
			case "review":
				player.reviews++;
				return new JsonObject { ["url"] = reviewUrl };
			}
			throw new RequestError(404, "no request " + path);
		}

		// A round that has ended gives way to the next one, which begins empty.
		void Roll(City c, DateTime now) {
			while (now >= c.edate) {
				c.round++;
				c.rdate = c.edate;
				c.edate = c.rdate.AddDays(roundDays);
				c.infectCnt = c.cureCnt = c.playCnt = 0;
				c.rounds[c.round] = new List<Entry>();
			}
		}

		// By u_no, else by device id; a new player gets the next u_no. The request's nickname and bird
		// become the player's.
		Player FindPlayer(NameValueCollection form) {
			string uNo = form["u_no"] ?? "", uuid = form["uuid"] ?? "";
			Player p = players.FirstOrDefault(x => uNo != "" && x.uNo == uNo)
				?? players.FirstOrDefault(x => uuid != "" && x.uuid == uuid);
			if (p == null) {
				p = new Player { uNo = uNo != "" ? uNo : (++userCounter).ToString(CultureInfo.InvariantCulture), uuid = uuid };
				players.Add(p);
			}
			if (!string.IsNullOrEmpty(form["u_nickname"])) p.nickname = form["u_nickname"];
			if (form["ud_infection"] != null && form["ud_ci_no"] != null) {
				p.bird = Number(form["ud_ci_no"], "ud_ci_no");
			}
			return p;
		}

		// "0" (or none) is the player's city while the round joined runs, else the first city.
		City GetCity(string grNo, Player player) {
			int no = string.IsNullOrEmpty(grNo) ? 0 : Number(grNo, "gr_no");
			if (no == 0) no = Joined(player) != null ? player.city : firstCity;
			City c;
			if (!cities.TryGetValue(no, out c)) throw new RequestError(404, "no city " + no);
			return c;
		}

		City Joined(Player player) {
			City c;
			return player.city != 0 && cities.TryGetValue(player.city, out c) && c.round == player.cityRound ? c : null;
		}

		static int Number(string value, string name) {
			int n;
			if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) throw new RequestError(400, "bad " + name + ": " + value);
			return n;
		}

		static string Text(int n) { return n.ToString(CultureInfo.InvariantCulture); }

		static string Group(NameValueCollection form) {
			string g = form["ud_infection"];
			if (g != "1" && g != "0") throw new RequestError(400, "no bird group");
			return g;
		}

		JsonObject CityInfo(City c, DateTime now) {
			return new JsonObject {
				["gr_no"] = Text(c.grNo), ["gpr_no"] = Text(c.round),
				["gpr_total_cnt"] = Text(c.infectCnt + c.cureCnt), ["gpr_infaction_cnt"] = Text(c.infectCnt), ["gpr_cure_cnt"] = Text(c.cureCnt),
				["gpr_player_cnt"] = Text(c.playCnt),
				["gpr_rdate"] = c.rdate.ToString(TimeFormat, CultureInfo.InvariantCulture),
				["gpr_edate"] = c.edate.ToString(TimeFormat, CultureInfo.InvariantCulture),
				["gpr_status"] = now < c.edate ? "1" : "0",
				["prev"] = Text(c.prev), ["next"] = Text(c.next),
			};
		}

		// The five best (by infection) of each group in the round asked (gpr_no; the current one when
		// unknown) or the round before it; the group asked comes first.
		JsonObject Ranking(City c, NameValueCollection form, int offset) {
			int round = string.IsNullOrEmpty(form["gpr_no"]) ? 0 : Number(form["gpr_no"], "gpr_no");
			if (!c.rounds.ContainsKey(round)) round = c.round;
			List<Entry> entries;
			if (!c.rounds.TryGetValue(round + offset, out entries)) entries = new List<Entry>();
			string first = form["ud_infection"] ?? "";
			List<Entry> list = entries.GroupBy(e => e.group)
				.OrderBy(g => g.Key == first ? 0 : 1).ThenByDescending(g => g.Key)
				.SelectMany(g => g.OrderByDescending(e => e.infection).Take(5)).ToList();
			JsonObject reply = new JsonObject { ["array_num"] = list.Count };
			for (int i = 0; i < list.Count; i++) {
				Entry e = list[i];
				reply[Text(i)] = new JsonObject {
					["u_no"] = e.uNo, ["u_nickname"] = e.nickname, ["ud_ci_no"] = Text(e.bird), ["ud_infection"] = e.group,
					["infection"] = Text(e.infection), ["distance"] = Text(e.distance),
				};
			}
			return reply;
		}

		// Joining adds the player to the city's current round (leaving the round of any other city)
		// and opens the free play time, during which another city is refused.
		JsonObject JoinCity(City c, NameValueCollection form, Player player, DateTime now) {
			string group = Group(form);
			City joined = Joined(player);
			if (joined != null && joined != c && ChangeCityWait(player, now) > 0) {
				throw new RequestError(409, "the city may change in " + ChangeCityWait(player, now) + " s");
			}
			Entry entry = null;
			foreach (City other in cities.Values) {
				Entry old = other.Current.FirstOrDefault(e => e.uNo == player.uNo);
				if (old == null) continue;
				other.Current.Remove(old);
				Count(other, old.group, -1);
				if (other == c) entry = old;
			}
			if (entry == null) entry = new Entry { uNo = player.uNo };
			entry.nickname = player.nickname;
			entry.group = group;
			entry.bird = player.bird;
			c.Current.Add(entry);
			Count(c, group, 1);
			player.city = c.grNo;
			player.cityRound = c.round;
			player.joinedAt = now;
			return new JsonObject { ["gr_no"] = Text(c.grNo), ["gpr_no"] = Text(c.round) };
		}

		static void Count(City c, string group, int n) {
			if (group == "1") c.infectCnt += n; else c.cureCnt += n;
		}

		// Seconds of free play left in the city joined (until the round ends at the latest).
		int ChangeCityWait(Player player, DateTime now) {
			City c = Joined(player);
			if (c == null) return 0;
			DateTime end = player.joinedAt.AddMinutes(freePlayMinutes);
			if (end > c.edate) end = c.edate;
			return Math.Max(0, (int)Math.Ceiling((end - now).TotalSeconds));
		}

		// The birds sent become the player's; the reply lists all the player's birds (group "1" cure).
		JsonObject HaveMyBird(NameValueCollection form, Player player) {
			player.cureBirds.UnionWith(Numbers(form["own_cure_bird"]));
			player.infectBirds.UnionWith(Numbers(form["own_infect_bird"]));
			JsonArray own = new JsonArray();
			foreach (int no in player.cureBirds.OrderBy(n => n)) own.Add(new JsonObject { ["no"] = Text(no), ["group"] = "1" });
			foreach (int no in player.infectBirds.OrderBy(n => n)) own.Add(new JsonObject { ["no"] = Text(no), ["group"] = "0" });
			return new JsonObject { ["own_bird"] = own };
		}

		static IEnumerable<int> Numbers(string list) {
			return (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => Number(s.Trim(), "bird"));
		}

		// A new group holds until bird_group_reset_hours from now; a change before then is refused.
		// The reply's limit_time is that time, or "0" once it has passed.
		JsonObject SelectBirdGroup(NameValueCollection form, Player player, DateTime now) {
			string group = Group(form);
			if (player.group != group) {
				if (player.group != "" && now < player.groupLimit) {
					throw new RequestError(409, "the bird group stays until " + player.groupLimit.ToString(TimeFormat, CultureInfo.InvariantCulture));
				}
				player.group = group;
				player.groupLimit = now.AddHours(birdGroupResetHours);
			}
			return new JsonObject { ["limit_time"] = now < player.groupLimit ? player.groupLimit.ToString(TimeFormat, CultureInfo.InvariantCulture) : "0" };
		}

		// Counts up the games (and the city's plays for a city game) and gives the new game's number
		// (lgNo). The last game's results (gp_no, infection, distance) count once, for its city round.
		JsonObject GameStart(NameValueCollection form, Player player, City city) {
			Credit(form, player);
			int lgNo = ++gameCounter;
			games[lgNo] = new Game { lgNo = lgNo, uNo = player.uNo, city = city != null ? city.grNo : 0, round = city != null ? city.round : 0 };
			if (city != null) city.playCnt++;
			return new JsonObject { ["lgNo"] = lgNo };
		}

		void Credit(NameValueCollection form, Player player) {
			if (string.IsNullOrEmpty(form["gp_no"])) return;
			Game g;
			if (!games.TryGetValue(Number(form["gp_no"], "gp_no"), out g) || g.uNo != player.uNo || g.credited) return;
			g.credited = true;
			List<Entry> entries;
			if (g.city == 0 || !cities[g.city].rounds.TryGetValue(g.round, out entries)) return;
			Entry e = entries.FirstOrDefault(x => x.uNo == player.uNo);
			if (e == null) return;
			e.infection += Number(form["infection"] ?? "0", "infection");
			e.distance += Number(form["distance"] ?? "0", "distance");
		}
	}
}
