/*
 * Runs one business-logic class from the command line, as a screen would, and prints what it
 * returns. Main turns the database path into a connection string and builds the schema when the
 * file is missing. It then turns each Name=Value argument into a process parameter and hands
 * everything to Run, which picks the class by its name. For the two dashboard classes, Run first
 * asks for GetDashBoardParameters and appends those settings to the same parameter list, so the
 * requested method sees them. Print writes each returned table as tab-separated text.
 */
#region NameSpaces
using System;
using System.Data;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
#endregion

namespace Bralerio.AppServices.Example
{
    /// <summary>
    /// Does one screen's part: builds the parameters, calls one BL class as the application
    /// would and prints every table that comes back.
    /// Usage: dotnet run --project example -- DATABASE CLASS METHOD [Name=Value ...]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The database, class and method are required; with fewer arguments the usage goes to
            // standard error and the exit code is 2.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: DATABASE CLASS METHOD [Name=Value ...]");
                return 2;
            }
            string connectionString = "Data Source=" + args[0];
            // An existing file is used as it stands; only a missing one gets the schema.
            if (!File.Exists(args[0]))
            {
                CreateDatabase(connectionString);
            }
            ProcessParameters parameters = new ProcessParameters();
            // Arguments from the fourth on are split at their first '=', so A=b=c gives name A and
            // value "b=c", and values stay strings. An argument without '=' gives -1 here, and
            // Substring then throws.
            for (int count = 3; count < args.Length; count++)
            {
                int equals = args[count].IndexOf('=');
                parameters.Add(new ProcessParameter(args[count].Substring(0, equals), args[count].Substring(equals + 1)));
            }
            Print(Run(new DataLib(connectionString), args[1], args[2], parameters));
            return 0;
        }

        /// <summary>
        /// Creates the database from Schema.sql, with the default dashboard settings
        /// </summary>
        private static void CreateDatabase(string connectionString)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            using (SqliteCommand command = connection.CreateCommand())
            {
                connection.Open();
                // The script sits in a Database folder beside the program and is run as a single
                // command text.
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "Schema.sql"));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Creates the BL class and calls it; the two dashboard classes first get their settings
        /// </summary>
        private static DataSet Run(DataLib dataLib, string className, string methodName, ProcessParameters parameters)
        {
            // Names are matched exactly, case included; any other name throws ArgumentException.
            switch (className)
            {
                case "DashBoardBLMI":
                    // DashID is read twice: converted to an int for the constructor, and left in
                    // the parameters for the settings query.
                    DashBoardBLMI dashBoard = new DashBoardBLMI(Convert.ToInt32(parameters.Item("DashID").Value), dataLib);
                    // The settings call must come first, because its rows join the parameter list
                    // that the requested method then reads.
                    AddSettings(dashBoard.ProcessData(parameters, "GetDashBoardParameters"), parameters);
                    return dashBoard.ProcessData(parameters, methodName);
                case "DashBoardCashFlowBLMI":
                    DashBoardCashFlowBLMI cashFlow = new DashBoardCashFlowBLMI(dataLib);
                    AddSettings(cashFlow.ProcessData(parameters, "GetDashBoardParameters"), parameters);
                    return cashFlow.ProcessData(parameters, methodName);
                case "BusinessPerformanceBL":
                    return new BusinessPerformanceBL(dataLib).ProcessData(parameters, methodName);
                case "FundPerformanceBL":
                    return new FundPerformanceBL(dataLib).ProcessData(parameters, methodName);
                case "FundPerformanceDetailBL":
                    return new FundPerformanceDetailBL(dataLib).ProcessData(parameters, methodName);
                case "GetTopBainLossBL":
                    return new GetTopBainLossBL(dataLib).ProcessData(parameters, methodName);
                case "IncentivesCompetitionsBL":
                    return new IncentivesCompetitionsBL(dataLib).ProcessData(parameters, methodName);
                case "NfoBL":
                    // NfoBL takes no method name, so the METHOD argument has no effect here.
                    return new NfoBL(dataLib).ProcessData(parameters);
                case "SearchFundsBL":
                    return new SearchFundsBL(dataLib).ProcessData(parameters, methodName);
                case "TopFundsBL":
                    return new TopFundsBL(dataLib).ProcessData(parameters, methodName);
                case "WatchListBL":
                    return new WatchListBL(dataLib).ProcessData(parameters, methodName);
                case "WatchListDetailBL":
                    return new WatchListDetailBL(dataLib).ProcessData(parameters, methodName);
                default:
                    throw new ArgumentException("unknown BL class " + className);
            }
        }

        /// <summary>
        /// Adds each settings row as a parameter, and the installed applications as none
        /// </summary>
        private static void AddSettings(DataSet settings, ProcessParameters parameters)
        {
            foreach (DataRow row in settings.Tables["DashBoardParameterTable"].Rows)
            {
                // Each settings row becomes a parameter named by DashSettDesc, with DashSettValue
                // as read from the row, in the order the query returns them.
                parameters.Add(new ProcessParameter(Convert.ToString(row["DashSettDesc"]), row["DashSettValue"]));
            }
            parameters.Add(new ProcessParameter("InstalledApps", new byte[0]));
        }

        private static void Print(DataSet dataSet)
        {
            if (dataSet == null)
            {
                Console.WriteLine("(nothing came back)");
                return;
            }
            foreach (DataTable table in dataSet.Tables)
            {
                Console.WriteLine("== " + table.TableName + " (" + table.Rows.Count + " rows)");
                // One array is reused for the header and every row, sized to the column count.
                string[] cells = new string[table.Columns.Count];
                for (int column = 0; column < cells.Length; column++)
                {
                    cells[column] = table.Columns[column].ColumnName;
                }
                Console.WriteLine(string.Join("\t", cells));
                foreach (DataRow row in table.Rows)
                {
                    for (int column = 0; column < cells.Length; column++)
                    {
                        // Invariant culture makes numbers and dates print the same on any machine;
                        // DBNull prints as an empty cell.
                        cells[column] = Convert.ToString(row[column], CultureInfo.InvariantCulture);
                    }
                    Console.WriteLine(string.Join("\t", cells));
                }
            }
            // This is checked after the loop, so an empty DataSet prints only this line.
            if (dataSet.Tables.Count == 0)
            {
                Console.WriteLine("(no tables came back)");
            }
        }
    }
}
