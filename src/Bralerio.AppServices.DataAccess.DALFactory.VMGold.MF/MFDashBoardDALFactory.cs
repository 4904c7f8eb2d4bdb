#region NameSpaces
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.VMGold.MF;
#endregion

namespace Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF
{
    /// <summary>
    /// Creates the DAL of an MF dashboard item
    /// </summary>
    public class MFDashBoardDALFactory
    {
        #region Variables
        private DataLib dataLibrary = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for MFDashBoardDALFactory class
        /// </summary>
        /// <param name="datalib">Data library</param>
        public MFDashBoardDALFactory(DataLib datalib)
        {
            dataLibrary = datalib;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the DAL of the dashboard item
        /// </summary>
        /// <param name="dashBoardType">MFDashBoardType</param>
        /// <returns>IProcessReportDataEx</returns>
        public IProcessReportDataEx GetDashBoardDALEx(MFDashBoardType dashBoardType)
        {
            return new MFDashBoardDAL(dataLibrary, dashBoardType);
        }
        #endregion
    }
}
