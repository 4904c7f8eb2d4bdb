/*
 * Answers the data queries of one MF dashboard item against the SQLite database. The constructor
 * fixes the item. ProcessReportDataEx ignores the method name except for GetDashBoardParameters,
 * which goes to the shared settings query. Any other name runs the item's query or queries,
 * binding settings and criteria from the process parameters, and loads each result through the
 * base Fill into a named table. The queries are built from constants, several of them reusing the
 * correlated LatestNavDate subquery on the alias s. Failures other than the application's own
 * exception are wrapped in it.
 */
#region NameSpaces
using System;
using System.Data;
using Microsoft.Data.Sqlite;
using Bralerio.Shared;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
#endregion

namespace Bralerio.AppServices.DataAccess.VMGold.MF
{
    /// <summary>
    /// The MF dashboard DAL: answers the settings query, and every other method name with the
    /// query of the dashboard item it was created for.
    /// </summary>
    public class MFDashBoardDAL : DashBoardDAL, IProcessReportDataEx
    {
        #region Queries

        /// <summary>
        /// Date of the latest NAV of the scheme aliased s
        /// </summary>
        private const string LatestNavDate = "(SELECT MAX(NavDate) FROM SchemeNav WHERE SchemeCode = s.SchemeCode)";

        private const string BusinessPerformanceQuery =
            "SELECT @Period AS Period, TranType, " +
            "TOTAL(CASE WHEN TranDate BETWEEN @CurrentStart AND @CurrentEnd THEN Amount END) AS CurrentAmount, " +
            "TOTAL(CASE WHEN TranDate BETWEEN @PreviousStart AND @PreviousEnd THEN Amount END) AS PreviousAmount " +
            "FROM MFTransaction GROUP BY TranType ORDER BY TranType";

        /// <summary>
        /// The start NAV is the latest on or before the end NAV's date less the period, whose
        /// month arithmetic ends on the last day of a shorter month.
        /// </summary>
        private const string FundPerformanceQuery =
            "WITH Period AS (SELECT s.SchemeCode, s.SchemeName, " + LatestNavDate + " AS EndDate, " +
            "(SELECT MAX(NavDate) FROM SchemeNav WHERE SchemeCode = s.SchemeCode " +
            "AND NavDate <= date(" + LatestNavDate + ", @Months, 'floor')) AS StartDate " +
            "FROM Scheme s WHERE s.Category = @Category) " +
            "SELECT p.SchemeCode, p.SchemeName, p.StartDate, b.Nav AS StartNav, p.EndDate, e.Nav AS EndNav, " +
            "(e.Nav / b.Nav - 1) * 100 * @Factor AS FundReturn FROM Period p " +
            "JOIN SchemeNav b ON b.SchemeCode = p.SchemeCode AND b.NavDate = p.StartDate " +
            "JOIN SchemeNav e ON e.SchemeCode = p.SchemeCode AND e.NavDate = p.EndDate " +
            "ORDER BY FundReturn DESC LIMIT @Top";

        /// <summary>
        /// {0} is the order of the gain, DESC for the top members and ASC for the bottom ones.
        /// </summary>
        private const string MemberPerformanceQuery =
            "SELECT MemberCode, MemberName, Invested, CurrentValue, CurrentValue - Invested AS Gain FROM " +
            "(SELECT m.MemberCode, m.MemberName, TOTAL(h.Invested) AS Invested, TOTAL(h.Units * n.Nav) AS CurrentValue " +
            "FROM Member m JOIN (SELECT MemberCode, SchemeCode, " +
            "TOTAL(CASE WHEN TranType = 'Purchase' THEN Amount ELSE -Amount END) AS Invested, " +
            "TOTAL(CASE WHEN TranType = 'Purchase' THEN Units ELSE -Units END) AS Units " +
            "FROM MFTransaction GROUP BY MemberCode, SchemeCode) h ON h.MemberCode = m.MemberCode " +
            "JOIN Scheme s ON s.SchemeCode = h.SchemeCode " +
            "LEFT JOIN SchemeNav n ON n.SchemeCode = s.SchemeCode AND n.NavDate = " + LatestNavDate + " " +
            "GROUP BY m.MemberCode, m.MemberName) ORDER BY Gain {0}, MemberCode LIMIT @Top";

        /// <summary>
        /// Competitions still running, those ending today included, soonest end first.
        /// </summary>
        private const string CompetitionQuery =
            "SELECT CompetitionName, AMC, StartDate, EndDate, Incentive FROM Competition " +
            "WHERE EndDate >= @Today ORDER BY EndDate";

        /// <summary>
        /// Offers that have not yet closed, by opening date.
        /// </summary>
        private const string NfoQuery =
            "SELECT SchemeName, AMC, Category, OpenDate, CloseDate FROM Nfo WHERE CloseDate >= @Today ORDER BY OpenDate";

        /// <summary>
        /// A scheme with no NAV still shows, with a NULL Nav, through the LEFT JOIN. The name
        /// matches as a substring, so % or _ in it act as wildcards.
        /// </summary>
        private const string FundSearchQuery =
            "SELECT s.SchemeCode, s.SchemeName, s.Category, s.AMC, n.Nav, n.NavDate FROM Scheme s " +
            "LEFT JOIN SchemeNav n ON n.SchemeCode = s.SchemeCode AND n.NavDate = " + LatestNavDate + " " +
            "WHERE (@SchemeName IS NULL OR s.SchemeName LIKE '%' || @SchemeName || '%') " +
            "AND (@Category IS NULL OR s.Category = @Category) AND (@AMC IS NULL OR s.AMC = @AMC) " +
            "ORDER BY s.SchemeName";

        /// <summary>
        /// Purchases add to a scheme's net amount and every other TranType subtracts; schemes
        /// without transactions never appear.
        /// </summary>
        private const string TopFundQuery =
            "SELECT s.SchemeName, TOTAL(CASE WHEN t.TranType = 'Purchase' THEN t.Amount ELSE -t.Amount END) AS NetAmount " +
            "FROM MFTransaction t JOIN Scheme s ON s.SchemeCode = t.SchemeCode " +
            "GROUP BY s.SchemeCode, s.SchemeName ORDER BY NetAmount DESC LIMIT @Top";

        /// <summary>
        /// Tips keep their stored order; a tip whose SchemeCode is not in Scheme drops out of the
        /// inner join.
        /// </summary>
        private const string WatchListQuery =
            "SELECT s.SchemeCode, s.SchemeName, d.Tip, n.Nav, n.NavDate FROM DashBoardTip d " +
            "JOIN Scheme s ON s.SchemeCode = d.SchemeCode " +
            "LEFT JOIN SchemeNav n ON n.SchemeCode = s.SchemeCode AND n.NavDate = " + LatestNavDate + " " +
            "ORDER BY d.rowid";

        /// <summary>
        /// The scheme's whole NAV history, newest first.
        /// </summary>
        private const string WatchListDetailQuery =
            "SELECT NavDate, Nav FROM SchemeNav WHERE SchemeCode = @SchemeCode ORDER BY NavDate DESC";

        #endregion

        #region Variables
        /// <summary>
        /// Fixed at construction; it picks the query in ProcessReportDataEx.
        /// </summary>
        private MFDashBoardType dashBoardType;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for MFDashBoardDAL class
        /// </summary>
        /// <param name="datalib">Data library</param>
        /// <param name="dashBoardType">The dashboard item whose data this DAL answers</param>
        public MFDashBoardDAL(DataLib datalib, MFDashBoardType dashBoardType)
            : base(datalib)
        {
            this.dashBoardType = dashBoardType;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the dashboard settings for "GetDashBoardParameters", and the data of the dashboard
        /// item for any other method name
        /// </summary>
        /// <param name="processParameters">Process Parameters</param>
        /// <param name="methodName">Name of the query</param>
        /// <returns>DataSet</returns>
        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            // Stays empty when the item type matches no case below.
            DataSet dataSet = new DataSet();
            try
            {
                // Checked before the item switch, so the settings answer for every item type, in
                // their own DataSet.
                if (methodName == "GetDashBoardParameters")
                {
                    return GetDashBoardParameters(processParameters);
                }
                // Today's date in the stored date form, so the competition and NFO filters compare
                // strings.
                string today = DateLibrary.ConvertDateToInternational(DateTime.Today);

                switch (dashBoardType)
                {
                    case MFDashBoardType.BusinessPerformance:
                        // The period label goes through Value and becomes NULL when absent; the
                        // four range dates go through Date, which has no such fallback.
                        Fill(dataSet, "BusinessPerformance", BusinessPerformanceQuery,
                            new SqliteParameter("@Period", Value(processParameters, "periodtoEvaluate")),
                            new SqliteParameter("@CurrentStart", Date(processParameters, "currentDateStartRange")),
                            new SqliteParameter("@CurrentEnd", Date(processParameters, "currentDateEndRange")),
                            new SqliteParameter("@PreviousStart", Date(processParameters, "previousDateStartRange")),
                            new SqliteParameter("@PreviousEnd", Date(processParameters, "previousDateEndRange")));
                        break;

                    case MFDashBoardType.FundPerformance:
                    case MFDashBoardType.FundPerformanceDetail:
                        // The setting names must match the DashSettDesc rows exactly as spelled.
                        // For example, 6 months with a non-Abs setting give a factor of 12/6 = 2,
                        // so a 5% gain over the period reports as 10; 36 months give 1/3. Zero
                        // months with a non-Abs setting gives an infinite factor.
                        int months = Convert.ToInt32(processParameters.Item("Fund Perfomance Default Period").Value);
                        // "Abs" gives the return over the period; any other value annualises it.
                        double factor = Convert.ToString(processParameters.Item("Fund Performance Default FundReturn").Value) == "Abs"
                            ? 1.0 : 12.0 / months;
                        // @Months becomes a date modifier such as "-6 months". Both items share
                        // this query and this table name.
                        Fill(dataSet, "FundPerformanceDetail", FundPerformanceQuery,
                            new SqliteParameter("@Category", processParameters.Item("Fund Category").Value),
                            new SqliteParameter("@Months", "-" + months + " months"),
                            new SqliteParameter("@Factor", factor),
                            new SqliteParameter("@Top", Convert.ToInt32(processParameters.Item("Top X Performing Funds").Value)));
                        if (dashBoardType == MFDashBoardType.FundPerformance)
                        {
                            // FundPerformance keeps only SchemeName and FundReturn, in the query's
                            // order; ToTable copies them into a new table outside the DataSet.
                            DataTable fundPerformance = new DataView(dataSet.Tables[0]).ToTable("FundPerformance", false, "SchemeName", "FundReturn");
                            // Clearing removes the detail table, so only the copy named
                            // FundPerformance comes back.
                            dataSet.Tables.Clear();
                            dataSet.Tables.Add(fundPerformance);
                        }
                        break;

                    case MFDashBoardType.TopBottomMemberPerformance:
                        // Both lists use the same count, so with fewer members than twice that
                        // count a member can appear in both. For example, 3 members and a count of
                        // 5 put all 3 in each list, in opposite orders.
                        int topMembers = Convert.ToInt32(processParameters.Item("Top X Members").Value);
                        // string.Format inserts only the sort keyword; the count stays a bound
                        // value.
                        Fill(dataSet, "TopMembers", string.Format(MemberPerformanceQuery, "DESC"), new SqliteParameter("@Top", topMembers));
                        Fill(dataSet, "BottomMembers", string.Format(MemberPerformanceQuery, "ASC"), new SqliteParameter("@Top", topMembers));
                        break;

                    case MFDashBoardType.Competition:
                        Fill(dataSet, "Competition", CompetitionQuery, new SqliteParameter("@Today", today));
                        break;

                    case MFDashBoardType.FundNews:
                        Fill(dataSet, "Nfo", NfoQuery, new SqliteParameter("@Today", today));
                        break;

                    case MFDashBoardType.FundSearch:
                        // A criterion that the caller leaves out is bound as NULL and filters nothing.
                        Fill(dataSet, "FundSearch", FundSearchQuery,
                            new SqliteParameter("@SchemeName", Value(processParameters, "SchemeName")),
                            new SqliteParameter("@Category", Value(processParameters, "Category")),
                            new SqliteParameter("@AMC", Value(processParameters, "AMC")));
                        break;

                    case MFDashBoardType.TopFund:
                        // The count comes from the Top X Funds setting; a non-numeric value makes
                        // Convert.ToInt32 throw, and that exception is wrapped below.
                        Fill(dataSet, "TopFund", TopFundQuery,
                            new SqliteParameter("@Top", Convert.ToInt32(processParameters.Item("Top X Funds").Value)));
                        break;

                    case MFDashBoardType.DashBoardTip:
                        // Takes no parameters, so every tip is listed.
                        Fill(dataSet, "WatchList", WatchListQuery);
                        break;

                    case MFDashBoardType.DashBoardTipDetail:
                        // SchemeCode is bound as it was passed, without conversion.
                        Fill(dataSet, "WatchListDetail", WatchListDetailQuery,
                            new SqliteParameter("@SchemeCode", processParameters.Item("SchemeCode").Value));
                        break;
                }
            }
            catch (Bralerio.AppServices.Exception.Exception)
            {
                // The application's own exception passes through unchanged, so it is not wrapped
                // twice.
                throw;
            }
            catch (System.Exception exception)
            {
                // Any other exception is wrapped with the method's name and its message, and kept
                // as the inner exception.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.DataAccess.VMGold.MF.MFDashBoardDAL.ProcessReportDataEx() " + exception.Message, exception);
            }
            // Reached after any case's break, with the tables that case added.
            return dataSet;
        }
        #endregion
    }
}
