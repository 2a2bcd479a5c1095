namespace ComTalk.Common
{
    using Caliburn.Micro;

    /// <summary>
    /// Base class which implements INotifyPropertyChanged
    /// Classes derived from this don't need to implement INotifyPropertyChanged
    /// </summary>
    public class NotifyPropertyChangedBase : PropertyChangedBase
    {
        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void NotifyPropertyChanged(string propertyName)
        {
            // Forwards to Caliburn.Micro's NotifyOfPropertyChange so derived classes can raise the
            // event under this name.
            this.NotifyOfPropertyChange(propertyName);
        }
    }
}
