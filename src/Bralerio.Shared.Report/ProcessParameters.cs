using System.Collections.Generic;

namespace Bralerio.Shared.Report
{
    /// <summary>
    /// The parameters of one call, in the order they were added. A name may be added more than
    /// once; Item finds the first.
    /// </summary>
    public class ProcessParameters
    {
        #region Variables
        private List<ProcessParameter> parameters = new List<ProcessParameter>();
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds a parameter at the end of the collection
        /// </summary>
        /// <param name="processParameter">Parameter to add</param>
        public void Add(ProcessParameter processParameter)
        {
            parameters.Add(processParameter);
        }

        /// <summary>
        /// Gets the first parameter of that name
        /// </summary>
        /// <param name="name">Name of the parameter, compared case-sensitively</param>
        /// <returns>ProcessParameter, or null when there is none of that name</returns>
        public ProcessParameter Item(string name)
        {
            return parameters.Find(delegate(ProcessParameter parameter) { return parameter.Name == name; });
        }
        #endregion
    }
}
