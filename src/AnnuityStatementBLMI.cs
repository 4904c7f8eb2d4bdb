using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Business logic for the annuity statement: the policies that mature between StartDate and
    /// EndDate. Its parameters: StartDate, EndDate and ShowLicData; its data member holds table
    /// PolicyMaturity.
    /// </summary>
    public class AnnuityStatementBLMI : MIReportBL
    {
        public AnnuityStatementBLMI(DataLib datalib)
            : base(datalib, "GetPolicyMaturity")
        { }
    }
}
