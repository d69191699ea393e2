// Stand-in for the launcher's web API and the game's API (a game's server, which can't be had
// here). It holds two accounts and two servers in memory and answers in the JSON shapes that the
// launcher reads. Start: dotnet run --project stubs/LauncherApi [http://127.0.0.1:5000/]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace LauncherApi
{
    public class Account
    {
        public int id { get; set; }
        public string username { get; set; }
        [JsonIgnore]
        public string password { get; set; }
        public string email { get; set; }
        public int money { get; set; }
        public string phone_number { get; set; }
        public DateTime create_at { get; set; }
    }

    public class Program
    {
        private readonly string _prefix;
        private readonly Dictionary<string, Account> _tokens = new Dictionary<string, Account>();
        private readonly List<Account> _accounts = new List<Account>
        {
            new Account { id = 1, username = "player1", password = "secret1", email = "player1@mail.example", money = 500000, phone_number = "0900000001", create_at = new DateTime(2024, 1, 15) },
            new Account { id = 2, username = "player2", password = "secret2", email = "player2@mail.example", money = 20000, phone_number = "0900000002", create_at = new DateTime(2024, 6, 1) }
        };
        private readonly Dictionary<int, string> _servers = new Dictionary<int, string> { { 1, "Server 1" }, { 2, "Server 2" } };

        private Program(string prefix) => _prefix = prefix;

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5000/";
            Start(prefix);
            Console.WriteLine($"Launcher API stand-in listening on {prefix}");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts a stand-in with fresh accounts on the prefix (ending in '/'); stop it with the
        /// listener it returns.
        /// </summary>
        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var api = new Program(prefix);
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    api.Answer(context);
                }
            });
            return listener;
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
            string auth = request.Headers["Authorization"] ?? "";
            _tokens.TryGetValue(auth.StartsWith("Bearer ") ? auth.Substring(7) : "", out Account account);
            (int status, object body) reply = (request.HttpMethod, request.Url.AbsolutePath) switch
            {
                ("GET", "/api/server") => (200, new { data = new { Qr = "https://qr.bank.example/image?account=0123456789", Zalo = "https://zalo.example/launcher", Facebook = "https://facebook.example/launcher", CodeBank = "LD" } }),
                ("GET", "/api/server-list") => (200, new { servers = _servers.Select(s => new { name = s.Value, id = s.Key }) }),
                ("POST", "/api/login") => Login(form["username"], form["password"]),
                ("GET", "/api/profile") => account == null ? Message(401, "Invalid token") : (200, new { user = account }),
                ("POST", "/api/play") => Play(account, form["server_id"]),
                ("POST", "/api/change-coins") => ChangeCoins(account, form["money"]),
                _ => Message(404, "Not found")
            };
            byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply.body));
            context.Response.StatusCode = reply.status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static (int, object) Message(int status, string message) => (status, new { message });

        private (int, object) Login(string username, string password)
        {
            Account account = _accounts.FirstOrDefault(a => a.username == username && a.password == password);
            if (account == null)
            {
                return Message(401, "Wrong username or password");
            }
            string token = Guid.NewGuid().ToString("N");
            _tokens[token] = account;
            return (200, new { token });
        }

        private (int, object) Play(Account account, string serverId)
        {
            if (account == null)
            {
                return Message(401, "Invalid token");
            }
            if (!int.TryParse(serverId, out int id) || !_servers.ContainsKey(id))
            {
                return Message(404, "Unknown server");
            }
            return (200, new { url = $"{_prefix}game/{id}?account={account.id}" });
        }

        private (int, object) ChangeCoins(Account account, string money)
        {
            if (account == null)
            {
                return Message(401, "Invalid token");
            }
            if (!int.TryParse(money, out int amount) || amount <= 0 || amount > account.money)
            {
                return Message(400, "Invalid amount");
            }
            account.money -= amount;
            return (200, new { account.money });
        }
    }
}
