/*
 * Backs a fair detail page that shows the fair, opens its web links and pushes a stand plan page.
 * Loading stays on from construction until SelectedFair is set. That setter raises a change with
 * an empty name, which tells bindings that every property may have changed.
 */
using System;
using Xamarin.Forms;
using valbezo;
using valbezo.Services;
using valbezo.Model;
using valbezo.ViewModel;

namespace Messe.ViewModel
{
  public class FairDetailViewModel : PageViewModel
  {
    private string _Logo;
    private Fair _SelectedFair;
    private Command<string> _OpenUrlCommand;
    private Command<Fair> _OpenStandplanCommand;

    public FairDetailViewModel ()
    {
      IsLoading = true;

      // Only the GZU and HMT app ids get a logo; for the others Logo stays null.
      if(App.Id == AppId.GZU || App.Id == AppId.HMT)
        Logo = string.Format ("{0}logo.png", AssetFolder);
    }


    public string Logo
    {
      get { return _Logo; }
      set
      {
        _Logo = value;
        OnPropertyChanged ("Logo");
      }
    }

    public Fair SelectedFair
    {
      get { return _SelectedFair; }
      set
      {
        _SelectedFair = value;
        IsLoading = false;      
        OnPropertyChanged ("");
      }
    }

    public Command<string> OpenUrlCommand
    {
      get
      {
        if(_OpenUrlCommand == null)
        {
          _OpenUrlCommand = new Command<string>(ExecuteOpenUrlCommand);
        }
        return _OpenUrlCommand;
      }
    }

    void ExecuteOpenUrlCommand(string url)
    {
      // A web address without a scheme is opened as http.
      if (!url.ToLower().Contains("http"))
      {
        url = string.Format("http://{0}", url);
      }

      Device.OpenUri(new System.Uri(url));
    }

    public Command<Fair> OpenStandplanCommand
    {
      get
      {
        if(_OpenStandplanCommand == null)
        {
          _OpenStandplanCommand = new Command<Fair>(ExecuteOpenStandplanCommand);
        }
        return _OpenStandplanCommand;
      }
    }

    void ExecuteOpenStandplanCommand (Fair fair)
    {
      // Both fair and its Standplan must not be null, since they are dereferenced.
      var document = fair.Standplan;
      if (document.LocalFileExists || !string.IsNullOrEmpty(document.RemoteFile)) 
      {
        var viewModel = new StandplanViewModel
        {
          Title = Translate("STANDPLAN"),
          Document = document
        };                
        // LoadModel is not awaited, so the page is pushed at once while a download may still be
        // running.
        viewModel.LoadModel().DoNotAwait();
        ViewModelNavigation.PushAsync(viewModel);
      }
    }
  }
}
