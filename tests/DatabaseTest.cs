using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

namespace Bralerio.AppServices.Tests
{
    /// <summary>
    /// Each test gets a database of its own, made from Schema.sql, and inserts its own rows.
    /// </summary>
    public abstract class DatabaseTest : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        protected readonly DataLib DataLib;

        protected DatabaseTest()
        {
            DataLib = new DataLib("Data Source=" + path + ";Pooling=False");
            Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "Schema.sql")));
        }

        /// <summary>Runs SQL whose values are bound as @p0, @p1, ...</summary>
        protected void Execute(string sql, params object[] values)
        {
            using (SqliteConnection connection = new SqliteConnection(DataLib.ConnectionString))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                for (int index = 0; index < values.Length; index++)
                {
                    command.Parameters.AddWithValue("@p" + index, values[index]);
                }
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A stored date, days from today</summary>
        protected static string Day(int days)
        {
            return DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");
        }

        /// <summary>Parameters from name, value pairs</summary>
        protected static ProcessParameters Parameters(params object[] namesAndValues)
        {
            ProcessParameters parameters = new ProcessParameters();
            for (int index = 0; index < namesAndValues.Length; index += 2)
            {
                parameters.Add(new ProcessParameter((string)namesAndValues[index], namesAndValues[index + 1]));
            }
            return parameters;
        }

        /// <summary>The values of one column, in row order</summary>
        protected static object[] Column(DataTable table, string column)
        {
            object[] values = new object[table.Rows.Count];
            for (int index = 0; index < values.Length; index++)
            {
                values[index] = table.Rows[index][column];
            }
            return values;
        }

        public void Dispose()
        {
            File.Delete(path);
        }
    }
}
