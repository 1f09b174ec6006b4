// Stand-in of the game's server: HTTP on 127.0.0.1 speaking the client's XORed form-post protocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        public const string ControllerPath = "api/";
        const string XorKey = "XOR_KEY_PLACEHOLDER";

        public class ReceivedCall
        {
            public string Action;
            public string Request;
            public string SessionId;
        }

        public class Refused : Exception
        {
            public Refused(string message) : base(message) { }
        }

        readonly Dictionary<string, Func<JToken, string, JToken>> actions;
        readonly object gate = new object();
        readonly ManualResetEventSlim released = new ManualResetEventSlim(true);
        HttpListener listener;

        public ServerData Data { get; private set; }
        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
        public string ControllerUrl { get { return BaseUrl + ControllerPath; } }
        // Every call received (action, decoded request, deviceid header), for tests to read.
        public readonly List<ReceivedCall> Calls = new List<ReceivedCall>();
        // action -> message: that action is refused with the message while the entry exists.
        public readonly Dictionary<string, string> Refusals = new Dictionary<string, string>();

        // While true, requests wait unanswered (a slow server); set false to let them through.
        public bool HoldReplies
        {
            get { return !released.IsSet; }
            set { if (value) released.Reset(); else released.Set(); }
        }

        public GameServer(string seedPath = null)
        {
            Data = new ServerData(seedPath ?? Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "seed.json"));
            actions = new Dictionary<string, Func<JToken, string, JToken>>
            {
                { "login", Login },
                { "mission_result", MissionResult },
                { "sync", Sync },
                { "add_item", AddItem },
                { "upgrade_item", UpgradeItem },
                { "update_inventory", UpdateInventory },
                { "upgrade_hq", UpgradeHq },
                { "rush", Rush },
                { "avail_offer", AvailOffer },
                { "update_player_info", UpdatePlayerInfo },
                { "get_news", GetNews },
                { "get_matches", GetMatches },
                { "get_target_base", GetTargetBase },
                { "battle_result", BattleResult },
                { "garage_leaderboard", GarageLeaderboard },
                { "garage_mission_start", GarageMissionStart },
                { "garage_buy_refill", GarageBuyRefill },
                { "garage_upgrade_items", GarageUpgradeItems },
                { "get_daily_mission", GetDailyMission },
                { "update_daily_mission_status", UpdateDailyMissionStatus },
            };
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start(int port)
        {
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            HttpListener current = listener;
            Task.Run(() => AcceptLoop(current));
        }

        public void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
            HoldReplies = false;
        }

        async Task AcceptLoop(HttpListener current)
        {
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await current.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            try
            {
                HttpListenerRequest request = context.Request;
                string path = request.Url.AbsolutePath.TrimStart('/');
                if (request.HttpMethod == "GET" && path == string.Empty)
                {
                    Write(context, 200, "OK");
                    return;
                }
                if (request.HttpMethod != "POST" || !path.StartsWith(ControllerPath))
                {
                    Write(context, 404, "Not found");
                    return;
                }
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                string data = Xor(HttpUtility.ParseQueryString(body)["data"] ?? string.Empty);
                released.Wait();
                Write(context, 200, Xor(Answer(path.Substring(ControllerPath.Length), data, request.Headers["deviceid"])));
            }
            catch (Exception)
            {
                try { context.Response.Abort(); } catch (Exception) { }
            }
        }

        static void Write(HttpListenerContext context, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        // The client's transport encoding: each character XORed with every key character (its own inverse).
        public static string Xor(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                char x = c;
                foreach (char k in XorKey)
                    x = (char)(x ^ k);
                result.Append(x);
            }
            return result.ToString();
        }

        // Runs one action on the decoded request and returns the reply envelope {status, message, data}.
        public string Answer(string action, string request, string sessionId)
        {
            lock (gate)
            {
                Calls.Add(new ReceivedCall { Action = action, Request = request, SessionId = sessionId });
                JObject reply = new JObject();
                try
                {
                    string refusal;
                    Func<JToken, string, JToken> handler;
                    if (Refusals.TryGetValue(action, out refusal))
                        throw new Refused(refusal);
                    if (!actions.TryGetValue(action, out handler))
                        throw new Refused("Unknown action: " + action);
                    JToken parsed = string.IsNullOrEmpty(request) ? JValue.CreateNull() : JToken.Parse(request);
                    JToken result = handler(parsed, sessionId);
                    reply["status"] = 1;
                    reply["message"] = "OK";
                    reply["data"] = result;
                }
                catch (Refused e)
                {
                    reply["status"] = 0;
                    reply["message"] = e.Message;
                }
                catch (JsonException e)
                {
                    reply["status"] = 0;
                    reply["message"] = "Bad request: " + e.Message;
                }
                return reply.ToString(Formatting.None);
            }
        }
    }
}
