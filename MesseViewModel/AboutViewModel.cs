using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using valbezo;
using valbezo.ViewModel;
using Messe.View;
using System.Collections.ObjectModel;

namespace Messe.ViewModel
{
    /// <summary>
    /// ViewModel class of the AboutPage that allows the user to call, sends and email or open an url.
    /// </summary>
    public class AboutViewModel : PageViewModel
    {
        /// <summary>
        /// List of items that are shown on the AboutView.
        /// </summary>
        private ObservableCollection<ListItemCollection> _Items;

        /// <summary>
        /// Flag whether the platform can make calls.
        /// </summary>
        private bool _CanDial;

        /// <summary>
        /// Flag whether the platform can send mails.
        /// </summary>
        private bool _CanSendMail;

        /// <summary>
        /// Executes if a call should occure.
        /// </summary>
        private Command<object> _phoneCallCommand;

        /// <summary>
        /// Executes if a mail should be sended.
        /// </summary>
        private Command<object> _emailSendCommand;

        /// <summary>
        /// Executes if an url should be called.
        /// </summary>
        private Command<string> _openUrlCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutViewModel"/> class.
        /// </summary>
        public AboutViewModel()
        {
            // Both capability flags are read once at construction; the phone item below copies
            // CanDial into its CanExecute, so a later change to CanDial does not reach that item.
            IPlatformService platformService = DependencyService.Get<IPlatformService>();
            this.CanDial = platformService.IsTelephonyAvailable();
            this.CanSendMail = platformService.IsMailAvailable();

            ObservableCollection<valbezo.ViewModel.ListItemCollection> items = new ObservableCollection<ListItemCollection>();

            // About
            ListItemCollection collection = new ListItemCollection(App.Theme.AppOwner);
            // Android resolves the image by resource name without folder or extension, the other
            // platforms by a file path under AssetFolder.
            string uri = Device.OS == TargetPlatform.Android ? "about" : string.Format("{0}about.jpg", AssetFolder);
            collection.Add(new ListItemImage() { Uri = uri });
            collection.Add(new ListItemGroupDivider());
            string description = App.Item.Description_de;
            // Only the German description is shown; word wrap lets the long text span several
            // lines instead of being cut off.
            collection.Add(new ListItemMenu(description) { LineBreakMode = LineBreakMode.WordWrap });
            collection.Add(new ListItemGroupDivider());

            // The About section is always added, even when the description is empty.
            items.Add(collection);

            // Video
            if (!string.IsNullOrEmpty(App.Item.VideoUrl))
            {
                collection = new ListItemCollection(Translate("VIDEO"));
                collection.Add(new ListItemHyperMenu(App.Item.VideoTitle) { ViewModel = new VideoViewModel() { Uri = App.Item.VideoUrl, Title = App.Item.VideoTitle } });
                collection.Add(new ListItemGroupDivider());

                items.Add(collection);
            }

            // Adresse
            if (!string.IsNullOrEmpty(App.Item.Address))
            {
                collection = new ListItemCollection(Translate("ADDRESS"));
                collection.Add(new ListItemMenu(App.Item.Address) { LineBreakMode = LineBreakMode.WordWrap });
                collection.Add(new ListItemGroupDivider());

                items.Add(collection);
            }

            // Fon
            if (!string.IsNullOrEmpty(App.Item.Fon))
            {
                collection = new ListItemCollection(Translate("FON"));
                // The phone item is built even when dialing is unavailable; CanExecute carries
                // CanDial so the view can disable it.
                collection.Add(new ItemHyper()
                {
                    Title = Translate("FON"),
                    Content = App.Item.Fon,
                    HeightRequest = 32,
                    WidthRequest = 32,
                    Icon = string.Format("{0}{1}",AssetFolder,Device.OnPlatform<string>("PhoneIcon.png", "phone.png", "PhoneIcon.png")),
                    Command = PhoneCallCommand,
                    CanExecute = CanDial
                });
                collection.Add(new ListItemGroupDivider());

                items.Add(collection);
            }

            // Fax
            if (!string.IsNullOrEmpty(App.Item.Fax))
            {
                collection = new ListItemCollection(Translate("FAX"));
                collection.Add(new ListItemMenu(App.Item.Fax));
                collection.Add(new ListItemGroupDivider());

                items.Add(collection);
            }

            // Url
            if (!string.IsNullOrEmpty(App.Item.Url))
            {
                collection = new ListItemCollection(Translate("URL"));
                collection.Add(new ItemHyper()
                {
                    Title = Translate("URL"),
                    Content = App.Item.Url,
                    HeightRequest = 32,
                    WidthRequest = 32,
                    Icon = string.Format("{0}{1}", AssetFolder, Device.OnPlatform<string>("715-globe.png", "web.png", "715-globe.png")),
                    Command = OpenUrlCommand,
                    CanExecute = true
                });
                collection.Add(new ListItemGroupDivider());

                items.Add(collection);
            }

            // Imprint, design and technical info stand in a section of their own.
            collection = new ListItemCollection(Translate("INFO"));
            collection.Add(new ListItemHyperMenu("Imprint / AGB") { ViewModel = new ImprintViewModel() { Title = "Imprint / AGB"} });
            collection.Add(new ListItemGroupDivider());
            
            // About
            collection.Add(new ListItemHyperMenu("Konzeption, Design, Programmierung"){ViewModel=new AboutDialogViewModel(){ Title="Konzeption, Design, Programmierung"}});
            collection.Add(new ListItemGroupDivider());

            // Technical info
            collection.Add(new ListItemHyperMenu("Technische Info") { ViewModel = new TechnicalInfoViewModel() { Title = "Technische Info" } });

            items.Add(collection);

            // Assigning through the property raises the change notification once the whole list is
            // built.
            this.Items = items;
        }

        public ObservableCollection<ListItemCollection> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                _Items = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Pushes a new view in case if the <see cref="ListItemHyperMenu"/> item was selected.
        /// </summary>
        /// <param name="parameter"><see cref="ListItemHyperMenu"/> item.</param>
        protected override void OnItemSelected(object parameter)
        {
            // The cast uses ListItemMenu, so any selected menu item with a ViewModel navigates,
            // not only hyper menu items.
            ListItemMenu menuItem = parameter as ListItemMenu;
            if (menuItem != null && menuItem.ViewModel != null)
            {
                ViewModelNavigation.PushAsync(menuItem.ViewModel);
            }
        }

        /// <summary>
        /// Gets or sets the flag whether the platform can make calls.
        /// </summary>
        public bool CanDial
        {
            get
            {
                return _CanDial;
            }
            set
            {
                _CanDial = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the flag whether the platform can send mails.
        /// </summary>
        public bool CanSendMail
        {
            get
            {
                return _CanSendMail;
            }
            set
            {
                _CanSendMail = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializes the command that gets executed, when a call should initiate.
        /// </summary>
        public Command<object> PhoneCallCommand
        {
            get
            {
                if (this._phoneCallCommand == null)
                {
                    this._phoneCallCommand = new Command<object>(this.ExecutePhoneCallCommand);
                }

                return this._phoneCallCommand;
            }
        }

        /// <summary>
        /// Makes the call, if the platform supports it.
        /// </summary>
        /// <param name="parameter">Telephone number.</param>
        private void ExecutePhoneCallCommand(object parameter)
        {
            // On iOS the user confirms the number in an alert before dialing; other platforms open
            // the tel: URI directly without checking CanDial.
            if (Device.OS == TargetPlatform.iOS)
            {
                if (this.CanDial)
                {
                    DisplayAlertMessage message = new DisplayAlertMessage()
                    {
                        Title = App.Item.Name,
                        Message = string.Format("{0} jetzt anrufen?", App.Item.Fon),
                        Accept = "Ja",
                        Cancel = "Nein"
                    };
                    // The handler runs when the alert is dismissed; only an accepted dialog places
                    // the call.
                    message.OnCompleted += (bool accept) =>
                           {
                               if (accept)
                               {
                                   // Initiates the platform specific native call feature.
                                   Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Device.OpenUri(new Uri(string.Format("tel:{0}", App.Item.Fon)));
                                        });
                               }
                           };

                    // The alert is shown by whoever subscribes to "ShowAlert" on
                    // Application.Current; with no subscriber nothing happens.
                    MessagingCenter.Send(Application.Current, "ShowAlert", message);
                }
            }
            else
            {
                // The command parameter is ignored; the number always comes from App.Item.Fon.
                Device.OpenUri(new Uri(string.Format("tel:{0}", App.Item.Fon)));
            }
        }

        /// <summary>
        /// Initializes the command that gets executed, when a email should be send.
        /// </summary>
        public Command<object> EmailSendCommand
        {
            get
            {
                if (this._emailSendCommand == null)
                {
                    this._emailSendCommand = new Command<object>(this.ExecuteEmailSendCommand);
                }

                return this._emailSendCommand;
            }
        }

        /// <summary>
        /// Commands the email sending.
        /// </summary>
        /// <param name="parameter">Email address.</param>
        void ExecuteEmailSendCommand(object parameter)
        {
            // The parameter is ignored; the address always comes from App.Item.Email.
            Device.OpenUri(new Uri(string.Format("mailto:{0}", App.Item.Email)));
        }

        /// <summary>
        /// Initializes the command that gets executed, when an url should be opened in browser.
        /// </summary>
        public Command<string> OpenUrlCommand
        {
            get
            {
                if (this._openUrlCommand == null)
                {
                    this._openUrlCommand = new Command<string>(this.ExecuteOpenUrlCommand);
                }

                return this._openUrlCommand;
            }
        }

        /// <summary>
        /// Opens an url in system browser.
        /// </summary>
        /// <param name="url">Url to open.</param>
        void ExecuteOpenUrlCommand(string url)
        {
            if (!url.ToLower().Contains("http"))
            {
                url = string.Format("http://{0}", url);
            }

            Device.OpenUri(new Uri(url));
        }
    }
}
