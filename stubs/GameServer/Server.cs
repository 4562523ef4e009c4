// Stand-in of the game's server: a small HTTP server on 127.0.0.1 that answers the game's protocol
// requests (one Protocol_Request_Root JSON per POST) with a Protocol_Response_Root JSON, doing the
// work itself on data kept in memory. Its balance, localization and cross-promotion tables are the
// JSON files in Data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>
	/// The protocol numbers as the game numbers them (DefineType.Protocol, by position).
	/// </summary>
	public enum Protocol
	{
		VersionCheck_v1 = 0,
		Login_v1 = 1,
		Create_v1 = 2,
		SocialLogin_v1 = 3,
		UpdateRank_v1 = 4,
		GetRank_v1 = 5,
		RegistNickName_v1 = 6,
		UpdateLevel_v1 = 7,
		UpdateItem_v1 = 8,
		GetGhostPlay_v1 = 9,
		UpdateGhostPlay_v1 = 10,
		UpdateSkill_v1 = 11,
		UpdateStatus_v1 = 12,
		UpdateRank_v2 = 13,
		GetRank_v2 = 14,
		GetHallofFrame_v2 = 15
	}

	/// <summary>
	/// The reply codes as the game numbers them (DefineType.ResponseCode, by position).
	/// </summary>
	public enum ResponseCode
	{
		Success = 0,
		Fail = 1,
		LoginFail = 2,
		AlreadyUser = 3,
		NotFindUser = 4,
		OverAddCount = 5,
		Pass = 6
	}

	/// <summary>
	/// One user, found by the device id that created it (or that a social login moved to it).
	/// </summary>
	public class User
	{
		public int UniqueID;
		public string NickName;
		public int Coin;
		public int Jewel;
		public List<KeyValuePair<int, int>> Items = new List<KeyValuePair<int, int>> ();
		public string SocialID;

		public bool Ranked;
		public int BestScore;
		public int BestKill;
		public DateTime BestDate;
	}

	public class Server
	{
		const int TopRankCount = 100;
		const int HallofFameWeeks = 10;
		const int HallofFamePerWeek = 3;
		const int NickNameMaxLength = 9;

		readonly object gate = new object ();
		readonly string dataFolder;

		readonly Dictionary<string, User> usersByDevice = new Dictionary<string, User> ();
		readonly List<User> users = new List<User> ();
		int nextUniqueID = 1001;

		// Best record of each user in each week (week start, UTC Monday), for the hall of fame.
		readonly Dictionary<DateTime, Dictionary<User, WeekRecord>> weeks = new Dictionary<DateTime, Dictionary<User, WeekRecord>> ();

		HttpListener listener;
		Task loop;

		JObject balanceTable;
		JObject localizationTable;
		JObject crosspromotionTable;

		/// <summary>
		/// The bound address, e.g. "http://127.0.0.1:5123/"; the game posts its requests here.
		/// </summary>
		public string Url { get; private set; }

		public int Port { get; private set; }

		/// <summary>
		/// Gets a line per request when set.
		/// </summary>
		public Action<string> Log;

		/// <summary>
		/// Clock of the server (UTC); tests may replace it.
		/// </summary>
		public Func<DateTime> Now = () => DateTime.UtcNow;

		class WeekRecord
		{
			public int Score;
			public int Kill;
			public DateTime Date;
		}

		public Server () : this (null)
		{
		}

		/// <summary>
		/// dataFolder holds Balance.json, Localization.json, Crosspromotion.json, Users.json and the
		/// placeholder images; by default the Data folder beside this assembly.
		/// </summary>
		public Server (string dataFolder)
		{
			this.dataFolder = dataFolder ?? DefaultDataFolder ();
		}

		static string DefaultDataFolder ()
		{
			string beside = Path.Combine (Path.GetDirectoryName (typeof (Server).Assembly.Location) ?? ".", "Data");
			if (Directory.Exists (beside)) {
				return beside;
			}
			return Path.Combine (AppContext.BaseDirectory, "Data");
		}

		public bool IsRunning
		{
			get { return listener != null && listener.IsListening; }
		}

		/// <summary>
		/// Listens on 127.0.0.1 at port, or at a free port when port is 0. Users kept from an
		/// earlier Start stay, as a real server keeps its database across a restart.
		/// </summary>
		public void Start (int port)
		{
			if (IsRunning) {
				throw new InvalidOperationException ("The game server stand-in is already running at " + Url);
			}

			LoadData ();

			HttpListenerException lastError = null;
			for (int attempt = 0; attempt < 10; attempt++) {
				int tryPort = port != 0 ? port : FreePort ();
				HttpListener l = new HttpListener ();
				l.Prefixes.Add ("http://127.0.0.1:" + tryPort + "/");
				try {
					l.Start ();
				} catch (HttpListenerException e) {
					lastError = e;
					l.Close ();
					if (port != 0) {
						break;
					}
					continue;
				}

				listener = l;
				Port = tryPort;
				Url = "http://127.0.0.1:" + tryPort + "/";
				loop = Task.Run (() => Loop (l));
				return;
			}

			throw new InvalidOperationException ("The game server stand-in could not listen on port " + port, lastError);
		}

		public void Stop ()
		{
			HttpListener l = listener;
			listener = null;
			if (l != null) {
				try {
					l.Stop ();
					l.Close ();
				} catch (ObjectDisposedException) {
				}
			}
			if (loop != null) {
				try {
					loop.Wait (TimeSpan.FromSeconds (5));
				} catch (AggregateException) {
				}
				loop = null;
			}
		}

		static int FreePort ()
		{
			TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint) probe.LocalEndpoint).Port;
			probe.Stop ();
			return port;
		}

		async Task Loop (HttpListener l)
		{
			while (l.IsListening) {
				HttpListenerContext context;
				try {
					context = await l.GetContextAsync ().ConfigureAwait (false);
				} catch (Exception) {
					break;
				}
				_ = Task.Run (() => Serve (context));
			}
		}

		void Serve (HttpListenerContext context)
		{
			try {
				HttpListenerRequest request = context.Request;
				string path = request.Url.AbsolutePath;

				if (request.HttpMethod == "POST") {
					string body;
					using (StreamReader reader = new StreamReader (request.InputStream, Encoding.UTF8)) {
						body = reader.ReadToEnd ();
					}
					string reply;
					lock (gate) {
						reply = Answer (body);
					}
					Write (context, 200, "application/json", Encoding.UTF8.GetBytes (reply));
				} else if (path == "/images/crosspromotion_l.png" || path == "/images/crosspromotion_s.png") {
					Write (context, 200, "image/png", File.ReadAllBytes (Path.Combine (dataFolder, path.Substring (8))));
				} else if (path.StartsWith ("/store/")) {
					Write (context, 200, "text/plain", Encoding.UTF8.GetBytes ("Store page stand-in for " + path.Substring (7) + "\n"));
				} else if (path == "/") {
					Write (context, 200, "text/plain", Encoding.UTF8.GetBytes ("Game server stand-in\n"));
				} else {
					Write (context, 404, "text/plain", Encoding.UTF8.GetBytes ("Not found\n"));
				}
			} catch (Exception e) {
				if (Log != null) {
					Log ("error: " + e.Message);
				}
				try {
					context.Response.Abort ();
				} catch (Exception) {
				}
			}
		}

		static void Write (HttpListenerContext context, int status, string contentType, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write (body, 0, body.Length);
			context.Response.OutputStream.Close ();
		}

		#region Tables

		void LoadData ()
		{
			balanceTable = ReadTable ("Balance.json");
			localizationTable = ReadTable ("Localization.json");
			crosspromotionTable = ReadTable ("Crosspromotion.json");

			if (users.Count == 0) {
				foreach (JObject u in ReadTable ("Users.json") ["Users"]) {
					User user = new User { UniqueID = nextUniqueID++, NickName = Text (u, "NickName") };
					users.Add (user);
					Record (user, Number (u, "BestScore"), Number (u, "BestKill"));
				}
			}
		}

		JObject ReadTable (string fileName)
		{
			string path = Path.Combine (dataFolder, fileName);
			if (!File.Exists (path)) {
				throw new FileNotFoundException ("The game server stand-in's data file is missing", path);
			}
			JObject table = JObject.Parse (File.ReadAllText (path));
			// Keys starting with '_' are remarks in the files, not data.
			foreach (JProperty remark in table.Properties ().Where (p => p.Name.StartsWith ("_")).ToList ()) {
				remark.Remove ();
			}
			return table;
		}

		/// <summary>
		/// The balance table as the game's PData_Balance: each key with its value as a string
		/// (objects and arrays as compact JSON, which the game's readers parse again).
		/// </summary>
		JObject BalanceData ()
		{
			JArray list = new JArray ();
			foreach (JProperty p in ((JObject) balanceTable ["Balance"]).Properties ()) {
				string value = p.Value.Type == JTokenType.String ? (string) p.Value : p.Value.ToString (Formatting.None);
				list.Add (new JObject (new JProperty ("KeyData", p.Name), new JProperty ("ValueData", value)));
			}
			return new JObject (
				new JProperty ("BalanceDataVersion", balanceTable ["BalanceDataVersion"]),
				new JProperty ("BalanceDataList", list));
		}

		/// <summary>
		/// The cross-promotion table with "{server}" in its URLs replaced by this server's address.
		/// </summary>
		JObject CrosspromotionData ()
		{
			return JObject.Parse (crosspromotionTable.ToString (Formatting.None).Replace ("{server}", Url));
		}

		#endregion

		#region Protocols

		/// <summary>
		/// Answers one request body (a Protocol_Request_Root) with a Protocol_Response_Root.
		/// </summary>
		string Answer (string body)
		{
			ResponseCode code;
			object reply = new JObject ();
			string error = null;
			string protocolName = "?";

			try {
				JObject root = JObject.Parse (body);
				Protocol protocol = ReadProtocol (root ["ProtocolType"]);
				protocolName = protocol.ToString ();
				string inner = (string) root ["JSONProtocol"];
				JObject req = string.IsNullOrEmpty (inner) ? new JObject () : JObject.Parse (inner);

				code = Dispatch (protocol, req, ref reply, ref error);

				if (Log != null) {
					Log (protocolName + " " + Text (req, "DeviceID") + " -> " + code + (error != null ? " (" + error + ")" : ""));
				}
			} catch (Exception e) {
				code = ResponseCode.Fail;
				error = "Bad request: " + e.Message;
				if (Log != null) {
					Log (protocolName + " -> " + code + " (" + error + ")");
				}
			}

			JObject response = new JObject (
				new JProperty ("rCode", (int) code),
				new JProperty ("JSONProtocol", JsonConvert.SerializeObject (reply)),
				new JProperty ("Error", error));
			return response.ToString (Formatting.None);
		}

		static Protocol ReadProtocol (JToken token)
		{
			if (token == null) {
				throw new FormatException ("no ProtocolType");
			}
			if (token.Type == JTokenType.Integer) {
				return (Protocol) (int) token;
			}
			return (Protocol) Enum.Parse (typeof (Protocol), (string) token);
		}

		ResponseCode Dispatch (Protocol protocol, JObject req, ref object reply, ref string error)
		{
			switch (protocol) {
			case Protocol.VersionCheck_v1:
				return VersionCheck (req, ref reply);
			case Protocol.Create_v1:
				return Create (req, ref reply);
			case Protocol.Login_v1:
				return Login (req, ref reply);
			case Protocol.SocialLogin_v1:
				return SocialLogin (req, ref reply, ref error);
			case Protocol.RegistNickName_v1:
				return RegistNickName (req, ref reply, ref error);
			case Protocol.UpdateItem_v1:
				return UpdateItem (req, ref reply);
			case Protocol.GetGhostPlay_v1:
				return GetGhostPlay (req, ref reply);
			case Protocol.UpdateRank_v2:
				return UpdateRank (req, ref reply);
			case Protocol.GetRank_v2:
				return GetRank (req, ref reply);
			case Protocol.GetHallofFrame_v2:
				return GetHallofFame (req, ref reply);
			default:
				error = "Protocol " + protocol + " is not served";
				return ResponseCode.Fail;
			}
		}

		/// <summary>
		/// There is never an update: IsUpdate false, UpdateType 0, the client's own version back.
		/// </summary>
		ResponseCode VersionCheck (JObject req, ref object reply)
		{
			reply = new {
				IsUpdate = false,
				AppVersion = Number (req, "AppVersion"),
				UpdateType = 0
			};
			return ResponseCode.Success;
		}

		/// <summary>
		/// A new user for an unknown device, with the starter character and no gold (the game's own
		/// start grants that); AlreadyUser when the device has one.
		/// </summary>
		ResponseCode Create (JObject req, ref object reply)
		{
			string deviceID = Text (req, "DeviceID");
			if (string.IsNullOrEmpty (deviceID)) {
				return ResponseCode.Fail;
			}

			User user;
			if (usersByDevice.TryGetValue (deviceID, out user)) {
				reply = new { user.UniqueID, user.NickName };
				return ResponseCode.AlreadyUser;
			}

			user = new User ();
			user.UniqueID = nextUniqueID++;
			user.NickName = "Guest" + user.UniqueID;
			user.Items.Add (new KeyValuePair<int, int> (10000, 1));

			users.Add (user);
			usersByDevice [deviceID] = user;

			reply = new { user.UniqueID, user.NickName };
			return ResponseCode.Success;
		}

		/// <summary>
		/// The user of the device with its coins and items, and the server's balance, localization
		/// and cross-promotion tables; NotFindUser for an unknown device.
		/// </summary>
		ResponseCode Login (JObject req, ref object reply)
		{
			User user = Find (req);
			if (user == null) {
				return ResponseCode.NotFindUser;
			}

			reply = new JObject (
				new JProperty ("UserInfoData", JObject.FromObject (new { user.UniqueID, user.NickName })),
				new JProperty ("GameMoneyData", JObject.FromObject (new { user.Coin, user.Jewel })),
				new JProperty ("ItemDataList", ItemList (user)),
				new JProperty ("BalanceData", BalanceData ()),
				new JProperty ("LocalizationData", localizationTable.DeepClone ()),
				new JProperty ("CrosspromotionData", CrosspromotionData ()));
			return ResponseCode.Success;
		}

		/// <summary>
		/// Links the social id (SessionID) to the device's user. When another user already holds
		/// that id, the device is moved to that user and AlreadyUser tells the game to log in again.
		/// </summary>
		ResponseCode SocialLogin (JObject req, ref object reply, ref string error)
		{
			string deviceID = Text (req, "DeviceID");
			string socialID = Text (req, "SessionID");
			if (string.IsNullOrEmpty (socialID)) {
				error = "No social id";
				return ResponseCode.Fail;
			}

			User user = Find (req);
			User holder = users.FirstOrDefault (u => u.SocialID == socialID);

			if (holder != null && holder != user) {
				usersByDevice [deviceID] = holder;
				reply = new { holder.UniqueID, holder.NickName };
				return ResponseCode.AlreadyUser;
			}
			if (user == null) {
				return ResponseCode.NotFindUser;
			}

			user.SocialID = socialID;
			reply = new { user.UniqueID, user.NickName };
			return ResponseCode.Success;
		}

		/// <summary>
		/// Sets the nickname: 1 to 9 ASCII letters or digits, not held by another user; Fail
		/// otherwise.
		/// </summary>
		ResponseCode RegistNickName (JObject req, ref object reply, ref string error)
		{
			User user = Find (req);
			if (user == null) {
				return ResponseCode.NotFindUser;
			}

			string nickName = Text (req, "NickName") ?? string.Empty;
			if (nickName.Length == 0 || nickName.Length > NickNameMaxLength || !Regex.IsMatch (nickName, "^[A-Za-z0-9]+$")) {
				error = "Nickname must be 1 to " + NickNameMaxLength + " letters or digits";
				return ResponseCode.Fail;
			}
			if (users.Any (u => u != user && string.Equals (u.NickName, nickName, StringComparison.OrdinalIgnoreCase))) {
				error = "Nickname is taken";
				return ResponseCode.Fail;
			}

			user.NickName = nickName;
			reply = new { user.NickName };
			return ResponseCode.Success;
		}

		/// <summary>
		/// Stores the item list and the coins and jewels the game sends (its whole current state).
		/// </summary>
		ResponseCode UpdateItem (JObject req, ref object reply)
		{
			User user = Find (req);
			if (user == null) {
				return ResponseCode.NotFindUser;
			}

			JArray items = req ["ItemList"] as JArray;
			if (items != null) {
				user.Items = items.OfType<JObject> ()
					.Select (i => new KeyValuePair<int, int> (Number (i, "ItemID"), Number (i, "Count")))
					.ToList ();
			}
			JObject money = req ["gameMoney"] as JObject;
			if (money != null) {
				user.Coin = Number (money, "Coin");
				user.Jewel = Number (money, "Jewel");
			}

			return ResponseCode.Success;
		}

		/// <summary>
		/// Nicknames of other users, best score first, those with a best score from MinScore to
		/// MaxScore (no upper bound when MaxScore is 0 or less), at most Count of them.
		/// </summary>
		ResponseCode GetGhostPlay (JObject req, ref object reply)
		{
			User user = Find (req);
			int minScore = Number (req, "MinScore");
			int maxScore = Number (req, "MaxScore");
			int count = Number (req, "Count");

			List<string> names = users
				.Where (u => u != user && !string.IsNullOrEmpty (u.NickName))
				.Where (u => u.BestScore >= minScore)
				.Where (u => maxScore <= 0 || u.BestScore <= maxScore)
				.OrderByDescending (u => u.BestScore)
				.ThenBy (u => u.UniqueID)
				.Take (count)
				.Select (u => u.NickName)
				.ToList ();

			reply = new { NickNameList = names };
			return ResponseCode.Success;
		}

		/// <summary>
		/// Records a finished game (Record). The reply has the best and the ranks above, at and below
		/// the user.
		/// </summary>
		ResponseCode UpdateRank (JObject req, ref object reply)
		{
			User user = Find (req);
			if (user == null) {
				return ResponseCode.NotFindUser;
			}

			bool isChange = Record (user, Number (req, "Score"), Number (req, "Kill"));

			List<User> ranking = Ranking ();
			int index = ranking.IndexOf (user);
			reply = new {
				IsChange = isChange,
				user.BestScore,
				user.BestKill,
				UpRank = index > 0 ? RankItem (ranking, index - 1) : null,
				MeRank = RankItem (ranking, index),
				DownRank = index + 1 < ranking.Count ? RankItem (ranking, index + 1) : null
			};
			return ResponseCode.Success;
		}

		/// <summary>
		/// The top of the ranking (best score first) and the user's own place, or no MyRank when
		/// the user has not sent a score yet.
		/// </summary>
		ResponseCode GetRank (JObject req, ref object reply)
		{
			User user = Find (req);
			List<User> ranking = Ranking ();
			int index = user == null ? -1 : ranking.IndexOf (user);

			List<object> top = new List<object> ();
			for (int i = 0; i < ranking.Count && i < TopRankCount; i++) {
				top.Add (RankItem (ranking, i));
			}

			reply = new {
				MyRank = index >= 0 ? RankItem (ranking, index) : null,
				TopRankList = top
			};
			return ResponseCode.Success;
		}

		/// <summary>
		/// The best players of each week, the latest week first: per week the top three by that
		/// week's best score, with the day it was made.
		/// </summary>
		ResponseCode GetHallofFame (JObject req, ref object reply)
		{
			List<object> list = new List<object> ();
			foreach (DateTime week in weeks.Keys.OrderByDescending (w => w).Take (HallofFameWeeks)) {
				int rank = 0;
				foreach (KeyValuePair<User, WeekRecord> entry in weeks [week]
					.OrderByDescending (e => e.Value.Score)
					.ThenBy (e => e.Value.Date)
					.Take (HallofFamePerWeek)) {
					rank++;
					list.Add (new {
						AchievementDate = entry.Value.Date,
						Rank = rank,
						entry.Key.NickName,
						BestScore = entry.Value.Score,
						BestKill = entry.Value.Kill
					});
				}
			}

			reply = new { HallofFameList = list };
			return ResponseCode.Success;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Records a finished game: a higher score becomes the user's best (with that game's kills)
		/// and the week's record. Tells whether the best changed.
		/// </summary>
		bool Record (User user, int score, int kill)
		{
			DateTime now = Now ();

			bool isChange = !user.Ranked || score > user.BestScore;
			if (isChange) {
				user.Ranked = true;
				user.BestScore = score;
				user.BestKill = kill;
				user.BestDate = now;
			}

			DateTime week = WeekStart (now);
			Dictionary<User, WeekRecord> records;
			if (!weeks.TryGetValue (week, out records)) {
				records = new Dictionary<User, WeekRecord> ();
				weeks [week] = records;
			}
			WeekRecord record;
			if (!records.TryGetValue (user, out record) || score > record.Score) {
				records [user] = new WeekRecord { Score = score, Kill = kill, Date = now };
			}
			return isChange;
		}

		User Find (JObject req)
		{
			string deviceID = Text (req, "DeviceID");
			User user = null;
			if (deviceID != null) {
				usersByDevice.TryGetValue (deviceID, out user);
			}
			return user;
		}

		/// <summary>
		/// Ranked users, best score first; an equal score made earlier ranks higher.
		/// </summary>
		List<User> Ranking ()
		{
			return users.Where (u => u.Ranked)
				.OrderByDescending (u => u.BestScore)
				.ThenBy (u => u.BestDate)
				.ThenBy (u => u.UniqueID)
				.ToList ();
		}

		static object RankItem (List<User> ranking, int index)
		{
			User u = ranking [index];
			return new {
				Rank = index + 1,
				u.NickName,
				u.BestScore,
				u.BestKill
			};
		}

		static JArray ItemList (User user)
		{
			return new JArray (user.Items.Select (i => new JObject (
				new JProperty ("ItemID", i.Key),
				new JProperty ("Count", i.Value))));
		}

		static DateTime WeekStart (DateTime utc)
		{
			DateTime day = utc.Date;
			return DateTime.SpecifyKind (day.AddDays (-(((int) day.DayOfWeek + 6) % 7)), DateTimeKind.Utc);
		}

		static string Text (JObject o, string name)
		{
			JToken t = o [name];
			return t == null || t.Type == JTokenType.Null ? null : (string) t;
		}

		static int Number (JObject o, string name)
		{
			JToken t = o [name];
			if (t == null || t.Type == JTokenType.Null) {
				return 0;
			}
			if (t.Type == JTokenType.Integer || t.Type == JTokenType.Float) {
				return (int) t;
			}
			int value;
			int.TryParse ((string) t, out value);
			return value;
		}

		#endregion
	}
}
