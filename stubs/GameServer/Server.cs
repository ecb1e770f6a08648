// Stand-in for the game's server (not the real one): a small HTTP server on 127.0.0.1 that answers
// every request the game makes (RequestServer's API at api.game.example, Recieve's update check at
// updates.example and the SDK's token check) from per-account state kept in memory.
// Run it:  dotnet run --project stubs/GameServer -- [port]      (default port 8399, until killed)
// and point the game at it with  http_proxy=http://127.0.0.1:<port>  (the game keeps its hosts and
// sends absolute-form requests here; routing is on the path). From tests: Server.Start(0), .Port, .Stop().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace GameServer
{
    public sealed class Server
    {
        // The protocol's AES-128-CBC/PKCS7 key and IV for the "sign" field (RequestServer.Request).
        const string AesKey = "AES_KEY_16_BYTES";
        const string AesIv = "AES_IV_16_BYTES_";

        const int Coins = 2101700, King = 2101701, Life = 2101702, Bomb = 2101703, Colour = 2101704,
            Bottled = 2101705, AddMoves = 2101706, Exchange = 2101707, Brush = 2101708;
        static readonly int[] PropIds = { Coins, King, Life, Bomb, Colour, Bottled, AddMoves, Exchange, Brush };

        // Coin prices the game shows and checks before it asks to convert: _storePanel.init (map store)
        // and UIControllerGame's buy panel (in a level). UIView2's shop reads its prices from its view.
        static readonly Dictionary<int, int> Prices = new Dictionary<int, int>
        {
            { Colour, 3000 }, { Bottled, 1000 }, { King, 5000 }, { Life, 5000 },
            { Bomb, 1000 }, { Brush, 3000 }, { Exchange, 2000 }, { AddMoves, 5000 },
        };
        // One purchase is a pack of 3 (GameController.SaveData adds 3, lifeCtrl.addlife(3)); the Brush
        // is a permanent prop owned once (SaveData sets Brush_num to 1).
        const int PackSize = 3;
        const int StartCoins = 1000, StartLives = 5;

        static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        readonly object gate = new object();
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly TextWriter log;
        WebApplication app;

        public int Port { get; private set; }

        Server(TextWriter log)
        {
            this.log = log;
        }

        /// <summary>Starts a server on 127.0.0.1:port (0 picks a free port; see Port).</summary>
        public static Server Start(int port)
        {
            return Start(port, null);
        }

        internal static Server Start(int port, TextWriter log)
        {
            Server server = new Server(log);
            WebApplicationBuilder builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
            builder.WebHost.UseKestrelCore();
            // No console lifetime: Ctrl+C and SIGTERM keep their default action (end the process),
            // and a test process that hosts the server keeps its own signal handling.
            builder.Services.AddSingleton<IHostLifetime, PlainLifetime>();
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            server.app = builder.Build();
            server.app.Run(server.Handle);
            Task.Run(() => server.app.StartAsync()).GetAwaiter().GetResult();
            server.Port = new Uri(server.app.Urls.First()).Port;
            return server;
        }

        public void Stop()
        {
            WebApplication running = Interlocked.Exchange(ref app, null);
            if (running != null)
            {
                Task.Run(async () =>
                {
                    await running.StopAsync();
                    await running.DisposeAsync();
                }).GetAwaiter().GetResult();
            }
        }

        sealed class PlainLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }

            public Task StopAsync(CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }
        }

        sealed class Account
        {
            public string Nickname = "";
            public readonly Dictionary<int, int> Props = new Dictionary<int, int>();
            public readonly SortedDictionary<int, int> BestScores = new SortedDictionary<int, int>();
            public readonly HashSet<DateTime> SignedDays = new HashSet<DateTime>();
            public DateTime LastSign = DateTime.MinValue;
            public int Streak;

            public int Count(int propId)
            {
                int num;
                return Props.TryGetValue(propId, out num) ? num : 0;
            }
        }

        // ---- HTTP ----

        async Task Handle(HttpContext context)
        {
            HttpRequest request = context.Request;
            string path = request.Path.Value ?? "";
            int status = 200;
            string detail = "";
            JsonObject reply;
            try
            {
                IFormCollection form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
                if (!HttpMethods.IsPost(request.Method))
                {
                    status = 405;
                    reply = Fail("POST only");
                }
                else if (path == "/api/update/morestrong")
                {
                    detail = "client=" + form["client"] + " identify=" + form["identify"];
                    reply = new JsonObject
                    {
                        ["code"] = 1,
                        ["msg"] = "ok",
                        ["data"] = new JsonObject
                        {
                            ["update_version"] = "1.0",
                            ["update_url"] = "http://updates.example/download",
                            ["update_tips"] = "已是最新版本",
                        },
                    };
                }
                else if (path == "/api/token/check")
                {
                    detail = "appId=" + form["appId"] + " uid=" + form["uid"];
                    bool valid = !string.IsNullOrEmpty(form["appId"]) && !string.IsNullOrEmpty(form["uid"])
                        && !string.IsNullOrEmpty(form["token"]);
                    reply = valid
                        ? new JsonObject { ["valid"] = "true" }
                        : new JsonObject { ["valid"] = "false", ["error"] = "缺少token，appId、uid不能为空" };
                }
                else if (path.StartsWith("/api/", StringComparison.Ordinal))
                {
                    string body;
                    reply = Api(path, form["sign"], out body, ref status);
                    detail = body ?? "";
                }
                else
                {
                    status = 404;
                    reply = Fail("unknown path");
                }
            }
            catch (Exception e)
            {
                status = 500;
                reply = Fail(e.Message);
            }

            if (log != null)
            {
                JsonNode code;
                string result = reply.TryGetPropertyValue("code", out code) ? "code " + code.ToJsonString()
                    : reply.ToJsonString(JsonOut);
                log.WriteLine("{0:HH:mm:ss} {1} {2}{3} {4} -> {5} {6}", DateTime.Now, request.Method,
                    request.Host.Value, path, detail, status, result);
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.WriteAsync(reply.ToJsonString(JsonOut));
        }

        // ---- RequestServer's API: form field "sign" = Base64(AES(JSON body)) ----

        JsonObject Api(string path, string sign, out string body, ref int status)
        {
            body = null;
            if (string.IsNullOrEmpty(sign))
            {
                return Fail("缺少sign");
            }
            JsonElement json;
            try
            {
                body = Decrypt(sign);
                using (JsonDocument document = JsonDocument.Parse(body))
                {
                    json = document.RootElement.Clone();
                }
            }
            catch (Exception)
            {
                return Fail("sign无效");
            }
            if (json.ValueKind != JsonValueKind.Object)
            {
                return Fail("sign无效");
            }
            string name = Str(json, "account");
            if (string.IsNullOrEmpty(name))
            {
                return Fail("缺少account");
            }

            lock (gate)
            {
                Account account = Find(name);
                switch (path)
                {
                    case "/api/init/data": return InitData(account, json);
                    case "/api/customs/pass": return PassLevel(account, json);
                    case "/api/customs/readCustoms": return Ok(new JsonObject { ["customs_data"] = CustomsData(account) });
                    case "/api/customs/scorerank": return ScoreRank(json);
                    case "/api/sign/in": return SignIn(account, json);
                    case "/api/resource/propsConvert": return PropsConvert(account, json);
                    case "/api/resource/propsDeduct": return PropsDeduct(account, json);
                    case "/api/resource/showProps": return ShowProps(account, json);
                    case "/api/resource/payForGold": return PayForGold(account, json);
                    case "/api/resource/propsRecovery": return PropsRecovery(account, json);
                    case "/api/advert/advert_control": return Ok(new JsonObject { ["show"] = true });
                }
            }
            status = 404;
            return Fail("unknown path");
        }

        Account Find(string name)
        {
            Account account;
            if (!accounts.TryGetValue(name, out account))
            {
                account = new Account();
                account.Props[Coins] = StartCoins;
                account.Props[Life] = StartLives;
                accounts[name] = account;
            }
            return account;
        }

        JsonObject InitData(Account account, JsonElement json)
        {
            string nickname = Str(json, "nickname");
            if (!string.IsNullOrEmpty(nickname))
            {
                account.Nickname = nickname;
            }
            DateTime today = DateTime.Now.Date;
            JsonArray resources = new JsonArray();
            foreach (int id in PropIds)
            {
                resources.Add(new JsonObject { ["props_id"] = id, ["num"] = account.Count(id) });
            }
            JsonArray signInfo = new JsonArray();
            IEnumerable<DateTime> thisMonth = account.SignedDays.Where(d => d.Year == today.Year && d.Month == today.Month);
            foreach (DateTime day in thisMonth.OrderBy(d => d))
            {
                signInfo.Add(day.Day);
            }
            return Ok(new JsonObject
            {
                ["resources"] = resources,
                ["customs_data"] = CustomsData(account),
                ["sign_info"] = signInfo,
                ["is_sign"] = account.SignedDays.Contains(today),
                ["success_sign"] = CurrentStreak(account, today),
            });
        }

        static JsonObject CustomsData(Account account)
        {
            JsonObject customs = new JsonObject();
            foreach (KeyValuePair<int, int> level in account.BestScores)
            {
                customs[level.Key.ToString(CultureInfo.InvariantCulture)] = level.Value;
            }
            return customs;
        }

        static JsonObject PassLevel(Account account, JsonElement json)
        {
            int customs, score;
            if (!Int(json, "customs", out customs) || customs < 1 || !Int(json, "score", out score) || score < 0)
            {
                return Fail("参数错误");
            }
            int best;
            if (!account.BestScores.TryGetValue(customs, out best) || score > best)
            {
                account.BestScores[customs] = best = score;
            }
            return Ok(new JsonObject { ["customs"] = customs, ["score"] = best });
        }

        JsonObject ScoreRank(JsonElement json)
        {
            int customs;
            if (!Int(json, "customs", out customs))
            {
                return Fail("参数错误");
            }
            var rows = accounts
                .Where(a => a.Value.BestScores.ContainsKey(customs))
                .Select(a => new
                {
                    Name = a.Value.Nickname.Length > 0 ? a.Value.Nickname : a.Key,
                    Score = a.Value.BestScores[customs],
                })
                .OrderByDescending(r => r.Score).ThenBy(r => r.Name, StringComparer.Ordinal);
            JsonArray ranking = new JsonArray();
            foreach (var row in rows)
            {
                ranking.Add(new JsonObject { ["rank"] = ranking.Count + 1, ["nickname"] = row.Name, ["score"] = row.Score });
            }
            return Ok(ranking);
        }

        static int CurrentStreak(Account account, DateTime today)
        {
            return account.LastSign == today || account.LastSign == today.AddDays(-1) ? account.Streak : 0;
        }

        // Signs today (server's local date) and grants what SignLogicController grants locally:
        // 500 coins (times rate) and a life, plus the milestone gifts of getGift/checkIfReachDays.
        static JsonObject SignIn(Account account, JsonElement json)
        {
            int day, rate;
            if (!Int(json, "day", out day) || day < 1 || day > 31)
            {
                return Fail("参数错误");
            }
            if (!Int(json, "rate", out rate) || rate < 1)
            {
                rate = 1;
            }
            DateTime today = DateTime.Now.Date;
            if (account.SignedDays.Contains(today))
            {
                return Fail("今天已经签到过了");
            }
            int streak = CurrentStreak(account, today) + 1;
            account.Streak = streak;
            account.LastSign = today;
            account.SignedDays.Add(today);

            int bombs = 0, colours = 0;
            if (streak % 5 == 0)
            {
                colours += 1;
            }
            switch (streak)
            {
                case 5: bombs += 1; colours += 1; break;
                case 10: bombs += 2; colours += 2; break;
                case 15: bombs += 3; colours += 3; break;
                case 20: bombs += 5; colours += 8; break;
                case 25: bombs += 8; colours += 10; break;
                case 30: bombs += 10; colours += 15; break;
            }
            if (streak < 30 && streak == DateTime.DaysInMonth(today.Year, today.Month))
            {
                bombs += 10;
                colours += 15;
            }
            JsonArray rewards = new JsonArray();
            int[,] gifts = { { Coins, 500 * rate }, { Life, 1 }, { Bomb, bombs }, { Colour, colours } };
            for (int i = 0; i < gifts.GetLength(0); i++)
            {
                if (gifts[i, 1] > 0)
                {
                    account.Props[gifts[i, 0]] = account.Count(gifts[i, 0]) + gifts[i, 1];
                    rewards.Add(new JsonObject { ["props_id"] = gifts[i, 0], ["num"] = gifts[i, 1] });
                }
            }
            return Ok(new JsonObject
            {
                ["day"] = today.Day,
                ["success_sign"] = streak,
                ["rewards"] = rewards,
                ["total_gold"] = account.Count(Coins),
            });
        }

        static JsonObject PropsConvert(Account account, JsonElement json)
        {
            int id, price;
            if (!Int(json, "props_id", out id) || !Prices.TryGetValue(id, out price))
            {
                return Fail("道具不存在");
            }
            if (id == Brush && account.Count(Brush) > 0)
            {
                return Fail("已经拥有该道具");
            }
            if (account.Count(Coins) < price)
            {
                return Fail("金币不足");
            }
            account.Props[Coins] = account.Count(Coins) - price;
            account.Props[id] = id == Brush ? 1 : account.Count(id) + PackSize;
            return Ok(new JsonObject { ["props_id"] = id, ["num"] = account.Count(id), ["total_gold"] = account.Count(Coins) });
        }

        static JsonObject PropsDeduct(Account account, JsonElement json)
        {
            int id, num;
            if (!Int(json, "props_id", out id) || Array.IndexOf(PropIds, id) < 0 || !Int(json, "num", out num) || num < 1)
            {
                return Fail("参数错误");
            }
            if (account.Count(id) < num)
            {
                return Fail("道具数量不足");
            }
            account.Props[id] = account.Count(id) - num;
            return Ok(new JsonObject { ["props_id"] = id, ["num"] = account.Count(id) });
        }

        static JsonObject ShowProps(Account account, JsonElement json)
        {
            int id;
            if (!Int(json, "props_id", out id) || Array.IndexOf(PropIds, id) < 0)
            {
                return Fail("道具不存在");
            }
            return Ok(new JsonObject { ["props_id"] = id, ["num"] = account.Count(id) });
        }

        static JsonObject PayForGold(Account account, JsonElement json)
        {
            int id, num;
            if (!Int(json, "props_id", out id) || id != Coins || !Int(json, "num", out num) || num < 1)
            {
                return Fail("参数错误");
            }
            account.Props[Coins] = account.Count(Coins) + num;
            return Ok(new JsonObject { ["props_id"] = Coins, ["total_gold"] = account.Count(Coins) });
        }

        static JsonObject PropsRecovery(Account account, JsonElement json)
        {
            int id, num;
            if (!Int(json, "props_id", out id) || Array.IndexOf(PropIds, id) < 0 || !Int(json, "num", out num) || num < 1)
            {
                return Fail("参数错误");
            }
            account.Props[id] = account.Count(id) + num;
            return Ok(new JsonObject { ["props_id"] = id, ["num"] = account.Count(id) });
        }

        // ---- helpers ----

        // Every API reply has code, msg, data and the server's time (seconds, as a string), which
        // RequestServer.InitDataMsg reads from the top level.
        static JsonObject Ok(JsonNode data)
        {
            return Reply(1, "ok", data);
        }

        static JsonObject Fail(string msg)
        {
            return Reply(0, msg, null);
        }

        static JsonObject Reply(int code, string msg, JsonNode data)
        {
            return new JsonObject
            {
                ["code"] = code,
                ["msg"] = msg,
                ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture),
                ["data"] = data,
            };
        }

        static string Decrypt(string sign)
        {
            // A "+" sent unencoded in a form arrives as a space.
            byte[] cipher = Convert.FromBase64String(sign.Replace(' ', '+'));
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(AesKey);
                byte[] plain = aes.DecryptCbc(cipher, Encoding.UTF8.GetBytes(AesIv), PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(plain);
            }
        }

        static string Str(JsonElement json, string name)
        {
            JsonElement value;
            if (!json.TryGetProperty(name, out value))
            {
                return null;
            }
            if (value.ValueKind == JsonValueKind.String)
            {
                return value.GetString();
            }
            return value.ValueKind == JsonValueKind.Number ? value.GetRawText() : null;
        }

        static bool Int(JsonElement json, string name, out int result)
        {
            result = 0;
            JsonElement value;
            if (!json.TryGetProperty(name, out value))
            {
                return false;
            }
            if (value.ValueKind == JsonValueKind.Number)
            {
                return value.TryGetInt32(out result);
            }
            return value.ValueKind == JsonValueKind.String
                && int.TryParse(value.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            int port = 8399;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535))
            {
                Console.Error.WriteLine("usage: GameServer [port]   (default 8399)");
                return 2;
            }
            Server server = Server.Start(port, Console.Out);
            Console.WriteLine("GameServer (stand-in) on http://127.0.0.1:{0}; run the game with http_proxy=http://127.0.0.1:{0}",
                server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
