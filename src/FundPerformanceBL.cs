using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// FundPerformanceBL class retrieves the data for FundPerformance
    /// </summary>
    public class FundPerformanceBL
    {
        DataLib dataLibrary = null;
        /// <summary>
        /// This is a constructor for calling DataLib values
        /// </summary>
        /// <param name="datalib">
        /// Datalib is nothing but application and environment setting of application
        /// </param>
        public FundPerformanceBL(DataLib datalib)
        {
            dataLibrary = datalib;
        }
        /// <summary>
        /// The ProcessData method of the FundPerformanceBL from  this method 
        /// retirives the data for FundPerformance
        /// </summary>
        /// <param name="processParameters">
        /// These are the parameters passed from Report forms through
        /// ReportForm business logic to FundPerfomance at the time 
        /// of the actual execution of the FundPerformance from the UI.
        /// </param>
        /// <param name="methodName">
        /// This is a method Name which we call it as ProcessData
        /// </param>
        /// <returns>
        /// returns DataSet
        /// </returns>
        #region Public Methods
        /// <summary>
        /// Purpose            : This method calls all BL methods to GET Data 
        /// </summary>
        /// <Created>30-Jan-2007</Created>
        /// <param name="processParameters"></param>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public DataSet ProcessData(ProcessParameters processParameters, string methodName)
        {
            DataSet defaultData = new DataSet();
            DataSet returnData = new DataSet();
            IProcessReportDataEx iprocessReportDataEx = null;
            try
            {
                iprocessReportDataEx = CreateDALInstance();
                // Convert.ToBoolean throws if "IsAddedDefaultParameter" is missing or not
                // boolean-like. Callers must always supply it.
                if (!Convert.ToBoolean(processParameters.Item("IsAddedDefaultParameter").Value))
                {
                    // Default settings come from the same DAL instance through the fixed method
                    // name "GetDashBoardParameters".
                    defaultData = iprocessReportDataEx.ProcessReportDataEx(processParameters, "GetDashBoardParameters");
                    // The same collection is returned with the settings added, so the caller's
                    // ProcessParameters object is changed in place.
                    processParameters = this.GetParameters(defaultData, processParameters);
                }
                returnData = iprocessReportDataEx.ProcessReportDataEx(processParameters, methodName);

                return returnData;
            }
            catch
            {
                throw;
            }
            finally
            {
                defaultData = null;
                iprocessReportDataEx = null;
            }
            
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Purpose            : This method creates an instance of DAL
        /// </summary>
        /// <name>CreateDALInstance</name>
        /// <date>30-Jan-2007</date>
        /// <returns>
        ///Returns an objcet of IProcessReportDataEx
        ///</returns>
        private IProcessReportDataEx CreateDALInstance()
        {
            MFDashBoardDALFactory mfDashBoardDALFactory = null;
            IProcessReportDataEx iprocessReportDataEx = null;

            try
            {
                mfDashBoardDALFactory = new MFDashBoardDALFactory(this.dataLibrary);
                iprocessReportDataEx = 
                    mfDashBoardDALFactory.GetDashBoardDALEx(MFDashBoardType.FundPerformance);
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
        /// <summary>
        /// Adds one parameter per row of "DashBoardParameterTable", named by DashSettDesc and
        /// holding DashSettValue. If the table is absent, dataTable becomes null and the row
        /// loop throws.
        /// </summary>
        private ProcessParameters GetParameters(DataSet fundPerformanceParameterData, ProcessParameters processParameters)
        {

            DataTable dataTable = new DataTable();
            string parameterdesc = "";

            try
            {

                //GET Fund Performance parameters from dashboard parameter table
                dataTable = fundPerformanceParameterData.Tables["DashBoardParameterTable"];

                for (int count = 0; count <= (dataTable.Rows.Count - 1); count++)
                {
                    parameterdesc = Convert.ToString(dataTable.Rows[count]["DashSettDesc"]);
                    // Rows are appended in table order. A setting whose name is already present is
                    // added again, not replaced.
                    processParameters.Add(new ProcessParameter(parameterdesc, dataTable.Rows[count]["DashSettValue"]));

                }
            }
            catch
            {
                throw;
            }
            return processParameters;
        }

        #endregion

    }
}
