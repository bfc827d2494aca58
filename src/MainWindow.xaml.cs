/*
 * Runs the main notes window. At startup it prepares the database and loads every note into the
 * view model's Notes list, newest first. Selecting a row shows that note's RTF in the editor. Save
 * updates the selected note or, with nothing selected, creates one. Delete removes the selected
 * note from both the database and the list. The window also owns a tray icon: minimising hides the
 * window, and double-clicking the icon brings it back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NotesReminder.Models;
using NotesReminder.ViewModels;

namespace NotesReminder
{
    public partial class MainWindow : Window
    {
        private readonly MainWindowViewModel _viewModel;

        /// <summary>
        /// Visible while the app runs; App.OnExit disposes it so it leaves the notification area.
        /// </summary>
        public System.Windows.Forms.NotifyIcon TrayIcon { get; }

        public MainWindow()
        {
            InitializeComponent();
            // App.ApplyTheme ran before this window existed, so it applies the title-bar theme itself.
            var app = Application.Current as App;
            if (app != null)
            {
                WindowThemeHelper.ApplyTitleBarTheme(this, app.IsDarkTheme);
            }

            // This runs before LoadNotes so the database file exists when the notes are read.
            DatabaseHelper.InitializeDatabase();
            _viewModel = new MainWindowViewModel();
            // LoadNotes has no order, so the newest note is put first here.
            foreach (var note in DatabaseHelper.LoadNotes().OrderByDescending(n => n.Timestamp))
            {
                _viewModel.Notes.Add(note);
            }
            DataContext = _viewModel;

            TrayIcon = new System.Windows.Forms.NotifyIcon
            {
                Icon = System.Drawing.SystemIcons.Application,
                Text = "NotesReminder",
                Visible = true
            };
            TrayIcon.DoubleClick += TrayIcon_DoubleClick;
        }

        private void NotesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection also raises this event, and the pattern check skips the null
            // item, so the editor is left as it is.
            if (NotesListBox.SelectedItem is Note note)
            {
                RtfHelper.FromRtf(Editor.Document, note.Content);
            }
        }

        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            // With no selection, the next Save takes the new-note branch.
            NotesListBox.SelectedItem = null;
            RtfHelper.FromRtf(Editor.Document, "");
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            string rtf = RtfHelper.ToRtf(Editor.Document);
            if (NotesListBox.SelectedItem is Note note)
            {
                note.Content = rtf;
                // The edit time becomes the note's new timestamp, but the note keeps its place in
                // the list.
                note.Timestamp = DateTime.Now;
                DatabaseHelper.UpdateNote(note);
                // Note raises no change events, so the row is redrawn by hand.
                NotesListBox.Items.Refresh();
            }
            else
            {
                // Id 0 is a placeholder; SaveNote gives the note a real nonzero Id. Inserting at
                // index 0 keeps the list newest first. Selecting the note makes later Saves update
                // it instead of adding another copy.
                var newNote = new Note(0, rtf);
                DatabaseHelper.SaveNote(newNote);
                _viewModel.Notes.Insert(0, newNote);
                NotesListBox.SelectedItem = newNote;
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (NotesListBox.SelectedItem is Note note)
            {
                // The database row goes first, then the list entry. The editor is then cleared
                // because it still shows the deleted note.
                DatabaseHelper.DeleteNote(note.Id);
                _viewModel.Notes.Remove(note);
                RtfHelper.FromRtf(Editor.Document, "");
            }
        }

        private void ThemeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Each theme menu item must carry its theme name as a string Tag, or this cast throws.
            // The name is saved so RegistryHelper.LoadTheme can return it later.
            string choice = (string)((MenuItem)sender).Tag;
            ((App)Application.Current).ApplyTheme(choice);
            RegistryHelper.SaveTheme(choice);
        }

        private void AboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            new AboutWindow { Owner = this }.ShowDialog();
        }

        private void Window_StateChanged(object? sender, EventArgs e)
        {
            // Minimising hides the window to the tray.
            if (WindowState == WindowState.Minimized)
            {
                // Hiding removes the window from the taskbar, which leaves the tray icon as the
                // way back.
                Hide();
            }
        }

        private void TrayIcon_DoubleClick(object? sender, EventArgs e)
        {
            Show();
            // Show alone would leave the window minimised, so the state is set back to Normal
            // before the window is brought to the front.
            WindowState = WindowState.Normal;
            Activate();
        }
    }
}
