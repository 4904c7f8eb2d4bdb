namespace Bralerio.Shared.VMGold.MF
{
    /// <summary>
    /// The MF dashboard items, each answered by the MF DAL.
    /// </summary>
    public enum MFDashBoardType
    {
        BusinessPerformance,
        FundPerformance,
        FundPerformanceDetail,
        TopBottomMemberPerformance,
        Competition,
        FundNews,
        FundSearch,
        TopFund,
        DashBoardTip,
        DashBoardTipDetail
    }
}
