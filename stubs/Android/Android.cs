// Stand-in for Mono.Android on this machine: the members of Android's API that the app calls,
// doing their work on the host (files, manifest, network) where a phone would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public static class Application
    {
        /// <summary>
        /// The app's context.
        /// </summary>
        public static Context Context { get; } = new Context();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        /// <summary>
        /// Creates the activity of type and calls its OnCreate, as Android does when it starts it.
        /// </summary>
        public static Activity Create(Type type)
        {
            var activity = (Activity)System.Activator.CreateInstance(type);
            activity.OnCreate(null);
            return activity;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// The device's make; a test may set other values.
    /// </summary>
    public static class Build
    {
        public static string Manufacturer = "Generic";
        public static string Model = "Generic x86_64";

        public static class VERSION
        {
            public static int SdkInt = 34;
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public PackageManager PackageManager { get; } = new PackageManager();

        public string PackageName
        {
            get { return PackageManager.Manifest.Root.Attribute("package").Value; }
        }

        /// <summary>
        /// Only "connectivity" gives a service here; Android also returns its other system
        /// services.
        /// </summary>
        public object GetSystemService(string name)
        {
            return name == "connectivity" ? new Android.Net.ConnectivityManager() : null;
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }
}

namespace Android.Content.PM
{
    public class PackageManager
    {
        public const string FeatureTelephony = "android.hardware.telephony";

        /// <summary>
        /// The device's features, a phone's unless a test sets others; the OpenGL ES entry has no
        /// name, as on a device.
        /// </summary>
        public static List<FeatureInfo> SystemAvailableFeatures = new List<FeatureInfo>
        {
            new FeatureInfo { Name = null },
            new FeatureInfo { Name = FeatureTelephony },
            new FeatureInfo { Name = "android.hardware.wifi" }
        };

        /// <summary>
        /// The AndroidManifest.xml that the build copies beside the program.
        /// </summary>
        internal XDocument Manifest
        {
            get { return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")); }
        }

        /// <summary>
        /// packageName and flags are ignored, so any name gets this app's manifest; Android throws
        /// NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var root = Manifest.Root;
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = (string)root.Attribute(android + "versionName"),
                VersionCode = (int)root.Attribute(android + "versionCode")
            };
        }

        public FeatureInfo[] GetSystemAvailableFeatures()
        {
            return SystemAvailableFeatures.ToArray();
        }
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class FeatureInfo
    {
        public string Name { get; set; }
    }
}

namespace Android.Preferences
{
    /// <summary>
    /// The app's preferences, kept in a file in its files folder.
    /// </summary>
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return new FilePreferences(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), context.PackageName + "_preferences.json"));
        }

        private class FilePreferences : ISharedPreferences, ISharedPreferencesEditor
        {
            private readonly string _File;
            private readonly Dictionary<string, string> _Values;

            public FilePreferences(string file)
            {
                _File = file;
                _Values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            }

            public string GetString(string key, string defValue)
            {
                return _Values.TryGetValue(key, out var value) ? value : defValue;
            }

            public ISharedPreferencesEditor Edit()
            {
                return this;
            }

            /// <summary>
            /// The value goes straight into what GetString reads, so it is visible before Apply,
            /// unlike Android, where an editor's changes show only after apply or commit.
            /// </summary>
            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _Values[key] = value;
                return this;
            }

            public void Apply()
            {
                File.WriteAllText(_File, JsonSerializer.Serialize(_Values));
            }
        }
    }
}

namespace Android.Accounts
{
    public class Account
    {
        public Account(string name, string type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public string Type { get; }
    }

    /// <summary>
    /// The device's accounts: none until one is added.
    /// </summary>
    public class AccountManager
    {
        private static readonly List<Account> Accounts = new List<Account>();

        public static AccountManager Get(Context context)
        {
            return new AccountManager();
        }

        public Account[] GetAccounts()
        {
            return Accounts.ToArray();
        }

        /// <summary>
        /// An equal account is added again here; Android returns false for one that already exists.
        /// </summary>
        public bool AddAccountExplicitly(Account account, string password, Bundle userdata)
        {
            Accounts.Add(account);
            return true;
        }

        /// <summary>
        /// Only the same instance is removed here; Android's Account equals another with the same
        /// name and type.
        /// </summary>
        public bool RemoveAccountExplicitly(Account account)
        {
            return Accounts.Remove(account);
        }
    }
}

namespace Android.Net
{
    /// <summary>
    /// The host's network stands for the device's.
    /// </summary>
    public class ConnectivityManager
    {
        public NetworkInfo ActiveNetworkInfo
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? new NetworkInfo { IsConnected = true } : null; }
        }
    }

    public class NetworkInfo
    {
        public bool IsConnected { get; set; }
    }
}
