/*
 * Keeps the list of bookmarked exhibitors in step with BookmarkChanged notifications and opens an
 * exhibitor's detail page when one is picked. A positive rating adds the exhibitor once, and any
 * other rating removes it. HasItems is raised after each change. Loading stays on until
 * SelectedFair is set.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using valbezo.ViewModel;
using System.Linq;
using valbezo.Model;

namespace Messe.ViewModel
{
  public class BookmarkListViewModel : PageViewModel
  {
    private Fair _SelectedFair;	
    private ObservableCollection<Exhibitor> _Bookmarks;

    public BookmarkListViewModel ()
    {
      IsLoading = true;
      MessagingCenter.Subscribe<Notification>(this, "BookmarkChanged",(navigationMessage) => {     
            
        if(navigationMessage == null)
          return;
        
        var exhibitor = navigationMessage.Parameter as Exhibitor;
        if(exhibitor != null)
        {          
          if(exhibitor.Rating > 0)
          {
            // The list starts null and is created on the first bookmark; the property setter also
            // raises HasItems.
            if(Bookmarks == null)
              Bookmarks = new ObservableCollection<Exhibitor>();

            // An exhibitor already in the list is not added again.
            if(!Bookmarks.Contains(exhibitor))
              Bookmarks.Add(exhibitor);
          }
          else if(Bookmarks != null)
          {
            Bookmarks.Remove(exhibitor);
          }

          // Add and Remove raise only collection events, so HasItems, which depends on Count, is
          // raised by hand.
          OnPropertyChanged("HasItems");
        }
      });     
    }

    public Fair SelectedFair
    {
      get { return _SelectedFair; }
      set
      {
        _SelectedFair = value;
        IsLoading = false;
        OnPropertyChanged ("SelectedFair");
      }
    }

    public bool HasItems
    {
      get { return Bookmarks != null && Bookmarks.Count > 0; }
    }

    public ObservableCollection<Exhibitor> Bookmarks
    {
      get{ return _Bookmarks; }
      set
      {
        _Bookmarks = value;
        OnPropertyChanged("Bookmarks");
        OnPropertyChanged("HasItems");
      }
    }

    protected override void OnItemSelected (object parameter)
    {
      var exhibitor = parameter as Exhibitor;
      if(ViewModelNavigation != null && exhibitor != null)
      {       
        // SingleOrDefault throws if two bookmarks share the Id and yields null if none does.
        ViewModelNavigation.PushAsync(new ExhibitorDetailViewModel
          {SelectedExhibitor = Bookmarks.SingleOrDefault(o => o.Id == exhibitor.Id), HasBookmarks = true });
      }
    }    
  }
}
