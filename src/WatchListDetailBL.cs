/*
 * Returns dashboard data from the DAL that MFDashBoardDALFactory supplies for the
 * DashBoardTipDetail type, passing the caller's parameters and method name straight through. A new
 * factory and DAL are built per call, nothing is cached, and exceptions are rethrown unchanged.
 */
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class WatchListDetailBL
    {
        DataLib dataLibrary = null;

        public WatchListDetailBL(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        #region Public Methods
        public DataSet ProcessData(ProcessParameters processParameters, string methodName)
        {
            DataSet dataSet = new DataSet();
            IProcessReportDataEx iprocessReportDataEx = null;
            try
            {
                iprocessReportDataEx = CreateDALInstance();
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
            IProcessReportDataEx iprocessReportDataEx = null;
            try
            {
                mfDashBoardDALFactory = new MFDashBoardDALFactory(this.dataLibrary);
                // Bound to the DataLib given to the constructor.
                iprocessReportDataEx = mfDashBoardDALFactory.GetDashBoardDALEx(MFDashBoardType.DashBoardTipDetail);

            }
            catch
            {
                throw;
            }
            finally
            {
                mfDashBoardDALFactory = null;
            }
            return iprocessReportDataEx;
        }
        #endregion
    }
}
