namespace Evdavex.ViewModel
{
    /// <summary>
    /// Evdavex api result model
    /// </summary>
    public class ResultApiViewModel
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public object Data { get; set; }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public ErrorApiViewModel Error { get; set; }

        /// <summary>
        /// is Success
        /// </summary>
        /// <returns>true if result if successfull otherwise false</returns>
        public bool Success()
        {
            // Only a non-empty error message counts as failure; a null Error or one with only a
            // Key or Code counts as success.
            return string.IsNullOrEmpty(Error?.Message);
        }
    }
}
