/*
 * These xUnit tests run DatabaseHelper against a real database file. The constructor builds a
 * fresh temporary config folder and initialises the database in it, and Dispose deletes that
 * folder. One test round-trips save, load, update and delete. The other checks that updating or
 * deleting an absent Id leaves the stored note untouched.
 */
using System;
using System.IO;
using System.Linq;
using NotesReminder.Models;
using Xunit;

namespace NotesReminder.Tests;

/// <summary>
/// Each test points ApplicationData ($XDG_CONFIG_HOME on Linux) at a fresh folder, so it starts
/// with no database. The tests of one class run one after another, so they never share it.
/// </summary>
public class DatabaseHelperTests : IDisposable
{
    private readonly string _configHome;

    public DatabaseHelperTests()
    {
        // A new Guid in "N" format gives each test instance its own folder name.
        _configHome = Path.Combine(Path.GetTempPath(), "NotesReminder.Tests." + Guid.NewGuid().ToString("N"));
        // GetFolderPath returns "" while the folder does not exist.
        Directory.CreateDirectory(_configHome);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
        DatabaseHelper.InitializeDatabase();
    }

    public void Dispose()
    {
        // The recursive delete removes the database file along with the folder.
        Directory.Delete(_configHome, true);
    }

    [Fact]
    public void NotesAreSavedLoadedUpdatedAndDeleted()
    {
        // The database is expected at NotesReminder/NotesReminder.db under the config folder.
        Assert.True(File.Exists(Path.Combine(_configHome, "NotesReminder", "NotesReminder.db")));

        var first = new Note(0, @"{\rtf1 first}", new DateTime(2026, 12, 14, 14, 5, 9, 750));
        var second = new Note(0, "second", new DateTime(2026, 12, 13, 8, 0, 0));
        DatabaseHelper.SaveNote(first);
        DatabaseHelper.SaveNote(second);
        Assert.NotEqual(0, first.Id);
        Assert.NotEqual(first.Id, second.Id);

        var loaded = DatabaseHelper.LoadNotes().ToDictionary(n => n.Id);
        Assert.Equal(2, loaded.Count);
        Assert.Equal(@"{\rtf1 first}", loaded[first.Id].Content);
        // Milliseconds are lost on the round trip: 14:05:09.750 comes back as 14:05:09, so
        // timestamps are stored to whole seconds.
        Assert.Equal(new DateTime(2026, 12, 14, 14, 5, 9), loaded[first.Id].Timestamp);
        Assert.Equal("second", loaded[second.Id].Content);
        // The second note's timestamp has no fraction of a second, so it comes back exactly as
        // saved.
        Assert.Equal(second.Timestamp, loaded[second.Id].Timestamp);

        first.Content = "changed";
        first.Timestamp = new DateTime(2026, 12, 15, 9, 30, 0);
        DatabaseHelper.UpdateNote(first);
        var updated = DatabaseHelper.LoadNotes().Single(n => n.Id == first.Id);
        Assert.Equal("changed", updated.Content);
        Assert.Equal(first.Timestamp, updated.Timestamp);

        DatabaseHelper.DeleteNote(first.Id);
        Assert.Equal(new[] { second.Id }, DatabaseHelper.LoadNotes().Select(n => n.Id));
    }

    [Fact]
    public void UpdateAndDeleteOfMissingIdChangeNothing()
    {
        var kept = new Note(0, "kept", new DateTime(2026, 12, 14, 10, 0, 0));
        DatabaseHelper.SaveNote(kept);

        // In a fresh database the only saved note has kept.Id, so kept.Id + 1 names no row.
        DatabaseHelper.UpdateNote(new Note(kept.Id + 1, "other", new DateTime(2026, 1, 1)));
        DatabaseHelper.DeleteNote(kept.Id + 1);

        var note = Assert.Single(DatabaseHelper.LoadNotes());
        Assert.Equal(kept.Id, note.Id);
        Assert.Equal("kept", note.Content);
        Assert.Equal(kept.Timestamp, note.Timestamp);
    }
}
