/*
 * Stores one string value under the current user's registry key. LoadTheme falls back to the
 * caller's default when the key or value is missing, is not a string, or the read throws.
 * SaveTheme lets its errors propagate.
 */
using System;
using Microsoft.Win32;

namespace NotesReminder
{
    /// <summary>
    /// Keeps the theme choice ("Light", "Dark" or "System") in HKEY_CURRENT_USER\Software\NotesReminder.
    /// </summary>
    public static class RegistryHelper
    {
        private const string KeyPath = @"Software\NotesReminder";
        private const string ThemeValueName = "Theme";

        public static string LoadTheme(string defaultTheme)
        {
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(KeyPath))
                {
                    if (key != null && key.GetValue(ThemeValueName) is string theme)
                    {
                        return theme;
                    }
                }
            }
            catch { }
            // Nothing stored, or the read failed.
            return defaultTheme;
        }

        public static void SaveTheme(string theme)
        {
            // CreateSubKey opens the key for writing, creating it if needed, so the first save
            // works even when nothing is stored yet.
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(ThemeValueName, theme);
            }
        }
    }
}
