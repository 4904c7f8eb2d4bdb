/*
 * Runs the GetNfo query on the DAL that MFDashBoardDALFactory supplies for FundNews, first filling
 * in dashboard default settings when the caller lacks an AppDBName parameter. In that case the
 * same DAL runs GetDashBoardParameters, GetParameters appends each returned row to the caller's
 * parameters, and only then does GetNfo run. A new DAL is built per call, and exceptions are
 * rethrown unchanged.
 */
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class NfoBL
    {
        DataLib dataLibrary = null;

        /// <summary>
        /// This is a constructor for calling DataLib values
        /// </summary>
        /// <param name="datalib">
        /// Datalib is nothing but application and environment setting of application
        /// </param>
        public NfoBL(DataLib datalib)
        {
            dataLibrary = datalib;
        }
        #region Public Methods
        public DataSet ProcessData(ProcessParameters processParameters)
        {
            DataSet defaultData = new DataSet();
            DataSet returnData = new DataSet();
            ProcessParameter objParam = null;
            IProcessReportDataEx iprocessReportDataEx = null;

            try
            {
                iprocessReportDataEx = this.CreateDALInstance();
                objParam = processParameters.Item("AppDBName");

                // When an AppDBName item is present, the defaults lookup is skipped and GetNfo
                // runs on the caller's parameters alone.
                if (objParam == null)
                {
                    // Both queries go through the same DAL instance; the defaults must be appended
                    // before GetNfo runs.
                    defaultData = iprocessReportDataEx.ProcessReportDataEx(processParameters, "GetDashBoardParameters");
                    processParameters = this.GetParameters(defaultData, processParameters);
                    returnData = iprocessReportDataEx.ProcessReportDataEx(processParameters, "GetNfo");
                }
                else
                {
                    returnData = iprocessReportDataEx.ProcessReportDataEx(processParameters, "GetNfo");
                }


            }
            catch
            {
                throw;
            }
            finally
            {
                defaultData = null;
                objParam = null;
                iprocessReportDataEx = null;
            }

            return returnData;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Appends to the caller's collection and returns that same object, so the set passed into
        /// ProcessData also gains the rows.
        /// </summary>
        private ProcessParameters GetParameters(DataSet nfoParameterData, ProcessParameters processParameters)
        {

            DataTable dataTable = new DataTable();
            string parameterdesc = "";

            try
            {

                //GET Nfo parameters from dashboard parameter table
                dataTable = nfoParameterData.Tables["DashBoardParameterTable"];

                // Adds one parameter per row, named by DashSettDesc and holding DashSettValue. For
                // example, 3 rows add 3 parameters and zero rows add none. A missing
                // DashBoardParameterTable leaves dataTable null, so reading Rows throws.
                for (int count = 0; count <= (dataTable.Rows.Count - 1); count++)
                {
                    parameterdesc = Convert.ToString(dataTable.Rows[count]["DashSettDesc"]);
                    processParameters.Add(new ProcessParameter(parameterdesc,dataTable.Rows[count]["DashSettValue"]));

                }
            }
            catch
            {
                throw;
            }
            return processParameters;
        }

        private IProcessReportDataEx CreateDALInstance()
        {
            MFDashBoardDALFactory mfDashBoardDALFactory = null;
            IProcessReportDataEx iprocessReportDataEx = null;
            try
            {
                mfDashBoardDALFactory = new MFDashBoardDALFactory(this.dataLibrary);
                // A fresh FundNews DAL is built per request, bound to this instance's DataLib.
                iprocessReportDataEx = mfDashBoardDALFactory.GetDashBoardDALEx(MFDashBoardType.FundNews);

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
