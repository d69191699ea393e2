/*
 * Models the server-list reply: a root wrapping a list of servers, each with a name and a numeric
 * ID.
 */
using System.Collections.Generic;

namespace ClientLorraDex.Models
{
    public class ServerRoot
    {
        public List<Server> servers { get; set; }
    }
    public class Server
    {
        public string Name { get; set; }
        public int ID { get; set; }
        public Server(string name, int id)
        {
            Name = name;
            ID = id;
        }
    }
}
