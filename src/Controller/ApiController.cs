/*
 * Fetches launcher settings from the server endpoint and copies the QR, Zalo, Facebook and
 * bank-code values into shared static Env fields, which later code reads. Any failure shuts the
 * WPF application down. That includes an unreachable server, a body that is not JSON, or a reply
 * without a data object.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Windows;

namespace ClientLorraDex.Controller
{
    public class ApiController
    {
        public static bool SetQRAPI()
        {
            try
            {
                var restClient = new RestClient(Env.API_LAUNCHER + "/api/server");
                restClient.Timeout = 5000;
                var request = new RestRequest(Method.GET);
                var response = restClient.Execute(request).Content;
                Server api = JsonConvert.DeserializeObject<Server>(response);
                Env.API_ENDPOINT_BANK = api.data.Qr;
                Env.ZALO = api.data.Zalo;
                Env.FACEBOOK = api.data.Facebook;
                Env.CODE_BANK = api.data.CodeBank;
                return true;
            }
            catch (Exception)
            {
                // Shutdown is invoked through the application dispatcher, so it runs on the UI
                // thread whichever thread called this; the caller still receives false.
                Application.Current.Dispatcher.Invoke(() => {
                    Application.Current.Shutdown();
                });
                return false;
            }
        }

        /// <summary>
        /// Mirrors the JSON reply; Newtonsoft fills these properties by matching their names to the
        /// keys.
        /// </summary>
        public class Server
        {
            public Data data { get; set; }
            public class Data
            {
                public string Qr { get; set; }
                public string Zalo { get; set; }
                public string Facebook { get; set; }
                public string CodeBank { get; set; }
            }
        }
    }
}
