/*
 * Drives the fair start page. It loads the fair list through its FairViewModel, then rebuilds a
 * sectioned menu of an optional video, the next fairs and an about entry. A refresh or a language
 * switch reruns the same LoadModel path, so section titles are translated again under the new
 * culture. Tapping a fair opens a FairTabViewModel, and tapping a menu entry pushes the view model
 * it carries. MapCommand toggles map visibility.
 */
using System;
using valbezo.ViewModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using valbezo;
using valbezo.Model;
using System.Threading.Tasks;

namespace Messe.ViewModel
{
    public class FairListViewModel: PageViewModel, IViewModel
    {        
        private ObservableCollection<ListItemCollection> _Items;
        private string _map;
        private bool _isMapVisible;
        private ICommand _MapCommand;
        double _opacity;
        private ICommand _RefreshCommand;
        private bool _IsRefreshing;
        private Command<object> _LanguageCommand;

        public FairListViewModel(string title)
        {
            Title = title;
            IsMapVisible = false;

            FairViewModel = new FairViewModel();
        }

        public FairViewModel FairViewModel { get; set; }

        /// <summary>
        /// The sections are rebuilt even when the fair load reports failure, so the page shows
        /// whatever FairViewModel.Items holds, or the no-fairs entry if it is empty. The success
        /// flag is only passed back to the caller.
        /// </summary>
        public async Task<bool> LoadModel()
        {
            IsLoading = true;
            var success = await FairViewModel.LoadModel();

            SetupDomainObjects();

            IsLoading = false;
            return success;
        }

        public ObservableCollection<ListItemCollection> Items
        {
            get { return _Items; }
            set { _Items = value; OnPropertyChanged(nameof(Items)); }
        }
        private void SetupDomainObjects()
        {
            // The collection is built separately and assigned to Items in one step at the end, so
            // bound views get a single change notification rather than one per added section.
            var collection = new ObservableCollection<ListItemCollection>();


            if (!string.IsNullOrEmpty(App.Item.VideoUrl))
            {
                // The video section appears only when the app item has a non-empty video URL. Like
                // every section here, it ends with a group divider.
                var videoSection = new ListItemCollection(Translate("VIDEO"));
                videoSection.Add(new ListItemMenu(App.Item.VideoTitle)
                {
                    ViewModel = new VideoViewModel() { Uri = App.Item.VideoUrl, Title= App.Item.VideoTitle }
                });
                videoSection.Add(new ListItemGroupDivider());
                collection.Add(videoSection);
            }

            var nextFairsSection = new ListItemCollection(Translate("OUR_NEXT_FAIRS"));
            if (FairViewModel.Items.Count > 0)
            {
                foreach (var fair in FairViewModel.Items)
                {
                    nextFairsSection.Add(fair);
                }
            }
            else
            {
                // This placeholder has no ViewModel, so OnItemSelected ignores a tap on it.
                nextFairsSection.Add(new ListItemMenu(Translate("NO_NEXT_FAIRS"))
                {
                    LineBreakMode = LineBreakMode.WordWrap
                });
            }

            nextFairsSection.Add(new ListItemGroupDivider());
            collection.Add(nextFairsSection);

            var text = Translate("ABOUT_US");
            var section = new ListItemCollection(text);
            section.Add(new ListItemMenu(App.Theme.AppOwner)
            {
                ViewModel = new AboutViewModel()
                {
                    Title = text                    
                }
            }
            );
            section.Add(new ListItemGroupDivider());
            collection.Add(section);
            
            Items = collection;
        }

        public string LanguageDEImage
        {
            get { return $"{AssetFolder}language_de.png"; }
        }

        public string LanguageENImage
        {
            get { return $"{AssetFolder}language_en.png"; }
        }

        public string Map
        {
            get { return _map; }
            set { _map = value; OnPropertyChanged(nameof(Map)); }
        }

        public string MapImage
        {
            get { return $"{AssetFolder}map.png"; }
        }

        public bool IsMapVisible
        {
            get { return _isMapVisible; }
            set { _isMapVisible = value; OnPropertyChanged(nameof(IsMapVisible)); }
        }

        public ICommand MapCommand
        {
            get { return _MapCommand ?? (_MapCommand = new Command(PushMap)); }
        }

        public double Opacity
        {
            get { return _opacity; }
            set {
                _opacity = value;
                OnPropertyChanged(nameof(Opacity));
            }
        }

        /// <summary>
        /// Each run flips the flag, so two taps of MapCommand show the map and then hide it again.
        /// </summary>
        private void PushMap()
        {
            IsMapVisible = !IsMapVisible;
        }

        public ICommand RefreshCommand
        {
            get 
            {
                // Created once on first access and reused. Its can-execute check reports false
                // while IsRefreshing is true.
                return _RefreshCommand ?? (_RefreshCommand = new Command(LoadOnRefresh, () => !IsRefreshing));
            }
        }

        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set {
                _IsRefreshing = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// LoadModel is started without waiting, and IsRefreshing is reset at once. Progress of the
        /// reload is reported through IsLoading, which LoadModel sets itself.
        /// </summary>
        void LoadOnRefresh()
        {
            LoadModel().DoNotAwait();
            IsRefreshing = false;
        }

        public Command<object> LanguageCommand
        {
            get {
                if (_LanguageCommand == null)
                {
                    _LanguageCommand = new Command<object>(ExecuteLanguageCommand);
                }
                return _LanguageCommand;
            }
        }

        /// <summary>
        /// The parameter must be a culture name string, applied to both CurrentCulture and
        /// CurrentUICulture of the platform culture service. The refresh then reloads and
        /// retranslates the page, and a success toast with the translated greeting shows for two
        /// seconds.
        /// </summary>
        private void ExecuteLanguageCommand(object parameter)
        {
            var culture = DependencyService.Get<ICultureInfo>();
            culture.CurrentCulture = culture.CurrentUICulture = new System.Globalization.CultureInfo(parameter as string);
            RefreshCommand.Execute(null);
            DependencyService.Get<Plugin.Toasts.IToastNotificator>().Notify(Plugin.Toasts.ToastNotificationType.Success, App.Theme.AppTitle, Translate("HELLO"), new TimeSpan(0, 0, 2));
        }

        protected override void OnItemSelected(object parameter)
        {
            // A Fair opens a new FairTabViewModel on every tap. A menu entry is pushed only when
            // it carries a ViewModel, so dividers and the no-fairs placeholder do nothing.
            if (parameter is Fair fair)
            {
                ViewModelNavigation.PushAsync(new FairTabViewModel(fair));
            }
            else if (parameter is ListItemMenu item && item.ViewModel!= null)
            {
                ViewModelNavigation.PushAsync(item.ViewModel);
            }
        }
    }
}
