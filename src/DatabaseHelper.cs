/*
 * Keeps notes in a SQLite file under the user's application data folder and maps its rows to Note
 * objects. Each operation opens its own connection from ConnectionString, runs one command and
 * disposes it on return, so calls share no connection state. InitializeDatabase creates the Notes
 * table, which every other method needs to exist. Timestamps are stored as text in one fixed
 * format and parsed back on load.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using NotesReminder.Models;

namespace NotesReminder
{
    public static class DatabaseHelper
    {
        /// <summary>
        /// Each read rebuilds the string and creates the folder if it is missing. The quotes around
        /// the path keep spaces in it from breaking the connection string.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                string baseDir = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "NotesReminder");

                if (!Directory.Exists(baseDir))
                {
                    Directory.CreateDirectory(baseDir);
                }

                string dbPath = Path.Combine(baseDir, "NotesReminder.db");
                return $"Data Source=\"{dbPath}\";Version=3;";
            }
        }

        public static void InitializeDatabase()
        {
            using var conn = new SQLiteConnection(ConnectionString);
            conn.Open();

            // IF NOT EXISTS makes repeated calls harmless. AUTOINCREMENT lets SQLite assign each
            // Id.
            const string createTable = @"CREATE TABLE IF NOT EXISTS Notes (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        Timestamp TEXT NOT NULL,
                        Content TEXT NOT NULL
                    );";

            using var cmd = new SQLiteCommand(createTable, conn);
            cmd.ExecuteNonQuery();
        }

        public static List<Note> LoadNotes()
        {
            var notes = new List<Note>();

            using var conn = new SQLiteConnection(ConnectionString);
            conn.Open();

            // There is no ORDER BY, so the order of the returned notes is whatever SQLite yields.
            const string sql = "SELECT Id, Timestamp, Content FROM Notes";
            using var cmd = new SQLiteCommand(sql, conn);
            using var reader = cmd.ExecuteReader();

            while (reader.Read())
            {
                int id = reader.GetInt32(reader.GetOrdinal("Id"));
                string content = reader["Content"].ToString() ?? string.Empty;
                // This relies on the text written by SaveNote and UpdateNote. Any other stored
                // text makes Parse throw.
                DateTime timestamp = DateTime.Parse(reader["Timestamp"].ToString()!);

                notes.Add(new Note(id, content, timestamp));
            }

            return notes;
        }

        public static void SaveNote(Note note)
        {
            using var conn = new SQLiteConnection(ConnectionString);
            conn.Open();

            // ExecuteScalar returns the new row's id from the second statement. It is written back
            // into note.Id, and any Id the note had before is ignored.
            const string insertSql = "INSERT INTO Notes (Timestamp, Content) VALUES (@Timestamp, @Content); SELECT last_insert_rowid();";
            using var cmd = new SQLiteCommand(insertSql, conn);
            // This format drops fractions of a second, so a reloaded note can differ slightly from
            // the object that was saved.
            cmd.Parameters.AddWithValue("@Timestamp", note.Timestamp.ToString("yyyy-MM-dd HH:mm:ss"));
            cmd.Parameters.AddWithValue("@Content", note.Content);

            note.Id = Convert.ToInt32(cmd.ExecuteScalar());
        }

        public static void UpdateNote(Note note)
        {
            using var conn = new SQLiteConnection(ConnectionString);
            conn.Open();

            // If no row has this Id, nothing changes and no error is raised.
            const string sql = @"UPDATE Notes SET Timestamp = @Timestamp, Content = @Content WHERE Id = @Id";
            using var cmd = new SQLiteCommand(sql, conn);
            cmd.Parameters.AddWithValue("@Timestamp", note.Timestamp.ToString("yyyy-MM-dd HH:mm:ss"));
            cmd.Parameters.AddWithValue("@Content", note.Content);
            cmd.Parameters.AddWithValue("@Id", note.Id);
            cmd.ExecuteNonQuery();
        }

        public static void DeleteNote(int id)
        {
            using var conn = new SQLiteConnection(ConnectionString);
            conn.Open();

            // Deleting an Id that is not present changes nothing.
            const string sql = "DELETE FROM Notes WHERE Id = @Id";
            using var cmd = new SQLiteCommand(sql, conn);
            cmd.Parameters.AddWithValue("@Id", id);
            cmd.ExecuteNonQuery();
        }
    }
}
