/*
 * Applies a light or dark theme at startup and on request. It turns "System" into the Windows app
 * light/dark setting and swaps the first merged resource dictionary for the matching theme file.
 * It then recolours the title bar of every open window. IsDarkTheme is public so other windows can
 * read the current choice when they open. Theme and logging errors are written to a log file or
 * swallowed rather than thrown, and on exit the main window's tray icon is disposed.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace NotesReminder
{
    public partial class App : Application
    {
        public bool IsDarkTheme { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            string theme = RegistryHelper.LoadTheme("System");
            ApplyTheme(theme);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // The tray icon is disposed only when the main window is a MainWindow and its icon
            // exists.
            if (MainWindow is MainWindow mw && mw.TrayIcon != null)
            {
                mw.TrayIcon.Dispose();
            }
            base.OnExit(e);
        }

        public void ApplyTheme(string theme)
        {
            if (theme == "System")
            {
                theme = GetWindowsTheme();
            }

            // Any value other than "Dark", including unknown names, falls back to the light theme.
            string themePath = theme switch
            {
                "Dark" => "Themes/DarkTheme.xaml",
                _ => "Themes/LightTheme.xaml"
            };

            // This is set before the dictionary loads, so it reflects the requested theme even if
            // loading fails.
            IsDarkTheme = theme == "Dark";

            try
            {
                var dict = new ResourceDictionary { Source = new Uri(themePath, UriKind.Relative) };
                // The theme is kept in slot 0 and replaced in place, so repeated switches never
                // stack dictionaries, though whatever sits in slot 0 is overwritten.
                if (Resources.MergedDictionaries.Count > 0)
                {
                    Resources.MergedDictionaries[0] = dict;
                }
                else
                {
                    Resources.MergedDictionaries.Add(dict);
                }

                ApplyWindowTitleBarTheme();
            }
            catch (Exception ex)
            {
                LogEvent($"Error applying theme {theme}: {ex.Message}", EventLogEntryType.Error);
            }
        }

        private string GetWindowsTheme()
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize"))
                {
                    if (key != null && key.GetValue("AppsUseLightTheme") is int lightTheme)
                    {
                        // A stored 0 means dark apps and any other integer means light; a missing
                        // key, a non-integer value or a registry error ends up returning "Light".
                        return lightTheme == 0 ? "Dark" : "Light";
                    }
                }
            }
            catch { }
            return "Light";
        }

        private void ApplyWindowTitleBarTheme()
        {
            foreach (Window window in Windows)
            {
                WindowThemeHelper.ApplyTitleBarTheme(window, IsDarkTheme);
            }
        }

        public static void LogEvent(string message, EventLogEntryType type)
        {
            try
            {
                string logPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NotesReminder");
                if (!System.IO.Directory.Exists(logPath))
                {
                    System.IO.Directory.CreateDirectory(logPath);
                }
                // Each entry is one line holding the local time, the message and the entry type.
                System.IO.File.AppendAllText(
                    System.IO.Path.Combine(logPath, "log.txt"),
                    $"{DateTime.Now}: {message} - {type}\n"
                );
            }
            catch { }
        }
    }
}
