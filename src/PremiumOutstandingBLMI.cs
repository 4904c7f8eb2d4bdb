using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Business logic for the premium outstanding report: the premiums that fell due between
    /// StartDate and EndDate, in either order. Its parameters: StartDate, EndDate, ShowLicData,
    /// LapsedPolicy and RecordOnlyPolicy; its data member holds table PremiumOutstanding.
    /// </summary>
    public class PremiumOutstandingBLMI : MIReportBL
    {
        public PremiumOutstandingBLMI(DataLib datalib)
            : base(datalib, "GetPremiumOutstanding")
        { }
    }
}
