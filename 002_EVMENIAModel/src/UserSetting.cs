/*
 * Holds the user list, an auto-login flag and a byte index of the active user. Users is created in
 * the constructor behind a private setter, so callers change it by adding and removing items, and
 * the collection reports those changes itself. The Users property never raises a notification of
 * its own.
 */
using System.Collections.ObjectModel;


namespace EVMENIA.Model
{
    public sealed class UserSetting : ModelBase
    {
        #region Private Members
        private ObservableCollection<User> _users;
        private bool _bAutoLogin;
        private byte _nActiveUserIndex;
        #endregion
        public ObservableCollection<User> Users
        {
            get { return _users; }
            private set { _users = value; }
        }

        public bool AutoLogin
        {
            get { return _bAutoLogin; }
            set
            {
                if (_bAutoLogin != value)
                {
                    _bAutoLogin = value;
                    RaisePropertyChanged("AutoLogin");
                }
            }
        }
        public byte ActiveUserIndex
        {
            get { return _nActiveUserIndex; }
            set
            {
                if (_nActiveUserIndex != value)
                {
                    // The index is a plain byte, and nothing here ties it to the list's size, so
                    // it holds 0 even while Users is empty.
                    _nActiveUserIndex = value;
                    RaisePropertyChanged("ActiveUserIndex");
                }
            }
        }

        public UserSetting()
        {
            Users = new ObservableCollection<User>();
            // Auto-login starts on; the fields are set directly, so construction raises no
            // notifications.
            _bAutoLogin = true;
            _nActiveUserIndex = 0;
        }
    }
}
