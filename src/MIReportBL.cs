using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// What the MI report BL classes share: each hands its parameters to the MI DAL's query of
    /// one method name and returns the answer as its one data member.
    /// </summary>
    public abstract class MIReportBL
    {
        DataLib dataLibrary = null;
        string methodName = "";

    #region Constructors

        protected MIReportBL(DataLib datalib, string methodName)
        {
            dataLibrary = datalib;
            this.methodName = methodName;
        }
    #endregion

        #region Public Methods
        /// <summary>
        /// Purpose            : This method calls DAL to GET the report data
        /// </summary>
        /// <param name="processParameters">StartDate, EndDate, the LIC flag and the report's own flags</param>
        /// <returns>One data member whose DataSource is the DAL's answer</returns>
        public DataMembers ProcessData(ProcessParameters processParameters)
        {
            DataMembers dataMembers = new DataMembers();
            try
            {
                MIDashBoardDALFactory miDashboardDALFactory = new MIDashBoardDALFactory(this.dataLibrary);
                IProcessReportDataEx iprocessReportDataEx = miDashboardDALFactory.GetDashBoardDALEx(MIDashBoardType.MIDashBoard);
                dataMembers.Add(new DataMember(iprocessReportDataEx.ProcessReportDataEx(processParameters, methodName)));
            }
            catch (Bralerio.AppServices.Exception.Exception)
            {
                throw;
            }
            catch (System.Exception exception)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MF." + GetType().Name + ".ProcessData() " + exception.Message, exception);
            }
            return dataMembers;
        }
        #endregion
    }
}
