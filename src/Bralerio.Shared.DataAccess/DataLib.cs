namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// Application and environment settings that the BL classes hand on to the DAL: the
    /// connection string of the application's database.
    /// </summary>
    public class DataLib
    {
        #region Variables
        private string connectionString = "";
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for DataLib class
        /// </summary>
        /// <param name="connectionString">Connection string of the database, "Data Source=FILE"</param>
        public DataLib(string connectionString)
        {
            this.connectionString = connectionString;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Connection string of the database
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
        }
        #endregion
    }
}
