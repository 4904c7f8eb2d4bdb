/*
 * Returns dashboard data from the DAL that MFDashBoardDALFactory supplies for the FundSearch type.
 * ProcessData builds a new factory and DAL for every request, hands over the caller's parameters,
 * and rethrows any exception unchanged.
 */
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class SearchFundsBL
    {
        DataLib dataLibrary = null;

        public SearchFundsBL(DataLib datalib)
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
                // An empty string is sent as the method name, whatever the caller passed in
                // methodName.
                dataSet = iprocessReportDataEx.ProcessReportDataEx(processParameters, "");
                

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
                // A fresh factory and DAL are built for each request, bound to the DataLib given
                // to the constructor.
                iprocessReportDataEx = mfDashBoardDALFactory.GetDashBoardDALEx(MFDashBoardType.FundSearch);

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
