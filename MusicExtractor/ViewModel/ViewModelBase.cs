using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MusicExtractor.ViewModel
{
    /// <summary>
    /// Base of the view models, so that bound views hear of changed properties.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
