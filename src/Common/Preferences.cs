/*
 * Keeps the program's display, navigation and search settings in one lazily created shared
 * instance, saved to an XML file through XmlSerializer and read back node by node with XPath. Two
 * histories sit beside the settings: visited book and chapter pairs, stored by the nested History
 * class as tab-separated lines, and search queries with their result HTML, held in a list and
 * written as tab-separated lines. The constructor makes the data folders, then either loads the
 * settings file and the search history, or writes the current defaults to create the file.
 * SaveChanges writes the settings, then the visit history if it was loaded, then the search
 * history. History.Item and the visit and search history limits read back through Instance, so
 * they need the shared object.
 */
using System;
using System.Collections;
using System.IO;

namespace Core.Common
{

	/// <summary>
	/// XmlSerializer writes the public fields and the public read/write properties not marked
	/// XmlIgnore; private fields such as _LastBibleViewed reach the file only through their
	/// properties.
	/// </summary>
	[Serializable()]
	public sealed class Preferences
	{
		#region singleton and constructor

		/// <summary>
		/// Built on first use of Instance under padlockThreadSafeSingleton and then reused for the
		/// life of the process.
		/// </summary>
		private static Preferences instance = null;
		private static readonly object padlockThreadSafeSingleton = new object();

		/// <summary>
		/// Both paths stay empty until the constructor copies them from Config.
		/// </summary>
		private string prefFile = "";
		private string backupFile = "";

		/// <summary>
		/// This class uses the singleton pattern
		/// </summary>
		public Preferences() 
		{
			// A failure creating a folder is published, and construction still goes on to load or
			// create the settings file.
			try
			{
				// Each name is created as a subfolder of Config.CommonAppDataPath if it does not
				// exist yet.
				string folders = "Bibles,OkToDelete,Settings,backgrounds,Commentaries,References,maps,MyLibrary";
				foreach (string folder in folders.Split(','))
				{
					if (!Directory.Exists(Config.CommonAppDataPath + "\\" + folder))
					{
						Directory.CreateDirectory(Config.CommonAppDataPath + "\\" + folder);
					}
				}
			}
			catch (Exception ex)
			{
				Core.Common.ExceptionPublisher.Publish(ex, "Preferences Constructor");
			}

			prefFile = Config.MyPreferencesPath;
			backupFile = Config.MyPreferencesBackupPath;			
			// With a settings file, its values are loaded over the field defaults below. Without
			// one, the defaults are written out so the file exists next time. The search history
			// is loaded only in the first case.
			if (File.Exists(prefFile))
			{
				LoadPreferencesFromXMLFile();
				LoadMySearchHistory();
			} 
			else
			{
				SavePreferencesToXMLFile();

				if (myHistory != null)
				{
					myHistory.SaveChanges();
				}
			}
		}

		public static Preferences Instance
		{
			get
			{
				// The null check and the construction both run inside the lock, so two threads
				// touching Instance for the first time at once still get one object.
				lock (padlockThreadSafeSingleton)
				{
					if (instance == null) 
					{
						instance = new Preferences();
					}
				}

				return instance;
			}
		}

		#endregion

		#region private string functions

		/// <summary>
		/// loads the data from the file specified
		/// </summary>
		/// <param name="fileName"></param>
		private void LoadPreferencesFromXMLFile(string fileName)
		{
			System.Xml.XmlDocument myXMLDoc = new System.Xml.XmlDocument();

			try
			{
				// A file that can't be read or parsed keeps every setting at its current value.
				myXMLDoc.Load(fileName);
				// Settings are assigned one at a time in this order. If a node is missing or its
				// text will not parse, the exception stops the run: settings read before it keep
				// their new values and later ones keep their old values. This enum is parsed
				// case-sensitively.
				ChapterDisplayType = (ChapterDisplayType)Enum.Parse(typeof(ChapterDisplayType), myXMLDoc.SelectSingleNode("//Preferences/ChapterDisplayType").InnerText);
				BookNameSizeType = (BookNameSizeType)Enum.Parse(typeof(BookNameSizeType), myXMLDoc.SelectSingleNode("//Preferences/BookNameSizeType").InnerText);
				RefLinkDisplayType = (ReferenceLinkDisplayType)Enum.Parse(typeof(ReferenceLinkDisplayType), myXMLDoc.SelectSingleNode("//Preferences/RefLinkDisplayType").InnerText);
				DisplayFont = myXMLDoc.SelectSingleNode("//Preferences/DisplayFont").InnerText;
				DisplayFontSize = myXMLDoc.SelectSingleNode("//Preferences/DisplayFontSize").InnerText;
				FontColor = myXMLDoc.SelectSingleNode("//Preferences/FontColor").InnerText;
				BackgroundColor = myXMLDoc.SelectSingleNode("//Preferences/BackgroundColor").InnerText;
				BackgroundImage = myXMLDoc.SelectSingleNode("//Preferences/BackgroundImage").InnerText;
				ScrollBarColorName = myXMLDoc.SelectSingleNode("//Preferences/ScrollBarColorName").InnerText;
				ShowPlusMinusInTreeviews = bool.Parse(myXMLDoc.SelectSingleNode("//Preferences/ShowPlusMinusInTreeviews").InnerText);
				LastNavigatorNodeViewed = myXMLDoc.SelectSingleNode("//Preferences/LastNavigatorNodeViewed").InnerText;
				ShowReferenceLinksUnderVerses = bool.Parse(myXMLDoc.SelectSingleNode("//Preferences/ShowReferenceLinksUnderVerses").InnerText);
				// These assignments go through the property setters; the getters later turn a
				// negative stored value into 0.
				LastCOMViewed = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/LastCOMViewed").InnerText);
				LastREFViewed = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/LastREFViewed").InnerText);

				// The LastBibleViewed setter clamps this value to the range of the loaded Bible
				// collection.
				LastBibleViewed = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/LastBibleViewed").InnerText);
				LastChapterViewed = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/LastChapterViewed").InnerText);
				LastBookViewed = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/LastBookViewed").InnerText);
				MainFormWasMaximized = bool.Parse(myXMLDoc.SelectSingleNode("//Preferences/MainFormWasMaximized").InnerText);
				MainFormTopLeftWidthHeight = myXMLDoc.SelectSingleNode("//Preferences/MainFormTopLeftWidthHeight").InnerText;
				BibleCompareModeON = bool.Parse(myXMLDoc.SelectSingleNode("//Preferences/BibleCompareModeON").InnerText);
				BibleCompareMainBibleID = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/BibleCompareMainBibleID").InnerText);
				BibleCompareMainToBibleID = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/BibleCompareMainToBibleID").InnerText);
				// With compare mode on and a target of -1, the target Bible becomes 1.
				if (BibleCompareModeON == true && BibleCompareMainToBibleID == -1)
				{
					BibleCompareMainToBibleID = 1;
				}
				MyHistoryItemsToRemeber = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/MyHistoryItemsToRemeber").InnerText);
				LinksColor = myXMLDoc.SelectSingleNode("//Preferences/LinksColor").InnerText;
				MySearchHistoryItemsToRemember = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/MySearchHistoryItemsToRemember").InnerText);
				MaxSearchResults = int.Parse(myXMLDoc.SelectSingleNode("//Preferences/MaxSearchResults").InnerText);
				ShowYellowHoverPopups = bool.Parse(myXMLDoc.SelectSingleNode("//Preferences/ShowYellowHoverPopups").InnerText);

				// The four Janus style enums are parsed case-insensitively, unlike the enums
				// above.
				TabVisualStyle = (Janus.Windows.UI.Tab.TabVisualStyle)Enum.Parse(typeof(Janus.Windows.UI.Tab.TabVisualStyle), myXMLDoc.SelectSingleNode("//Preferences/TabVisualStyle").InnerText, true);
				PanelVisualStyle = (Janus.Windows.UI.Dock.PanelVisualStyle)Enum.Parse(typeof(Janus.Windows.UI.Dock.PanelVisualStyle), myXMLDoc.SelectSingleNode("//Preferences/PanelVisualStyle").InnerText, true);
				VisualStyle = (Janus.Windows.UI.VisualStyle)Enum.Parse(typeof(Janus.Windows.UI.VisualStyle), myXMLDoc.SelectSingleNode("//Preferences/VisualStyle").InnerText, true);
				DropDownAnimation = (Janus.Windows.UI.DropDownAnimation)Enum.Parse(typeof(Janus.Windows.UI.DropDownAnimation), myXMLDoc.SelectSingleNode("//Preferences/DropDownAnimation").InnerText, true);
			}
			catch(Exception ex)
			{
				// The file is deleted only when the message contains this text, as for a missing
				// node (SelectSingleNode returns null and InnerText then throws). The next
				// construction finds no file and writes the defaults. Other errors, such as a
				// value that fails to parse, leave the file in place.
				if (ex.Message.IndexOf("not set to an instance of an object") > 0)
				{
					File.Delete(fileName);
				}
			}
		}
		private void LoadPreferencesFromXMLFile()
		{
			LoadPreferencesFromXMLFile(prefFile);
		}
		/// <summary>
		/// saves the current data to the file specified
		/// </summary>
		/// <param name="fileName"></param>
		private void SavePreferencesToXMLFile(string fileName)
		{
			try
			{
				// The serializer is built for the runtime type. Every error while writing is
				// swallowed, so callers never learn of a failed save.
				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());

				// File.CreateText creates the file, or empties an existing one, before anything is
				// written.
				StreamWriter writer = File.CreateText(fileName);
				ser.Serialize(writer, this);
				writer.Close();
			}
			catch(Exception ex)
			{
				// do nothing
				ex = ex;
			}
		}
		private void SavePreferencesToXMLFile()
		{
			SavePreferencesToXMLFile(prefFile);
		}

		
		/// <summary>
		/// loads the search history from its file
		/// </summary>
		private void LoadMySearchHistory()
		{
			try
			{
				// With no history file there is nothing to load.
				if (File.Exists(Config.MySearchHistoryPath) == false)
				{
					return;
				}
				StreamReader inF = File.OpenText(Config.MySearchHistoryPath);
				string data = inF.ReadToEnd();
				inF.Close();

				// Each record is one line, with the query before the first tab and the HTML after
				// it. A non-empty line with no tab makes the [1] index throw; the outer catch
				// publishes the error and the remaining lines are not read, while items already
				// added stay.
				foreach(string item in data.Split('\n'))
				{
					if (item != "")
					{
						AddMySearchHistory(
							item.Split('\t')[0],
							item.Split('\t')[1]);
					}
				}
			}
			catch(Exception ex)
			{
				Core.Common.ExceptionPublisher.Publish(ex, "LoadMySearchHistory");
			}
		}
		/// <summary>
		/// Every item in the list is written, oldest first. The MySearchHistoryItemsToRemember
		/// limit is applied only when MySearchHistory is read, not here. The file is opened outside
		/// the try, so an open failure propagates to the caller.
		/// </summary>
		private void SaveMySearchHistory()
		{
			// save the preferences to file
			StreamWriter historyFile = File.CreateText(Config.MySearchHistoryPath);

			try
			{
				if (mySearchHistory != null)
				{
					foreach (SearchHistory item in mySearchHistory)
					{
						// Tabs and line breaks are stripped from the HTML because they are the field
						// and record separators of this file.
						historyFile.WriteLine(
							item.Query + "\t" + 
							item.Html.Replace("\r", "").Replace("\n", "").Replace("\t", "")); // don't remember the newlines or tab chars!
					}
				}
			}
			finally
			{
				historyFile.Close();
			}
		}
		#endregion


		#region Member Declarations

		/// <summary>
		/// Created lazily by MyHistory, AddMyHistory and ExistsInMyHistory; its constructor reads
		/// the history file.
		/// </summary>
		[System.NonSerialized]
		private Preferences.History myHistory = null;
		
		/// <summary>
		/// These initial values remain whenever there is no settings file, or when loading stops
		/// before reaching a field.
		/// </summary>
		public ChapterDisplayType ChapterDisplayType = Core.Common.ChapterDisplayType.EachLineHasFullReference;
		public BookNameSizeType BookNameSizeType = Core.Common.BookNameSizeType.Long;
		public ReferenceLinkDisplayType RefLinkDisplayType = ReferenceLinkDisplayType.Below;
		public string DisplayFont = "times new roman";
		public string DisplayFontSize = "10";
		public string FontColor = "#000000";
		public string LinksColor = "#0000FF";
		public string BackgroundColor = "#FFFFFF";
		public string BackgroundImage = "";
		public string ScrollBarColorName = "STANDARD XP";

		private int _LastBibleViewed = 0;
		/// <summary>
		/// The public backing fields are serialized along with their properties.
		/// </summary>
		public int _LastChapterViewed = 0; // needs to be public, or the serializer won't store it
		public int _LastBookViewed = 0;
		public int _LastCOMViewed = 0;
		public int _LastREFViewed = 0;
		public string LastNavigatorNodeViewed = "0:0";
		public bool ShowPlusMinusInTreeviews = true; 
		public bool ShowReferenceLinksUnderVerses = false;
		private LanguageType currentBibleLanguage = LanguageType.English;
		public bool MainFormWasMaximized = true;
		public string MainFormTopLeftWidthHeight = "0,0,800,800";
		public bool BibleCompareModeON = false;
		public int BibleCompareMainBibleID = 0;
		public int BibleCompareMainToBibleID = 1;
		/// <summary>
		/// History.SaveChanges applies this limit when writing, keeping only the newest entries.
		/// </summary>
		public int MyHistoryItemsToRemeber  = 100;
		[NonSerialized] 
		private ArrayList mySearchHistory;
		public Janus.Windows.UI.Tab.TabVisualStyle TabVisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.VisualStudio2005;
		public Janus.Windows.UI.Dock.PanelVisualStyle PanelVisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.VisualStudio2005;
		public Janus.Windows.UI.VisualStyle VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
		public Janus.Windows.UI.DropDownAnimation DropDownAnimation = Janus.Windows.UI.DropDownAnimation.Random;
		/// <summary>
		/// Applied when MySearchHistory is read; the stored list itself is never trimmed.
		/// </summary>
		public int MySearchHistoryItemsToRemember = 10;
		public int MaxSearchResults = 250; //Using the Bible Program in a Very Slow Environment?  Decrease this number to 100.
		public bool ShowYellowHoverPopups = true;

		#endregion


		/// <summary>
		/// A negative stored value is reset to 0 when read, and 0 is stored back; LastBookViewed,
		/// LastCOMViewed and LastREFViewed follow the same rule.
		/// </summary>
		public int LastChapterViewed
		{
			get
			{
				if (_LastChapterViewed < 0)
				{
					_LastChapterViewed = 0;
				}
				return _LastChapterViewed;
			}
			set
			{
				_LastChapterViewed = value;
			}
		}

		public int LastBookViewed
		{
			get
			{
				if (_LastBookViewed < 0)
				{
					_LastBookViewed = 0;
				}
				return _LastBookViewed;
			}
			set
			{
				_LastBookViewed = value;
			}
		}

		public int LastCOMViewed
		{
			get
			{
				if (_LastCOMViewed < 0)
				{
					_LastCOMViewed = 0;
				}
				return _LastCOMViewed;
			}
			set
			{
				_LastCOMViewed = value;
			}
		}

		public int LastREFViewed
		{
			get
			{
				if (_LastREFViewed < 0)
				{
					_LastREFViewed = 0;
				}
				return _LastREFViewed;
			}
			set
			{
				_LastREFViewed = value;
			}
		}

		// kept within the range of the loaded bibles
		public int LastBibleViewed
		{
			get
			{
				return this._LastBibleViewed;
			}
			// The setter clamps the value to 0..Count-1 of the Bible collection. Example: with 3
			// Bibles, setting 5 stores 2. With 0 Bibles, it first becomes -1 and then 0. A
			// NullReferenceException while checking skips the upper clamp, but the lower clamp
			// still applies.
			set
			{
				this._LastBibleViewed = value;
				try
				{
					if (Core.Objects.BibleCollection.Instance != null && this._LastBibleViewed > Core.Objects.BibleCollection.Instance.Count-1)
					{
						this._LastBibleViewed = Core.Objects.BibleCollection.Instance.Count-1;
					}
				}
				catch (NullReferenceException)
				{
				}
				if (this._LastBibleViewed < 0) 
				{
					this._LastBibleViewed = 0;
				}
			}
		}

		/// <summary>
		/// NotSet marks "not yet worked out". The AppFlavour getter computes the value once and
		/// caches it here.
		/// </summary>
		private ApplicationFlavour appFlavour = ApplicationFlavour.NotSet;
		[System.Xml.Serialization.XmlIgnore]
		public ApplicationFlavour AppFlavour
		{
			get
			{
				if(appFlavour == ApplicationFlavour.NotSet)
				{
					try
					{
						System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly();					
							
						// The entry assembly's configuration string is upper-cased and trimmed
						// before matching. An exception anywhere in this work leaves the flavour
						// as BibleProCD.
						switch ((GeneralTools.AssemblyConfiguration(asm).ToString().ToUpper().Trim()))
						{
							case "GARDENO":
							case "ZENDAVEL":
							case "ZENDAVELCD":
							case "GARDENOCD":
								appFlavour = ApplicationFlavour.GardeNoCD;
								break;

							// For this configuration, and for any unmatched one, an unregistered
							// copy gets BibleProCode and a registered one gets BibleProCD.
							case "BIBLEPROCODE":
								if (!GeneralTools.IsRegistered())
								{
									appFlavour = ApplicationFlavour.BibleProCode;
								}
								else
								{
									appFlavour = ApplicationFlavour.BibleProCD;
								}
								break;
							case "BIBLEPROCD":
								appFlavour = ApplicationFlavour.BibleProCD;
								break;	
							default:
								if (!GeneralTools.IsRegistered())
								{
									appFlavour = ApplicationFlavour.BibleProCode;
								}
								else
								{
									appFlavour = ApplicationFlavour.BibleProCD;
								}
								break;
						}
					}
					catch
					{
						appFlavour = ApplicationFlavour.BibleProCD;
					}
				}
				return appFlavour;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public System.Collections.ArrayList MyHistory
		{
			get
			{
				if (this.myHistory == null)
				{
					this.myHistory = new Preferences.History();
				}

				// Returns a new list, newest first. Reordering or clearing it does not change the
				// stored history, though its elements are the same Item objects.
				ArrayList r = new ArrayList();
				// flip them upside down so most recent go on top

				for (int i = this.myHistory.Items.Count -1; i > -1; i--)
				{
					r.Add(this.myHistory.Items[i]);
				}
				
				return r;
			}
		}
		public void AddMyHistory(int book, int chapter)
		{
			if (this.myHistory == null)
			{
				this.myHistory = new Preferences.History();
			}
			// History.AddHistory skips an entry equal to the most recent one.
			this.myHistory.AddHistory(book, chapter);
		}

		public bool ExistsInMyHistory(int book, int chapter)
		{
			if (myHistory == null)
			{
				myHistory = new Preferences.History();
			}

			// A linear scan over every stored item, including items beyond the saved limit that
			// have not yet been dropped.
			foreach (History.Item item in myHistory.Items)
			{
				if (item.Book == book &&
					item.Chapter == chapter)
				{
					return true;
				}
			}
			return false;
		}


		public LanguageType CurrentBibleLanguage
		{
			get
			{
				return currentBibleLanguage;
			}
			set
			{
				currentBibleLanguage = value;
			}
		}


		[System.Xml.Serialization.XmlIgnore]
		public ArrayList MySearchHistory
		{
			get
			{
				if (mySearchHistory == null)
				{
					mySearchHistory = new ArrayList();
				}

				// Builds a newest-first copy capped at the limit. Example: with 15 stored and a
				// limit of 10, indexes 14 down to 5 are returned. The limit is read from Instance,
				// not from this object.
				ArrayList items = new ArrayList();

				Preferences setts = Preferences.Instance;				
				int remaining = setts.MySearchHistoryItemsToRemember;
				int counter = 0;
				for (int i = mySearchHistory.Count; i > 0; i--)
				{
					if (counter < remaining)
					{						
						// add the current one at the end as we're going backwards to the beginning
						items.Add(mySearchHistory[i-1]);
					}
					counter++;
				}				
				return items;
			}
		}
		/// <summary>
		/// Appends with no duplicate check and no trimming.
		/// </summary>
		public void AddMySearchHistory(string query, string resultHTML)
		{
			SearchHistory item = new SearchHistory(query, resultHTML);

			if (mySearchHistory == null)
			{
				mySearchHistory = new ArrayList();
			}
			mySearchHistory.Add(item);
		}

		/// <summary>
		/// Save the preferences and the history files
		/// </summary>
		public void SaveChanges()
		{
			// The settings are written first, then the visit history, then the search history.
			// DoEvents processes pending window messages between these writes.
			try
			{
				SavePreferencesToXMLFile();				
				System.Windows.Forms.Application.DoEvents();
			}
			catch(IOException ex)
			{
				// probably the data is synchronizing; wait and try again
				ex = ex;
				System.Threading.Thread.Sleep(1000);
				try
				{
					SavePreferencesToXMLFile();
					System.Windows.Forms.Application.DoEvents();
				}
				catch
				{
					// don't worry about it then...
				}
			}

			// The visit history file is rewritten only if the history was created this session;
			// otherwise the file is left as it is.
			if (myHistory != null)
			{
				myHistory.SaveChanges();
			}

			System.Windows.Forms.Application.DoEvents();
			

			// Not guarded here, so a failure writing the search history file reaches the caller.
			SaveMySearchHistory();

			System.Windows.Forms.Application.DoEvents();
		}
		/// <summary>
		/// clear the my history list
		/// </summary>
		public void ClearHistory()
		{
			// Clears only the list in memory; the file changes at the next SaveChanges. If the
			// history was never loaded, nothing is cleared.
			if (this != null && myHistory != null && myHistory.Items != null)
			{
				myHistory.Items.Clear();
			}
		}
		/// <summary>
		/// clear the my search list
		/// </summary>
		public void ClearMySearchHistory()
		{
			if (this != null && mySearchHistory != null)
			{
				mySearchHistory.Clear();
			}
		}

		#region Backupfunctions #####
		/// <summary>
		/// save a backup of the preferences to the backup file
		/// </summary>
		public void SaveBackup()
		{
			// Writes only the serialized settings; neither history goes into the backup.
			SavePreferencesToXMLFile(backupFile);
		}
		/// <summary>
		/// restore the preferences from the backup file
		/// </summary>
		public void RestoreBackup()
		{
			// Loads over the current values; a missing or unreadable backup file changes nothing.
			LoadPreferencesFromXMLFile(backupFile);
		}
		#endregion ##### Backupfunctions
		

		/// <summary>
		/// stores the history of visited bible verse views
		/// </summary>
		public class History
		{
			/// <summary>
			/// stores bible verse references as an ArrayList.
			/// </summary>
			private ArrayList historyItems = new ArrayList();

			/// <summary>
			/// Constructor: builds up the list from file
			/// </summary>
			public History()
			{
				// Each line is "book\tchapter\tdate". A line is used only if its third field
				// passes GeneralTools.IsDate, and a line that throws is skipped on its own,
				// without stopping the rest.
				try
				{
					if (File.Exists(Config.MyHistoryPath))
					{
						StreamReader inF = File.OpenText(Config.MyHistoryPath);
						string data = inF.ReadToEnd();
						inF.Close();

						DateTime d;
						foreach(string item in data.Split('\n'))
						{
							try
							{
								if (item != "" &&
									GeneralTools.IsDate(item.Split('\t')[2]))
								{
									int book = int.Parse(item.Split('\t')[0]);
									int chapter = int.Parse(item.Split('\t')[1]);
									d = DateTime.Parse(item.Split('\t')[2]);

									historyItems.Add(new Item(book, chapter, d));
								}
							}
							catch
							{
							}
						}
					}

				}
				catch
				{

				}
			}
			
			/// <summary>
			/// Returns the live list, so changes through it, such as ClearHistory, affect what
			/// SaveChanges writes.
			/// </summary>
			public ArrayList Items
			{
				get {return historyItems;}
			}

			/// <summary>
			/// add a book and chapter to the list
			/// </summary>
			/// <param name="book"></param>
			/// <param name="chapter"></param>
			public void AddHistory(int book, int chapter)
			{
				// Only back-to-back repeats are dropped. Example: visiting (1,2), (1,2) stores one
				// item, while (1,2), (1,3), (1,2) stores three.
				try
				{
					if (this.historyItems.Count > 0)
					{
						// don't allow identical items to follow each other
						Preferences.History.Item item = (Item)this.historyItems[this.historyItems.Count -1];
						if (item.Book != book ||
							item.Chapter != chapter)
						{
							this.historyItems.Add(new Item(book, chapter, DateTime.Now));
						}
					}
					else
					{
						this.historyItems.Add(new Item(book, chapter, DateTime.Now));
					}
				}
				catch(Exception ex)
				{
					Core.Common.ExceptionPublisher.Publish(ex, "History.AddHistory()");
				}
			}

			/// <summary>
			/// Save the changes to the my history file
			/// </summary>
			public void SaveChanges()
			{
				try
				{

					// Only the last `remaining` items are written. Example: with 120 items and a
					// limit of 100, counters 21 to 120 pass the test. The list in memory is not
					// trimmed, and dates are written as short dates without the time.
					int remaining = Preferences.Instance.MyHistoryItemsToRemeber;
					int counter = 0;
					int totalSize = this.historyItems.Count;
					// save the preferences to file
					StreamWriter historyFile = File.CreateText(Config.MyHistoryPath);
					
					// discard the earliest requests if the list is getting bloated
					foreach (Item item in this.historyItems)
					{
						counter++;
						if (counter > totalSize - remaining)
						{
							historyFile.WriteLine(String.Format("{0}\t{1}\t{2}", item.Book, item.Chapter, item.DateAdded.ToShortDateString()));
						}
					}
					historyFile.Close();
				}
				catch(Exception ex)
				{
					Core.Common.ExceptionPublisher.Publish(ex, "History.SaveChanges()");
				}
			}

			public class Item
			{
				public int Book = 0;
				public int Chapter = 0;
				public string Text = "";
				public DateTime DateAdded = DateTime.Now;

				/// <summary>
				/// Text is the display label: a book name indexed by Book, followed by the chapter
				/// counted from 1. Building it needs Preferences.Instance, and for long names the
				/// Bible at LastBibleViewed in BibleCollection.
				/// </summary>
				public Item(int Book, int Chapter, DateTime DateAdded)
				{
					this.Book = Book;
					this.Chapter = Chapter;
					this.DateAdded = DateAdded;

					if (Preferences.Instance.BookNameSizeType == BookNameSizeType.Short)
					{
						this.Text = String.Format("{0} {1}", Config.ShortBookNames[this.Book], this.Chapter + 1);
					}
					else
					{
						this.Text = String.Format("{0} {1}", Config.LongBookNames(Core.Objects.BibleCollection.Instance[Preferences.Instance.LastBibleViewed].Language)[this.Book], this.Chapter + 1);
					}
				}
			}
		}

		#region FontSize Stuff
		public void FontSizeIncrease()
		{
			// The size is parsed as a decimal, raised by 1 and capped at 20. Example: "19.5"
			// becomes 20.5 and then 20. Text that is not a number makes Decimal.Parse throw.
			Decimal num = Decimal.Parse(this.DisplayFontSize);
			num += 1;
			if (num > 20)
			{
				num = 20;
			}
			this.DisplayFontSize = num.ToString();
		}
		public void FontSizeDecrease()
		{
			// Lowered by 1 with a floor of 7. Example: "7.5" becomes 6.5 and then 7.
			Decimal num = Decimal.Parse(this.DisplayFontSize);
			num -= 1;
			if (num < 7)
			{
				num = 7;
			}
			this.DisplayFontSize = num.ToString();
		}
		#endregion
	}


	#region Search History

	/// <summary>
	/// Holds a search query and its result HTML, set once in the constructor and read-only
	/// afterwards.
	/// </summary>
	public class SearchHistory
	{
		private string searchText = "";
		private string searchResult = "";

		public SearchHistory(string query, string resultHTML)
		{
			searchText = query;
			searchResult = resultHTML;
		}

		public string Query
		{
			get
			{
				return searchText;
			}
		}
		public string Html
		{
			get
			{
				return searchResult;
			}
		}
	}

	#endregion
}
