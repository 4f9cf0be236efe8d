using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using valbezo.Navigation;

namespace valbezo.ViewModel
{
    /// <summary>
    /// A view model that loads its data; the navigation starts LoadModel when it pushes the page.
    /// </summary>
    public interface IViewModel
    {
        Task<bool> LoadModel();
    }

    /// <summary>
    /// Base of every page's view model: title, loading state, translation and row selection.
    /// </summary>
    public class PageViewModel : INotifyPropertyChanged
    {
        private static ResourceManager _Resources;
        private string _Title;
        private bool _IsLoading;
        private ICommand _ItemSelectedCommand;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return _Title; }
            set { _Title = value; OnPropertyChanged(); }
        }

        public bool IsLoading
        {
            get { return _IsLoading; }
            set { _IsLoading = value; OnPropertyChanged(); }
        }

        public XApp App
        {
            get { return Application.Current as XApp; }
        }

        public string AssetFolder
        {
            get { return App.AssetFolder; }
        }

        /// <summary>
        /// The frame this page was pushed on; pages push their successors through it.
        /// </summary>
        public NavigationFrame ViewModelNavigation { get; set; }

        /// <summary>
        /// The text of key from the app's Resources in the current UI culture.
        /// </summary>
        public string Translate(string key)
        {
            var assembly = App.SpecificAssembly;
            if (_Resources == null)
            {
                _Resources = new ResourceManager(assembly.GetName().Name + ".Resources", assembly);
            }
            return _Resources.GetString(key, CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Bound to the page's list: runs OnItemSelected with the selected row.
        /// </summary>
        public ICommand ItemSelectedCommand
        {
            get { return _ItemSelectedCommand ?? (_ItemSelectedCommand = new Command<object>(OnItemSelected)); }
        }

        protected virtual void OnItemSelected(object parameter)
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
