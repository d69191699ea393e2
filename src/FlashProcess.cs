using System.Diagnostics;

namespace ClientLorraDex
{
    /// <summary>
    /// Starts the game's Flash player program (Env.FLASH_PLAYER) with the play link and the user
    /// name as its two arguments. The launcher does not wait for the game to end.
    /// </summary>
    public class FlashProcess
    {
        public string user;

        public void Start(string link)
        {
            ProcessStartInfo psi = new ProcessStartInfo(Env.FLASH_PLAYER);
            psi.ArgumentList.Add(link);
            psi.ArgumentList.Add(user);
            Process.Start(psi);
        }
    }
}
