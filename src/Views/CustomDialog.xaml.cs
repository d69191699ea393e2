/*
 * Dialog of network repair actions. It can strip entries for one server name from the Windows
 * hosts file, point every active adapter's DNS at Google's public resolvers, return adapters to
 * DHCP-assigned DNS, or exit the application. Both DNS handlers take their adapter list from
 * GetNetworkInterfaceNames and launch hidden netsh processes for each adapter. Every handler
 * reports success, or the message of any caught exception, in a message box.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security;
using System.Windows;
using System.Windows.Documents;

namespace ClientLorraDex.Views
{
    public partial class CustomDialog
    {
        /// <summary>
        /// Choices the dialog can report through Result. Result starts as NULL, which means no
        /// choice has been recorded.
        /// </summary>
        public enum DialogResult
        {
            ResetHost,
            ChangeDNS,
            ClearDNS,
            Exit,
            NULL
        }

        public DialogResult Result { get; private set; } = DialogResult.NULL;

        public CustomDialog() => InitializeComponent();

        #region DNS

        /// <summary>
        /// Keeps only the hosts-file lines that do not contain the server name and rewrites the
        /// whole file. The match is a substring test, so comment lines and longer names that
        /// contain it are removed too. Writing the hosts file normally needs administrator rights,
        /// and a refusal ends up in the catch.
        /// </summary>
        void ResetHost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string systemPath = Environment.GetFolderPath(
                    Environment.SpecialFolder.System
                );
                // On a default install this resolves to C:\Windows\System32\drivers\etc\hosts.
                string hostFilePath = Path.Combine(
                    systemPath,
                    "drivers/etc/hosts"
                );

                if (File.Exists(hostFilePath))
                {
                    string[] hostsLines = File.ReadAllLines(hostFilePath);

                    string webToRemove = "gameserver.example";

                    string[] updatedHostsLines = hostsLines
                        .Where(line => !line.Contains(webToRemove))
                        .ToArray();

                    File.WriteAllLines(hostFilePath, updatedHostsLines);

                    MessageBox.Show(
                        "Đã xóa mục chặn trong file host thành công!\nHãy khởi động lại game nhé.",
                        "Thành công",
                        MessageBoxButton.OK,
                        MessageBoxImage.Information
                    );
                }
                else
                {
                    MessageBox.Show(
                        "Không tìm thấy file host!",
                        "Lỗi",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                    );

                    // After reporting the file as missing, this creates it empty, so the next
                    // click takes the other branch and finds nothing to remove.
                    File.AppendAllText(hostFilePath, "");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    $"Đã xảy ra lỗi khi chỉnh sửa file host: {ex.Message}",
                    "Lỗi",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                );
            }
        }


        void ChangeDNS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<string> networkInterfaceNames = GetNetworkInterfaceNames();


                foreach (string networkInterfaceName in networkInterfaceNames)
                {
                    // The name sits inside quotes in the argument string, so a quote within it
                    // would end the name early; stripping quotes prevents that.
                    string safeName = networkInterfaceName.Replace("\"", string.Empty);
                    // If a launch fails it throws into the catch, so any adapters after that one
                    // are left unchanged.
                    ProcessStartInfo psi = new ProcessStartInfo("netsh.exe")
                    {
                        UseShellExecute = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments = $@"interface ip set dns ""{safeName}"" static 8.8.8.8 primary"
                    };
                    // Order matters: "set" replaces the adapter's whole DNS list, so it has to run
                    // before "add" appends the secondary server. Waiting for it to exit keeps the
                    // two runs from overlapping.
                    using Process setRun = Process.Start(psi);
                    setRun?.WaitForExit();

                    // Reuses the same start info. Only Arguments changes between the two launches.
                    // Disposing the Process object releases its handle; netsh runs on.
                    psi.Arguments = $@"interface ip add dns ""{safeName}"" 8.8.4.4 index=2";
                    Process.Start(psi)?.Dispose();
                }

                // The "add" run is not waited for, so this appears before netsh finishes and
                // regardless of its outcome. It also appears when no adapter qualified.
                MessageBox.Show("Đã đổi DNS sang Google (8.8.8.8 và 8.8.4.4) thành công!\nHãy khởi động lại game nhé.",
                    "Thành công", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Đã xảy ra lỗi khi đổi DNS: {ex.Message}", "Lỗi", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Switches each qualifying adapter back to DHCP-assigned DNS. The runs are started without
        /// waiting, so they can overlap, and the success message is shown without regard to their
        /// outcome.
        /// </summary>
        void ClearDNS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<string> networkInterfaceNames = GetNetworkInterfaceNames();

                foreach (string networkInterfaceName in networkInterfaceNames)
                {
                    string safeName = networkInterfaceName.Replace("\"", string.Empty);
                    ProcessStartInfo psi = new ProcessStartInfo("netsh.exe")
                    {
                        UseShellExecute = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments = $@"interface ip set dns ""{safeName}"" dhcp"
                    };
                    Process.Start(psi)?.Dispose();
                }
                
                MessageBox.Show("Đã reset DNS về tự động thành công!", "Thành công", MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Đã xảy ra lỗi khi reset DNS: {ex.Message}", "Lỗi", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        void Exit_Click(object sender, RoutedEventArgs e)
        {
            // Environment.Exit ends the process with exit code 0 and does not return.
            Environment.Exit(0);
            Close();
        }

        /// <summary>
        /// Collects the connection names of adapters that are up, leaving out loopback and tunnel
        /// types; netsh identifies adapters by this name. An empty list means the DNS handlers run
        /// no commands.
        /// </summary>
        private List<string> GetNetworkInterfaceNames()
        {
            List<string> networkInterfaceNames = new List<string>();

            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up &&
                    networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                    networkInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                {
                    networkInterfaceNames.Add(networkInterface.Name);
                }
            }

            return networkInterfaceNames;
        }

        #endregion
    }

}
