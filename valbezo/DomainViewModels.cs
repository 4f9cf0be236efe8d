/*
 * Loads a fair organiser's data from the server's JSON files into observable collections: the fair
 * list, a selected fair's exhibitors with their categories, and its events. Each LoadModel reports
 * success as a bool and logs instead of throwing, and the per-fair loads need SelectedFair set
 * beforehand. ExhibitorService merges the ratings stored in a local file for each fair into the
 * downloaded exhibitors and writes changed ratings back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms;
using valbezo.Model;
using valbezo.Services;

namespace valbezo.ViewModel
{
    /// <summary>
    /// The organiser's fairs from fairs.json; a failed load keeps the fairs loaded before.
    /// </summary>
    public class FairViewModel : IViewModel
    {
        public ObservableCollection<Fair> Items { get; private set; } = new ObservableCollection<Fair>();

        public async Task<bool> LoadModel()
        {
            try
            {
                // The new collection replaces Items only after the request and deserialization
                // succeed; a null JSON body makes the constructor throw and counts as a failure.
                // Callers detect a reload by the changed reference.
                Items = new ObservableCollection<Fair>(await ServiceClient.GetAsync<List<Fair>>("fairs.json"));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("FairViewModel.LoadModel. Exception: {0}", e.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// The selected fair's exhibitors and categories; empty when they cannot be loaded.
    /// </summary>
    public class ExhibitorViewModel : IViewModel
    {
        public Fair SelectedFair { get; set; }
        public ObservableCollection<Exhibitor> Exhibitors { get; private set; } = new ObservableCollection<Exhibitor>();
        public ObservableCollection<Category> Categories { get; private set; } = new ObservableCollection<Category>();

        public async Task<bool> LoadModel()
        {
            // Cleared first, so a failed load leaves empty lists; exhibitors are assigned before
            // categories are fetched, so if only the categories request fails the exhibitors stay
            // loaded.
            Exhibitors = new ObservableCollection<Exhibitor>();
            Categories = new ObservableCollection<Category>();
            try
            {
                using (var service = new ExhibitorService())
                {
                    // A null SelectedFair throws here and is reported as a failed load.
                    Exhibitors = new ObservableCollection<Exhibitor>(await service.GetExhibitors(SelectedFair.Id));
                    Categories = new ObservableCollection<Category>(await service.GetCategories(SelectedFair.Id));
                }
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("ExhibitorViewModel.LoadModel. Exception: {0}", e.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// The selected fair's events from events_{Id}.json; empty when they cannot be loaded.
    /// </summary>
    public class EventViewModel : IViewModel
    {
        public Fair SelectedFair { get; set; }
        public ObservableCollection<Event> Events { get; private set; } = new ObservableCollection<Event>();

        public async Task<bool> LoadModel()
        {
            try
            {
                // For a fair with Id 3 this requests events_3.json relative to the service
                // address.
                Events = new ObservableCollection<Event>(await ServiceClient.GetAsync<List<Event>>($"events_{SelectedFair.Id}.json"));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("EventViewModel.LoadModel. Exception: {0}", e.Message);
                // Reset on failure so that events from an earlier load do not remain.
                Events = new ObservableCollection<Event>();
                return false;
            }
        }
    }

    /// <summary>
    /// Exhibitors and categories of a fair, with the ratings (bookmarks) the user gave kept in a
    /// file of the app's.
    /// </summary>
    public class ExhibitorService : IDisposable
    {
        /// <summary>
        /// Resolved when the service is constructed, so the platform service must already be
        /// registered by then.
        /// </summary>
        private readonly IPlatformService _PlatformService = DependencyService.Get<IPlatformService>();

        public async Task<List<Exhibitor>> GetExhibitors(int idFair)
        {
            var exhibitors = await ServiceClient.GetAsync<List<Exhibitor>>($"exhibitors_{idFair}.json");
            var ratings = ReadRatings(idFair);
            // Only exhibitors with a stored rating are changed: with ratings {7: 2}, exhibitor 7
            // gets Rating 2 and every other exhibitor keeps the rating from the JSON.
            foreach (var exhibitor in exhibitors.Where(o => ratings.ContainsKey(o.Id)))
            {
                exhibitor.Rating = ratings[exhibitor.Id];
            }
            return exhibitors;
        }

        public Task<List<Category>> GetCategories(int idFair)
        {
            return ServiceClient.GetAsync<List<Category>>($"categories_{idFair}.json");
        }

        public void SetRating(int idFair, int id, int rating)
        {
            // Reads the whole file, changes one entry and writes it all back; setting an id again
            // overwrites its earlier rating.
            var ratings = ReadRatings(idFair);
            ratings[id] = rating;
            _PlatformService.WriteAllText(RatingFile(idFair), JsonSerializer.Serialize(ratings));
        }

        private Dictionary<int, int> ReadRatings(int idFair)
        {
            // No file yet means no ratings, so an empty dictionary is returned.
            return _PlatformService.FileExists(RatingFile(idFair))
                ? JsonSerializer.Deserialize<Dictionary<int, int>>(_PlatformService.ReadAllText(RatingFile(idFair)))
                : new Dictionary<int, int>();
        }

        private static string RatingFile(int idFair)
        {
            return $"ratings_{idFair}.json";
        }

        public void Dispose()
        {
        }
    }
}
