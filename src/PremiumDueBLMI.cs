using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Business logic for the premium due report: the premiums that fall due between StartDate and
    /// EndDate. Its parameters: StartDate, EndDate, ShowLicData, IncludeLapsed and IncludeRecord;
    /// its data member holds table PremiumDue.
    /// </summary>
    public class PremiumDueBLMI : MIReportBL
    {
        public PremiumDueBLMI(DataLib datalib)
            : base(datalib, "GetPremiumDue")
        { }
    }
}
