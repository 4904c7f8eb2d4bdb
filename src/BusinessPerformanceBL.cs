/*
 * Builds the parameter set for a business-performance dashboard query and runs that query through
 * a report data-access object. ProcessData first asks the data layer for the dashboard settings.
 * GetParameters then reads the settings table: its first row holds a period code, which makes one
 * of the DateRange methods fill four shared date fields for a current period and a comparison
 * period, and each later row is copied in as a named parameter. The filled parameters go back to
 * the same data-access object for the method named by the caller. The date fields are instance
 * state, so each GetParameters run overwrites the values left by the previous one.
 */
#region NameSpaces
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
#endregion

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    #region CLASS BusinessPerformanceBL
    /// <summary>
    /// BusinessPerformanceBL
    /// </summary>
    public class BusinessPerformanceBL
    {
        #region Date Range Variables

        /// <summary>
        /// Start and end of the period being evaluated. Each DateRange method sets the start to the
        /// first day of the period that contains today and sets the end to today.
        /// </summary>
        private DateTime currentDateStartRange;
        private DateTime currentDateEndRange;
        /// <summary>
        /// Start and end of the comparison period, set together with the current range by whichever
        /// DateRange method GetParameters picks. On a fresh instance they stay at DateTime.MinValue
        /// until one of those methods runs.
        /// </summary>
        private DateTime previousDateStartRange;
        private DateTime previousDateEndRange;
        /// <summary>
        /// Scratch values shared by the DateRange methods. daysInMonth is only used by
        /// DateRangeMonth, currentmonth holds today's three-letter month name, and tempDate holds
        /// each date string before it is parsed.
        /// </summary>
        private int daysInMonth = 0;
        private string currentmonth = "";
        private string tempDate = "";

        #endregion

        #region Other Variables

        /// <summary>
        /// Refernce of DataLibrary
        /// </summary>
        private DataLib dataLibrary = null;

        /// <summary>
        /// Constructor for BusinessPerformanceBL class
        /// </summary>
        /// <param name="datalib">Data library</param>
        public BusinessPerformanceBL(DataLib datalib)
        {
            // Kept for CreateDALInstance, which passes it to a new factory on every ProcessData
            // call.
            dataLibrary = datalib;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the dataset after processing the data 
        /// </summary>
        /// <param name="processParameters">Process Parameters</param>
        /// <returns>DataSet</returns>
        public DataSet ProcessData(ProcessParameters processParameters, string methodName)
        {
            DataSet businessPerformanceParameterData = new DataSet();
            DataSet businessPerformanceData = new DataSet();

            IProcessReportDataEx iProcessReportDataEx = null;

            try
            {
                // A new data-access object is made for each call and used for both queries below,
                // so the settings and the data come through the same instance.
                iProcessReportDataEx = CreateDALInstance();
                // The first query uses the fixed method name "GetDashBoardParameters". Its result
                // must hold a table named DashBoardParameterTable for GetParameters to read.
                businessPerformanceParameterData = iProcessReportDataEx.ProcessReportDataEx(processParameters, "GetDashBoardParameters");
                // The settings are appended to the caller's own ProcessParameters object. The
                // second query therefore sees the caller's original parameters plus the period
                // label, the four date ranges and every extra setting.
                processParameters = GetParameters(businessPerformanceParameterData, processParameters);
                // methodName is used only here, and the returned DataSet is whatever the data
                // layer gives for that name.
                businessPerformanceData = iProcessReportDataEx.ProcessReportDataEx(processParameters, methodName);
                return businessPerformanceData;
            }
            catch
            {
                // Errors from either query or from building the parameters reach the caller
                // unchanged.
                throw;
            }
            finally
            {
                businessPerformanceParameterData = null;
                iProcessReportDataEx = null;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Turns the settings table into parameters. Row 0 is the period row: its DashSettValue is
        /// a one-letter code (M, Q, F or H) that selects the DateRange method and the
        /// periodtoEvaluate label, after which the four converted date fields are added. Every
        /// other row adds a parameter named by its DashSettDesc, with the raw DashSettValue cell as
        /// its value. The same ProcessParameters instance is changed in place and returned.
        /// </summary>
        private ProcessParameters GetParameters(DataSet businessPerformanceParameterData, ProcessParameters processParameters)
        {
            DataTable businessPerformanceParameters = new DataTable();
            string paramName = "";
            string periodDiff = "";

            try
            {
                // The DataTableCollection indexer returns null when no table has this name, so a
                // missing table ends in a NullReferenceException at Rows below. An empty table
                // skips the loop and returns the parameters unchanged.
                businessPerformanceParameters = businessPerformanceParameterData.Tables["DashBoardParameterTable"];

                for (int counter = 0; counter <= businessPerformanceParameters.Rows.Count - 1; counter++)
                {
                    // Only the first row is treated as the period setting, so the order of rows
                    // from the settings query matters.
                    if (counter == 0)
                    {
                        periodDiff = businessPerformanceParameters.Rows[counter]["DashSettValue"].ToString();
                        // The match is exact and case-sensitive. With any other code, no DateRange
                        // method runs and no periodtoEvaluate is added. The four date parameters
                        // are still added, from whatever values the fields already hold.
                        switch (periodDiff)
                        {
                            case "M":
                                DateRangeMonth();
                                paramName = "periodtoEvaluate";
                                processParameters.Add(new ProcessParameter(paramName, "Month"));
                                break;
                            case "Q":
                                DateRangeQuarter();
                                paramName = "periodtoEvaluate";
                                processParameters.Add(new ProcessParameter(paramName, "Quarter"));
                                break;
                            case "F":
                                DateRangeYear();
                                paramName = "periodtoEvaluate";
                                processParameters.Add(new ProcessParameter(paramName, "F.Y."));
                                break;
                            case "H":
                                DateRangeHalfYear();
                                paramName = "periodtoEvaluate";
                                processParameters.Add(new ProcessParameter(paramName, "H.Y."));
                                break;
                        }
                        // These conversions run after the switch, so they pick up the ranges just
                        // set by the chosen DateRange method.
                        string currentStartRange = Shared.DateLibrary.ConvertDateToInternational(this.currentDateStartRange);
                        string currentEndRange = Shared.DateLibrary.ConvertDateToInternational(this.currentDateEndRange);
                        string previousStartRange = Shared.DateLibrary.ConvertDateToInternational(this.previousDateStartRange);
                        string previousEndRange = Shared.DateLibrary.ConvertDateToInternational(this.previousDateEndRange);

                        paramName = "currentDateStartRange";
                        processParameters.Add(new ProcessParameter(paramName, currentStartRange));

                        paramName = "currentDateEndRange";
                        processParameters.Add(new ProcessParameter(paramName, currentEndRange));

                        paramName = "previousDateStartRange";
                        processParameters.Add(new ProcessParameter(paramName, previousStartRange));

                        paramName = "previousDateEndRange";
                        processParameters.Add(new ProcessParameter(paramName, previousEndRange));


                    }
                    else
                    {
                        // The parameter name comes straight from the settings data, so the names
                        // the data layer receives are whatever DashSettDesc holds.
                        paramName = Convert.ToString(businessPerformanceParameters.Rows[counter]["DashSettDesc"]);
                        processParameters.Add(new ProcessParameter(paramName, businessPerformanceParameters.Rows[counter]["DashSettValue"]));
                    }
                }

            }
            catch
            {
                throw;
            }
            return processParameters;
        }

        #region PeriodToEvaluate

        /// <summary>
        /// Sets the current range to the first of this month through today, and the comparison
        /// range to the whole of the same month one year earlier. For a day in February of year Y,
        /// the current range runs from 1 Feb Y to today. The comparison range runs from 1 Feb to 28
        /// Feb of Y-1, or to 29 Feb if Y-1 was a leap year.
        /// </summary>
        private void DateRangeMonth()
        {
            try
            {
                // The text is built as month name, day 1 and year, and Convert.ToDateTime parses
                // it with the current culture, so the culture must accept this order for the parse
                // to succeed.
                tempDate = DateTime.Today.ToString("MMM") + "/1/" + DateTime.Today.Year;

                currentDateStartRange = Convert.ToDateTime(this.tempDate);
                currentDateEndRange = DateTime.Today;

                tempDate = DateTime.Today.ToString("MMM") + "/1/" + DateTime.Today.AddYears(-1).Year;

                // Taking the day count from last year's copy of this month makes the end date
                // valid for that year; this only changes the result for February.
                this.daysInMonth = DateTime.DaysInMonth(DateTime.Today.AddYears(-1).Year, DateTime.Today.Month);

                previousDateStartRange = Convert.ToDateTime(this.tempDate);

                tempDate = DateTime.Today.ToString("MMM") + "/" + daysInMonth + "/" + DateTime.Today.AddYears(-1).Year;

                previousDateEndRange = Convert.ToDateTime(this.tempDate);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses calendar quarters starting in January, April, July and October. The current range
        /// runs from the first day of the quarter containing today to today, and the comparison
        /// range covers the whole of the same quarter one year earlier. For a day in May of year Y,
        /// the current range is 1 Apr Y to today and the comparison range is 1 Apr to 30 Jun of
        /// Y-1.
        /// </summary>
        private void DateRangeQuarter()
        {
            try
            {
                // The four ifs below compare this value against English three-letter month names,
                // and at most one of them can match. If the culture gives another name, none runs
                // and the date fields keep their earlier values.
                currentmonth = DateTime.Today.ToString("MMM");

                if (currentmonth == "Jan" || currentmonth == "Feb" || currentmonth == "Mar")
                {
                    tempDate = "1/Jan/" + DateTime.Today.Year;

                    currentDateStartRange = Convert.ToDateTime(this.tempDate);
                    currentDateEndRange = DateTime.Today;

                    tempDate = "1/Jan/" + DateTime.Today.AddYears(-1).Year;

                    previousDateStartRange = Convert.ToDateTime(this.tempDate);

                    tempDate = "31/Mar/" + DateTime.Today.AddYears(-1).Year;

                    previousDateEndRange = Convert.ToDateTime(this.tempDate);
                }

                if (currentmonth == "Apr" || currentmonth == "May" || currentmonth == "Jun")
                {
                    tempDate = "1/Apr/" + DateTime.Today.Year;

                    currentDateStartRange = Convert.ToDateTime(this.tempDate);
                    currentDateEndRange = DateTime.Today;

                    tempDate = "1/Apr/" + DateTime.Today.AddYears(-1).Year;

                    previousDateStartRange = Convert.ToDateTime(this.tempDate);

                    tempDate = "30/Jun/" + DateTime.Today.AddYears(-1).Year;

                    previousDateEndRange = Convert.ToDateTime(this.tempDate);
                }
                if (currentmonth == "Jul" || currentmonth == "Aug" || currentmonth == "Sep")
                {
                    tempDate = "1/Jul/" + DateTime.Today.Year;

                    currentDateStartRange = Convert.ToDateTime(this.tempDate);
                    currentDateEndRange = DateTime.Today;

                    tempDate = "1/Jul/" + DateTime.Today.AddYears(-1).Year;

                    previousDateStartRange = Convert.ToDateTime(this.tempDate);

                    tempDate = "30/Sep/" + DateTime.Today.AddYears(-1).Year;

                    previousDateEndRange = Convert.ToDateTime(this.tempDate);
                }

                if (currentmonth == "Oct" || currentmonth == "Nov" || currentmonth == "Dec")
                {
                    tempDate = "1/Oct/" + DateTime.Today.Year;

                    currentDateStartRange = Convert.ToDateTime(this.tempDate);
                    currentDateEndRange = DateTime.Today;

                    tempDate = "1/Oct/" + DateTime.Today.AddYears(-1).Year;

                    previousDateStartRange = Convert.ToDateTime(this.tempDate);

                    tempDate = "31/Dec/" + DateTime.Today.AddYears(-1).Year;

                    previousDateEndRange = Convert.ToDateTime(this.tempDate);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses a financial year running from 1 April to 31 March. The current range starts on the
        /// latest 1 April on or before today and ends today, and the comparison range is the whole
        /// financial year before it. In May of year Y, the current range starts on 1 Apr Y and the
        /// comparison range is 1 Apr Y-1 to 31 Mar Y.
        /// </summary>
        private void DateRangeYear()
        {
            try
            {
                currentmonth = DateTime.Today.ToString("MMM");

                // January to March still belong to the financial year that began the previous
                // April, so every year here is shifted back by one. In February of year Y, the
                // current range starts on 1 Apr Y-1 and the comparison range is 1 Apr Y-2 to 31
                // Mar Y-1.
                if (currentmonth == "Jan" || currentmonth == "Feb" || currentmonth == "Mar")
                {
                    tempDate = "1/Apr/" + DateTime.Today.AddYears(-1).Year;

                    currentDateStartRange = Convert.ToDateTime(this.tempDate);
                    currentDateEndRange = DateTime.Today;

                    tempDate = "1/Apr/" + DateTime.Today.AddYears(-2).Year;

                    previousDateStartRange = Convert.ToDateTime(this.tempDate);

                    tempDate = "31/Mar/" + DateTime.Today.AddYears(-1).Year;

                    previousDateEndRange = Convert.ToDateTime(this.tempDate);
                }
                else
                {
                    tempDate = "1/Apr/" + DateTime.Today.Year;

                    currentDateStartRange = Convert.ToDateTime(this.tempDate);
                    currentDateEndRange = DateTime.Today;

                    tempDate = "1/Apr/" + DateTime.Today.AddYears(-1).Year;

                    previousDateStartRange = Convert.ToDateTime(this.tempDate);

                    tempDate = "31/Mar/" + DateTime.Today.Year;

                    previousDateEndRange = Convert.ToDateTime(this.tempDate);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Splits the year into halves that start on 1 April and 1 October. From April to
        /// September, the current range is 1 Apr this year to today and the comparison range is 1
        /// Apr to 30 Sep of last year.
        /// </summary>
        private void DateRangeHalfYear()
        {
            try
            {
                currentmonth = DateTime.Today.ToString("MMM");

                if (currentmonth == "Oct" || currentmonth == "Nov" || currentmonth == "Dec" || currentmonth == "Jan" || currentmonth == "Feb" || currentmonth == "Mar")
                {
                    // January to March belong to the half that began the previous October, so the
                    // current range starts on 1 Oct of last year. The comparison range here starts
                    // on 1 Oct two years back and ends on 31 Mar of last year.
                    if (currentmonth == "Jan" || currentmonth == "Feb" || currentmonth == "Mar")
                    {
                        //current range

                        tempDate = "1/Oct/" + DateTime.Today.AddYears(-1).Year;

                        currentDateStartRange = Convert.ToDateTime(this.tempDate);
                        currentDateEndRange = DateTime.Today;

                        //prev range

                        tempDate = "1/Oct/" + DateTime.Today.AddYears(-2).Year;

                        previousDateStartRange = Convert.ToDateTime(this.tempDate);

                        tempDate = "31/Mar/" + DateTime.Today.AddYears(-1).Year;

                        previousDateEndRange = Convert.ToDateTime(this.tempDate);
                    }
                    else
                    {
                        //Current Range

                        tempDate = "1/Oct/" + DateTime.Today.Year;

                        // For October to December, the current range starts on 1 Oct of this year.
                        // The comparison range runs from 1 Oct of last year to 31 Mar of this
                        // year.
                        currentDateStartRange = Convert.ToDateTime(this.tempDate);
                        currentDateEndRange = DateTime.Today;

                        //prev range

                        tempDate = "1/Oct/" + DateTime.Today.AddYears(-1).Year;

                        previousDateStartRange = Convert.ToDateTime(this.tempDate);

                        tempDate = "31/Mar/" + DateTime.Today.Year;

                        previousDateEndRange = Convert.ToDateTime(this.tempDate);
                    }
                }
                else
                {
                    tempDate = "1/Apr/" + DateTime.Today.Year;

                    currentDateStartRange = Convert.ToDateTime(this.tempDate);
                    currentDateEndRange = DateTime.Today;

                    tempDate = "1/Apr/" + DateTime.Today.AddYears(-1).Year;

                    previousDateStartRange = Convert.ToDateTime(this.tempDate);

                    tempDate = "30/Sep/" + DateTime.Today.AddYears(-1).Year;

                    previousDateEndRange = Convert.ToDateTime(this.tempDate);
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region CreateDALInstance

        ///<summary>
        ///Used to create a DAL instance.
        ///</summary>
        private IProcessReportDataEx CreateDALInstance()
        {
            // Builds a dashboard factory around the stored data library and asks it for the
            // business-performance variant of the extended report interface. Nothing is cached
            // here: each call makes a new factory and asks it again.
            MFDashBoardDALFactory dalFactory = null;
            IProcessReportDataEx iProcessReportDataEx = null;

            try
            {
                dalFactory = new MFDashBoardDALFactory(dataLibrary);
                iProcessReportDataEx = dalFactory.GetDashBoardDALEx(Bralerio.Shared.VMGold.MF.MFDashBoardType.BusinessPerformance);

                return iProcessReportDataEx;
            }
            catch
            {
                throw;
            }
            finally
            {
                dalFactory = null;
            }
        }
        #endregion

        #endregion

    }
    #endregion
}
