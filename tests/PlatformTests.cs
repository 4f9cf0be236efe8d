/*
 * Exercises the IPlatformService that DependencyService returns after Start. It checks files,
 * device identity, capabilities and image sizes against what System.IO, Build, PackageManager,
 * AccountManager and NetworkInterface report, and runs one FairMapViewModel load. Tests that
 * change shared static values (Build's fields, the feature list, the account list) put them back
 * in finally blocks, so a failed assertion does not carry the change into other tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Android.Accounts;
using Android.Content.PM;
using Android.OS;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;
using valbezo;
using Messe.ViewModel;
using static Tests.Phone;

namespace Tests
{
    public class PlatformTests
    {
        private static IPlatformService Platform()
        {
            // Start runs before the lookup so the service comes from a freshly started app; the
            // device id test calls this twice and expects a different id the second time.
            Start();
            return DependencyService.Get<IPlatformService>();
        }

        [Fact]
        public void FilesLiveInTheAppsFilesFolder()
        {
            var platform = Platform();
            var folder = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");

            platform.WriteAllText("a.txt", "text");
            platform.WriteAllBytes("b.bin", new byte[] { 1, 2 });
            // Reads the file through System.IO rather than through the service, which shows that
            // WriteAllText put it under the documents folder.
            Assert.Equal("text", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.Equal("text", platform.ReadAllText("a.txt"));
            Assert.Equal(new byte[] { 1, 2 }, platform.ReadAllBytes("b.bin"));
            Assert.Equal(Path.Combine(folder, "a.txt"), platform.GetFullFileName("a.txt"));
            Assert.Equal("", platform.GetFullFileName("missing.txt"));

            platform.DeleteFile("a.txt");
            // Deleting a file that does not exist is expected not to throw, and b.bin is left
            // untouched.
            platform.DeleteFile("missing.txt");
            Assert.False(platform.FileExists("a.txt"));
            Assert.True(platform.FileExists("b.bin"));
        }

        [Fact]
        public void DeviceTellsItsMakeVersionAndKeptId()
        {
            var platform = Platform();
            var (manufacturer, model) = (Build.Manufacturer, Build.Model);
            try
            {
                // When Model already starts with the manufacturer it is kept as it is; with Model
                // "SM-G991B" alone, the manufacturer and a space are put in front, giving the same
                // "Samsung SM-G991B".
                Build.Manufacturer = "Samsung";
                Build.Model = "Samsung SM-G991B";
                Assert.Equal("Samsung SM-G991B", platform.DeviceModel);
                Build.Model = "SM-G991B";
                Assert.Equal("Samsung SM-G991B", platform.DeviceModel);
            }
            finally
            {
                (Build.Manufacturer, Build.Model) = (manufacturer, model);
            }
            Assert.Equal(Environment.MachineName, platform.DeviceName);
            Assert.Equal("34", platform.OSVersion);
            Assert.Equal("1", platform.Platform);
            Assert.Equal("2.1.14", platform.AppVersion);

            var id = platform.DeviceId;
            // The id has 32 lower-case hex characters, the length of an MD5 digest written as hex;
            // reading it again on the same start must give the same value, and a new Start a
            // different one.
            Assert.Matches("^[0-9a-f]{32}$", id);
            Assert.Equal(id, platform.DeviceId);
            Assert.NotEqual(id, Platform().DeviceId);
        }

        [Fact]
        public void CapabilitiesComeFromFeaturesAccountsAndNetwork()
        {
            var platform = Platform();
            var features = PackageManager.SystemAvailableFeatures;
            var account = new Account("user@example.org", "com.example");
            try
            {
                Assert.True(platform.IsTelephonyAvailable());
                // Removing the telephony entry from the feature list is enough to make
                // IsTelephonyAvailable false, so the check is expected to follow that list.
                PackageManager.SystemAvailableFeatures = features.Where(o => o.Name != PackageManager.FeatureTelephony).ToList();
                Assert.False(platform.IsTelephonyAvailable());

                // Mail counts as available only once an account exists; the account is removed
                // again in finally.
                Assert.False(platform.IsMailAvailable());
                AccountManager.Get(null).AddAccountExplicitly(account, null, null);
                Assert.True(platform.IsMailAvailable());
            }
            finally
            {
                PackageManager.SystemAvailableFeatures = features;
                AccountManager.Get(null).RemoveAccountExplicitly(account);
            }
            Assert.Equal(NetworkInterface.GetIsNetworkAvailable(), platform.IsInternetReachable());
        }

        [Fact]
        public void ImageSizeOfPngAndJpegAndEmptyForOtherFiles()
        {
            var platform = Platform();
            var jpeg = Path.GetTempFileName();
            // Encodes a 40 by 30 bitmap to JPEG at quality 80 in a temp file, so the JPEG case is
            // checked against known dimensions.
            using (var bitmap = new SKBitmap(40, 30))
            {
                File.WriteAllBytes(jpeg, bitmap.Encode(SKEncodedImageFormat.Jpeg, 80).ToArray());
            }

            Assert.Equal(new Size(200, 150), platform.GetImageSize(Path.Combine(ServerFolder, "standplan_1.png")));
            Assert.Equal(new Size(40, 30), platform.GetImageSize(jpeg));
            // A JSON file is no image, so the default Size is expected.
            Assert.Equal(new Size(), platform.GetImageSize(Path.Combine(ServerFolder, "fairs.json")));
        }

        [Fact]
        public void FairMapLoadsTheStartPagesFairsAndSaysSo()
        {
            var app = Start();
            var map = new FairMapViewModel(((FairListViewModel)app.RootViewModel).FairViewModel);
            var changed = false;
            // Passing map as the source limits the subscription to messages that this view model
            // sends.
            MessagingCenter.Subscribe<FairMapViewModel>(this, "FairCollectionChanged", sender => changed = true, map);

            // Result blocks until the load has finished, so the message must have arrived by the
            // next assertion.
            Assert.True(map.LoadModel().Result);

            Assert.True(changed);
            Assert.Equal(new[] { "Berufsmesse Kiel 2027", "Studientag Lübeck 2027" }, map.Items.Select(o => o.Name));
        }
    }
}
