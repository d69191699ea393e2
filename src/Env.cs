using System;
using System.IO;

namespace ClientLorraDex
{
    public static class Env
    {
        // Stored by ApiController.SetQRAPI from the launcher's config.
        public static string API_ENDPOINT_BANK;
        public static string ZALO;
        public static string FACEBOOK;
        public static string CODE_BANK;

        // Each is taken from the environment variable of the same name, else its default.
        public static string API_LAUNCHER = Environment.GetEnvironmentVariable("API_LAUNCHER") ?? "https://api.launcher.example";
        public static string API_GAME = Environment.GetEnvironmentVariable("API_GAME") ?? "https://apimb.gameserver.example";
        public static string FLASH_PLAYER = Environment.GetEnvironmentVariable("FLASH_PLAYER") ?? Path.Combine(AppContext.BaseDirectory, "Flash.exe");
    }
}
