using System.Data;
using Bralerio.Shared.Report;

namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// A DAL that answers one query for the parameters it is given.
    /// </summary>
    public interface IProcessReportData
    {
        /// <summary>
        /// Gets the data for the parameters
        /// </summary>
        /// <param name="processParameters">Process Parameters</param>
        /// <returns>DataSet</returns>
        DataSet ProcessReportData(ProcessParameters processParameters);
    }
}
