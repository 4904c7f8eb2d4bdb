#region NameSpaces
using System;
using System.Data;
using Microsoft.Data.Sqlite;
using Bralerio.Shared;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
#endregion

namespace Bralerio.AppServices.DataAccess.VMGold.MF
{
    /// <summary>
    /// What the MF and MI dashboard DALs share: the application's database, the dashboard
    /// settings query and the binding of the values that the BL classes pass.
    /// </summary>
    public abstract class DashBoardDAL
    {
        #region Variables
        private DataLib dataLibrary = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for DashBoardDAL class
        /// </summary>
        /// <param name="datalib">Data library holding the connection string</param>
        protected DashBoardDAL(DataLib datalib)
        {
            dataLibrary = datalib;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Gets the settings rows of the dashboard "DashID" in the order they were stored
        /// </summary>
        /// <param name="processParameters">Process Parameters holding DashID</param>
        /// <returns>DataSet with table DashBoardParameterTable</returns>
        protected DataSet GetDashBoardParameters(ProcessParameters processParameters)
        {
            DataSet dataSet = new DataSet();
            Fill(dataSet, "DashBoardParameterTable",
                "SELECT DashSettDesc, DashSettValue FROM DashBoardSetting WHERE DashID = @DashID ORDER BY rowid",
                new SqliteParameter("@DashID", Convert.ToInt32(processParameters.Item("DashID").Value)));
            return dataSet;
        }

        /// <summary>
        /// Runs a query and loads its rows into a new table of the DataSet
        /// </summary>
        /// <param name="dataSet">DataSet that receives the table</param>
        /// <param name="tableName">Name of the new table</param>
        /// <param name="commandText">The query</param>
        /// <param name="parameters">The values of the query</param>
        protected void Fill(DataSet dataSet, string tableName, string commandText, params SqliteParameter[] parameters)
        {
            using (SqliteConnection connection = new SqliteConnection(dataLibrary.ConnectionString))
            using (SqliteCommand command = new SqliteCommand(commandText, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    dataSet.Tables.Add(tableName).Load(reader);
                }
            }
        }

        /// <summary>
        /// Gets the value of a parameter, or DBNull when there is none of that name
        /// </summary>
        /// <param name="processParameters">Process Parameters</param>
        /// <param name="name">Name of the parameter</param>
        /// <returns>object</returns>
        protected static object Value(ProcessParameters processParameters, string name)
        {
            ProcessParameter processParameter = processParameters.Item(name);
            return processParameter == null ? DBNull.Value : processParameter.Value;
        }

        /// <summary>
        /// Gets a date parameter of the BL in the stored form, yyyy-MM-dd
        /// </summary>
        /// <param name="processParameters">Process Parameters</param>
        /// <param name="name">Name of the parameter</param>
        /// <returns>string</returns>
        protected static string Date(ProcessParameters processParameters, string name)
        {
            return DateLibrary.ConvertDateToInternational(Convert.ToDateTime(processParameters.Item(name).Value));
        }
        #endregion
    }
}
