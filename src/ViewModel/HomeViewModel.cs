using System.Collections.ObjectModel;
using System.ComponentModel;
using Evdavex.Helpers;

namespace Evdavex.ViewModel
{
    /// <summary>
    /// Backing model for the home view
    /// <see cref="Evdavex.Views.Home"/>
    /// </summary>
    public class HomeViewModel : INotifyPropertyChanged
    {
        private string _stopText;
        private string _startText;
        /// <summary>
        /// Never null after construction: an empty item stands in until the user picks a project.
        /// </summary>
        private SelectListItem _selectedProject;
        private string _downloadProgressText;
        private bool _downloading;

        /// <summary>
        /// Gets or sets the selected project to debug.
        /// </summary>
        /// <value>The name of the selected project.</value>
        public SelectListItem SelectedProject
        {
            get => _selectedProject;
            set
            {
                _selectedProject = value;
                OnPropertyChanged("SelectedProject");
            }
        }

        /// <summary>
        /// Gets or sets the projects collection.
        /// </summary>
        /// <value>The projects collection.</value>
        public ObservableCollection<SelectListItem> ProjectsCollection { get; set; }
        /// <summary>
        /// Gets or sets the stop text.
        /// </summary>
        /// <value>The stop text.</value>
        public string StopText
        {
            get => _stopText;
            set
            {
                _stopText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StopText"));
            }
        }

        /// <summary>
        /// Gets or sets the start text.
        /// </summary>
        /// <value>The start text.</value>
        public string StartText
        {
            get => _startText;
            set
            {
                _startText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StartText"));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HomeViewModel"/> class.
        /// </summary>
        public HomeViewModel()
        {
            // An empty item with no Value makes CanStartSession refuse to start until a real
            // project is chosen.
            SelectedProject = new SelectListItem();
            ProjectsCollection = new ObservableCollection<SelectListItem>();
        }

        /// <summary>
        /// Gets or sets the download speed display text.
        /// </summary>
        /// <value>
        /// The download speed display text.
        /// </value>
        public string DownloadProgressText
        {
            get => _downloadProgressText;
            set
            {
                _downloadProgressText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DownloadProgressText"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether proxi is downloading.
        /// </summary>
        /// <value>
        ///   <c>true</c> if downloading; otherwise, <c>false</c>.
        /// </value>
        public bool Downloading
        {
            get => _downloading;
            set
            {
                _downloading = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Downloading"));
            }
        }

        /// <summary>
        /// Raised for every property except ProjectsCollection, so replacing the collection is not
        /// announced to bindings.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
