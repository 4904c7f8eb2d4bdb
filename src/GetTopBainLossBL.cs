/*
 * Fetches dashboard data from the DAL that MFDashBoardDALFactory supplies for
 * TopBottomMemberPerformance, passing the caller's parameters and method name straight through.
 * Each ProcessData call builds a new factory and DAL, nothing is cached between calls, and
 * exceptions are rethrown unchanged.
 */
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class GetTopBainLossBL
    {
        DataLib dataLibrary = null;

        public GetTopBainLossBL(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        #region Public Methods
        public DataSet ProcessData(ProcessParameters processParameters, string methodName)
        {
            IProcessReportDataEx iprocessReportDataEx = null;
            DataSet dataSet = new DataSet();
            try
            {
                iprocessReportDataEx = this.CreateDALInstance();
                // The DAL receives the caller's methodName unchanged, and its result is returned
                // as it is.
                dataSet = iprocessReportDataEx.ProcessReportDataEx(processParameters, methodName);
            }
            catch
            {
                throw;
            }
            finally
            {
                iprocessReportDataEx = null;
            }
            return dataSet;
        }

        #endregion

        #region Private Methods
        private IProcessReportDataEx CreateDALInstance()
        {
            MFDashBoardDALFactory mfDashBoardDALFactory = null;
            IProcessReportDataEx iProcessReportDataEx = null;

            try
            {
                mfDashBoardDALFactory = new MFDashBoardDALFactory(this.dataLibrary);
                // Bound to the DataLib given to the constructor.
                iProcessReportDataEx = mfDashBoardDALFactory.GetDashBoardDALEx(MFDashBoardType.TopBottomMemberPerformance);
            }
            catch
            {
                throw;
            }
            finally
            {
                mfDashBoardDALFactory = null;
            }
            return iProcessReportDataEx;
        }
        #endregion
    }
}
