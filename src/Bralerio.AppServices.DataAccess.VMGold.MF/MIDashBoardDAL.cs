#region NameSpaces
using System;
using System.Data;
using Microsoft.Data.Sqlite;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
#endregion

namespace Bralerio.AppServices.DataAccess.VMGold.MF
{
    /// <summary>
    /// The MI dashboard DAL: the dashboard settings, and the policy queries by method name. A LIC
    /// policy shows only when the caller's LIC flag is true.
    /// </summary>
    public class MIDashBoardDAL : DashBoardDAL, IProcessReportData, IProcessReportDataEx
    {
        #region Queries

        private const string ShownPolicy = "(IsLIC = 0 OR @ShowLic) ";

        /// <summary>
        /// Each premium due and each maturity inside StartDate..EndDate
        /// </summary>
        private const string CashFlows =
            "SELECT PolicyNo, HolderName, 'Premium' AS FlowType, NextDueDate AS FlowDate, Premium AS Amount FROM Policy " +
            "WHERE NextDueDate BETWEEN @StartDate AND @EndDate AND " + ShownPolicy +
            "UNION ALL SELECT PolicyNo, HolderName, 'Maturity', MaturityDate, MaturityAmount FROM Policy " +
            "WHERE MaturityDate BETWEEN @StartDate AND @EndDate AND " + ShownPolicy;

        private const string CashFlowDueQuery = CashFlows + "ORDER BY FlowDate, PolicyNo";

        private const string CashFlowQuery =
            "WITH Flow AS (" + CashFlows + ") " +
            "SELECT 'Premium' AS FlowType, (SELECT TOTAL(Amount) FROM Flow WHERE FlowType = 'Premium') AS Amount " +
            "UNION ALL SELECT 'Maturity', (SELECT TOTAL(Amount) FROM Flow WHERE FlowType = 'Maturity')";

        /// <summary>
        /// {0} is the range of NextDueDate. Lapsed and record-only policies show only when their
        /// flags are true.
        /// </summary>
        private const string PremiumQuery =
            "SELECT PolicyNo, HolderName, Insurer, Premium, NextDueDate FROM Policy " +
            "WHERE NextDueDate BETWEEN {0} AND " + ShownPolicy +
            "AND (Status <> 'Lapsed' OR @IncludeLapsed) AND (IsRecordOnly = 0 OR @IncludeRecord) ORDER BY NextDueDate, PolicyNo";

        private const string PolicyMaturityQuery =
            "SELECT PolicyNo, HolderName, Insurer, MaturityDate, MaturityAmount FROM Policy " +
            "WHERE MaturityDate BETWEEN @StartDate AND @EndDate AND " + ShownPolicy + "ORDER BY MaturityDate, PolicyNo";

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for MIDashBoardDAL class
        /// </summary>
        /// <param name="datalib">Data library</param>
        public MIDashBoardDAL(DataLib datalib)
            : base(datalib)
        { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the settings of the dashboard "DashID"
        /// </summary>
        /// <param name="processParameters">Process Parameters</param>
        /// <returns>DataSet</returns>
        public DataSet ProcessReportData(ProcessParameters processParameters)
        {
            return ProcessReportDataEx(processParameters, "GetDashBoardParameters");
        }

        /// <summary>
        /// Gets the data of the named query; an unknown name gives an empty DataSet
        /// </summary>
        /// <param name="processParameters">Process Parameters</param>
        /// <param name="methodName">Name of the query</param>
        /// <returns>DataSet</returns>
        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            try
            {
                switch (methodName)
                {
                    case "GetDashBoardParameters":
                        return GetDashBoardParameters(processParameters);
                    case "GetDashBoardData":
                        return GetPolicyData(processParameters, "CashFlow", CashFlowQuery, "ShowLICData", null, null);
                    case "GetCashFlowDue":
                        return GetPolicyData(processParameters, "CashFlowDue", CashFlowDueQuery, "ShowLicData", null, null);
                    case "GetPremiumDue":
                        return GetPolicyData(processParameters, "PremiumDue", string.Format(PremiumQuery, "@StartDate AND @EndDate"),
                            "ShowLicData", "IncludeLapsed", "IncludeRecord");
                    case "GetPolicyMaturity":
                        return GetPolicyData(processParameters, "PolicyMaturity", PolicyMaturityQuery, "ShowLicData", null, null);
                    case "GetPremiumOutstanding":
                        // The two dates may come in either order.
                        return GetPolicyData(processParameters, "PremiumOutstanding",
                            string.Format(PremiumQuery, "MIN(@StartDate, @EndDate) AND MAX(@StartDate, @EndDate)"),
                            "ShowLicData", "LapsedPolicy", "RecordOnlyPolicy");
                    default:
                        return new DataSet();
                }
            }
            catch (Bralerio.AppServices.Exception.Exception)
            {
                throw;
            }
            catch (System.Exception exception)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.DataAccess.VMGold.MF.MIDashBoardDAL.ProcessReportDataEx() " + exception.Message, exception);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs a policy query over StartDate..EndDate with the flags of the given names; a flag
        /// without a name is false
        /// </summary>
        private DataSet GetPolicyData(ProcessParameters processParameters, string tableName, string commandText,
            string showLicName, string includeLapsedName, string includeRecordName)
        {
            DataSet dataSet = new DataSet();
            Fill(dataSet, tableName, commandText,
                new SqliteParameter("@StartDate", Date(processParameters, "StartDate")),
                new SqliteParameter("@EndDate", Date(processParameters, "EndDate")),
                new SqliteParameter("@ShowLic", Convert.ToBoolean(processParameters.Item(showLicName).Value)),
                new SqliteParameter("@IncludeLapsed", includeLapsedName != null && Convert.ToBoolean(processParameters.Item(includeLapsedName).Value)),
                new SqliteParameter("@IncludeRecord", includeRecordName != null && Convert.ToBoolean(processParameters.Item(includeRecordName).Value)));
            return dataSet;
        }
        #endregion
    }
}
