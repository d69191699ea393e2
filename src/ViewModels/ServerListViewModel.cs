/*
 * Backs the server selection screen. On construction it fills an observable list of servers from
 * the launcher API. Its connect command asks the API for a play link for the chosen server and
 * starts a FlashProcess with it. Both requests run synchronously on the calling thread with a
 * five-second timeout. The UserModelView created here supplies the bearer token and username for
 * connecting.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RestSharp;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ClientLorraDex.Models;
using Newtonsoft.Json.Linq;
using System.Net;

namespace ClientLorraDex.ViewModels
{
    public class ServerListViewModel : ViewModelBase
    {
        private UserModelView _userModelView;

        public ObservableCollection<Server> Servers { get; set; }
        public UserModelView UserModelView
        {
            get => _userModelView;
            set { 
                _userModelView = value;
                OnPropertyChanged(nameof(UserModelView));
            }
        }
        public ICommand ConnectCommand { get; set; }

        public ServerListViewModel()
        {
            UserModelView = new UserModelView();
            Servers = new ObservableCollection<Server>();
            // The command parameter, typed as int, becomes the server_id sent to the play
            // endpoint.
            this.ConnectCommand = new RelayCommand<int>(this.ConnectToServer, null);
            // Runs synchronously inside the constructor, so an unresponsive server can hold up
            // creation for up to the 5000 ms timeout.
            LoadServers(); // Tải danh sách server khi khởi tạo
        }


        /// <summary>
        /// Requires UserModelView.User to be set and a response that is JSON with a "url" field.
        /// Otherwise nothing is started: errors are caught, as in LoadServers.
        /// </summary>
        private void ConnectToServer(int id)
        {
            try
            {
                RestClient restClient = new RestClient(Env.API_LAUNCHER + "/api/play");
                restClient.Timeout = 5000;
                var request = new RestRequest(Method.POST);
                // With a POST and no explicit body, RestSharp sends this parameter as form data.
                request.AddParameter("server_id", id);
                request.AddHeader("Authorization", "Bearer " + UserModelView.Token);
                var response = restClient.Execute(request).Content;
                JObject jsonResponse = JObject.Parse(response);
                string linkResponse = jsonResponse["url"].ToString();
                FlashProcess flashProcess = new FlashProcess();
                // Reading username throws if User is still null, so no process is started in that
                // case.
                flashProcess.user = UserModelView.User.username;
                flashProcess.Start(linkResponse);
            }
            catch (Exception)
            {
            }
        }

        private void LoadServers()
        {
            try
            {
                RestClient restClient = new RestClient(Env.API_LAUNCHER + "/api/server-list");
                restClient.Timeout = 5000;
                var request = new RestRequest(Method.GET);
                IRestResponse response = restClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // If the JSON has no servers key, serverList is null and the loop throws, so
                    // the catch adds the single fallback entry instead.
                    List<Server> serverList = JsonConvert.DeserializeObject<ServerRoot>(response.Content).servers;
                    // Entries are appended to whatever Servers already holds rather than replacing
                    // it.
                    foreach (var server in serverList) { 
                        Servers.Add(server);
                    }

                }
                else
                {
                    // A non-OK status, like a reply that can't be read, yields one fallback entry
                    // with ID 1001.
                    Servers.Add(new Server("Default Server", 1001));
                }

            }
            catch (Exception)
            {
                Servers.Add(new Server("Default Server", 1001));
            }
        }
    }
}
