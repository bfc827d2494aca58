/*
 * Shows an about dialog that binds its displayed text to its own Version property, colours its
 * title bar from the application's dark-theme flag, and opens clicked hyperlinks outside the app.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Navigation;

namespace NotesReminder
{
    public partial class AboutWindow : Window
    {
        public string Version
        {
            get
            {
                var ver = Assembly.GetExecutingAssembly().GetName().Version;
                string display = ver == null ? "Unknown" : $"{ver.Major}.{ver.Minor}.{ver.Build}";
                return $"Version: {display}";
            }
        }

        public AboutWindow()
        {
            InitializeComponent();
            // The cast gives null when the running application is not App, and then the title bar
            // keeps its default look.
            var app = Application.Current as App;
            if (app != null)
            {
                WindowThemeHelper.ApplyTitleBarTheme(this, app.IsDarkTheme);
            }
            DataContext = this; // Bind Version
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the shell open the URI with its registered handler, and Handled
            // stops WPF from navigating itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
