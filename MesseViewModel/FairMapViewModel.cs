/*
 * Wraps a shared FairViewModel for the map page. LoadModel reloads it and then broadcasts
 * FairCollectionChanged through MessagingCenter, even when loading fails. Items returns the
 * FairViewModel's own Items collection.
 */
using System;
using valbezo.ViewModel;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using valbezo.Model;

namespace Messe.ViewModel
{
    public class FairMapViewModel : PageViewModel, IViewModel
    {
        private FairViewModel _fairViewModel;
        public FairMapViewModel(FairViewModel fairViewModel)
        {
            _fairViewModel = fairViewModel;
        }

        public async Task<bool> LoadModel()
        {
            IsLoading = true;

            var success = await _fairViewModel.LoadModel();
            Xamarin.Forms.MessagingCenter.Send(this, "FairCollectionChanged");

            IsLoading = false;
            return success;
        }

        public ObservableCollection<Fair> Items { get { return _fairViewModel.Items; } }
    }
}
