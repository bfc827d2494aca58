/*
 * Holds an observable collection of notes, empty on construction, that raises change events as
 * notes are added or removed.
 */
using System.Collections.ObjectModel;
using NotesReminder.Models;

namespace NotesReminder.ViewModels;

public class MainWindowViewModel
{
    public ObservableCollection<Note> Notes { get; set; }
    
    public MainWindowViewModel()
    {
        Notes = new ObservableCollection<Note>();
    }
}
