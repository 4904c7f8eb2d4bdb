using System.Data;

namespace Bralerio.Shared.Report
{
    /// <summary>
    /// One result of a report BL class: the data that a screen shows.
    /// </summary>
    public class DataMember
    {
        #region Variables
        private DataSet dataSource = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for DataMember class
        /// </summary>
        /// <param name="dataSource">The data of this member</param>
        public DataMember(DataSet dataSource)
        {
            this.dataSource = dataSource;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The data of this member
        /// </summary>
        public DataSet DataSource
        {
            get { return dataSource; }
        }
        #endregion
    }
}
