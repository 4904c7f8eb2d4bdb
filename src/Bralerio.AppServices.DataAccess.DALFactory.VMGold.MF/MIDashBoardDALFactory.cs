#region NameSpaces
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.VMGold.MF;
#endregion

namespace Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF
{
    /// <summary>
    /// Creates the DAL of the MI dashboards
    /// </summary>
    public class MIDashBoardDALFactory
    {
        #region Variables
        private DataLib dataLibrary = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for MIDashBoardDALFactory class
        /// </summary>
        /// <param name="datalib">Data library</param>
        public MIDashBoardDALFactory(DataLib datalib)
        {
            dataLibrary = datalib;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the DAL that answers the dashboard settings
        /// </summary>
        /// <returns>IProcessReportData</returns>
        public IProcessReportData GetDashBoardDAL()
        {
            return new MIDashBoardDAL(dataLibrary);
        }

        /// <summary>
        /// Gets the DAL of the MI dashboard item
        /// </summary>
        /// <param name="dashBoardType">MIDashBoardType</param>
        /// <returns>IProcessReportDataEx</returns>
        public IProcessReportDataEx GetDashBoardDALEx(MIDashBoardType dashBoardType)
        {
            return new MIDashBoardDAL(dataLibrary);
        }
        #endregion
    }
}
