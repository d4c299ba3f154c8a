/*
 * View model for a settings dialog that edits SQL Server connection fields and a server port,
 * checks that the database can be reached, and stores the values through SettingManager. It also
 * shows the scale entries from ScaleRepository and the error log entries from ErrorLogRepository,
 * and opens ScaleInfoView dialogs to add or edit scales. OnPropertyChanged ties everything
 * together: a change to a connection field runs ValidateForm, and every change makes the commands
 * check their CanExecute rules again. Commands that receive a Window end the dialog by setting its
 * DialogResult. The DataChanged flag records unsaved edits and decides whether Save or Exit is
 * enabled.
 */
using CommunityToolkit.Mvvm.Input;
using DevExpress.Xpf.Core;
using EVMENIA.Service.Control.Core;
using EVMENIA.Service.Control.Views;
using EVMENIA.Service.DA.EF;
using EVMENIA.Service.DA.Repositories;
using GarviLix.Share.Core;
using GarviLix.Share.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace EVMENIA.Service.Control.ViewModels
{
    public class SettingViewModel : ViewModelBase
    {
        private readonly ScaleRepository _scaleRepository;
        private readonly ErrorLogRepository _errorLogRepository;
        public ObservableCollection<Scale> ScaleList { get; } = new ObservableCollection<Scale>();
        public ObservableCollection<ErrorLog> ErrorList { get; } = new ObservableCollection<ErrorLog>();
        public ObservableCollection<string> SqlServerInstances { get; } = new ObservableCollection<string>();

        public ICommand SaveCommand { get; }
        public ICommand ClearCommand { get; }
        public ICommand ExitCommand { get; }
        public ICommand ClearLogCommand { get; }
        public ICommand TestDatabaseConnectionCommand { get; }
        public ICommand ReloadScaleListCommand { get; }
        public ICommand AddScaleCommand { get; }
        public ICommand EditScaleCommand { get; }
        public ICommand DeleteScaleCommand { get; }
        public ICommand ListSqlServersCommand { get; }
        public ICommand DeleteAllErrorsCommand { get; }

        /// <summary>
        /// Reload uses the same rule as the connection test: it needs a server, a database and,
        /// without integrated security, a user name.
        /// </summary>
        private bool CanExecuteReloadScaleListCommand()
        {
            return IsValidDatabaseInfo;
        }
        /// <summary>
        /// Fills ScaleList only and leaves ErrorList and DataChanged alone, unlike
        /// LoadScaleListAsync.
        /// </summary>
        private async void ExecuteReloadScaleListCommand()
        {
            try
            {
                // Busy is cleared after the await and again in the catch, so it drops back to
                // false whether the query succeeds or fails.
                Busy = true;

                var data = await _scaleRepository.GetAllAsync();

                Busy = false;

                // The list is cleared only after the query returns, so a failed query leaves the
                // old entries shown.
                ScaleList.Clear();

                foreach (var scale in data)
                {
                    ScaleList.Add(scale);
                }
            }
            catch (Exception ex)
            {
                Busy = false;
                ShowError(ex);
            }
        }
        private void ExecuteListSqlServersCommand()
        {
            try
            {
                SqlServerInstances.Clear();

                // The enumeration runs synchronously on the calling thread and returns a DataTable
                // with ServerName and InstanceName columns.
                var dataTable = SqlDataSourceEnumerator.Instance.GetDataSources();

                foreach (DataRow row in dataTable.Rows)
                {
                    var serverName = row["ServerName"].ToString();
                    var instanceName = row["InstanceName"].ToString();
                    // A default instance has an empty InstanceName and is listed by its server
                    // name alone. For example, server HOST with instance INST gives "HOST\INST",
                    // and HOST with no instance gives "HOST".
                    var item = string.IsNullOrEmpty(instanceName) 
                        ? serverName 
                        : $"{serverName}\\{instanceName}";
                    SqlServerInstances.Add(item);
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }




        private string _settingVersion;
        private string _serviceVersion;

        public string SettingVersion
        {
            get { return _settingVersion; }
            set { SetProperty(ref _settingVersion, value); }
        }
        public string ServiceVersion
        {
            get { return _serviceVersion; }
            set { SetProperty(ref _serviceVersion, value); }
        }

        private string title;
        public string Title
        {
            get { return title; }
            private set { title = value; }
        }

        private string _statusMessage;

        public string StatusMessage
        {
            get { return _statusMessage; }
            set { SetProperty(ref _statusMessage, value); }
        }

        private bool _runAtStartup;

        public bool RunAtStartup
        {
            get { return _runAtStartup; }
            set { SetProperty(ref _runAtStartup, value); }
        }

        private int _serverPort;

        public int ServerPort
        {
            get { return _serverPort; }
            set { SetProperty(ref _serverPort, value); }
        }

        private int _progressPercent;
        public int ProgressPercent
        {
            get { return _progressPercent; }
            set { SetProperty(ref _progressPercent, value); }
        }

        private bool _isValidForm;
        public bool IsValidForm
        {
            get { return _isValidForm; }
            set { SetProperty(ref _isValidForm, value); }
        }

        private bool _isValidDatabaseInfo;
        public bool IsValidDatabaseInfo
        {
            get { return _isValidDatabaseInfo; }
            set { SetProperty(ref _isValidDatabaseInfo, value); }
        }

        /// <summary>
        /// Backing field for SelectedScale; a null selection disables the Edit and Delete commands.
        /// </summary>
        public Scale _selectedScale;
        public Scale SelectedScale
        {
            get { return _selectedScale; }
            set { SetProperty(ref _selectedScale, value); }
        }

        private string _server;

        public string ServerName
        {
            get { return _server; }
            set { SetProperty(ref _server, value); }
        }

        private string _database;

        public string DatabaseName
        {
            get { return _database; }
            set { SetProperty(ref _database, value); }
        }

        private string _username;

        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }

        private string _password;

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        private bool _integratedSecurity;

        public bool IntegratedSecurity
        {
            get { return _integratedSecurity; }
            set { SetProperty(ref _integratedSecurity, value); }
        }

        private bool _busy;

        public bool Busy
        {
            get { return _busy; }
            set { SetProperty(ref _busy, value); }
        }


        private async void ExecuteEditScaleCommand(Window window)
        {
            try
            {
                // The dialog receives the selected scale, so it edits that entry rather than
                // creating a new one.
                var win = new ScaleInfoView
                {
                    Owner = window,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = new ScaleInfoViewModel(SelectedScale)
                };

                if (win.ShowDialog() == true)
                {
                    // LoadScaleListAsync with its default argument sets DataChanged to false, so
                    // DataChanged must be set to true after the reload for Save to become enabled.
                    await LoadScaleListAsync();
                    DataChanged = true;
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        private bool CanExecuteEditScaleCommand(Window obj)
        {
            return SelectedScale != null;
        }

        private bool CanExecuteDeleteScaleCommand(Window obj)
        {
            return SelectedScale != null;
        }

        private async void ExecuteDeleteScaleCommand(Window window)
        {
            try
            {
                // Asks for confirmation and shows the scale's IP, with Yes as the default button.
                var answer = ShowAlert($"다음 항목을 삭제하시겠습니까?\n계근대IP : {SelectedScale.IP}", MessageBoxButton.YesNo, MessageBoxResult.Yes, MessageBoxImage.Question);

                if (answer == MessageBoxResult.Yes)
                {
                    // The scale is taken once, so a selection changed while the delete runs
                    // doesn't change which entry leaves the list.
                    var scale = SelectedScale;
                    // The repository delete is awaited before the entry leaves ScaleList; if it
                    // throws, the list stays as it was and the error is shown.
                    await _scaleRepository.RemoveAsync(scale);

                    ScaleList.Remove(scale);
                    DataChanged = true;
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        private async void ExecuteAddScaleCommand(Window window)
        {
            try
            {
                var win = new ScaleInfoView
                {
                    Owner = window,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = new ScaleInfoViewModel()
                };

                if (win.ShowDialog() == true)
                {
                    await LoadScaleListAsync();
                    DataChanged = true;
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        /// <summary>
        /// Copies each connection field and the port into SettingManager, persists them with one
        /// Save call, then closes the dialog with a true result.
        /// </summary>
        private void ExecuteSaveCommand(Window win)
        {
            Busy = true;


            SettingManager.IntegratedSecurity = IntegratedSecurity;
            SettingManager.ServerName = ServerName;
            SettingManager.DatabaseName = DatabaseName;
            SettingManager.Password = Password;
            SettingManager.Username = Username;
            SettingManager.EVMENIAServerPort = ServerPort;


            SettingManager.Save();


            Busy = false;

            // Setting DialogResult on a window opened with ShowDialog tells its caller that the
            // settings were accepted.
            win.DialogResult = true;
            win.Close();
        }

        /// <summary>
        /// Closing with a false result is allowed only while DataChanged is false, as set in the
        /// constructor.
        /// </summary>
        private void ExecuteExitCommand(Window win)
        {
            win.DialogResult = false;
            win.Close();
        }

        private void ExecuteClearCommand()
        {
            ScaleList.Clear();
        }
        /// <summary>
        /// Clear Log is enabled only while there is status text to remove.
        /// </summary>
        private bool CanExecuteClearLogCommand()
        {
            return !string.IsNullOrEmpty(StatusMessage);
        }

        private bool CanExecuteClearCommand()
        {
            return ScaleList.Count > 0;
        }

        private void ExecuteClearLogCommand()
        {
            StatusMessage = string.Empty;
        }

        private bool CanExecuteTestDatabaseConnectionCommand()
        {
            return IsValidDatabaseInfo;
        }

        private void ExecuteTestDatabaseConnectionCommand()
        {
            try
            {
                // The connection string is built from the current form values, not the stored
                // ones, so unsaved edits can be tested.
                var connectionStr = DatabaseSetting.MakeConnectionString(ServerName, DatabaseName, Username, Password, IntegratedSecurity);
                using (var conn = new SqlConnection(connectionStr))
                {
                    // A trivial query forces a real round trip to the server, beyond just opening
                    // the connection.
                    var command = new SqlCommand("SELECT GETDATE()", conn);
                    conn.Open();
                    command.ExecuteScalar();

                    DXMessageBox.Show(Application.Current.MainWindow, "연결 성공", "", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception)
            {
                // Any exception, whether from building the string, opening the connection or
                // running the query, ends here with a plain failure message and no details.
                DXMessageBox.Show(Application.Current.MainWindow, "연결 실패", "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Repeats the first checks of ValidateForm. For example, IntegratedSecurity true with an
        /// empty Username still passes, and the same form with ServerPort 0 fails.
        /// </summary>
        private bool CanExecuteSaveCommand(Window win)
        {
            if (string.IsNullOrWhiteSpace(ServerName) || string.IsNullOrWhiteSpace(DatabaseName))
            {
                return false;
            }

            if (!IntegratedSecurity && string.IsNullOrWhiteSpace(Username))
            {
                return false;
            }
            
            // Also marks the connection fields as valid, so this check updates the flag that gates
            // Reload and Test.
            IsValidDatabaseInfo = true;

            if (ServerPort == 0)
            {
                return false;
            }


            // With valid connection fields and a nonzero port, Save is enabled once DataChanged is
            // set: by a scale add, edit or delete, or by any value changed through SetProperty.
            return DataChanged;
        }

        private bool CanExecuteDeleteAllErrorsCommand()
        {
            return ErrorList.Count > 0;
        }

        private void ExecuteDeleteAllErrorsCommand()
        {
            // The repository delete runs only after the user confirms in a Yes/No box.
            if (MessageBox.Show("모든 로그 항목을 삭제하시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _errorLogRepository.DeleteAllErrors();
            }
        }


        /// <summary>
        /// Reloads both scales and error log entries. With isInit true, the default, it also resets
        /// DataChanged, because the view then matches the stored data.
        /// </summary>
        private async Task LoadScaleListAsync(bool isInit = true)
        {
            try
            {
                var list = await _scaleRepository.GetAllAsync();

                ScaleList.Clear();
                foreach (var item in list)
                {
                    ScaleList.Add(item);
                }

                ErrorList.Clear();
                // GetSorted is called synchronously, after the scale query has finished.
                foreach (var error in _errorLogRepository.GetSorted())
                {
                    ErrorList.Add(error);
                }

                if (isInit)
                {
                    DataChanged = false;
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        /// <summary>
        /// Both flags are cleared first and then raised one stage at a time. Example: ServerName
        /// "S", DatabaseName "D", IntegratedSecurity false and Username "u" sets
        /// IsValidDatabaseInfo; IsValidForm also needs ServerPort other than 0.
        /// </summary>
        private void ValidateForm()
        {
            IsValidDatabaseInfo = false;
            IsValidForm = false;

            if (string.IsNullOrWhiteSpace(ServerName) || string.IsNullOrWhiteSpace(DatabaseName))
            {
                return;
            }

            if (!IntegratedSecurity && string.IsNullOrWhiteSpace(Username))
            {
                return;
            }
            IsValidDatabaseInfo = true;

            if (ServerPort == 0)
            {
                return;
            }

            IsValidForm = true;
        }

        /// <summary>
        /// A change of a connection field validates the form again, and every change lets the
        /// commands apply their CanExecute rules to the new values.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Password is not in this list because no validation depends on it. The flags set by
            // ValidateForm are not in the list either, so their own notifications don't start
            // validation again.
            if (e.PropertyName is nameof(ServerName) or nameof(DatabaseName) or nameof(Username) or nameof(IntegratedSecurity) or nameof(ServerPort))
            {
                ValidateForm();
            }

            // AddScaleCommand and ListSqlServersCommand have no CanExecute rule, so they are left
            // out. The as-cast with ?. skips any command that is null or not an IRelayCommand.
            foreach (var command in new[] { SaveCommand, ExitCommand, EditScaleCommand, DeleteScaleCommand, TestDatabaseConnectionCommand, ReloadScaleListCommand, ClearCommand, ClearLogCommand, DeleteAllErrorsCommand })
            {
                (command as IRelayCommand)?.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Each assignment goes through a setter, so loading values that pass validation also sets
        /// IsValidDatabaseInfo and IsValidForm.
        /// </summary>
        private void LoadSetting()
        {
            ServerName = SettingManager.ServerName;
            DatabaseName = SettingManager.DatabaseName;
            Password = SettingManager.Password;
            Username = SettingManager.Username;
            IntegratedSecurity = SettingManager.IntegratedSecurity;
            ServerPort = SettingManager.EVMENIAServerPort;
        }

        public SettingViewModel()
        {
            // The commands are created before LoadSetting, so they already exist when its
            // assignments reach OnPropertyChanged.
            SaveCommand = new RelayCommand<Window>(ExecuteSaveCommand, CanExecuteSaveCommand);
            ClearCommand = new RelayCommand(ExecuteClearCommand, CanExecuteClearCommand);
            ExitCommand = new RelayCommand<Window>(ExecuteExitCommand, win => DataChanged == false);
            ClearLogCommand = new RelayCommand(ExecuteClearLogCommand, CanExecuteClearLogCommand);
            TestDatabaseConnectionCommand = new RelayCommand(ExecuteTestDatabaseConnectionCommand, CanExecuteTestDatabaseConnectionCommand);
            ReloadScaleListCommand = new RelayCommand(
                ExecuteReloadScaleListCommand, CanExecuteReloadScaleListCommand);
            AddScaleCommand = new RelayCommand<Window>(ExecuteAddScaleCommand);
            DeleteScaleCommand = new RelayCommand<Window>(ExecuteDeleteScaleCommand, CanExecuteDeleteScaleCommand);
            EditScaleCommand = new RelayCommand<Window>(ExecuteEditScaleCommand, CanExecuteEditScaleCommand);
            ListSqlServersCommand = new RelayCommand(ExecuteListSqlServersCommand);
            DeleteAllErrorsCommand = new RelayCommand(ExecuteDeleteAllErrorsCommand, CanExecuteDeleteAllErrorsCommand);

            // The repositories must exist before LoadScaleListAsync runs below.
            _scaleRepository = new ScaleRepository();
            _errorLogRepository = new ErrorLogRepository();

            LoadSetting();
            // The call is not awaited, so the constructor returns before the lists are filled;
            // errors are caught inside LoadScaleListAsync and shown there.
            LoadScaleListAsync();
        }
    }
}
