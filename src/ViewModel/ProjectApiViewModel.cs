using System.Collections.Generic;

namespace Evdavex.ViewModel
{
    /// <summary>
    /// ViewModel for Projects from Evdavex api service
    /// </summary>
    public class ProjectApiViewModel
    {
        /// <summary>
        /// Gets or sets the project account id.
        /// </summary>
        /// <value>
        /// The account.
        /// </value>
        public string Account { get; set; }

        /// <summary>
        /// Gets or sets the project's name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether TransparentProxy enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if [transparent proxy]; otherwise, <c>false</c>.
        /// </value>
        public bool TransparentProxy { get; set; }

        /// <summary>
        /// Gets or sets the allowed content types.
        /// </summary>
        /// <value>
        /// The content types.
        /// </value>
        public List<string> AllowContentType { get; set; }

        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the authorized HTTP methods.
        /// </summary>
        /// <value>
        /// The authorized.
        /// </value>
        public List<string> Authorized { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [anonymous] is allowed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [anonymous]; otherwise, <c>false</c>.
        /// </value>
        public bool Anonymous { get; set; }

        /// <summary>
        /// Gets or sets the project's owner.
        /// </summary>
        /// <value>
        /// The owner email.
        /// </value>
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow binary].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow binary]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowBinary { get; set; }

        /// <summary>
        /// Gets or sets the capture urls.
        /// </summary>
        /// <value>
        /// The capture urls.
        /// </value>
        public List<string> CaptureUrls { get; set; }
    }
}
