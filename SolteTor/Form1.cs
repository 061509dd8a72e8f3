/*
 * Configures and dials a Windows RAS VPN entry from command-line arguments, running as an unseen
 * form whose Load handler does all the work and then exits. With first argument "1", it opens the
 * user phonebook (or a ras.pbk next to the executable), then updates or creates the entry named by
 * VPNName so it points at the server in the second argument, with fixed security, DNS and gateway
 * settings. With "2", it dials that entry using the second and third arguments as user name and
 * password. It then reports the outcome text to another window, found by its title, through
 * WM_COPYDATA. Both modes use the same VPNName and phonebook choice, so mode "2" dials the entry
 * that mode "1" writes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text;
using DotRas;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace SolteTor
{
    /// <summary>
    /// Form1 has no controls; its zero-size borderless layout keeps it out of sight while
    /// Form1_Load runs.
    /// </summary>
    public class Form1 : Form
    {
        private IContainer components = null;
        /// <summary>
        /// Command-line arguments kept by the constructor for Form1_Load; index 0 selects the mode,
        /// and later indexes are read without length checks.
        /// </summary>
        private string[] args;
        /// <summary>
        /// Win32 message id for WM_COPYDATA (0x4A), sent to pass a string to another process's
        /// window.
        /// </summary>
        public const int WM_COPYDATA = 74;

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);
        /// <summary>
        /// Overload used for WM_COPYDATA; it passes the structure by reference so its string stays
        /// marshalled for the duration of the call.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, uint hwndChildAfter, string lpszClass, string lpszWindow);

        /// <summary>
        /// Mirrors the Win32 COPYDATASTRUCT layout; the field order must stay as declared because
        /// the struct is marshalled sequentially.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;

            public int cbData;

            /// <summary>
            /// LPStr marshals the string as a null-terminated ANSI buffer, which is why cbData
            /// counts one extra byte.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        /// <summary>
        /// Server address; mode "1" replaces it with args[1] before writing it into the entry.
        /// </summary>
        private string VPNIP = "127.0.0.1";
        private string VPNKey = "<vpn-preshared-key>";
        /// <summary>
        /// Phonebook entry name shared by the configure and dial modes; both must use the same
        /// value to reach the same entry.
        /// </summary>
        private string VPNName = "KAILITEC";
        /// <summary>
        /// When true, both modes use ras.pbk in the application folder instead of the current
        /// user's phonebook.
        /// </summary>
        private bool pbkLocal = false;
        /// <summary>
        /// True selects RasVpnStrategy.Default; false restricts the entry to IKEv2.
        /// </summary>
        private bool autoVPNType = false;
        /// <summary>
        /// When true, the DNS servers pushed by the VPN are kept and CustomDNS/CustomDNS2 are not
        /// written.
        /// </summary>
        private bool useRemoteDns = true;
        private bool RemoteDefaultGateway = false;
        /// <summary>
        /// Parsed with IPAddress.Parse only when useRemoteDns is false, and a malformed value would
        /// throw there.
        /// </summary>
        private string CustomDNS = "223.5.5.5";
        private string CustomDNS2 = "223.6.6.6";
        private bool ConfigConnect = false;
        public Form1(string[] args)
        {
            this.args = args;
            InitializeComponent();
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            // With no arguments the process simply exits.
            if (this.args.Length > 0)
            {
                if (args[0] == "1")
                {
                    // Mode "1" requires args[1], and it is read outside any try, so it must be
                    // supplied.
                    this.VPNIP = args[1];
                    RasPhoneBook rasPhoneBook = new RasPhoneBook();
                    string pbkPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User);
                    try
                    {
                        // Any failure to open the phonebook ends the process without configuring
                        // anything.
                        if (!this.pbkLocal)
                            rasPhoneBook.Open(pbkPath);
                        else
                            rasPhoneBook.Open(Application.StartupPath + "\\ras.pbk");
                    }
                    catch
                    {
                        Application.Exit();
                        return;
                    }
                    // An existing entry is edited in place so its settings are refreshed on each
                    // run; a missing one is created in the else branch.
                    if (rasPhoneBook.Entries.Contains(this.VPNName))
                    {
                        rasPhoneBook.Entries[this.VPNName].PhoneNumber = this.VPNIP;
                        if (this.autoVPNType)
                            rasPhoneBook.Entries[this.VPNName].VpnStrategy = RasVpnStrategy.Default;
                        else
                            rasPhoneBook.Entries[this.VPNName].VpnStrategy = RasVpnStrategy.IkeV2Only;
                        rasPhoneBook.Entries[this.VPNName].EncryptionType = RasEncryptionType.Require;
                        // These settings require EAP, turn off MS-CHAPv2 and the preshared-key
                        // option, and disable auto redial. The same settings are repeated in both
                        // creation paths, so any change must be made in all three places.
                        rasPhoneBook.Entries[this.VPNName].Options.RequireEap = true;
                        rasPhoneBook.Entries[this.VPNName].Options.RequireMSChap2 = false;
                        rasPhoneBook.Entries[this.VPNName].Options.UsePreSharedKey = false;
                        rasPhoneBook.Entries[this.VPNName].Options.ReconnectIfDropped = false;
                        if (!this.useRemoteDns)
                        {
                            rasPhoneBook.Entries[this.VPNName].DnsAddress = IPAddress.Parse(this.CustomDNS);
                            rasPhoneBook.Entries[this.VPNName].DnsAddressAlt = IPAddress.Parse(this.CustomDNS2);
                        }
                        if (this.RemoteDefaultGateway)
                            rasPhoneBook.Entries[this.VPNName].Options.RemoteDefaultGateway = true;
                        else
                            rasPhoneBook.Entries[this.VPNName].Options.RemoteDefaultGateway = false;
                        // If saving the edited entry fails, the entry is deleted and rebuilt with
                        // the same settings; if the rebuild fails too, the process exits.
                        try
                        {
                            rasPhoneBook.Entries[this.VPNName].Update();
                        }
                        catch
                        {
                            try
                            {
                                // Removing the entry first keeps the later Add from colliding with
                                // the existing name.
                                rasPhoneBook.Entries.Remove(this.VPNName);
                                RasEntry item;
                                if (this.autoVPNType)
                                {
                                    item = RasEntry.CreateVpnEntry(this.VPNName, this.VPNIP, RasVpnStrategy.Default, RasDevice.Create(this.VPNName, RasDeviceType.Vpn));
                                }
                                else
                                {
                                    item = RasEntry.CreateVpnEntry(this.VPNName, this.VPNIP, RasVpnStrategy.IkeV2Only, RasDevice.Create(this.VPNName, RasDeviceType.Vpn));
                                }
                                item.EncryptionType = RasEncryptionType.Require;
                                item.Options.RequireEap = true;
                                item.Options.RequireMSChap2 = false;
                                item.Options.UsePreSharedKey = false;
                                item.Options.ReconnectIfDropped = false;
                                if (!this.useRemoteDns)
                                {
                                    item.DnsAddress = IPAddress.Parse(this.CustomDNS);
                                    item.DnsAddressAlt = IPAddress.Parse(this.CustomDNS2);
                                }
                                if (this.RemoteDefaultGateway)
                                    item.Options.RemoteDefaultGateway = true;
                                else
                                    item.Options.RemoteDefaultGateway = false;
                                rasPhoneBook.Entries.Add(item);
                                // Credentials are stored only after the entry belongs to the
                                // phonebook, so this follows Add. The preshared key is written
                                // only when an entry is created, not when an existing entry
                                // updates successfully.
                                item.UpdateCredentials(RasPreSharedKey.Client, this.VPNKey);
                            }
                            catch
                            {
                                Application.Exit();
                                return;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            RasEntry item;
                            if (this.autoVPNType)
                            {
                                item = RasEntry.CreateVpnEntry(this.VPNName, this.VPNIP, RasVpnStrategy.Default, RasDevice.Create(this.VPNName, RasDeviceType.Vpn));
                            }
                            else
                            {
                                item = RasEntry.CreateVpnEntry(this.VPNName, this.VPNIP, RasVpnStrategy.IkeV2Only, RasDevice.Create(this.VPNName, RasDeviceType.Vpn));
                            }
                            item.EncryptionType = RasEncryptionType.Require;
                            item.Options.RequireEap = true;
                            item.Options.RequireMSChap2 = false;
                            item.Options.UsePreSharedKey = false;
                            item.Options.ReconnectIfDropped = false;
                            if (!this.useRemoteDns)
                            {
                                item.DnsAddress = IPAddress.Parse(this.CustomDNS);
                                item.DnsAddressAlt = IPAddress.Parse(this.CustomDNS2);
                            }
                            if (this.RemoteDefaultGateway)
                                item.Options.RemoteDefaultGateway = true;
                            else
                                item.Options.RemoteDefaultGateway = false;
                            rasPhoneBook.Entries.Add(item);
                            item.UpdateCredentials(RasPreSharedKey.Client, this.VPNKey);
                        }
                        catch
                        {
                            Application.Exit();
                            return;
                        }
                    }
                    // After configuring, the process exits; mode "1" never dials.
                    Application.Exit();
                }
                else if (this.args[0] == "2")
                {
                    try
                    {
                        RasDialer rasDialer = new RasDialer();
                        rasDialer.EntryName = this.VPNName;
                        if (!this.pbkLocal)
                            rasDialer.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User);
                        else
                            rasDialer.PhoneBookPath = Application.StartupPath + "\\ras.pbk";
                        // Mode "2" uses args[1] and args[2] as the user name and password; if
                        // either is missing, the read throws inside the try and its message is
                        // reported.
                        rasDialer.Credentials = new NetworkCredential(args[1], args[2]);
                        // Dial blocks until the connection is up or throws, so the loop below runs
                        // only after a successful dial.
                        rasDialer.Dial();
                        // The loop scans every active RAS connection, not only this entry; each
                        // one with IP projection info triggers a "success" message and an exit
                        // request.
                        RasConnection[] activeConnections = RasConnection.GetActiveConnections();
                        foreach (RasConnection rasConnection in activeConnections)
                        {
                            RasIPInfo rasIPInfo = (RasIPInfo)rasConnection.GetProjectionInfo(RasProjectionType.IP);
                            if (rasIPInfo != null)
                            {
                                IntPtr wndHandle = FindWindow(null, "凯立联机加速器");
                                if (wndHandle != IntPtr.Zero)
                                {
                                    string sendData = "success";
                                    byte[] buffersend = Encoding.Default.GetBytes(sendData);
                                    int count = buffersend.Length;
                                    COPYDATASTRUCT copydata;
                                    copydata.dwData = (IntPtr)100;
                                    copydata.lpData = sendData;
                                    // Example: "success" encodes to 7 bytes, so cbData is 8 to
                                    // include the null terminator that LPStr marshalling adds.
                                    copydata.cbData = count + 1;
                                    SendMessage(wndHandle, WM_COPYDATA, 0, ref copydata);
                                }
                                Application.Exit();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On any failure, the exception message is sent instead of "success", so
                        // the receiving window gets the reason as text.
                        IntPtr wndHandle = FindWindow(null, "凯立联机加速器");
                        if (wndHandle != IntPtr.Zero)
                        {
                            string sendData = ex.Message;
                            byte[] buffersend = Encoding.Default.GetBytes(sendData);
                            int count = buffersend.Length;
                            COPYDATASTRUCT copydata;
                            copydata.dwData = (IntPtr)100; 
                            copydata.lpData = sendData;
                            // The size comes from the encoded bytes plus one, not the character
                            // count, because non-ASCII messages can take more bytes than
                            // characters.
                            copydata.cbData = count + 1;
                            SendMessage(wndHandle, WM_COPYDATA, 0, ref copydata);
                        }
                        Application.Exit();
                    }
                }
            }
            else
                Application.Exit();
        }
        /// <summary>
        /// Releases designer components; components stays null in this class, so only base.Dispose
        /// does work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds an empty, borderless 0x0 form and hooks Load, which is the only entry point for
        /// the work above.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(0, 0);
            FormBorderStyle = FormBorderStyle.None;
            Name = "Form1";
            Text = "Form1";
            Load += new EventHandler(Form1_Load);
            ResumeLayout(false);
        }
    }
}
