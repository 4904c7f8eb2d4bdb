using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Business logic for the cash flow due report: each premium and maturity between StartDate and
    /// EndDate. Its parameters: StartDate, EndDate and ShowLicData; its data member holds table
    /// CashFlowDue.
    /// </summary>
    public class CashFlowDueBLMI : MIReportBL
    {
        public CashFlowDueBLMI(DataLib datalib)
            : base(datalib, "GetCashFlowDue")
        { }
    }
}
