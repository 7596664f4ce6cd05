#region Using directives

using Microsoft.Win32;

#endregion

namespace UI.Theme
{
	public class RegistryManager
	{
		#region classname
		/// <summary>
		/// With the default root, settings live under
		/// HKEY_CURRENT_USER\Software\&lt;application&gt;[\&lt;subFolder&gt;].
		/// </summary>
		string applicationName  = string.Empty;
		const string ROOT_SUBKEY = "Software\\";
		string SubKeyName = ROOT_SUBKEY;

		RegistryKey BaseKey   = Registry.CurrentUser;
		bool addsErrorMessage = false;


		public RegistryManager(string ApplicationName) : this( ApplicationName, string.Empty )
		{
		}

		/// <summary>
		/// subFolder must not be null, because its Length is read; an empty string adds no extra
		/// level.
		/// </summary>
		public RegistryManager(string ApplicationName, string subFolder)
		{
			applicationName = ApplicationName;
			// Appends to the root, e.g. "App" and "Forms" give "Software\App\Forms".
			SubKeyName += applicationName;
			if( subFolder.Length > 0 )
				SubKeyName += "\\" + subFolder;
		}
		#endregion
		
		#region Properties
		public bool ShowError
		{
			get { return addsErrorMessage; }
			set { addsErrorMessage = value; }
		}

		/// <summary>
		/// Setting this replaces the whole path, including the Software root.
		/// </summary>
		public string SubKey
		{
			get { return SubKeyName; }
			set { SubKeyName = value; }
		}

		public RegistryKey BaseRegistryKey
		{
			get { return BaseKey; }
			set { BaseKey = value; }
		}
		#endregion

		#region Methods
		// reading
		public string Read(string KeyName)
		{
			// Opening the registry key
			using (RegistryKey SK = BaseKey.OpenSubKey (SubKeyName))
			{
				// If the RegistrySubKey does not exist
				if (SK == null)
					return null;
				// A value of another type makes the cast throw, so null means either missing or not a
				// string.
				try
				{
					// If the key exists, I return its value
					return (string)SK.GetValue (KeyName);
				}
				//if it does not exists return null always
				catch
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns 0 for a missing key, a missing value or a non-int value, so 0 cannot be told
		/// apart from a stored zero.
		/// </summary>
		public int ReadDWORD(string KeyName)
		{
			using (RegistryKey SubKey = BaseKey.OpenSubKey(SubKeyName))
			{
				if (SubKey == null)
					return 0;
				try
				{
					return (int)SubKey.GetValue(KeyName);
				}
				catch
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// This method lets me write to a registry key
		/// If the key doesn't exist I shall create the same
		/// </summary>
		/// <param name="KeyName">Key to write.</param>
		/// <param name="Value">Value to write onto this key.</param>
		/// <returns>Whether the write operation was successful or not.</returns>
		public bool Write(string KeyName, object Value)
		{
			// CreateSubKey creates the whole path if needed, so a first write also builds the key.
			try
			{
				// Creating the registry key
				using (RegistryKey SK = BaseKey.CreateSubKey (SubKeyName))
				// Wrtie the registry key
				SK.SetValue (KeyName, Value);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// This method deletes the registry value with the given name
		/// </summary>
		/// <param name="KeyName">Key to delete</param>
		/// <returns></returns>
		public bool DeleteKey (string KeyName)
		{
			// Uses CreateSubKey, so deleting a value also creates the path when it is absent;
			// DeleteValue throws for a missing value, which is reported as false.
			try
			{
				// Creating the registry key
				using (RegistryKey SK = BaseKey.CreateSubKey (SubKeyName))
				{
					// If the SubKeyName is null i.e. It does not exist, I return true
					// saying that deleting has been successful
					if (SK == null)
						return true;
					else
						// If the SubKey exists I delete the value
						SK.DeleteValue (KeyName);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// This method deletes the SubKeyName and its structure
		/// </summary>
		/// <returns>whether success or not in deleting the SubKeyName</returns>
		public bool DeleteSubKeyTree ()
		{
			try
			{
				// This is the very important function which deletes the structure
				// along with the registry key
				using (RegistryKey SK = BaseKey.OpenSubKey (SubKeyName))
				// A missing key counts as success, so the call can be repeated.
				if(SK != null)
				{
					BaseKey.DeleteSubKeyTree (SubKeyName);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// This method returns the number of Subkeys under the current one
		/// </summary>
		/// <returns>Returns a count of subOpenKeys of the OpenKey</returns>
		public int SubKeyCount ()
		{
			// Failures and a missing key both return 0.
			try
			{
				// From the OpenedKey knowing the number of SubOpenedKeys
				using (RegistryKey SK = BaseKey.OpenSubKey (SubKeyName))
				// returning the number of subkeys under the current key
				if(SK!=null)
					return SK.SubKeyCount;
				return 0;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// This method returns the value count of the key, i.e the count of variables inside a key.
		/// </summary>
		/// <returns></returns>
		public int ValueCount()
		{
			try
			{
				//opening the subkey
				using (RegistryKey SK = BaseKey.OpenSubKey (SubKeyName))
				//if successfull
				if(SK!=null)
					return SK.ValueCount;	//return the number of valuse in this subkey
				return 0;
			}
			catch
			{	// if failed return 0
				return 0;
			}
		}
		#endregion
	}
}
