using System.ComponentModel;

namespace Evdavex.ViewModel
{
    /// <summary>
    /// Backing mode for the login view
    /// <see cref="Evdavex.Login"/>
    /// </summary>
    public class LoginViewModel : INotifyPropertyChanged
    {
        private string _errorLoginMsg;
        private string _password;
        private string _login;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginViewModel"/> class.
        /// </summary>
        public LoginViewModel()
        {
            // Placeholder text is set as real values, so the view model cannot tell "Email" or
            // "Password" apart from the user actually typing them.
            Login = "Email";
            Password = "Password";
        }

        /// <summary>
        /// Gets or sets the login.
        /// </summary>
        /// <value>The login.</value>
        public string Login
        {
            get { return _login; }
            set
            {
                _login = value;
                // Every setter raises PropertyChanged with its own name so bindings in the login
                // view refresh.
                OnPropertyChanged("Login");
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Gets or sets the error login message.
        /// </summary>
        /// <value>The error login message.</value>
        public string ErrorLoginMsg
        {
            get { return _errorLoginMsg; }
            set
            {
                _errorLoginMsg = value;
                OnPropertyChanged("ErrorLoginMsg");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Raises the event only when a handler is attached; a null event is ignored.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
