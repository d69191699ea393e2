using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using ClientLorraDex;
using ClientLorraDex.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Launcher.Tests
{
    // Env is static, so every test stays in this one class, whose tests xunit runs one at a time.
    public class LauncherTests
    {
        private static readonly string StandIn = StartStandIn();
        private static readonly HttpClient Http = new HttpClient();

        public LauncherTests()
        {
            Env.API_LAUNCHER = StandIn.TrimEnd('/');
        }

        private static string StartStandIn()
        {
            // Port 0 makes the OS choose a free port. The probe is stopped so HttpListener can
            // bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = $"http://127.0.0.1:{port}/";
            LauncherApi.Program.Start(prefix);
            return prefix;
        }

        private static JObject Post(string path, string token, params (string Name, string Value)[] fields)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, StandIn + path)
            {
                Content = new FormUrlEncodedContent(fields.ToDictionary(f => f.Name, f => f.Value))
            };
            request.Headers.Add("Authorization", "Bearer " + token);
            // Send is the synchronous HttpClient call, so the tests need no async code.
            return JObject.Parse(Http.Send(request).Content.ReadAsStringAsync().Result);
        }

        private static UserModelView SignIn()
        {
            var userModelView = new UserModelView
            {
                Token = Post("api/login", null, ("username", "player1"), ("password", "secret1"))["token"].ToString()
            };
            userModelView.TakeInfo();
            return userModelView;
        }

        [Fact]
        public void Profile_FillsUserForAValidTokenOnly()
        {
            UserModelView userModelView = SignIn();
            Assert.Equal("player1", userModelView.User.username);
            Assert.Equal(500000, userModelView.User.money);

            userModelView.Token = "wrong";
            userModelView.TakeInfo();
            Assert.Null(userModelView.User);
        }

        [Fact]
        public void ServerList_HoldsTheApisServersElseTheDefaultOne()
        {
            Assert.Equal(new[] { (1, "Server 1"), (2, "Server 2") },
                new ServerListViewModel().Servers.Select(s => (s.ID, s.Name)));

            Env.API_LAUNCHER = StandIn + "missing";
            var fallback = Assert.Single(new ServerListViewModel().Servers);
            Assert.Equal(("Default Server", 1001), (fallback.Name, fallback.ID));
        }

        [Fact]
        public void Play_StartsTheFlashPlayerWithTheUserAndTheServersLink()
        {
            string log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("FLASH_LOG", log);
            string folder = AppContext.BaseDirectory;
            // Walks up from the test output folder until the stubs/flashplayer file is found.
            while (!File.Exists(Path.Combine(folder, "stubs", "flashplayer")))
            {
                // TrimEnd matters: for a path ending in '/', GetDirectoryName returns the same
                // folder and the loop would never move up.
                folder = Path.GetDirectoryName(folder.TrimEnd('/'));
            }
            Env.FLASH_PLAYER = Path.Combine(folder, "stubs", "flashplayer");
            var viewModel = new ServerListViewModel { UserModelView = SignIn() };

            // An unknown server gets an error reply with no link: nothing starts and nothing throws.
            viewModel.ConnectCommand.Execute(99);
            viewModel.ConnectCommand.Execute(2);

            string link = Post("api/play", viewModel.UserModelView.Token, ("server_id", "2"))["url"].ToString();
            // The player runs on its own: give it up to five seconds to write its line.
            for (int i = 0; i < 50 && new FileInfo(log).Length == 0; i++)
            {
                Thread.Sleep(100);
            }
            // The log is expected to hold the user first and then the link.
            Assert.Equal("player1 " + link, File.ReadAllText(log).Trim());
        }

        [Fact]
        public void TopUpQr_JoinsEndpointAmountBankCodeAndUserId()
        {
            Env.API_ENDPOINT_BANK = "https://qr.bank.example/image?account=0123456789";
            Env.CODE_BANK = "LD";
            var viewModel = new AutoBankViewModel { UserModelView = SignIn(), Coin = 50000 };

            viewModel.ShowQR.Execute(null);

            // The amount is 50000, the bank code is "LD", and player1's id is 1, so addInfo is
            // "LD1".
            Assert.Equal("https://qr.bank.example/image?account=0123456789&amount=50000&addInfo=LD1", viewModel.QRCode);
        }
    }
}
