/*
 * Implements IPlatformService on Android by reporting device facts (name, model, SDK level, app
 * version, a persisted id), checking telephony, device accounts and network connectivity, and
 * doing basic file I/O. The read, write, exists, full-name and delete methods all resolve the
 * given name against the Personal special folder, so callers pass names relative to app storage.
 * The only persistent state is the id kept in default shared preferences. Capability checks catch
 * every exception and return false.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Accounts;

using Console = System.Console;
using Environment = System.Environment;

 
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Net;
using Android;

namespace valbezo.Droid
{
	public class PlatformService_Android : IPlatformService
	{
		public string DeviceName
		{
			get
			{
				return System.Environment.MachineName;
			}
		}

		public event EventHandler<NetworkAccessEventArgs> NetworkAvailabilityChanged;

		public void DeleteFile(string filename)
		{
			// Failures are only written to the console, so callers get no sign that the delete did
			// not happen.
			try
			{
				filename = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), filename);
				if (File.Exists(filename))
				{
					File.Delete(filename);
				}
			}
			catch (Exception e) { Console.WriteLine("DeleteFile. Exception: {0}", e); }
		}

		public Size GetImageSize(string fileName)
		{
			return shared.Native.GetImageSize(fileName);  
		}

		public bool IsTelephonyAvailable()
{
			return isFeatureAvailable(PackageManager.FeatureTelephony);
		}

		public bool IsMailAvailable()
		{
			try
			{
				AccountManager am = AccountManager.Get(Forms.Context);
				Account[] accounts = am.GetAccounts();
				// True when the device has any account of any type, not only mail accounts.
				return (accounts.Length > 0);
			}
			catch { return false; }
		}

		public Size MeasureTextSize (string text, double width, double fontSize, string fontName = null)
		{
			return new Size();
		}
		 

		public string AppVersion
		{
			get
			{
				var context = Android.App.Application.Context; 
				PackageInfo packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
				// Example: version name "2.1" and version code 15 give "2.1.15".
				return packageInfo.VersionName + "." + packageInfo.VersionCode;
			}
		}

		public string DeviceModel
		{
			get
			{
				return getDeviceName();
			}
		}

		public string OSVersion
		{
			get
			{
                return Build.VERSION.SdkInt.ToString();
			}
		}

		public string Platform
		{
			get
			{
				return "1";
			}
		}

		public PlatformService_Android()
		{
		}

		public string DeviceId
		{
			get
			{
				var prefs = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
				var id = prefs.GetString("DeviceId", "");
				// On the first call a GUID is generated and stored under DeviceId, so later calls
				// reuse it until app data is cleared.
				if (String.IsNullOrEmpty(id))
				{
					id = Guid.NewGuid().ToString();
					var editor = prefs.Edit();
					editor.PutString("DeviceId", id);
					editor.Apply();
				}
				// The hashed form of the stored id is returned, never the raw GUID.
				return MD5.GetMd5String(id);
			}
		}

		public bool IsInternetReachable()
		{
			try
			{
				var activeConnection = ((ConnectivityManager)Android.App.Application.Context.GetSystemService("connectivity")).ActiveNetworkInfo;
				// A null ActiveNetworkInfo means no active network, and a connected network does
				// not prove the internet answers.
				return ((activeConnection != null) && activeConnection.IsConnected);
			}
			catch { return false; }
		}

		public string GetFullFileName(string filename)
		{
			var path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), filename);
			if (!File.Exists(path))
			{
				// Callers must test for an empty string, not null, when the file is absent.
				return String.Empty;
			}
			return path;
		}

		public bool FileExists(string filename)
		{
			var path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), filename);
			return File.Exists(path);
		}
	 

		private bool isFeatureAvailable(string feature)
		{
			try
			{
				PackageManager pm = Xamarin.Forms.Forms.Context.PackageManager;
				var features = pm.GetSystemAvailableFeatures();
				foreach (FeatureInfo featureInfo in features)
				{
					// Entries with a null name are skipped, and the comparison is an exact,
					// case-sensitive match.
					if (featureInfo.Name != null && featureInfo.Name.Equals(feature))
					{
						return true;
					}
				}
				return false;
			}
			catch { return false; }
		}

		private string getDeviceName()
		{
			var manufacturer = Build.Manufacturer;
			var model = Build.Model;
			// This avoids repeating the maker: manufacturer "Acme" with model "Acme X1" gives
			// "Acme X1", while model "X1" gives "Acme X1" too.
			if (model.StartsWith(manufacturer))
			{
				return model;
			}
			return manufacturer + " " + model;
		}

		public void WriteAllText(string filename, string text)
		{
			var path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), filename);
			// An existing file is overwritten, and unlike DeleteFile, errors propagate to the
			// caller.
			File.WriteAllText(path, text);
		}
		
		public void WriteAllBytes(string filename, byte[] bytes)
		{
			var path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), filename);
			File.WriteAllBytes(path, bytes);
		}
		
		public string ReadAllText(string filename)
		{
			var path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), filename);
			// This throws when the file is missing, so check FileExists first.
			return File.ReadAllText(path);
		}

		public byte[] ReadAllBytes(string filename)
		{
			var path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), filename);
			return File.ReadAllBytes(path);
		}
	}
}
