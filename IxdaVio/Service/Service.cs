using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using IxdaVio.Models;

namespace IxdaVio.Service
{
    /// <summary>
    /// The repairs that the tools panel offers, and the program's profile.
    /// </summary>
    public static class Service
    {
        /// <summary>
        /// The program's profile file, beside it.
        /// </summary>
        public static string strFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
        /// <summary>
        /// The profile section: the profile file's name without extension.
        /// </summary>
        public static string strSec = Path.GetFileNameWithoutExtension(strFilePath);

        /// <summary>
        /// The acceleration connection's phonebook entry, as the repair's failure text names it.
        /// </summary>
        private const string ConnectionName = "MIVIREX";
        private const int ERROR_CANNOT_FIND_PHONEBOOK_ENTRY = 623;

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        internal static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Hangs up the acceleration connection and deletes its entry, so that it is set up
        /// afresh. Returns 0 on success, else the RAS error code.
        /// </summary>
        public static int ResetConnection()
        {
            RASCONN[] connections = new RASCONN[16];
            connections[0].dwSize = Marshal.SizeOf(typeof(RASCONN));
            int size = connections[0].dwSize * connections.Length;
            int count;
            int result = NativeMethods.RasEnumConnections(connections, ref size, out count);
            if (result != 0)
            {
                return result;
            }
            for (int i = 0; i < count; i++)
            {
                if (connections[i].szEntryName == ConnectionName)
                {
                    NativeMethods.RasHangUp(connections[i].hrasconn);
                }
            }
            // The entry is in the phonebook beside the program when the PBK box says so.
            string phoneBook = Auth.pbkLocal ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ras.pbk") : null;
            result = NativeMethods.RasDeleteEntry(phoneBook, ConnectionName);
            return result == ERROR_CANNOT_FIND_PHONEBOOK_ENTRY ? 0 : result;
        }

        /// <summary>
        /// Runs "netsh winsock reset"; returns its exit code, 0 on success.
        /// </summary>
        public static int ResetLSP()
        {
            return Run("netsh", "winsock reset");
        }

        /// <summary>
        /// Reinstalls the TAP driver with its installer in the driver folder beside the program,
        /// off the calling thread, then calls back once with the result.
        /// </summary>
        public static void InstallTapDriver(Action<MsgBase> callback)
        {
            Task.Run(() =>
            {
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "driver");
                string installer = Path.Combine(folder, "tapinstall.exe");
                Run(installer, "remove tap0901");
                bool installed = Run(installer, "install \"" + Path.Combine(folder, "OemVista.inf") + "\" tap0901") == 0;
                callback(new MsgBase { State = installed ? MsgState.InstallTapDriverSuccess : MsgState.InstallTapDriverFailure });
            });
        }

        /// <summary>
        /// Runs a program without a window and waits for it; -1 when it can't be started.
        /// </summary>
        private static int Run(string fileName, string arguments)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(fileName, arguments);
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                using (Process p = Process.Start(info))
                {
                    p.WaitForExit();
                    return p.ExitCode;
                }
            }
            catch
            {
                return -1;
            }
        }
    }
}
