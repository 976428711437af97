using System;
using System.Collections;
using System.Reflection;
using System.IO;

namespace Core.Common
{
	/// <summary>
	/// Key/value settings kept in a tab-separated file beside the entry executable; keys are stored
	/// upper-cased.
	/// </summary>
	public class SimplePreferences
	{
		private string filePath = "";
		private Hashtable ht = new Hashtable();

		#region singleton and private constructor

		private static SimplePreferences singleton = null;
		
		private SimplePreferences() 
		{
			// The file is named after the executable, so each program using this class has its own
			// file.
			filePath = Assembly.GetEntryAssembly().Location + ".pref";
			
			if (System.IO.File.Exists(filePath))
			{
				LoadFromFile();
			}
		}

		/// <summary>
		/// Not locked, unlike Preferences, so first use should be on one thread.
		/// </summary>
		public static SimplePreferences Instance()
		{
			if (singleton == null)
			{
				singleton = new SimplePreferences();
			}
			return singleton;
		}
		#endregion

		public void Save()
		{
			// save the preferences to file
			StreamWriter myFile = System.IO.File.CreateText(this.filePath);
			try
			{
				IDictionaryEnumerator enu = ht.GetEnumerator();
				while (enu.MoveNext())
				{
					myFile.WriteLine(enu.Key.ToString().ToUpper() + "\t" + enu.Value);
				}
			}
			finally
			{
				myFile.Close();
			}
		}

		public string GetProperty(string Key, string Default)
		{
			Key = Key.ToUpper();
			if (ht.ContainsKey(Key))
			{
				return (string)ht[Key];
			}
			else
			{
				// Asking for a missing key stores its default, so the next Save writes it out.
				ht.Add(Key, Default); // set the default
				return Default;
			}
		}

		public void SetProperty(string Key, string Value)
		{
			Key = Key.ToUpper();
			if (ht.ContainsKey(Key))
			{
				ht[Key] = Value;
			}
			else
			{
				ht.Add(Key, Value);
			}
		}


		private void LoadFromFile()
		{
			try
			{
				string f = "";
				if (File.Exists(this.filePath))
				{
					StreamReader fs = File.OpenText(this.filePath);
					f = fs.ReadToEnd();
					fs.Close();

					if (f != "")
					{
						foreach(string item in f.Split('\n'))
						{
							// A line whose tab is first (empty key) is skipped; of a duplicate key the
							// last line wins.
							if (item != "" &&
								item.IndexOf('\t') > 0)
							{
								// Keys are upper-cased, as Save writes them and lookups ask for them.
								this.ht[item.Split('\t')[0].ToUpper()] = item.Split('\t')[1].TrimEnd('\r');
							}
						}
					}
				}
			}
			catch
			{
				// preferences file all screwed up?  whatever it is its OK to ignore it
			}
		}
	}
}
