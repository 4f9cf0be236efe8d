/*
 * Shows a stand plan document, downloading it first when no local copy exists. LoadModel returns
 * true in every case, and the download runs unawaited, reporting to Callback. Callback writes the
 * bytes to the local file once the total read matches the announced length, then sets Uri and ends
 * loading. Document must be set before LoadModel runs or Uri is read.
 */
using System;
using System.Threading.Tasks;
using valbezo.Model;
using valbezo.Services;
using valbezo.ViewModel;
using valbezo;
using Xamarin.Forms;

namespace Messe.ViewModel
{
  public class StandplanViewModel : PageViewModel
  {
    private string _Uri;

    public Document Document{ get; set; }

    public string Uri 
    {
      get
      {
        // The getter ignores any stored value and derives it on each read: the local path if the
        // file exists, otherwise an empty string.
        _Uri = Document.LocalFileExists ? Document.LocalFile : "";
        return _Uri;
      }
      set
      {
        _Uri = value;
        OnPropertyChanged ("Uri");
      }
    }

    public StandplanViewModel ()
    {     
    }

    public async Task<bool> LoadModel()
    {
      IsLoading = true;

      if(Document.LocalFileExists)
      {
        IsLoading = false;
        return true;
      }

      if(!string.IsNullOrEmpty (Document.RemoteFile))
      {
        DownloadHelper.DownloadAsync (Document, Callback).DoNotAwait();
      }
      else
      {
        IsLoading = false;
      }

      return true;
    }

    private void Callback(DownloadHelper.Content content)
    {     
      if(content.Read != 0 || !(content.TotalRead < 1.0))
      {
        // A total within 0.1 of the header length counts as complete.
        if(Math.Abs(content.TotalRead - content.HeaderContentLength) < 0.1)
        {
          var platformService = DependencyService.Get<IPlatformService>();
          if(platformService != null)
          {
            platformService.WriteAllBytes(content.Document.LocalFile, content.Bytes);
            content.Document.LocalFileExists = true;
            Uri = content.Document.LocalFile;
            IsLoading = false;
          }
        }
      }
    }   
  }
}
