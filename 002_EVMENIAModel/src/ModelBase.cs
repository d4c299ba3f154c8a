using System.ComponentModel;

namespace EVMENIA.Model
{
    /// <summary>
    /// Base of the bindable models: change notification, and texts kept within a device field.
    /// </summary>
    public abstract class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Cuts the text to at most length characters; null stays null.
        /// </summary>
        protected static void SafeText(ref string text, int length)
        {
            if (text != null && text.Length > length)
                text = text.Substring(0, length);
        }
    }
}
