/*
 * Backs a tools panel that shows six Windows services, local network facts and the OS version, all
 * read from the shared Auth state. It also lets the user repair the connection, reset LSP,
 * reinstall the TAP driver, launch the updater, toggle two Auth flags and pick a DNS preset.
 * UserControl_Loaded runs checkService once, guarded by Auth.ServiceChecked, and restores the
 * saved DNS choice; setting a DNS button there fires its Checked handler. Each DNS handler writes
 * Auth fields, applies the servers through WMI with setLocalDNS and stores the choice in an INI
 * file through Service. The static helpers look up services by display name, validate dotted IPv4
 * text and ping a host.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using IxdaVio.Models;
using System.Text.RegularExpressions;
using System.Diagnostics;
using IxdaVio.Service;
using System.ComponentModel;

namespace IxdaVio.Windows
{
    public partial class WindowTool : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler list to a local first, so a listener removed on another thread
        /// between the null test and the call cannot cause a null call. A null propertyName, the
        /// default, is the WPF convention for all properties changed.
        /// </summary>
        protected virtual void OnPropertyChanged(
            string propertyName = null)
        {
            var pc = PropertyChanged;
            if (pc != null)
            {
                pc.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public string userIP;
        ServiceController[] Services = ServiceController.GetServices();
        public static Process ContainerProcess;
        public WindowTool()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the six service indicators and the Info and PBKLocal elements. The whole body is
        /// sent back to the UI thread with Dispatcher.Invoke, so the service queries also run
        /// there. The task only lets the Loaded handler return before this work starts.
        /// </summary>
        private void checkService()
        {
            Task.Factory.StartNew(() =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Each service goes through the same three-way test: not installed, installed
                    // but stopped, or started. Only the started case sets a background, so the
                    // other outcomes keep whatever background the element already had. An
                    // exception from the service queries skips the remaining services, but the
                    // network and OS lines below are still filled.
                    try
                    {
                        if (ISWindowsServiceInstalled("IPsec Policy Agent"))
                        {
                            if (ISStart("IPsec Policy Agent"))
                            {
                                check1.Text = "已启动";
                                // MediumSeaGreen is used here, while ButtonCheckService_Click uses
                                // SeaGreen for the same state, so the two paths show slightly
                                // different greens.
                                check1.Background = Brushes.MediumSeaGreen;
                            }
                            else
                            {
                                check1.Text = "已停止";
                            }
                        }
                        else
                        {
                            check1.Text = "未安装";
                        }

                        if (ISWindowsServiceInstalled("Remote Access Connection Manager"))
                        {
                            if (ISStart("Remote Access Connection Manager"))
                            {
                                check3.Text = "已启动";
                                check3.Background = Brushes.MediumSeaGreen;
                            }
                            else
                            {
                                check3.Text = "已停止";
                            }
                        }
                        else
                        {
                            check3.Text = "未安装";
                        }

                        if (ISWindowsServiceInstalled("Remote Access Auto Connection Manager"))
                        {
                            if (ISStart("Remote Access Auto Connection Manager"))
                            {
                                check4.Text = "已启动";
                                check4.Background = Brushes.MediumSeaGreen;
                            }
                            else
                            {
                                check4.Text = "已停止";
                            }
                        }
                        else
                        {
                            check4.Text = "未安装";
                        }

                        if (ISWindowsServiceInstalled("Secure Socket Tunneling Protocol Service"))
                        {
                            if (ISStart("Secure Socket Tunneling Protocol Service"))
                            {
                                check5.Text = "已启动";
                                check5.Background = Brushes.MediumSeaGreen;
                            }
                            else
                            {
                                check5.Text = "已停止";
                            }
                        }
                        else
                        {
                            check5.Text = "未安装";
                        }

                        if (ISWindowsServiceInstalled("Windows Event Log"))
                        {
                            if (ISStart("Windows Event Log"))
                            {
                                check6.Text = "已启动";
                                check6.Background = Brushes.MediumSeaGreen;
                            }
                            else
                            {
                                check6.Text = "已停止";
                            }
                        }
                        else
                        {
                            check6.Text = "未安装";
                        }

                        if (ISWindowsServiceInstalled("Telephony"))
                        {
                            if (ISStart("Telephony"))
                            {
                                check8.Text = "已启动";
                                check8.Background = Brushes.MediumSeaGreen;
                            }
                            else
                            {
                                check8.Text = "已停止";
                            }
                        }
                        else
                        {
                            check8.Text = "未安装";
                        }
                    }
                    catch { }

                    // These texts come from values already stored on Auth; nothing here measures
                    // the network.
                    Info3.Text = "本机  IP：" + Auth.localIP;
                    Info4.Text = "网关地址：" + Auth.localGateway;
                    Info5.Text = "首选 DNS：" + Auth.localDNS;
                    Info2.Text = "公网  IP：" + Auth.UserIP;

                    // The version parts are compared as strings. 6.1 is shown as Windows 7, 6.2
                    // and 6.3 as Windows 8/10, and major 10 as Windows 10. Any other pair, for
                    // example 5.1, leaves Info1 unchanged.
                    if (Auth.OSversionMajor == "6" && Auth.OSversionMinor == "1")
                    {
                        Info1.Text = "操作系统：Windows 7 v " + Auth.OSversionMajor + "." + Auth.OSversionMinor;
                    }
                    if (Auth.OSversionMajor == "6" && Auth.OSversionMinor == "2")
                    {
                        Info1.Text = "操作系统：Windows 8/10 v " + Auth.OSversionMajor + "." + Auth.OSversionMinor;
                    }
                    if (Auth.OSversionMajor == "6" && Auth.OSversionMinor == "3")
                    {
                        Info1.Text = "操作系统：Windows 8/10 v " + Auth.OSversionMajor + "." + Auth.OSversionMinor;
                    }
                    if (Auth.OSversionMajor == "10")
                    {
                        Info1.Text = "操作系统：Windows 10 v " + Auth.OSversionMajor + "." + Auth.OSversionMinor;
                    }

                    // PBKLocal shows the inverse of Auth.pbkLocal, so false checks the box.
                    // PBKLocal_Click keeps the same inversion when it writes back.
                    if (!Auth.pbkLocal)
                    {
                        PBKLocal.IsChecked = true;
                    }
                    else
                    {
                        PBKLocal.IsChecked = false;
                    }
                });
            });
        }

        private void button7_Click(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Acts only when Auth.ConnectionStatus is exactly "Ready"; in any other state the click
        /// does nothing. A return of 0 from ResetConnection counts as success and any other value
        /// as failure. Either way a modal message box reports the outcome.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Auth.ConnectionStatus == "Ready")
            {
                if (IxdaVio.Service.Service.ResetConnection() == 0)
                {
                    WindowMessageBox msg = new WindowMessageBox();
                    // The box sits at a fixed offset of 290 by 180 from Auth.LocationX and
                    // Auth.LocationY, so 400,300 puts it at 690,480. Every message box in this
                    // control uses the same placement.
                    msg.WindowStartupLocation = WindowStartupLocation.Manual;
                    msg.Left = Auth.LocationX + 290;
                    msg.Top = Auth.LocationY + 180;
                    msg.ShowInTaskbar = false;
                    msg.tbTitle.Text = "操作提示";
                    msg.tbInfo.Text = "修复加速连接成功!";
                    // ShowDialog blocks this handler until the user closes the box.
                    msg.ShowDialog();
                }
                else
                {
                    WindowMessageBox msg = new WindowMessageBox();
                    msg.WindowStartupLocation = WindowStartupLocation.Manual;
                    msg.Left = Auth.LocationX + 290;
                    msg.Top = Auth.LocationY + 180;
                    msg.ShowInTaskbar = false;
                    msg.tbTitle.Text = "操作提示";
                    msg.tbInfo.Text = "修复加速连接失败!请手动删除[网络共享中心-适配器设置]中的MIVIREX相关连接。";
                    msg.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as button1_Click but without the status check; 0 from ResetLSP
        /// means success. The failure text tells the user to run netsh winsock reset from an
        /// elevated prompt and then restart.
        /// </summary>
        private void Button2_Click(object sender, RoutedEventArgs e)
        {
            if (IxdaVio.Service.Service.ResetLSP() == 0)
            {
                WindowMessageBox msg = new WindowMessageBox();
                msg.WindowStartupLocation = WindowStartupLocation.Manual;
                msg.Left = Auth.LocationX + 290;
                msg.Top = Auth.LocationY + 180;
                msg.ShowInTaskbar = false;
                msg.tbTitle.Text = "操作提示";
                msg.tbInfo.Text = "修复LSP成功!";
                msg.ShowDialog();
            }
            else
            {
                WindowMessageBox msg = new WindowMessageBox();
                msg.WindowStartupLocation = WindowStartupLocation.Manual;
                msg.Left = Auth.LocationX + 290;
                msg.Top = Auth.LocationY + 180;
                msg.ShowInTaskbar = false;
                msg.tbTitle.Text = "操作提示";
                msg.tbInfo.Text = "修复LSP失败!请以管理员身份手动运行[cmd],输入[netsh winsock reset]回车重启计算机。";
                msg.ShowDialog();
            }
        }
        /// <summary>
        /// Matches on DisplayName, the name shown in the Services console, using an exact,
        /// case-sensitive comparison. The names passed here must therefore be display names, not
        /// short names such as rasman. A fresh list is read on each call, and any error while
        /// listing returns false, the same as an absent service.
        /// </summary>
        public static bool ISWindowsServiceInstalled(string serviceName)
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();
                foreach (ServiceController s in services)
                {
                    if (s.DisplayName == serviceName)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Starts from true, and only a matching service that is Stopped or StopPending clears it.
        /// Running, StartPending, Paused and the other states all count as started. A name that
        /// matches no service therefore yields true, which is why callers test
        /// ISWindowsServiceInstalled first. This method has no try, so a failure while listing
        /// services reaches the caller.
        /// </summary>
        public static bool ISStart(string serviceName)
        {
            bool started = true;
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController s in services)
            {
                if (s.DisplayName == serviceName)
                {
                    if (s.Status == ServiceControllerStatus.Stopped || s.Status == ServiceControllerStatus.StopPending)
                    {
                        started = false;
                    }
                }
            }
            return started;
        }
        /// <summary>
        /// Starts the first service whose display name matches, then waits up to 30 seconds for
        /// Running. Start throws for a disabled service, and WaitForStatus throws a
        /// System.ServiceProcess.TimeoutException if Running is not reached in time. Both land in
        /// the catch and return false, as does a name with no match.
        /// </summary>
        private bool StartService(string serviceName)
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();
                foreach (ServiceController s in services)
                {
                    if (s.DisplayName == serviceName)
                    {
                        s.Start();
                        s.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Loaded can fire again each time the control re-enters the visual tree. The static
        /// Auth.ServiceChecked flag limits checkService to the first load for a logged-in user, and
        /// it is set as soon as the task is queued, not when the task finishes. DNS buttons are
        /// restored only when Auth.ServerModeIPAddress is the empty string.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Auth.IsLogin)
            {
                if (!Auth.ServiceChecked)
                {
                    checkService();
                    Auth.ServiceChecked = true;
                }

                //网络配置
                if (Auth.ServerModeIPAddress == "")
                {
                    if (Auth.DNSconfig != "local")
                    {
                        if (Regex.IsMatch(Auth.DNSconfig, "223.5.5.5"))
                        {
                            DNS2.IsChecked = true;
                        }
                        if (Regex.IsMatch(Auth.DNSconfig, "114.114.114.114"))
                        {
                            DNS3.IsChecked = true;
                        }
                        if (Regex.IsMatch(Auth.DNSconfig, "119.29.29.29"))
                        {
                            DNS4.IsChecked = true;
                        }
                    }
                    else if (Auth.DNSconfig == "local")
                    {
                        DNS1.IsChecked = true;
                    }
                }
            }
        }

        private void Button3_Click(object sender, RoutedEventArgs e)
        {
            Button3.Content = "正在安装";
            // The button stays disabled until the callback reports InstallTapDriverSuccess or
            // InstallTapDriverFailure. Both branches re-enable it and restore its label.
            Button3.IsEnabled = false;
            // The callback is marshalled to the UI thread with Dispatcher.Invoke before it touches
            // Button3, so it can be raised from any thread. Any msg.State other than the two cases
            // below changes nothing.
            IxdaVio.Service.Service.InstallTapDriver((MsgBase msg) =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    switch (msg.State)
                    {
                        case MsgState.InstallTapDriverSuccess:
                            Button3.IsEnabled = true;
                            Button3.Content = "安装驱动";
                            WindowMessageBox box = new WindowMessageBox();
                            box.WindowStartupLocation = WindowStartupLocation.Manual;
                            box.Left = Auth.LocationX + 290;
                            box.Top = Auth.LocationY + 180;
                            box.ShowInTaskbar = false;
                            box.tbTitle.Text = "操作提示";
                            box.tbInfo.Text = "重新安装Tap驱动成功!";
                            box.ShowDialog();
                            break;
                        case MsgState.InstallTapDriverFailure:
                            Button3.IsEnabled = true;
                            Button3.Content = "安装驱动";
                            WindowMessageBox box1 = new WindowMessageBox();
                            box1.WindowStartupLocation = WindowStartupLocation.Manual;
                            box1.Left = Auth.LocationX + 290;
                            box1.Top = Auth.LocationY + 180;
                            box1.ShowInTaskbar = false;
                            box1.tbTitle.Text = "操作提示";
                            box1.tbInfo.Text = "重新安装Tap驱动失败!";
                            box1.ShowDialog();
                            break;
                    }
                });
            });
        }

        /// <summary>
        /// Shutdown runs only after Process.Start returns, so if starting the updater throws, the
        /// application keeps running.
        /// </summary>
        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(@"AutoUpdate.exe");
            Application.Current.Shutdown();
        }

        /// <summary>
        /// IsChecked is a nullable bool and only true sets the flag, so an unchecked or
        /// indeterminate state both clear it.
        /// </summary>
        private void CheckSpeed_Click(object sender, RoutedEventArgs e)
        {
            if (CheckSpeed.IsChecked == true)
            {
                Auth.showNetStatus = true;
            }
            else
            {
                Auth.showNetStatus = false;
            }
        }

        /// <summary>
        /// Stores the inverse of the check mark, matching how checkService displays Auth.pbkLocal:
        /// checked means false.
        /// </summary>
        private void PBKLocal_Click(object sender, RoutedEventArgs e)
        {
            if (PBKLocal.IsChecked == true)
            {
                Auth.pbkLocal = false;
            }
            else
            {
                Auth.pbkLocal = true;
            }
        }

        /// <summary>
        /// First sets all six services to start automatically. Then, for each one, it tests whether
        /// the service is installed and running and tries to start it if it is stopped.
        /// </summary>
        private void ButtonCheckService_Click(object sender, RoutedEventArgs e)
        {
            // The label is set here, on the UI thread, so it shows while the task runs. The cmd run
            // and each service query and start finish in order on the task's thread; only their
            // results are shown on the UI thread before the label returns to 启动服务.
            ButtonCheckService.Content = "正在检测";
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The & separators make cmd run every sc config command in turn, whether or
                    // not an earlier one fails. eventlog, sstpsvc, rasauto, rasman, policyagent
                    // and tapisrv are the short names of the six display names checked below. sc
                    // requires the space after start=.
                    string cmdText = "sc config eventlog start= auto&sc config sstpsvc start= auto&sc config rasauto start= auto&sc config rasman start= auto&sc config policyagent start= auto&sc config tapisrv start= auto";
                    using (Process p = new Process())
                    {
                        p.StartInfo.FileName = "cmd.exe";
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.RedirectStandardInput = true;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.StartInfo.RedirectStandardError = true;
                        p.StartInfo.CreateNoWindow = true;
                        p.Start();
                        // Writing exit after the command makes cmd end, which closes its output so
                        // ReadToEnd can return. The output only goes to the console, and any
                        // failure in this block is swallowed so the service checks still run.
                        p.StandardInput.WriteLine(cmdText);
                        p.StandardInput.WriteLine("exit");
                        Console.WriteLine(p.StandardOutput.ReadToEnd());
                        p.WaitForExit();
                    }
                }
                catch { }

                Dictionary<string, bool> installed = new Dictionary<string, bool>();
                Dictionary<string, bool> started = new Dictionary<string, bool>();
                Dictionary<string, bool> startedNow = new Dictionary<string, bool>();
                // The Dispatcher block below reads these same six display names back by key.
                // Renaming one here without renaming it there throws KeyNotFoundException at that
                // lookup.
                foreach (string name in new string[] { "IPsec Policy Agent", "Remote Access Connection Manager", "Remote Access Auto Connection Manager", "Secure Socket Tunneling Protocol Service", "Windows Event Log", "Telephony" })
                {
                    installed[name] = ISWindowsServiceInstalled(name);
                    started[name] = installed[name] && ISStart(name);
                    // && short-circuits, so StartService is called only for a service that is
                    // installed and not started. Each call can wait up to 30 seconds, so six
                    // stopped services can hold the task thread for about three minutes on the
                    // waits alone.
                    startedNow[name] = installed[name] && !started[name] && StartService(name);
                }

                // Each indicator gets one of three outcomes. It shows green 已启动 when the service
                // was already running or has just been started, red 被禁用 when it is installed but
                // could not be started, and red 未安装 when it is absent. For example, Telephony
                // installed, stopped and failing to start gives startedNow false and shows 被禁用.
                // Unlike checkService, every branch here sets a background.
                this.Dispatcher.Invoke(() =>
                {
                    if (installed["IPsec Policy Agent"])
                    {
                        if (started["IPsec Policy Agent"])
                        {
                            check1.Text = "已启动";
                            check1.Background = Brushes.SeaGreen;
                        }
                        else
                        {
                            if (startedNow["IPsec Policy Agent"])
                            {
                                check1.Text = "已启动";
                                check1.Background = Brushes.SeaGreen;
                            }
                            else
                            {
                                check1.Text = "被禁用";
                                check1.Background = Brushes.DarkRed;
                            }
                        }
                    }
                    else
                    {
                        check1.Text = "未安装";
                        check1.Background = Brushes.DarkRed;
                    }

                    if (installed["Remote Access Connection Manager"])
                    {
                        if (started["Remote Access Connection Manager"])
                        {
                            check3.Text = "已启动";
                            check3.Background = Brushes.SeaGreen;
                        }
                        else
                        {
                            if (startedNow["Remote Access Connection Manager"])
                            {
                                check3.Text = "已启动";
                                check3.Background = Brushes.SeaGreen;
                            }
                            else
                            {
                                check3.Text = "被禁用";
                                check3.Background = Brushes.DarkRed;
                            }
                        }
                    }
                    else
                    {
                        check3.Text = "未安装";
                        check3.Background = Brushes.DarkRed;
                    }

                    if (installed["Remote Access Auto Connection Manager"])
                    {
                        if (started["Remote Access Auto Connection Manager"])
                        {
                            check4.Text = "已启动";
                            check4.Background = Brushes.SeaGreen;
                        }
                        else
                        {
                            if (startedNow["Remote Access Auto Connection Manager"])
                            {
                                check4.Text = "已启动";
                                check4.Background = Brushes.SeaGreen;
                            }
                            else
                            {
                                check4.Text = "被禁用";
                                check4.Background = Brushes.DarkRed;
                            }
                        }
                    }
                    else
                    {
                        check4.Text = "未安装";
                        check4.Background = Brushes.DarkRed;
                    }

                    if (installed["Secure Socket Tunneling Protocol Service"])
                    {
                        if (started["Secure Socket Tunneling Protocol Service"])
                        {
                            check5.Text = "已启动";
                            check5.Background = Brushes.SeaGreen;
                        }
                        else
                        {
                            if (startedNow["Secure Socket Tunneling Protocol Service"])
                            {
                                check5.Text = "已启动";
                                check5.Background = Brushes.SeaGreen;
                            }
                            else
                            {
                                check5.Text = "被禁用";
                                check5.Background = Brushes.DarkRed;
                            }
                        }
                    }
                    else
                    {
                        check5.Text = "未安装";
                        check5.Background = Brushes.DarkRed;
                    }

                    if (installed["Windows Event Log"])
                    {
                        if (started["Windows Event Log"])
                        {
                            check6.Text = "已启动";
                            check6.Background = Brushes.SeaGreen;
                        }
                        else
                        {
                            if (startedNow["Windows Event Log"])
                            {
                                check6.Text = "已启动";
                                check6.Background = Brushes.SeaGreen;
                            }
                            else
                            {
                                check6.Text = "被禁用";
                                check6.Background = Brushes.DarkRed;
                            }
                        }
                    }
                    else
                    {
                        check6.Text = "未安装";
                        check6.Background = Brushes.DarkRed;
                    }

                    if (installed["Telephony"])
                    {
                        if (started["Telephony"])
                        {
                            check8.Text = "已启动";
                            check8.Background = Brushes.SeaGreen;
                        }
                        else
                        {
                            if (startedNow["Telephony"])
                            {
                                check8.Text = "已启动";
                                check8.Background = Brushes.SeaGreen;
                            }
                            else
                            {
                                check8.Text = "被禁用";
                                check8.Background = Brushes.DarkRed;
                            }
                        }
                    }
                    else
                    {
                        check8.Text = "未安装";
                        check8.Background = Brushes.DarkRed;
                    }

                    ButtonCheckService.Content = "启动服务";

                });
            });
        }

        //设置本地DNS
        public static void setLocalDNS(string DNS1, string DNS2)
        {
            try
            {
                // The two addresses become the adapter's DNSServerSearchOrder in this order,
                // primary first. The WMI work runs on a separate thread so the UI is not held, and
                // the method returns before any adapter has been changed.
                string[] DNS = new string[] { DNS1, DNS2 };
                Thread th = new Thread(new ThreadStart(() =>
                {
                    ManagementBaseObject inPar = null;
                    ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                    foreach (ManagementObject mo in mc.GetInstances())
                    {
                        // Only adapter configurations whose IPEnabled is true are changed, and
                        // each of them gets the same list.
                        if ((bool)mo["IPEnabled"])
                        {
                            inPar = mo.GetMethodParameters("EnableStatic");
                            inPar = mo.GetMethodParameters("SetDNSServerSearchOrder");
                            inPar["DNSServerSearchOrder"] = DNS;
                            // The string "null", set by DNS1_Checked, selects the call with no
                            // parameter object. Every other preset passes its address list as
                            // given.
                            if (DNS1 != "null")
                            {
                                mo.InvokeMethod("SetDNSServerSearchOrder", inPar, null);
                            }
                            else
                            {
                                mo.InvokeMethod("SetDNSServerSearchOrder", null);
                            }
                        }
                    }
                }));
                // A background thread does not keep the process alive, so closing the app can end
                // the adapter loop before it finishes.
                th.IsBackground = true;
                th.Start();
            }
            catch { }
        }

        //本地DNS被选中
        private void DNS1_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // RemoteDNS is true only for the local choice; the three fixed presets set it to
                // false. Both custom fields take the string "null", which setLocalDNS treats as
                // the request for its parameterless WMI call.
                Auth.RemoteDNS = true;
                Auth.CustomDNSM = "null";
                Auth.CustomDNSP = "null";
                setLocalDNS(Auth.CustomDNSM, Auth.CustomDNSP);
                // The INI section is the config file's name without its extension, so a
                // strFilePath ending in config.ini gives section config. The DNS key holds "local"
                // here and a | joined address pair in the other handlers.
                IxdaVio.Service.Service.strSec = System.IO.Path.GetFileNameWithoutExtension(IxdaVio.Service.Service.strFilePath);
                IxdaVio.Service.Service.WritePrivateProfileString(IxdaVio.Service.Service.strSec, "DNS", "local", IxdaVio.Service.Service.strFilePath);
            }
            catch { }
        }

        //BAT DNS
        private void DNS2_Checked(object sender, RoutedEventArgs e)
        {
            Auth.RemoteDNS = false;
            // These are the primary and secondary servers. The same pair, joined by |, is stored
            // under DNS below, and UserControl_Loaded searches that stored text for the primary
            // address.
            Auth.CustomDNSM = "223.5.5.5";
            Auth.CustomDNSP = "223.6.6.6";
            setLocalDNS(Auth.CustomDNSM, Auth.CustomDNSP);
            IxdaVio.Service.Service.strSec = System.IO.Path.GetFileNameWithoutExtension(IxdaVio.Service.Service.strFilePath);
            IxdaVio.Service.Service.WritePrivateProfileString(IxdaVio.Service.Service.strSec, "DNS", "223.5.5.5|223.6.6.6", IxdaVio.Service.Service.strFilePath);
        }

        //公共DNS1
        private void DNS3_Checked(object sender, RoutedEventArgs e)
        {
            Auth.RemoteDNS = false;
            Auth.CustomDNSM = "114.114.114.114";
            Auth.CustomDNSP = "114.114.113.113";
            setLocalDNS(Auth.CustomDNSM, Auth.CustomDNSP);
            IxdaVio.Service.Service.strSec = System.IO.Path.GetFileNameWithoutExtension(IxdaVio.Service.Service.strFilePath);
            IxdaVio.Service.Service.WritePrivateProfileString(IxdaVio.Service.Service.strSec, "DNS", "114.114.114.114|114.114.113.113", IxdaVio.Service.Service.strFilePath);
        }

        //公共DNS2
        private void DNS4_Checked(object sender, RoutedEventArgs e)
        {
            Auth.RemoteDNS = false;
            Auth.CustomDNSM = "119.29.29.29";
            // Here the secondary server equals the DNS3 primary, 114.114.114.114. That is why a
            // value saved by this preset also matches the DNS3 test in UserControl_Loaded.
            Auth.CustomDNSP = "114.114.114.114";
            setLocalDNS(Auth.CustomDNSM, Auth.CustomDNSP);
            IxdaVio.Service.Service.strSec = System.IO.Path.GetFileNameWithoutExtension(IxdaVio.Service.Service.strFilePath);
            IxdaVio.Service.Service.WritePrivateProfileString(IxdaVio.Service.Service.strSec, "DNS", "119.29.29.29|114.114.114.114", IxdaVio.Service.Service.strFilePath);
        }

        //判断IP地址段:是否正确
        public static bool IsRightIP(string strIPadd)
        {
            if (Regex.IsMatch(strIPadd, @"^[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}$"))
            {
                string[] strSplit = strIPadd.Split('.');
                // The anchored pattern lets only four parts of digits through to the range check.
                if ((strSplit.Length == 4) || (strSplit.Length == 6))
                {
                    if ((int.Parse(strSplit[0]) < 256) && (int.Parse(strSplit[1]) < 256) & (int.Parse(strSplit[2]) < 256) & (int.Parse(strSplit[3]) < 256))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //判断Ping IP地址/1监听测试
        public static bool IsPingIP(string strIP)
        {
            try
            {
                // Sends one echo request with a 1000 ms timeout, and only IPStatus.Success counts
                // as reachable. A timeout or an unreachable host gives a non-success status. A bad
                // or unresolvable host name throws instead, and the catch turns that into false.
                Ping ping = new Ping();
                PingReply reply = ping.Send(strIP, 1000);
                return reply.Status == IPStatus.Success;
            }
            catch
            {
                return false;
            }
        }
    }
}
