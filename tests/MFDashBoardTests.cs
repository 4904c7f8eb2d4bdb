/*
 * Drives each MF dashboard BL class against a fresh database and checks the rows it returns, and
 * for some jobs the parameters it writes back into the caller's ProcessParameters. AddFunds, Nav
 * and Transaction insert the scheme, NAV and transaction rows a test needs, all dated from today,
 * so the expected periods hold on any run day. Each test builds its parameters with Parameters,
 * calls ProcessData, then compares whole columns with Column, so row order is part of every
 * expectation.
 */
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Xunit;

namespace Bralerio.AppServices.Tests
{
    /// <summary>
    /// The MF dashboard jobs, each through its BL class as the application calls it.
    /// </summary>
    public class MFDashBoardTests : DatabaseTest
    {
        /// <summary>
        /// The newest NAV date in AddFunds is yesterday. The expected return start and end dates
        /// and the NavDate of searches are all derived from this one value, so changing it moves
        /// every such expectation together.
        /// </summary>
        private static readonly DateTime LastNav = DateTime.Today.AddDays(-1);

        /// <summary>
        /// Two equity schemes and a debt scheme, with NAVs at the last NAV date and 6 and 12 months
        /// before it: over 12 months Alpha gains 20 %, Beta loses 5 % and the debt scheme gains 20 %.
        /// </summary>
        private void AddFunds()
        {
            // Columns are scheme code, name, category and AMC. S1 and S3 share AMC1, which the
            // AMC-only search relies on, and S3 is the only Debt scheme, so the Debt detail has
            // exactly one row.
            Execute("INSERT INTO Scheme VALUES ('S1', 'Alpha Equity', 'Equity', 'AMC1'), ('S2', 'Beta Equity', 'Equity', 'AMC2'), " +
                "('S3', 'Gamma Debt', 'Debt', 'AMC1')");
            // Only S1 gets a NAV six months back, 11, so a six-month window has a start NAV for
            // Alpha alone: 11 to 12 is about 9.09 %.
            Nav("S1", LastNav.AddMonths(-12), 10); Nav("S1", LastNav.AddMonths(-6), 11); Nav("S1", LastNav, 12);
            Nav("S2", LastNav.AddMonths(-12), 40); Nav("S2", LastNav, 38);
            Nav("S3", LastNav.AddMonths(-12), 50); Nav("S3", LastNav, 60);
        }

        /// <summary>
        /// NAV dates are stored as yyyy-MM-dd text, the same form the assertions build with
        /// ToString, so expected dates compare as equal strings.
        /// </summary>
        private void Nav(string schemeCode, DateTime navDate, double nav)
        {
            Execute("INSERT INTO SchemeNav VALUES (@p0, @p1, @p2)", schemeCode, navDate.ToString("yyyy-MM-dd"), nav);
        }

        /// <summary>
        /// Units and amount are kept apart: the gain tests expect net units times the latest NAV
        /// set against amounts, while business and top-fund totals use amount only.
        /// </summary>
        private void Transaction(string memberCode, string schemeCode, DateTime tranDate, string tranType, double units, double amount)
        {
            Execute("INSERT INTO MFTransaction VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                memberCode, schemeCode, tranDate.ToString("yyyy-MM-dd"), tranType, units, amount);
        }

        [Fact]
        public void BusinessPerformanceComparesThisMonthWithTheSameMonthLastYear()
        {
            // Today and the first of the month both fall in the current month, so purchases sum to
            // 1000 + 500 = 1500. The 700 of a year ago is the previous-year figure, and the 9999
            // two months back falls in neither range.
            DateTime today = DateTime.Today;
            Transaction("M1", "S1", today, "Purchase", 1, 1000);
            Transaction("M1", "S1", new DateTime(today.Year, today.Month, 1), "Purchase", 1, 500);
            Transaction("M1", "S1", today, "Redemption", 1, 200);
            Transaction("M1", "S1", today.AddYears(-1), "Purchase", 1, 700);
            Transaction("M1", "S1", today.AddMonths(-2), "Purchase", 1, 9999);

            // Only DashID is passed, so the period comes from dashboard 8's stored setting.
            DataTable table = new BusinessPerformanceBL(DataLib).ProcessData(Parameters("DashID", 8), "GetBusinessPerformance")
                .Tables["BusinessPerformance"];

            Assert.Equal(new object[] { "Purchase", "Redemption" }, Column(table, "TranType"));
            Assert.Equal(new object[] { "Month", "Month" }, Column(table, "Period"));
            Assert.Equal(new object[] { 1500.0, 200.0 }, Column(table, "CurrentAmount"));
            // Redemption has no row a year ago, yet it is expected to get 0 rather than a missing
            // value.
            Assert.Equal(new object[] { 700.0, 0.0 }, Column(table, "PreviousAmount"));
        }

        [Theory]
        [InlineData("Q", "Quarter", 3)]
        [InlineData("F", "F.Y.", 12)]
        [InlineData("H", "H.Y.", 6)]
        public void BusinessPerformancePeriodsRunFromTheirStartToTodayAndOverTheWholePeriodAYearBefore(string code, string period, int months)
        {
            // Overwrites the stored period code of dashboard 8; the test passes no period, so the
            // BL can only take it from the database.
            Execute("UPDATE DashBoardSetting SET DashSettValue = @p0 WHERE DashID = 8", code);
            ProcessParameters parameters = Parameters("DashID", 8);

            // The BL is expected to write its computed range back into this same parameters
            // object, which is why the asserts below read from parameters rather than from the
            // result.
            new BusinessPerformanceBL(DataLib).ProcessData(parameters, "GetBusinessPerformance");

            // Quarters, half years and the financial year all start in a month that is a whole
            // number of periods away from April.
            DateTime start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Walks back a month at a time until the month fits: for 12 only April (4 + 8 = 12),
            // for 6 April or October, for 3 January, April, July or October. In February, for
            // example, a quarter starts on 1 January, a half year on 1 October and the financial
            // year on 1 April of the year before.
            while ((start.Month + 8) % months != 0)
            {
                start = start.AddMonths(-1);
            }
            // Item compares names case-sensitively, so the exact casing of periodtoEvaluate and
            // the range names is part of what the BL must add.
            Assert.Equal(period, parameters.Item("periodtoEvaluate").Value);
            Assert.Equal(start.ToString("yyyy-MM-dd"), parameters.Item("currentDateStartRange").Value);
            Assert.Equal(Day(0), parameters.Item("currentDateEndRange").Value);
            Assert.Equal(start.AddYears(-1).ToString("yyyy-MM-dd"), parameters.Item("previousDateStartRange").Value);
            // The previous range covers the whole earlier period, not just up to the same day: a
            // quarter starting 1 January gives 1 January to 31 March of the year before.
            Assert.Equal(start.AddYears(-1).AddMonths(months).AddDays(-1).ToString("yyyy-MM-dd"), parameters.Item("previousDateEndRange").Value);
        }

        [Fact]
        public void FundPerformanceLoadsTheDashboardSettingsAndRanksTheCategory()
        {
            AddFunds();
            // With IsAddedDefaultParameter false the BL is expected to load dashboard 7's settings
            // into these parameters itself, which the Fund Category check confirms.
            ProcessParameters parameters = Parameters("DashID", 7, "IsAddedDefaultParameter", false);

            DataTable table = new FundPerformanceBL(DataLib).ProcessData(parameters, "GetFundPerformance").Tables["FundPerformance"];

            Assert.Equal("Equity", parameters.Item("Fund Category").Value);
            // Only the two Equity schemes appear, best return first; Gamma's +20 % is left out by
            // category.
            Assert.Equal(new object[] { "Alpha Equity", "Beta Equity" }, Column(table, "SchemeName"));
            // The third argument compares to six decimal places, since the returns are
            // floating-point.
            Assert.Equal(20.0, (double)table.Rows[0]["FundReturn"], 6);
            Assert.Equal(-5.0, (double)table.Rows[1]["FundReturn"], 6);
        }

        [Fact]
        public void FundPerformanceDetailUsesTheCallersSettings()
        {
            AddFunds();
            // IsAddedDefaultParameter true means the caller supplies every setting, here as
            // strings: top 1, a 12-month period, absolute return and the Debt category.
            ProcessParameters parameters = Parameters("IsAddedDefaultParameter", true, "Top X Performing Funds", "1",
                "Fund Perfomance Default Period", "12", "Fund Performance Default FundReturn", "Abs", "Fund Category", "Debt");

            DataTable table = new FundPerformanceDetailBL(DataLib).ProcessData(parameters, "").Tables["FundPerformanceDetail"];

            // Assert.Single fails unless exactly one row comes back, so it checks the Debt filter
            // and the top-1 limit together.
            DataRow row = (DataRow)Assert.Single(table.Rows);
            Assert.Equal("S3", row["SchemeCode"]);
            // StartDate is twelve months before the last NAV and StartNav is the NAV found on it:
            // (60 / 50 - 1) × 100 = 20.
            Assert.Equal(LastNav.AddMonths(-12).ToString("yyyy-MM-dd"), row["StartDate"]);
            Assert.Equal(50.0, row["StartNav"]);
            Assert.Equal(LastNav.ToString("yyyy-MM-dd"), row["EndDate"]);
            Assert.Equal(60.0, row["EndNav"]);
            Assert.Equal(20.0, (double)row["FundReturn"], 6);
        }

        [Fact]
        public void FundReturnIsAnnualisedUnlessItIsAbs()
        {
            AddFunds();
            double[] returns = new double[2];
            string[] kinds = new string[] { "Abs", "Annualised" };
            for (int index = 0; index < kinds.Length; index++)
            {
                // Only the return kind changes between the two runs; the numeric settings are ints
                // here, where the previous test passes strings.
                ProcessParameters parameters = Parameters("IsAddedDefaultParameter", true, "Top X Performing Funds", 1,
                    "Fund Perfomance Default Period", 6, "Fund Performance Default FundReturn", kinds[index], "Fund Category", "Equity");
                returns[index] = (double)new FundPerformanceDetailBL(DataLib).ProcessData(parameters, "")
                    .Tables["FundPerformanceDetail"].Rows[0]["FundReturn"];
            }

            // Over six months only Alpha has both NAVs, so the absolute return is (12 / 11 - 1) ×
            // 100 ≈ 9.0909.
            Assert.Equal((12.0 / 11 - 1) * 100, returns[0], 6);
            // Annualised scales simply by 12 / 6 = 2, about 18.18; compounding would give (12 /
            // 11)² - 1 ≈ 19.01 %, which this check rejects.
            Assert.Equal(returns[0] * 2, returns[1], 6);
        }

        [Fact]
        public void TopAndBottomMembersAreRankedByGain()
        {
            AddFunds();
            Execute("INSERT INTO Member VALUES ('M1', 'Asha'), ('M2', 'Bala'), ('M3', 'Chitra')");
            // M1: 100 units cost 1000, worth 100 × 12 = 1200, gain 200. M2: 400 in, 190 back for 5
            // units, so invested 210, 5 units left × 38 = 190, gain -20. M3: 10 units for 110,
            // worth 120, gain 10.
            Transaction("M1", "S1", LastNav, "Purchase", 100, 1000);
            Transaction("M2", "S2", LastNav, "Purchase", 10, 400);
            Transaction("M2", "S2", LastNav, "Redemption", 5, 190);
            Transaction("M3", "S1", LastNav, "Purchase", 10, 110);

            // The same Top X Members value, given as a string, limits both tables to two rows, so
            // M3 appears in each.
            DataSet dataSet = new GetTopBainLossBL(DataLib).ProcessData(Parameters("Top X Members", "2"), "GetTopBottomMembers");

            DataTable top = dataSet.Tables["TopMembers"];
            DataTable bottom = dataSet.Tables["BottomMembers"];
            Assert.Equal(new object[] { "M1", "M3" }, Column(top, "MemberCode"));
            Assert.Equal(new object[] { 200.0, 10.0 }, Column(top, "Gain"));
            Assert.Equal(new object[] { "M2", "M3" }, Column(bottom, "MemberCode"));
            // Invested is purchases less redemption proceeds, and CurrentValue is the net units at
            // the latest NAV.
            Assert.Equal(new object[] { 210.0, 190.0, -20.0 },
                new object[] { bottom.Rows[0]["Invested"], bottom.Rows[0]["CurrentValue"], bottom.Rows[0]["Gain"] });
        }

        [Fact]
        public void CompetitionsStillOpenComeByEndDate()
        {
            // Bound dates: all three started thirty days ago; Ended closed yesterday, Today closes
            // today and Later in ten days.
            Execute("INSERT INTO Competition VALUES ('Ended', 'AMC1', @p0, @p1, 'Gift'), ('Later', 'AMC1', @p0, @p2, 'Trip'), " +
                "('Today', 'AMC2', @p0, @p3, 'Cash')", Day(-30), Day(-1), Day(10), Day(0));

            DataTable table = new IncentivesCompetitionsBL(DataLib).ProcessData(Parameters(), "").Tables["Competition"];

            // Ended is gone and Today is kept, so an end date equal to today still counts as open;
            // rows come soonest end date first.
            Assert.Equal(new object[] { "Today", "Later" }, Column(table, "CompetitionName"));
        }

        [Fact]
        public void NfoLoadsItsSettingsOnlyWithoutAppDBName()
        {
            // @p2 is bound twice: Closed ran from 20 days ago to yesterday, Open from 5 days ago
            // to 2 days ahead, and Later from 2 to 20 days ahead.
            Execute("INSERT INTO Nfo VALUES ('Closed', 'AMC1', 'Equity', @p0, @p1), ('Later', 'AMC2', 'Debt', @p2, @p3), " +
                "('Open', 'AMC1', 'Equity', @p4, @p2)", Day(-20), Day(-1), Day(2), Day(20), Day(-5));
            ProcessParameters withoutAppDBName = Parameters("DashID", 9);

            DataTable table = new NfoBL(DataLib).ProcessData(withoutAppDBName).Tables["Nfo"];

            // Closed, already ended, is left out; the open and the upcoming NFO both remain.
            Assert.Equal(new object[] { "Open", "Later" }, Column(table, "SchemeName"));
            // Loading the settings writes AppDBName into the caller's parameters, which is how the
            // test sees that loading happened.
            Assert.Equal("VMGold", withoutAppDBName.Item("AppDBName").Value);
            // With AppDBName given, no settings are loaded, so no DashID is needed.
            table = new NfoBL(DataLib).ProcessData(Parameters("AppDBName", "VMGold")).Tables["Nfo"];
            Assert.Equal(new object[] { "Open", "Later" }, Column(table, "SchemeName"));
        }

        [Fact]
        public void SearchFundsMatchesPartOfTheNameTheCategoryAndTheAMC()
        {
            AddFunds();

            // Equ is only part of a name; with Category Equity and AMC AMC1 only Alpha matches,
            // since Beta belongs to AMC2.
            DataTable table = new SearchFundsBL(DataLib).ProcessData(
                Parameters("SchemeName", "Equ", "Category", "Equity", "AMC", "AMC1"), "").Tables["FundSearch"];

            DataRow row = (DataRow)Assert.Single(table.Rows);
            Assert.Equal("S1", row["SchemeCode"]);
            // Nav and NavDate are the latest pair, 12 on the last NAV date, not the older NAVs.
            Assert.Equal(12.0, row["Nav"]);
            Assert.Equal(LastNav.ToString("yyyy-MM-dd"), row["NavDate"]);
        }

        [Fact]
        public void SearchFundsLeavesOutNoSchemeForACriterionLeftOut()
        {
            AddFunds();

            // Only AMC is given, and the missing name and category narrow nothing: both AMC1
            // schemes come back, S1 then S3.
            DataTable table = new SearchFundsBL(DataLib).ProcessData(Parameters("AMC", "AMC1"), "").Tables["FundSearch"];

            Assert.Equal(new object[] { "S1", "S3" }, Column(table, "SchemeCode"));
        }

        [Fact]
        public void TopFundsAreRankedByPurchasesLessRedemptions()
        {
            AddFunds();
            // Net per scheme across members: S1 1000, S2 3000 - 2500 = 500, S3 700, so with two
            // funds the order is S1 then S3 and Beta drops out despite the largest purchase.
            Transaction("M1", "S1", LastNav, "Purchase", 10, 1000);
            Transaction("M1", "S2", LastNav, "Purchase", 10, 3000);
            Transaction("M2", "S2", LastNav, "Redemption", 10, 2500);
            Transaction("M2", "S3", LastNav, "Purchase", 10, 700);

            DataTable table = new TopFundsBL(DataLib).ProcessData(Parameters("Top X Funds", 2), "GetTopFunds").Tables["TopFund"];

            Assert.Equal(new object[] { "Alpha Equity", "Gamma Debt" }, Column(table, "SchemeName"));
            Assert.Equal(new object[] { 1000.0, 700.0 }, Column(table, "NetAmount"));
        }

        [Fact]
        public void WatchListShowsEachWatchedSchemeWithItsLatestNav()
        {
            AddFunds();
            // S2 is inserted before S1, and the expected rows keep that order rather than sorting
            // by code.
            Execute("INSERT INTO DashBoardTip VALUES ('S2', 'Hold'), ('S1', 'Buy on dips')");

            DataTable table = new WatchListBL(DataLib).ProcessData(Parameters(), "GetWatchList").Tables["WatchList"];

            Assert.Equal(new object[] { "S2", "S1" }, Column(table, "SchemeCode"));
            Assert.Equal(new object[] { "Hold", "Buy on dips" }, Column(table, "Tip"));
            // Each scheme's newest NAV: 38 for S2, 12 for S1.
            Assert.Equal(new object[] { 38.0, 12.0 }, Column(table, "Nav"));
        }

        [Fact]
        public void WatchListDetailShowsTheNavHistoryOfOneSchemeNewestFirst()
        {
            AddFunds();

            DataTable table = new WatchListDetailBL(DataLib).ProcessData(Parameters("SchemeCode", "S1"), "GetWatchListDetail")
                .Tables["WatchListDetail"];

            // All three of S1's NAVs come back, newest first, with the last NAV date on the first
            // row.
            Assert.Equal(new object[] { 12.0, 11.0, 10.0 }, Column(table, "Nav"));
            Assert.Equal(LastNav.ToString("yyyy-MM-dd"), table.Rows[0]["NavDate"]);
        }
    }
}
