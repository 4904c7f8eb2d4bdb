/*
 * Drives the MI dashboard BL classes the way a screen does: DashBoard and CashFlow fetch a
 * dashboard's stored settings with GetDashBoardParameters, copy them into the same
 * ProcessParameters through WithSettings, then ask the same object for its data. Policy rows carry
 * LIC and record-only flags, a status and optional due and maturity dates, so each test places
 * dates just inside and just outside a dashboard's range and checks which PolicyNo values come
 * back.
 */
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Xunit;
using ApplicationException = Bralerio.AppServices.Exception.Exception;

namespace Bralerio.AppServices.Tests
{
    /// <summary>
    /// The MI dashboards, each called as a screen does: the dashboard's settings first, then its
    /// data on the same object.
    /// </summary>
    public class MIDashBoardTests : DatabaseTest
    {
        /// <summary>
        /// Every policy date and expected range below is an offset from this one value.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// isLic and isRecordOnly take 0 or 1; a missing due or maturity date is stored as DBNull
        /// rather than as text.
        /// </summary>
        private void Policy(string policyNo, int isLic, int isRecordOnly, string status, double premium, DateTime? nextDueDate,
            DateTime? maturityDate, double maturityAmount)
        {
            Execute("INSERT INTO Policy VALUES (@p0, @p1, 'Insurer', @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                policyNo, "Holder " + policyNo, isLic, isRecordOnly, status, premium,
                nextDueDate.HasValue ? (object)nextDueDate.Value.ToString("yyyy-MM-dd") : DBNull.Value,
                maturityDate.HasValue ? (object)maturityDate.Value.ToString("yyyy-MM-dd") : DBNull.Value, maturityAmount);
        }

        /// <summary>
        /// An in-force policy with neither flag set, a 1000 premium and no maturity, so only its
        /// due date decides whether it shows.
        /// </summary>
        private void PremiumDue(string policyNo, DateTime nextDueDate)
        {
            Policy(policyNo, 0, 0, "InForce", 1000, nextDueDate, null, 0);
        }

        /// <summary>
        /// Adds the dashboard's settings to the caller's parameters, with no installed products
        /// </summary>
        private static ProcessParameters WithSettings(DataSet settings, ProcessParameters parameters)
        {
            // Each stored row becomes a parameter named by DashSettDesc. Because Item returns the
            // first match, a setting the caller added earlier shadows the stored one of the same
            // name.
            foreach (DataRow row in settings.Tables["DashBoardParameterTable"].Rows)
            {
                parameters.Add(new ProcessParameter(Convert.ToString(row["DashSettDesc"]), row["DashSettValue"]));
            }
            // An empty InstalledApps goes in after the settings; the test that leaves it out
            // expects the data call to end in the application exception.
            parameters.Add(new ProcessParameter("InstalledApps", new byte[0]));
            return parameters;
        }

        /// <summary>
        /// One dashboard's data through DashBoardBLMI; the settings given come before the stored ones
        /// </summary>
        private DataSet DashBoard(int dashId, params object[] settings)
        {
            DashBoardBLMI dashBoard = new DashBoardBLMI(dashId, DataLib);
            // Caller settings go in first and DashID after them, so they win over the stored
            // values appended by WithSettings.
            ProcessParameters parameters = Parameters(settings);
            parameters.Add(new ProcessParameter("DashID", dashId));
            WithSettings(dashBoard.ProcessData(parameters, "GetDashBoardParameters"), parameters);
            return dashBoard.ProcessData(parameters, "GetDashBoardData");
        }

        private DataSet CashFlow(string methodName)
        {
            DashBoardCashFlowBLMI cashFlow = new DashBoardCashFlowBLMI(DataLib);
            ProcessParameters parameters = Parameters("DashID", 5);
            // Dashboard 5's settings are fetched and merged the same way, then methodName picks
            // the summary or the detail query.
            return cashFlow.ProcessData(WithSettings(cashFlow.ProcessData(parameters, "GetDashBoardParameters"), parameters), methodName);
        }

        [Fact]
        public void DashBoardParametersAreTheSettingsOfTheDashboardInOrder()
        {
            DataTable table = new DashBoardBLMI(3, DataLib).ProcessData(Parameters("DashID", 3), "GetDashBoardParameters")
                .Tables["DashBoardParameterTable"];

            // Values read unit~count: D~7 is seven days back and M~1 one month ahead, as the range
            // tests show.
            Assert.Equal(new object[] { "Previous X Days", "Next X Days" }, Column(table, "DashSettDesc"));
            Assert.Equal(new object[] { "D~7", "M~1" }, Column(table, "DashSettValue"));
        }

        [Fact]
        public void PremiumDueRunsFromAWeekAgoToAMonthAhead()
        {
            // Boundary pairs: 7 days back and a month ahead are included, one day beyond either
            // end is not.
            PremiumDue("Before", Today.AddDays(-8));
            PremiumDue("First", Today.AddDays(-7));
            PremiumDue("Last", Today.AddMonths(1));
            PremiumDue("After", Today.AddMonths(1).AddDays(1));

            DataTable table = DashBoard(3).Tables["PremiumDue"];

            Assert.Equal(new object[] { "First", "Last" }, Column(table, "PolicyNo"));
        }

        [Fact]
        public void PremiumDueLeavesOutLicLapsedAndRecordOnlyPolicies()
        {
            Policy("Shown", 0, 0, "InForce", 1000, Today, null, 0);
            Policy("Lic", 1, 0, "InForce", 1000, Today, null, 0);
            Policy("Lapsed", 0, 0, "Lapsed", 1000, Today, null, 0);
            Policy("RecordOnly", 0, 1, "InForce", 1000, Today, null, 0);

            // Only the in-force, non-LIC, non-record-only policy is expected; each of the others
            // differs from it by one field.
            Assert.Equal(new object[] { "Shown" }, Column(DashBoard(3).Tables["PremiumDue"], "PolicyNo"));
        }

        [Fact]
        public void CalcDatesCountsWeeksAndYears()
        {
            PremiumDue("Before", Today.AddDays(-15));
            PremiumDue("First", Today.AddDays(-14));
            PremiumDue("Last", Today.AddYears(1));
            PremiumDue("After", Today.AddYears(1).AddDays(1));

            // Caller settings W~2 and Y~1 shadow the stored D~7 and M~1: W counts 7-day weeks, so
            // 14 days back, and Y one year ahead, both ends inclusive.
            DataTable table = DashBoard(3, "Previous X Days", "W~2", "Next X Days", "Y~1").Tables["PremiumDue"];

            Assert.Equal(new object[] { "First", "Last" }, Column(table, "PolicyNo"));
        }

        [Fact]
        public void DuesAndPaymentsTakePlainDayCounts()
        {
            // Dashboard 1 is expected to return no DataSet, and dashboard 2 given D~7 instead of a
            // plain day count fails with the application exception.
            Assert.Null(DashBoard(1));
            Assert.Throws<ApplicationException>(() => DashBoard(2, "Previous X Days", "D~7"));
        }

        [Fact]
        public void PolicyMaturityRunsFromTodayToThreeMonthsAhead()
        {
            // Maturity runs from today inclusive, so yesterday's is out; the premium is 0 and
            // there is no due date, so only the maturity counts.
            Policy("Before", 0, 0, "InForce", 0, null, Today.AddDays(-1), 1000);
            Policy("First", 0, 0, "InForce", 0, null, Today, 2000);
            Policy("Last", 0, 0, "InForce", 0, null, Today.AddMonths(3), 3000);
            Policy("After", 0, 0, "InForce", 0, null, Today.AddMonths(3).AddDays(1), 4000);

            DataTable table = DashBoard(4).Tables["PolicyMaturity"];

            Assert.Equal(new object[] { "First", "Last" }, Column(table, "PolicyNo"));
            Assert.Equal(new object[] { 2000.0, 3000.0 }, Column(table, "MaturityAmount"));
        }

        [Fact]
        public void PremiumOutstandingRunsFromNinetyToThirtyDaysAgo()
        {
            // Both ends inclusive: 90 and 30 days ago are in, 91 and 29 out.
            PremiumDue("Before", Today.AddDays(-91));
            PremiumDue("First", Today.AddDays(-90));
            PremiumDue("Last", Today.AddDays(-30));
            PremiumDue("After", Today.AddDays(-29));

            DataTable table = DashBoard(6).Tables["PremiumOutstanding"];

            Assert.Equal(new object[] { "First", "Last" }, Column(table, "PolicyNo"));
        }

        [Fact]
        public void FundPerformanceDashboardRanksTheCategoryOfItsSettings()
        {
            DateTime lastNav = Today.AddDays(-1);
            // Over twelve months S1 gains 10 %, S2 30 % and S3 100 %, but S3 is Debt; dashboard
            // 7's stored Equity category keeps it out and S2 ranks first.
            Execute("INSERT INTO Scheme VALUES ('S1', 'Alpha', 'Equity', 'AMC1'), ('S2', 'Beta', 'Equity', 'AMC1'), ('S3', 'Gamma', 'Debt', 'AMC1')");
            Execute("INSERT INTO SchemeNav VALUES ('S1', @p0, 10), ('S1', @p1, 11), ('S2', @p0, 10), ('S2', @p1, 13), ('S3', @p0, 10), ('S3', @p1, 20)",
                lastNav.AddMonths(-12).ToString("yyyy-MM-dd"), lastNav.ToString("yyyy-MM-dd"));

            DataTable table = DashBoard(7).Tables["FundPerformanceDetail"];

            Assert.Equal(new object[] { "S2", "S1" }, Column(table, "SchemeCode"));
        }

        [Fact]
        public void DashBoardDataComesAgainOnTheSameObject()
        {
            PremiumDue("Due", Today);
            DashBoardBLMI dashBoard = new DashBoardBLMI(3, DataLib);
            ProcessParameters parameters = Parameters("DashID", 3);
            WithSettings(dashBoard.ProcessData(parameters, "GetDashBoardParameters"), parameters);

            // A first data call on the same object must not change what a second one returns.
            dashBoard.ProcessData(parameters, "GetDashBoardData");
            DataTable table = dashBoard.ProcessData(parameters, "GetDashBoardData").Tables["PremiumDue"];

            Assert.Equal(new object[] { "Due" }, Column(table, "PolicyNo"));
        }

        [Fact]
        public void DashBoardDataWithoutInstalledAppsEndsInTheApplicationException()
        {
            // The settings are given directly, but DashID and InstalledApps are not and no
            // settings call is made first.
            ProcessParameters parameters = Parameters("Previous X Days", "D~7", "Next X Days", "M~1");

            Assert.Throws<ApplicationException>(() => new DashBoardBLMI(3, DataLib).ProcessData(parameters, "GetDashBoardData"));
        }

        /// <summary>
        /// Cash flow from today to a month ahead: premiums of 1500 today and 5000 in five days, a
        /// maturity of 100000 in ten days; a LIC premium and one beyond the month are left out.
        /// </summary>
        private void AddCashFlows()
        {
            // P1 supplies both a premium row and a maturity row.
            Policy("P1", 0, 0, "InForce", 5000, Today.AddDays(5), Today.AddDays(10), 100000);
            Policy("P2", 0, 0, "InForce", 2000, Today.AddDays(40), null, 0);
            Policy("P3", 1, 0, "InForce", 3000, Today.AddDays(3), null, 0);
            Policy("P4", 0, 0, "InForce", 1500, Today, null, 0);
        }

        [Fact]
        public void CashFlowSumsThePremiumsAndMaturitiesOfTheNextMonth()
        {
            AddCashFlows();

            DataTable table = CashFlow("GetDashBoardData").Tables["CashFlow"];

            Assert.Equal(new object[] { "Premium", "Maturity" }, Column(table, "FlowType"));
            // Premium total is 1500 + 5000 = 6500, then the single 100000 maturity; Premium comes
            // before Maturity.
            Assert.Equal(new object[] { 6500.0, 100000.0 }, Column(table, "Amount"));
        }

        [Fact]
        public void CashFlowDetailListsEachFlowByDate()
        {
            AddCashFlows();

            DataTable table = CashFlow("GetDashBoardDetailData").Tables["CashFlowDue"];

            // The detail lists flows by date, today, day 5 and day 10, so P1 appears twice, once
            // per flow type.
            Assert.Equal(new object[] { "P4", "P1", "P1" }, Column(table, "PolicyNo"));
            Assert.Equal(new object[] { "Premium", "Premium", "Maturity" }, Column(table, "FlowType"));
            Assert.Equal(new object[] { 1500.0, 5000.0, 100000.0 }, Column(table, "Amount"));
        }
    }
}
