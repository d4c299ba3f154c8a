using System;
using System.Runtime.CompilerServices;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GarviLix.Share.MVVM
{
    /// <summary>
    /// Base of the view models: DataChanged tells whether a value has changed through SetProperty
    /// since it was last reset.
    /// </summary>
    public abstract class ViewModelBase : ObservableObject
    {
        private bool _dataChanged;

        public bool DataChanged
        {
            get => _dataChanged;
            set => base.SetProperty(ref _dataChanged, value);
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged when the value differs, and then sets
        /// DataChanged.
        /// </summary>
        protected new bool SetProperty<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (!base.SetProperty(ref field, newValue, propertyName))
                return false;
            DataChanged = true;
            return true;
        }

        protected void ShowError(Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        protected MessageBoxResult ShowAlert(string text, MessageBoxButton button, MessageBoxResult defaultResult, MessageBoxImage image)
        {
            return MessageBox.Show(text, string.Empty, button, image, defaultResult);
        }
    }
}
