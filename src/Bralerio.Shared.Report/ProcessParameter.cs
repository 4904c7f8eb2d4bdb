namespace Bralerio.Shared.Report
{
    /// <summary>
    /// One named value that a screen or a BL class hands on to the next layer.
    /// </summary>
    public class ProcessParameter
    {
        #region Variables
        private string name = "";
        private object value = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for ProcessParameter class
        /// </summary>
        /// <param name="name">Name of the parameter</param>
        /// <param name="value">Value of the parameter</param>
        public ProcessParameter(string name, object value)
        {
            this.name = name;
            this.value = value;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Name of the parameter
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Value of the parameter
        /// </summary>
        public object Value
        {
            get { return value; }
        }
        #endregion
    }
}
