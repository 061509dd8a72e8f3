/*
 * Drives the built SolteTor through its command-line modes. Mode one writes or rewrites the
 * phonebook entry for a server name. Mode two dials that entry and reports the result as a
 * WM_COPYDATA message to a window with the expected title. Each test gets its own temporary home,
 * and Dispose kills the window helper before deleting it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace IxdaVio.Tests
{
    /// <summary>
    /// Runs the built SolteTor under Mono and Xvfb, as a user does, with a phonebook in a temporary
    /// home and the User32 stand-in's main window in a temporary folder.
    /// </summary>
    public class SolteTorTests : IDisposable
    {
        /// <summary>
        /// OpenMainWindow starts the helper window with this title, the window SolteTor sends its
        /// reports to in these tests.
        /// </summary>
        private const string MainWindowTitle = "凯立联机加速器";
        private readonly string home = Directory.CreateTempSubdirectory().FullName;
        private readonly string windows;
        private Process window;

        public SolteTorTests()
        {
            windows = Directory.CreateDirectory(Path.Combine(home, "windows")).FullName;
        }

        public void Dispose()
        {
            if (window != null)
            {
                window.Kill();
                window.WaitForExit();
            }
            Directory.Delete(home, true);
        }

        private static string Setting(string key)
        {
            // Paths come from AssemblyMetadata attributes of the test assembly; Single throws when
            // a key is absent or appears twice.
            return typeof(SolteTorTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == key).Value;
        }

        private string PhoneBookPath
        {
            // With HOME moved and XDG_CONFIG_HOME removed, the application data folder resolves to
            // $HOME/.config, so the stub's rasphone.pbk lands here.
            get { return Path.Combine(home, ".config/Microsoft/Network/Connections/Pbk/rasphone.pbk"); }
        }

        private string PhoneBook
        {
            get { return File.ReadAllText(PhoneBookPath); }
        }

        private ProcessStartInfo Start(string fileName, params string[] arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(fileName, arguments) { RedirectStandardOutput = true };
            info.Environment["HOME"] = home;
            info.Environment.Remove("XDG_CONFIG_HOME");
            info.Environment["USER32_STUB_WINDOWS"] = windows;
            // Native user32 calls load from the stub folder, and USER32_STUB_WINDOWS points that
            // stub at the per-test folder.
            info.Environment["LD_LIBRARY_PATH"] = Path.Combine(Setting("Stubs"), "user32");
            return info;
        }

        private void RunSolteTor(params string[] arguments)
        {
            // xvfb-run -a picks a free display, and the 60-second limit turns a hang into a test
            // failure.
            using (Process soltetor = Process.Start(Start("xvfb-run", new[] { "-a", "mono", Setting("SolteTor") }.Concat(arguments).ToArray())))
            {
                Assert.True(soltetor.WaitForExit(60000), "SolteTor did not exit");
            }
        }

        private void OpenMainWindow()
        {
            window = Process.Start(Start(Path.Combine(Setting("Stubs"), "user32", "mainwindow"), MainWindowTitle));
            // The helper's first line, starting "window ", is awaited so that any message sent
            // after this reaches it.
            Assert.StartsWith("window ", window.StandardOutput.ReadLine());
        }

        private string NextMessage()
        {
            Task<string> line = window.StandardOutput.ReadLineAsync();
            Assert.True(line.Wait(10000), "the main window got no message");
            return line.Result;
        }

        [Fact]
        public void ModeOneWritesTheEntryAndUpdatesItWithAnotherServer()
        {
            RunSolteTor("1", "vpn1.example.org");
            Assert.Contains("[KAILITEC]\nDevice=KAILITEC\nDeviceType=Vpn\nPhoneNumber=vpn1.example.org\nVpnStrategy=IkeV2Only\nEncryptionType=Require\nRequireEap=True\n", PhoneBook);
            Assert.Contains("\nPreSharedKey=<vpn-preshared-key>\n", PhoneBook);

            RunSolteTor("1", "vpn2.example.org");
            // A second mode-one run rewrites the entry in place: there is still one section, with
            // the new server and the same key.
            Assert.Single(PhoneBook.Split('\n'), line => line.StartsWith("["));
            Assert.Contains("\nPhoneNumber=vpn2.example.org\n", PhoneBook);
            Assert.Contains("\nPreSharedKey=<vpn-preshared-key>\n", PhoneBook);

            // A phonebook that reads but can't be written: SolteTor still exits.
            File.Delete(PhoneBookPath);
            File.CreateSymbolicLink(PhoneBookPath, "/proc/version");
            RunSolteTor("1", "vpn1.example.org");
        }

        [Fact]
        public void ModeTwoDialsTheEntryAndReportsSuccess()
        {
            RunSolteTor("1", "vpn1.example.org");
            OpenMainWindow();
            RunSolteTor("2", "alice", "secret");
            // cbData counts the text plus a terminating zero byte: "success" has 7 characters and
            // is sent as 8.
            Assert.Equal("WM_COPYDATA dwData=100 cbData=8 lpData=success", NextMessage());
        }

        [Fact]
        public void ModeTwoReportsWhyItCouldNotDialAndExitsWithoutAMainWindow()
        {
            // With no entry and no window, this run must still exit, which RunSolteTor asserts.
            RunSolteTor("2", "alice", "secret");
            OpenMainWindow();
            RunSolteTor("2", "alice", "secret");
            // The message contains the temporary phonebook path, so its length varies, hence the
            // pattern.
            Assert.Matches("^WM_COPYDATA dwData=100 cbData=[0-9]+ lpData=The entry KAILITEC was not found", NextMessage());

            RunSolteTor("1", "vpn1.example.org");
            // Leaving out the password makes SolteTor raise an index error, and its 42-character
            // message arrives as cbData 43.
            RunSolteTor("2", "alice");
            Assert.Equal("WM_COPYDATA dwData=100 cbData=43 lpData=Index was outside the bounds of the array.", NextMessage());
        }

        [Fact]
        public void NoArgumentsExitsAtOnce()
        {
            RunSolteTor();
            // Without a mode, SolteTor never opens the phonebook, so the file is never created.
            Assert.False(File.Exists(PhoneBookPath));
        }
    }
}
