using System;
using System.Windows;
using System.Windows.Controls;
using IxdaVio.Models;
using IxdaVio.Windows;

namespace IxdaVioHost
{
    /// <summary>
    /// The host's part, as the main program does it: after sign-in it fills Auth, then shows the
    /// account and tools panels in its window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Auth.user.Name = "demo";
            Auth.Group = "VIP";
            Auth.UserTraffic = "100";
            Auth.NextDueDate = "2027-01-01";
            Auth.UserIP = "203.0.113.10";
            Auth.IsLogin = true;

            Window window = new Window { Title = "IxdaVio", SizeToContent = SizeToContent.WidthAndHeight };
            window.LocationChanged += (sender, e) =>
            {
                Auth.LocationX = window.Left;
                Auth.LocationY = window.Top;
            };
            StackPanel panels = new StackPanel();
            panels.Children.Add(new WindowCenter());
            panels.Children.Add(new WindowTool());
            window.Content = panels;
            new Application().Run(window);
        }
    }
}
