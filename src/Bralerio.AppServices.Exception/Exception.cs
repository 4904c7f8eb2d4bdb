namespace Bralerio.AppServices.Exception
{
    /// <summary>
    /// The application's exception: the BL classes wrap every other exception in it, so a
    /// screen catches this type alone.
    /// </summary>
    public class Exception : System.Exception
    {
        /// <summary>
        /// Constructor for Exception class
        /// </summary>
        /// <param name="message">What failed, and where</param>
        /// <param name="innerException">The exception that caused it</param>
        public Exception(string message, System.Exception innerException)
            : base(message, innerException)
        { }
    }
}
