/*
 * Serves data for dashboard items selected by the numeric dashboard ID given to the constructor.
 * ProcessData routes by method name. The settings request goes straight to a report data-access
 * object that CreateDALInstance creates once and keeps, while the data request goes through
 * GetDashBoardData. That method gets a start and end date from the caller's settings through
 * CalcDates, whose arithmetic also depends on the ID, and hands a new parameter set to a
 * report-specific business class for IDs 3, 4, 6 and 7. Exceptions other than the application's
 * own Exception type are wrapped in it, with the failing method's name added to the message.
 */
#region NameSpaces
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
#endregion

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    using Exception = Bralerio.AppServices.Exception.Exception;

    /// <summary>
    /// This is DashBoardBL class
    /// </summary>
    public class DashBoardBLMI
    {
        #region Variables

        /// <summary>
        /// Created by CreateDALInstance on first use and reused for later settings requests on the
        /// same instance.
        /// </summary>
        private IProcessReportData iprocessReportData = null;
        /// <summary>
        /// Made anew at the start of GetDashBoardData, filled there and set to null in its finally
        /// block.
        /// </summary>
        private ProcessParameters parameters = new ProcessParameters();
        /// <summary>
        /// Selects both the date arithmetic in CalcDates and the report built in GetDashBoardData.
        /// Only the two-argument constructor sets it. The default constructor leaves it at 0 and
        /// the data library null, and 0 matches no case in either method.
        /// </summary>
        private int dashID = 0;
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor for DashBoardBL class
        /// </summary>
        public DashBoardBLMI()
        { }

        /// <summary>
        /// Constructor for DashBoardBL class which consists of two parameters
        /// </summary>
        /// <param name="dashId">Id of the dashboard item</param>
        /// <param name="datalib">Data library</param>
        public DashBoardBLMI(int dashId, DataLib datalib)
        {
            dashID = dashId;
            dataLibrary = datalib;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the data with declared paramters
        /// </summary>
        /// <param name="processParameters">Process Parameter[] class</param>
        /// <returns>DataSet</returns>
        public DataSet ProcessData(ProcessParameters processParameters, string methodName)
        {
            // Starts as an empty DataSet, so a method name that matches neither case returns an
            // empty set rather than null.
            DataSet retDataset = new DataSet();

            try
            {
                switch (methodName)
                {
                    // Settings request: the caller's parameters go to the data layer unchanged,
                    // and no method name is passed.
                    case ("GetDashBoardParameters"):
                        CreateDALInstance();
                        retDataset = iprocessReportData.ProcessReportData(processParameters);
                        break;

                    case ("GetDashBoardData"):
                        // GetDashBoardData returns null for IDs that build no report, and that
                        // null is passed on to the caller.
                        retDataset = GetDashBoardData(processParameters);
                        break;

                    default:
                        break;
                }

                return retDataset;
            }
            catch (Exception exception)
            {
                // The application's own Exception is rethrown here. Only other exceptions reach
                // the next handler, which wraps them with this method's name.
                throw exception;
            }
            catch (System.Exception systemException)
            {
                throw new Exception("SYSTEM EXCEPTION occured in " +
                    "Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardBL.ProcessData() " +
                    systemException.Message, systemException);
            }
        }

        /// <summary>
        /// Calculates the Dates
        /// </summary>
        /// <param name="prevValue">String</param>
        /// <param name="nextValue">String</param>
        /// <returns>string[]</returns>
        private string[] CalcDates(string prevValue, string nextValue)
        {
            // Returns two dd/MMM/yyyy strings measured from today: the start date first, then the
            // end date. IDs 1 and 2 read each setting as a plain day count. IDs 3, 4 and 6 read a
            // unit letter and a count joined by a tilde: D for days, W for weeks (the count times
            // 7 days), M for months or Y for years. For any other ID, or for a unit letter that
            // matches none of these, the affected entries stay null.
            string[] prevValues = null;
            string[] nextValues = null;
            string[] dates = new string[2];
            char[] delimiter = "~".ToCharArray();

            try
            {
                // Both values are split for every ID, even though IDs 1 and 2 convert the whole
                // strings. A value with no tilde yields a one-element array, so reading index 1
                // below throws, and the error is wrapped as a system exception.
                prevValues = prevValue.Split(delimiter);
                nextValues = nextValue.Split(delimiter);

                switch (dashID)
                {
                    case 1: //MyDues
                    case 2: //MyPayments                        
                        // The start goes back and the end goes forward: with "7" and "30", the
                        // range runs from 7 days ago to 30 days ahead. Convert.ToInt32 throws on
                        // text that is not a whole number.
                        dates[0] = DateTime.Today.AddDays(-Convert.ToInt32(prevValue)).ToString("dd/MMM/yyyy");
                        dates[1] = DateTime.Today.AddDays(Convert.ToInt32(nextValue)).ToString("dd/MMM/yyyy");
                        break;
                    case 3: //Premium Due
                    case 4: //Policy Maturity
                        // For example, "W~2" sets the start 14 days back, and a next value of
                        // "M~3" sets the end three months ahead.
                        if (prevValues[0] == "D")
                            dates[0] = DateTime.Today.AddDays(-Convert.ToInt32(prevValues[1])).ToString("dd/MMM/yyyy");
                        else if (prevValues[0] == "W")
                            dates[0] = DateTime.Today.AddDays(-(Convert.ToInt32(prevValues[1]) * 7)).ToString("dd/MMM/yyyy");
                        else if (prevValues[0] == "M")
                            dates[0] = DateTime.Today.AddMonths(-Convert.ToInt32(prevValues[1])).ToString("dd/MMM/yyyy");
                        else if (prevValues[0] == "Y")
                            dates[0] = DateTime.Today.AddYears(-Convert.ToInt32(prevValues[1])).ToString("dd/MMM/yyyy");
                        if (nextValues[0] == "D")
                            dates[1] = DateTime.Today.AddDays(Convert.ToInt32(nextValues[1])).ToString("dd/MMM/yyyy");
                        else if (nextValues[0] == "W")
                            dates[1] = DateTime.Today.AddDays(Convert.ToInt32(nextValues[1]) * 7).ToString("dd/MMM/yyyy");
                        else if (nextValues[0] == "M")
                            dates[1] = DateTime.Today.AddMonths(Convert.ToInt32(nextValues[1])).ToString("dd/MMM/yyyy");
                        else if (nextValues[0] == "Y")
                            dates[1] = DateTime.Today.AddYears(Convert.ToInt32(nextValues[1])).ToString("dd/MMM/yyyy");
                        break;
                    case 6://Premium Outstanding
                        // Unlike IDs 3 and 4, both entries here are moved into the past. With
                        // "D~30" and "D~90", the start is 30 days ago and the end is 90 days ago.
                        if (prevValues[0] == "D")
                            dates[0] = DateTime.Today.AddDays(-Convert.ToInt32(prevValues[1])).ToString("dd/MMM/yyyy");
                        else if (prevValues[0] == "W")
                            dates[0] = DateTime.Today.AddDays(-(Convert.ToInt32(prevValues[1]) * 7)).ToString("dd/MMM/yyyy");
                        else if (prevValues[0] == "M")
                            dates[0] = DateTime.Today.AddMonths(-Convert.ToInt32(prevValues[1])).ToString("dd/MMM/yyyy");
                        else if (prevValues[0] == "Y")
                            dates[0] = DateTime.Today.AddYears(-Convert.ToInt32(prevValues[1])).ToString("dd/MMM/yyyy");
                        if (nextValues[0] == "D")
                            dates[1] = DateTime.Today.AddDays(-Convert.ToInt32(nextValues[1])).ToString("dd/MMM/yyyy");
                        else if (nextValues[0] == "W")
                            dates[1] = DateTime.Today.AddDays(-(Convert.ToInt32(nextValues[1]) * 7)).ToString("dd/MMM/yyyy");
                        else if (nextValues[0] == "M")
                            dates[1] = DateTime.Today.AddMonths(-Convert.ToInt32(nextValues[1])).ToString("dd/MMM/yyyy");
                        else if (nextValues[0] == "Y")
                            dates[1] = DateTime.Today.AddYears(-Convert.ToInt32(nextValues[1])).ToString("dd/MMM/yyyy");
                        break;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            catch (System.Exception systemException)
            {
                throw new Exception("SYSTEM EXCEPTION occured in " +
                    "Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardBL.CalcDates() " +
                    systemException.Message, systemException);
            }
            return dates;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the respective data
        /// </summary>
        /// <param name="processParameters">Process Parameter[] class </param>
        /// <returns>dataSet</returns>
        private DataSet GetDashBoardData(ProcessParameters processParameters)
        {
            // Builds a new parameter set for the chosen report from the caller's dashboard
            // settings and returns that report's DataSet. The InstalledApps value must be a byte
            // array, or the cast below throws and the error is wrapped. IDs 1, 2 and 8, and any ID
            // without a case, return null.
            DataMembers dataMembers = null;
            DataSet objDataset = null;
            try
            {
                parameters = new ProcessParameters();
                string startDate = "";
                string endDate = "";
                string[] date = null;
                DataView tempAgencyTable = null;
                DataView tempCustomerGroupTable = null;
                DataView tempPolicyHolderTable = null;
                DataView tempInsurerTable = null;
                DataView tempBranchTable = null;
                DataView tempSaleChnlTable = null;
                Boolean objLicMI = false;
                byte[] objAppreg = null;

                objAppreg = (byte[])(processParameters.Item("InstalledApps").Value);

                VMProProtectMI objProtectKeyMI = new VMProProtectMI();
                // The result of this check is passed on as ShowLicData for every ID except 7.
                objLicMI = objProtectKeyMI.IsVMProInstalled(objAppreg);


                // IDs 6 and 7 skip this shared date step. ID 6 computes its own dates from other
                // settings in its case below, and ID 7 takes no dates.
                if (this.dashID != 6 && this.dashID != 7)
                {
                    date = this.CalcDates(Convert.ToString(processParameters.Item("Previous X Days").Value),
                        Convert.ToString(processParameters.Item("Next X Days").Value));

                    startDate = date[0];
                    endDate = date[1];

                    parameters.Add(new ProcessParameter("StartDate", startDate));
                    parameters.Add(new ProcessParameter("EndDate", endDate));
                }
                // Every ID except 7 gets the ShowLicData flag and six table entries. Each table
                // entry is null, since nothing assigns the views.
                if (dashID != 7)
                {
                    parameters.Add(new ProcessParameter("ShowLicData", objLicMI));
                    parameters.Add(new ProcessParameter("TempAgencyTable", tempAgencyTable));
                    parameters.Add(new ProcessParameter("TempCustomerGroupTable", tempCustomerGroupTable));
                    parameters.Add(new ProcessParameter("TempPolicyHolderTable", tempPolicyHolderTable));
                    parameters.Add(new ProcessParameter("TempInsurerTable", tempInsurerTable));
                    parameters.Add(new ProcessParameter("TempBranchTable", tempBranchTable));
                    parameters.Add(new ProcessParameter("TempSaleChnlTable", tempSaleChnlTable));
                }
                switch (dashID)
                {
                    case 1: //Menu Click on Dues
                        break;
                    case 2: //Menu Click on Payments
                        break;
                    case 3: //Premium Due
                        PremiumDueBLMI objPremiumDueBLMI = null;
                        parameters.Add(new ProcessParameter("StartDate", startDate));
                        parameters.Add(new ProcessParameter("EndDate", endDate));
                        parameters.Add(new ProcessParameter("Intimation", false));
                        parameters.Add(new ProcessParameter("IncludeRecord", false));
                        parameters.Add(new ProcessParameter("IncludeLapsed", false));
                        objPremiumDueBLMI = new PremiumDueBLMI(dataLibrary);
                        // Only the first DataMembers item's DataSource is returned; IDs 4 and 6
                        // use the same pattern.
                        dataMembers = objPremiumDueBLMI.ProcessData(parameters);
                        objDataset = dataMembers.Item(0).DataSource;
                        objPremiumDueBLMI = null;
                        break;
                    case 4: //Policy maturity
                        AnnuityStatementBLMI objAnnuityStatementBLMI = null;
                        parameters.Add(new ProcessParameter("CallFromDashBoard", true));
                        parameters.Add(new ProcessParameter("IsIntimation", false));
                        objAnnuityStatementBLMI = new AnnuityStatementBLMI(dataLibrary);
                        dataMembers = objAnnuityStatementBLMI.ProcessData(parameters);
                        objDataset = dataMembers.Item(0).DataSource;
                        objAnnuityStatementBLMI = null;
                        break;
                    case 6: //Premium Outstanding
                        PremiumOutstandingBLMI objPremiumOutstandingBLMI = null;

                        // This report reads its own "Less Than X Days" and "More Than X Days"
                        // settings, and CalcDates puts both resulting dates in the past for this
                        // ID.
                        date = this.CalcDates(Convert.ToString(processParameters.Item("Less Than X Days").Value),
                            Convert.ToString(processParameters.Item("More Than X Days").Value));

                        startDate = date[0];
                        endDate = date[1];

                        parameters.Add(new ProcessParameter("StartDate", startDate));
                        parameters.Add(new ProcessParameter("EndDate", endDate));
                        parameters.Add(new ProcessParameter("Intimation", false));
                        parameters.Add(new ProcessParameter("RecordOnlyPolicy", false));
                        parameters.Add(new ProcessParameter("LapsedPolicy", false));
                        objPremiumOutstandingBLMI = new PremiumOutstandingBLMI(dataLibrary);
                        dataMembers = objPremiumOutstandingBLMI.ProcessData(parameters);
                        objDataset = dataMembers.Item(0).DataSource;
                        objPremiumOutstandingBLMI = null;
                        break;
                    case 7://Fund Performance
                        FundPerformanceDetailBL objFundPerformanceDetailBL = null;

                        // The top count is fixed at 5 and the return type at "Abs". Only the
                        // period and the category come from the settings.
                        // The settings are passed here, so FundPerformanceDetailBL loads none.
                        parameters.Add(new ProcessParameter("IsAddedDefaultParameter", true));
                        parameters.Add(new ProcessParameter("Top X Performing Funds", 5));
                        parameters.Add(new ProcessParameter("Fund Perfomance Default Period",
                            Convert.ToString(processParameters.Item("Fund Perfomance Default Period").Value)));
                        parameters.Add(new ProcessParameter("Fund Performance Default FundReturn", "Abs"));
                        parameters.Add(new ProcessParameter("Fund Category",
                            Convert.ToString(processParameters.Item("Fund Category").Value)));
                        objFundPerformanceDetailBL = new FundPerformanceDetailBL(dataLibrary);
                        // Unlike the other reports, this one is called with a named method and
                        // returns a DataSet directly.
                        objDataset = objFundPerformanceDetailBL.ProcessData(parameters, "GetFundPerformanceDetailData");
                        objFundPerformanceDetailBL = null;
                        break;
                    // IDs 1, 2 and 8 fetch nothing, so objDataset stays null and null is returned.
                    case 8: //Business Performance
                        break;
                }
            }
            catch (System.IO.FileNotFoundException fe)
            {
                // File-not-found errors get their own message and are handled before the general
                // handlers.
                throw new Exception("File not found exception occured in " +
                    "Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardBL.GetDashBoardData()" +
                    fe.Message, fe);
            }
            catch (Exception exception)
            {
                throw exception;
            }
            catch (System.Exception systemException)
            {
                throw new Exception("SYSTEM EXCEPTION occured in " +
                    "Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardBL.GetDashBoardData() " +
                    systemException.Message, systemException);
            }
            finally
            {
                parameters = null;
            }
            return objDataset;
        }

        ///<summary>
        ///Used to create a DAL instance.
        ///</summary>
        private void CreateDALInstance()
        {
            // A factory is made on every call, but it is only asked for the data-access object
            // while the cached field is still null. The first object obtained is then reused for
            // the lifetime of this instance.
            MIDashBoardDALFactory dalFactory = null;

            try
            {
                dalFactory = new MIDashBoardDALFactory(dataLibrary);

                if (iprocessReportData == null)
                {
                    iprocessReportData = dalFactory.GetDashBoardDAL();
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            catch (System.Exception systemException)
            {
                throw new Exception("SYSTEM EXCEPTION occured in " +
                    "Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardBL.CreateDALInstance() " +
                    systemException.Message, systemException);
            }
        }
        #endregion

    }
}
