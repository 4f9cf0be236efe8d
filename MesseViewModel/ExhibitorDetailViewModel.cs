/*
 * Backs an exhibitor detail page by building its contact rows and running the mail, call, web and
 * bookmark actions. The constructor picks platform icons and asks the platform service whether
 * calls and mail are possible. This must happen before SelectedExhibitor is set, because
 * SetListViewItems copies the icons and both flags into the rows; an object initializer keeps that
 * order. Toggling the bookmark hands the new rating to ExhibitorService and sends a
 * BookmarkChanged notification that BookmarkListViewModel handles.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using valbezo;
using valbezo.ViewModel;
using valbezo.Model;

using Messe.View;


namespace Messe.ViewModel
{
  public class ExhibitorDetailViewModel : PageViewModel
  {
    private Exhibitor _SelectedExhibitor;
    private string _image;
    private bool _ShowImage = false;
    private string _BookmarkIcon;
    private bool _CanSendMail;
    private bool _CanDial;
    private string _phoneIcon;
    private string _emailIcon;
    private string _webIcon;

    private bool _hasBookmarks;

    private Command<object> _emailSendCommand;
    private Command<object> _phoneCallCommand;
    private Command<string> _openUrlCommand;
    private Command<object> _BookmarkCommand;

    public Exhibitor SelectedExhibitor
    {
      get { return _SelectedExhibitor; }
      set
      {
        _SelectedExhibitor = value;

        // Rating 0 shows star_plus and any other rating shows star_minus. Value must not be null,
        // since this line and SetListViewItems both read its members.
        BookmarkIcon = string.Format ("{0}star_{1}.png", AssetFolder, value.Rating == 0 ? "plus" : "minus");

        SetListViewItems ();
      }
    }

    /// <summary>
    /// ListViewItems raises no change notification, so a view has to read it after
    /// SelectedExhibitor has been set.
    /// </summary>
    public List<object> ListViewItems{ get; set; }   

    public string Image
    {
      get { return _image; }
      set
      {
        _image = value;
        OnPropertyChanged ("Image");
      }
    }

    public bool ShowImage
    {
      get { return _ShowImage; }
      set
      {
        _ShowImage = value;
        OnPropertyChanged ("ShowImage");
      }
    }

    public string BookmarkIcon
    {
      get { return _BookmarkIcon; }
      set
      {
        _BookmarkIcon = value;
        OnPropertyChanged ("BookmarkIcon");
      }
    }

    public bool CanSendMail
    {
      get{ return _CanSendMail; }
      set
      {
        _CanSendMail = value;
        OnPropertyChanged ("CanSendMail");
      }
    }

    public bool CanDial
    {
      get{ return _CanDial; }
      set
      {
        _CanDial = value;
        OnPropertyChanged ("CanDial");
      }
    }

    public string PhoneIcon
    {
      get { return _phoneIcon; }
      set
      {
        _phoneIcon = value;
        OnPropertyChanged ("PhoneIcon");
      }
    }

    public string EmailIcon
    {
      get { return _emailIcon; }
      set
      {
        _emailIcon = value;
        OnPropertyChanged ("EmailIcon");
      }
    }

    public string WebIcon
    {
      get { return _webIcon; }
      set
      {
        _webIcon = value;
        OnPropertyChanged ("WebIcon");
      }
    }

    public bool HasBookmarks
    {
      get
      {
        return _hasBookmarks;
      }
      set
      {
        _hasBookmarks = value;
        OnPropertyChanged("HasBookmarks");
      }
    }

    public ExhibitorDetailViewModel ()
    {   
      // Device.OnPlatform returns the argument for the running platform; the icons must be ready
      // before any rows are built.
      PhoneIcon = Device.OnPlatform (iOS:"PhoneIcon.png", Android:"phone.png", WinPhone:"Assets/PhoneIcon.png");
      EmailIcon = Device.OnPlatform (iOS:"730-envelope.png", Android:"email.png", WinPhone:"Assets/730-envelope.png");
      WebIcon = Device.OnPlatform (iOS:"715-globe.png", Android:"web.png", WinPhone:"Assets/715-globe.png");
      // The two flags become CanExecute on the mail and phone rows, so they are fixed when the
      // rows are built.
      var platformService = DependencyService.Get<IPlatformService>();
      CanDial = platformService.IsTelephonyAvailable();
      CanSendMail = platformService.IsMailAvailable();
    }

    /// <summary>
    /// Builds rows in a fixed order: email, phone, fax, mobile, web, hall, description. It skips
    /// every null or empty field and follows each row with a separator. For example, an exhibitor
    /// with only Fon and Hall yields phone, separator, hall, separator. The list is rebuilt from
    /// scratch on each call.
    /// </summary>
    void SetListViewItems()
    {
      ListViewItems = new List<object> ();

      if (!string.IsNullOrEmpty (SelectedExhibitor.EMail))
      {  
        // The email row can run only when the platform reported mail as available.
        ListViewItems.Add (new ItemHyper
        {
          Title = Translate ("EMAIL"),
          Content = SelectedExhibitor.EMail,
          Command = EmailSendCommand,
          Icon = EmailIcon,
          WidthRequest = 28,
          HeightRequest = 18,
          CanExecute = CanSendMail
        });
          
        ListViewItems.Add (new ItemSeparator ());
      }

      if (!string.IsNullOrEmpty (SelectedExhibitor.Fon))
      {
        // The phone and mobile rows share PhoneCallCommand; Android gets a 30-wide icon and the
        // other platforms get 28.
        ListViewItems.Add (new ItemHyper
        {
          Title = Translate ("FON"),
          Content = SelectedExhibitor.Fon,
          Command = PhoneCallCommand, 
          Icon = PhoneIcon,
          WidthRequest = Device.OnPlatform (iOS:28, Android:30, WinPhone:28),
          HeightRequest = 28,
          CanExecute = CanDial
        });
        ListViewItems.Add (new ItemSeparator ());
      }

      if (!string.IsNullOrEmpty (SelectedExhibitor.Fax))
      {
        // Fax has no action and is shown as plain content.
        ListViewItems.Add (new ItemContent
        {
          Title = Translate ("FAX"),
          Content = SelectedExhibitor.Fax
        });
        ListViewItems.Add (new ItemSeparator ());
      }

      if (!string.IsNullOrEmpty (SelectedExhibitor.Mobile))
      {
        ListViewItems.Add (new ItemHyper
        {
          Title = Translate ("MOBILE"),
          Content = SelectedExhibitor.Mobile,
          Command = PhoneCallCommand, 
          Icon = PhoneIcon,
          WidthRequest = Device.OnPlatform (iOS:28, Android:30, WinPhone:28),
          HeightRequest = 28,
          CanExecute = CanDial

        });
        ListViewItems.Add (new ItemSeparator ());
      }
     

      if (!string.IsNullOrEmpty (SelectedExhibitor.Url))
      {
        // The web row is always executable, unlike the mail and phone rows.
        ListViewItems.Add (new ItemHyper
        {
          Title = Translate ("URL"),
          Content = SelectedExhibitor.Url,
          Command = OpenUrlCommand, 
          Icon = WebIcon,
          WidthRequest = Device.OnPlatform (iOS:28, Android:30, WinPhone:28),
          HeightRequest = 28,
          CanExecute = true          
        });
        ListViewItems.Add (new ItemSeparator ());
      }

      if (!string.IsNullOrEmpty (SelectedExhibitor.Hall))
      {
        ListViewItems.Add (new ItemContent
        {
          Title = Translate ("HALL"),
          Content = SelectedExhibitor.Hall,
        });
        ListViewItems.Add (new ItemSeparator ());
      }

      if (!string.IsNullOrEmpty (SelectedExhibitor.Description))
      {
        ListViewItems.Add (new ItemContent
        {
          Title = Translate ("DESCRIPTION"),
          Content = SelectedExhibitor.Description
        });
        ListViewItems.Add (new ItemSeparator ());
      }


    }

    /// <summary>
    /// Created on first read and then reused, so every row bound to it gets the same instance.
    /// </summary>
    public Command<object> EmailSendCommand
    {
      get
      {
        if(_emailSendCommand == null)
        {
          _emailSendCommand = new Command<object>(ExecuteEmailSendCommand);
        }
        return _emailSendCommand;
      }
    }

    void ExecuteEmailSendCommand(object parameter)
    {
      // The parameter is ignored; the address always comes from SelectedExhibitor.
      Device.OpenUri(new System.Uri("mailto:"+ SelectedExhibitor.EMail));
    }   

    public Command<object> PhoneCallCommand
    {
      get
      {
        if(_phoneCallCommand == null)
        {
          _phoneCallCommand = new Command<object>(ExecutePhoneCallCommand);
        }
        return _phoneCallCommand;
      }
    }

    void ExecutePhoneCallCommand(object parameter)
    {
      // The row's number: the phone row hands Fon, the mobile row Mobile.
      var number = parameter as string ?? SelectedExhibitor.Fon;
      // On iOS the call is confirmed first, and nothing happens while CanDial is false. Other
      // platforms open the tel: URI at once.
      if (Device.OS == TargetPlatform.iOS) {       
        if (CanDial) 
        {
          var message = new DisplayAlertMessage {
            Title = SelectedExhibitor.Name,
            Message = string.Format("{0} jetzt anrufen?", number),
            Accept = "Ja",
            Cancel = "Nein"
          };
          // The dialer opens only after the user accepts, and it is posted to the main thread from
          // the completion callback.
          message.OnCompleted += (bool accept) => {
            if (accept) {                
              Device.BeginInvokeOnMainThread (() => {
                Device.OpenUri (new System.Uri ("tel:" + number));
              });
            }
          };
          // The alert is only sent as a "ShowAlert" message with Application.Current as sender, so
          // without a subscriber the dialer never opens.
          MessagingCenter.Send<Application, DisplayAlertMessage>(Application.Current, "ShowAlert", message);
        }         
      } else {        
        Device.OpenUri (new System.Uri("tel:" + number));
      }
    }

    public Command<string> OpenUrlCommand
    {
      get
      {
        if(_openUrlCommand == null)
        {
          _openUrlCommand = new Command<string>(ExecuteOpenUrlCommand);
        }
        return _openUrlCommand;
      }
    }

    void ExecuteOpenUrlCommand(string url)
    {
      // A web address without a scheme is opened as http.
      if (!url.ToLower().Contains("http"))
      {
        url = string.Format("http://{0}", url);
      }

      // System.Uri throws UriFormatException for a string it cannot parse as an absolute URI.
      Device.OpenUri(new System.Uri(url));
    }

    public Command<object> BookmarkCommand
    {
      get
      {
        if(_BookmarkCommand == null)
        {
          _BookmarkCommand = new Command<object>(ExecuteBookmarkCommand);
        }
        return _BookmarkCommand;
      }
    }

    void ExecuteBookmarkCommand(object parameter)
    {
      // Any nonzero rating becomes 0, and 0 becomes 1.
      SelectedExhibitor.Rating = SelectedExhibitor.Rating == 0 ? 1 : 0;

      // Same plus/minus rule as the SelectedExhibitor setter, now applied to the new rating.
      BookmarkIcon = string.Format ("{0}star_{1}.png", AssetFolder, SelectedExhibitor.Rating == 0 ? "plus" : "minus");

      // The service is disposed right after the single SetRating call, which receives the fair Id,
      // exhibitor Id and new rating.
      using(var service = new valbezo.ViewModel.ExhibitorService())
      {
        service.SetRating (SelectedExhibitor.IdFair, SelectedExhibitor.Id, SelectedExhibitor.Rating);
      }

      // Sent after the rating has changed, so the bookmark list adds the exhibitor on 1 or removes
      // it on 0; the Notification itself is the sender.
      MessagingCenter.Send (new Notification {Parameter = SelectedExhibitor}, "BookmarkChanged");

    }

   
  }
}
