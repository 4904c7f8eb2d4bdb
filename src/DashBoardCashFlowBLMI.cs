/*
 * Serves three cash-flow dashboard requests, chosen by a method name string. The parameter lookup
 * and the summary query go to a dashboard DAL that MIDashBoardDALFactory supplies. The detail
 * request is handed to CashFlowDueBLMI instead. Both data requests first turn the "Previous X
 * Days" and "Next X Days" settings into a start and end date through CalcDates, and derive a
 * ShowLICData flag from the InstalledApps bytes. CreateDALInstance creates the DAL lazily and
 * keeps it in a field for later calls, while the shared parameters field is rebuilt for each
 * request and cleared in a finally block. Exceptions of other types are wrapped in the
 * application's Exception type, with the failing method's name in the message.
 */
using System;
using System.Data;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MF;
using System.IO;   




namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class DashBoardCashFlowBLMI
    {
        /// <summary>
        /// Passed to MIDashBoardDALFactory and to CashFlowDueBLMI; with the parameterless
        /// constructor it stays null, and those calls then receive null.
        /// </summary>
        DataLib dataLibrary = null;
        
        /// <summary>
        /// Cached DAL: null until CreateDALInstance first sets it, then reused by every later call
        /// on this instance.
        /// </summary>
        private IProcessReportDataEx iprocessReportDataEx = null;
        /// <summary>
        /// Scratch parameter set that GetDashBoardData or GetDashBoardDetailData builds for one
        /// request; their finally blocks reset it to null.
        /// </summary>
        ProcessParameters parameters = null;
    #region Constructors
                
        public DashBoardCashFlowBLMI()
        {
        }

        public DashBoardCashFlowBLMI(DataLib datalib)
        {
            dataLibrary = datalib;
        }
    #endregion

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
            // Starts as an empty DataSet, so a methodName that matches no case returns an empty
            // set rather than null.
            DataSet dataSet = new DataSet();
            try
            {
                // String cases are matched exactly and case-sensitively; any other name takes no
                // case.
                switch (methodName)
                {
                    // The caller's parameters reach the DAL unchanged. CreateDALInstance must run
                    // first because it fills iprocessReportDataEx, which is still null on a fresh
                    // instance.
                    case "GetDashBoardParameters":
                        //creates DAL instance
                        CreateDALInstance();
                        dataSet = iprocessReportDataEx.ProcessReportDataEx(processParameters, methodName);
                        break;

                    // The caller's settings are turned into date and flag parameters first; the
                    // caller's own set is not sent on.
                    case "GetDashBoardData":
                        dataSet = GetDashBoardData(processParameters, methodName);
                        break;

                    // Served through CashFlowDueBLMI rather than the cached dashboard DAL.
                    case "GetDashBoardDetailData":
                        dataSet = GetDashBoardDetailData(processParameters);
                        break;

                }
                return dataSet;
            }
            catch (Bralerio.AppServices.Exception.Exception exception)
            {
                // Application exceptions from the helpers have already been wrapped there, so they
                // pass through without a second wrapper.
                throw exception;
            }
            catch (System.Exception exception)
            {
                // Any other failure, such as a null reference from a missing item, is wrapped with
                // this method's name and keeps the original as the inner exception.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardCashFlowBL.ProcessData() " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Purpose            : This method calls DAL to GET DashBoard Data
        /// </summary>
        /// <param name="processParameters"></param>
        /// <param name="methodName"></param>
        /// <returns></returns>
        
        private DataSet GetDashBoardData(ProcessParameters processParameters, string methodName)
        {
          
            DataSet dataSet = null;
            try
            {
                bool showLICData = false;

                byte[] installedApps = null;
                // The InstalledApps value must be a byte array or null; any other type fails the
                // cast, and the resulting InvalidCastException is wrapped below.
                installedApps = (byte[])processParameters.Item("InstalledApps").Value;
                VMProProtectMI vmpro = new VMProProtectMI();
                // The result is sent to the DAL as the ShowLICData parameter.
                showLICData = vmpro.IsVMProInstalled(installedApps);

                // Both settings use the Code~Count form that CalcDates reads. For example,
                // Previous "W~2" and Next "M~1" give today minus 14 days and today plus one month.
                string[] listDates = CalcDates(Convert.ToString(processParameters.Item("Previous X Days").Value), Convert.ToString(processParameters.Item("Next X Days").Value));
                string startDate = listDates[0];
                string endDate = listDates[1];

                // The new set holds only StartDate, EndDate and ShowLICData, so no other caller
                // setting is forwarded to the DAL.
                parameters = new ProcessParameters();
                parameters.Add(new ProcessParameter("StartDate", startDate));
                parameters.Add(new ProcessParameter("EndDate", endDate));
                parameters.Add(new ProcessParameter("ShowLICData", showLICData));

                // Reuses the cached DAL if an earlier call on this instance already created it.
                CreateDALInstance();

                dataSet = iprocessReportDataEx.ProcessReportDataEx(parameters, methodName);


            }
            catch (Bralerio.AppServices.Exception.Exception exception)
            {
                throw exception;
            }
            catch (System.Exception exception)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardCashFlowBL.GetDashBoardData() " + exception.Message, exception);
            }
            finally
            {
                // Runs on success and failure alike, so the field never keeps a finished request's
                // parameters.
                parameters = null;
            }
            return dataSet;
        }

        /// <summary>
        /// Purpose            : This method calls DAL to GET DashBoard Detail Data
        /// </summary>
        /// <param name="processParameters"></param>
        /// <returns></returns>
        private DataSet GetDashBoardDetailData(ProcessParameters processParameters)
        {
            DataMembers dataMembers = null;
            DataSet dataSet = null;
            try
            {
                #region Local Variables
                string startDate = "";
                string endDate = "";
                string[] listDates = null;
                // These views are never assigned, so each Temp...Table parameter added below
                // carries a null value.
                DataView tempAgencyTable = null;
                DataView tempCustomerGroupTable = null;
                DataView tempPolicyHolderTable = null;
                DataView tempInsurerTable = null;
                DataView tempBranchTable = null;
                DataView tempSalesChTable = null;
                DataView tempPolicyStatusTable = null;
                bool showLICData = false;
                byte[] installedApps = null;

                #endregion

                // Same InstalledApps check and date calculation as in GetDashBoardData.
                installedApps = (byte[])processParameters.Item("InstalledApps").Value;
                VMProProtectMI vmpro = new VMProProtectMI();
                showLICData = vmpro.IsVMProInstalled(installedApps);

                listDates = CalcDates(Convert.ToString(processParameters.Item("Previous X Days").Value), Convert.ToString(processParameters.Item("Next X Days").Value));
                startDate = listDates[0];
                endDate = listDates[1];

                parameters = new ProcessParameters();
                parameters.Add(new ProcessParameter("StartDate", startDate));
                parameters.Add(new ProcessParameter("EndDate", endDate));
                parameters.Add(new ProcessParameter("ShowLicData", showLICData));
                parameters.Add(new ProcessParameter("TempAgencyTable", tempAgencyTable));
                parameters.Add(new ProcessParameter("TempCustomerGroupTable", tempCustomerGroupTable));
                parameters.Add(new ProcessParameter("TempPolicyHolderTable", tempPolicyHolderTable));
                parameters.Add(new ProcessParameter("TempInsurerTable", tempInsurerTable));
                parameters.Add(new ProcessParameter("TempBranchTable", tempBranchTable));
                parameters.Add(new ProcessParameter("TempSaleChnlTable", tempSalesChTable));
                // IsIntimation is fixed to false for every dashboard detail request.
                parameters.Add(new ProcessParameter("IsIntimation", false));
                parameters.Add(new ProcessParameter("TempPolicyStatusTable", tempPolicyStatusTable));




                CashFlowDueBLMI cashFlowDueBL = null;
                // Built with the same DataLib this class holds.
                cashFlowDueBL = new CashFlowDueBLMI(this.dataLibrary);
                dataMembers = cashFlowDueBL.ProcessData(parameters);
                // Only the DataSource of the first data member is returned; any further members
                // are dropped.
                dataSet = dataMembers.Item(0).DataSource;
            
            }
            catch (FileNotFoundException exception)
            {
                // File-not-found failures get their own message but are wrapped in the same way.
                throw new Bralerio.AppServices.Exception.Exception("File not found exception occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardCashFlowBL.GetDashBoardDetailData()" + exception.Message, exception);
            }
            catch (Bralerio.AppServices.Exception.Exception exception)
            {
                throw exception;
            }
            catch (System.Exception exception)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardCashFlowBL.GetDashBoardDetailData() " + exception.Message, exception);
            }
            finally
            {
                parameters = null;
            }
            return dataSet;
        }

        /// <summary>
        /// Purpose            : This method calculates actual dates from Previous and Next values
        /// </summary>
        /// <param name="prevValue"></param>
        /// <param name="nextValue"></param>
        /// <returns></returns>
        private string[] CalcDates(string prevValue, string nextValue)
        {
            // Each setting is a code and a count joined by '~'. The codes D, W, M and Y count
            // days, weeks, months and years back from today for the start and forward for the end.
            string[] split = null;
            string[] nextsplit = null;
            string[] ret = new string[2];

            string delimStr = "~";
            char[] delimiter = delimStr.ToCharArray();

            try
            {
                split = prevValue.Split(delimiter);
                nextsplit = nextValue.Split(delimiter);

                // For example, "D~30" gives today minus 30 days. AddMonths clamps to a month's
                // last day when needed, for instance going back from the 31st into a 30-day month.
                // A code other than D, W, M or Y, or an empty string, leaves ret[0] null. The
                // month abbreviation and the '/' separator in the format follow the current
                // culture.
                if (split[0] == "D")
                    ret[0] = System.DateTime.Today.AddDays(-Convert.ToInt32(split[1])).ToString("dd/MMM/yyyy");
                else if (split[0] == "W")
                    ret[0] = System.DateTime.Today.AddDays(-(Convert.ToInt32(split[1]) * 7)).ToString("dd/MMM/yyyy");
                else if (split[0] == "M")
                    ret[0] = System.DateTime.Today.AddMonths(-Convert.ToInt32(split[1])).ToString("dd/MMM/yyyy");
                else if (split[0] == "Y")
                    ret[0] = System.DateTime.Today.AddYears(-Convert.ToInt32(split[1])).ToString("dd/MMM/yyyy");

                // The end date mirrors the start date with the count added. A count such as "-5"
                // is accepted and moves the date the other way.
                if (nextsplit[0] == "D")
                    ret[1] = System.DateTime.Today.AddDays(Convert.ToInt32(nextsplit[1])).ToString("dd/MMM/yyyy");
                else if (nextsplit[0] == "W")
                    ret[1] = System.DateTime.Today.AddDays((Convert.ToInt32(nextsplit[1]) * 7)).ToString("dd/MMM/yyyy");
                else if (nextsplit[0] == "M")
                    ret[1] = System.DateTime.Today.AddMonths(Convert.ToInt32(nextsplit[1])).ToString("dd/MMM/yyyy");
                else if (nextsplit[0] == "Y")
                    ret[1] = System.DateTime.Today.AddYears(Convert.ToInt32(nextsplit[1])).ToString("dd/MMM/yyyy");

            }
            catch (Bralerio.AppServices.Exception.Exception exception)
            {
                throw exception;
            }
            catch (System.Exception exception)
            {
                // A non-numeric count (FormatException) and a code with no '~' part
                // (IndexOutOfRangeException on split[1]) both land here.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardCashFlowBL.CalcDates() " + exception.Message, exception);
            }
            // Either entry may be null when its code matched none of the four letters; the callers
            // pass it on as it is.
            return ret;
        }

        #region CreateDALInstance
        /// <summary>
        /// Purpose            : This method creates an instance of DAL
        /// </summary>
        /// <name>CreateDALInstance</name>
        /// <date>30-Jan-2007</date>
        /// <returns></returns>
        private void CreateDALInstance()
        {
            MIDashBoardDALFactory miDashboardDALFactory = null;
            try
            {
                // A new factory is built on every call, but it is only asked for a DAL when none
                // is cached.
                miDashboardDALFactory = new MIDashBoardDALFactory(this.dataLibrary);

                // The MIDashBoard DAL is created once per instance, and every later request uses
                // that first instance.
                if (iprocessReportDataEx == null)
                {
                    iprocessReportDataEx = miDashboardDALFactory.GetDashBoardDALEx(MIDashBoardType.MIDashBoard);
                }
            }
            catch (Bralerio.AppServices.Exception.Exception exception)
            {
                throw exception;
            }
            catch (System.Exception exception)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.DashBoardCashFlowBL.CreateDALInstance() " + exception.Message, exception);
            }
        }

        #endregion

        #endregion
    }
}
