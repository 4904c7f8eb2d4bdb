using System.Collections.Generic;

namespace Bralerio.Shared.Report
{
    /// <summary>
    /// The results of a report BL class, in the order they were added.
    /// </summary>
    public class DataMembers
    {
        #region Variables
        private List<DataMember> dataMembers = new List<DataMember>();
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds a result at the end of the collection
        /// </summary>
        /// <param name="dataMember">Result to add</param>
        public void Add(DataMember dataMember)
        {
            dataMembers.Add(dataMember);
        }

        /// <summary>
        /// Gets the result at that position
        /// </summary>
        /// <param name="index">Zero-based position</param>
        /// <returns>DataMember</returns>
        public DataMember Item(int index)
        {
            return dataMembers[index];
        }
        #endregion
    }
}
