namespace Evdavex.Helpers
{
    /// <summary>
    /// An item of the projects list.
    /// </summary>
    public class SelectListItem
    {
        /// <summary>
        /// Gets or sets the displayed text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the value, the project id.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the item is selected.
        /// </summary>
        public bool Selected { get; set; }
    }
}
