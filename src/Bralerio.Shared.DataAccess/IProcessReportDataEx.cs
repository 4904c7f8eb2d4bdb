using System.Data;
using Bralerio.Shared.Report;

namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// A DAL that answers the query named by the method name.
    /// </summary>
    public interface IProcessReportDataEx
    {
        /// <summary>
        /// Gets the data of the named query for the parameters
        /// </summary>
        /// <param name="processParameters">Process Parameters</param>
        /// <param name="methodName">Name of the query</param>
        /// <returns>DataSet</returns>
        DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName);
    }
}
