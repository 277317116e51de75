using System.Windows.Controls;

namespace Evdavex.Views
{
    /// <summary>
    /// Balloon shown from the tray icon.
    /// </summary>
    public partial class NotifyPopup : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyPopup"/> class.
        /// </summary>
        public NotifyPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the balloon text.
        /// </summary>
        public string BalloonText
        {
            get => BalloonTextBlock.Text;
            set => BalloonTextBlock.Text = value;
        }
    }
}
