/*
 * Exercises the shared helpers of the core library: sentence search in text files, the Preferences
 * singleton with its history files, the simple key-value preferences file, colour and value
 * conversions, folder copying, clipboard HTML, book names and data paths, error reports, shell
 * hand-offs, and a typed collection with its sort, search and change events. Each class joins the
 * "Core" collection, so the tests share the data folder that the SampleData fixture installs, and
 * xUnit runs them one at a time. Several tests change Preferences.Instance and set fixed values
 * again at the end, because later tests read the same singleton and its files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Core.Common;
using Core.Objects;
using Core.UserControls.WebBrowserUI;
using Xunit;

namespace Core.Tests
{
	[Collection("Core")]
	public class CommonTests
	{
		/// <summary>
		/// Creates an empty folder under the system temp path, named by a fresh GUID, so no two
		/// calls share a folder. The folder is not removed afterwards.
		/// </summary>
		private static string TempFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			return folder;
		}

		[Fact]
		public void TextFileSearchRaisesOneMatchASentence()
		{
			string file = Path.Combine(TempFolder(), "sermon.txt");
			// Splitting gives five sentences, two of which contain "god" in some case. The
			// expected list shows that sentences end after '.', '!' or '?', that the space before
			// each one is kept, and that matching ignores case. The closing "No end" has no end
			// mark and does not match.
			File.WriteAllText(file, "First sentence here. Then God spoke!\nWho heard? GOD again. No end");
			List<string> sentences = new List<string>();
			TextFileSearch search = new TextFileSearch();
			search.OnTextFileMatchFound = delegate(object source, OnTextFileMatchFoundArgs e)
			{
				sentences.Add(e.Sentence);
				// DisplayName is the file name without its extension, so "sermon.txt" gives
				// "sermon".
				Assert.Equal("sermon", e.DisplayName);
			};
			search.Search(file, "god");
			Assert.Equal(new[] { " Then God spoke!", " GOD again." }, sentences);
			// A path that does not exist comes out as ApplicationException.
			Assert.Throws<ApplicationException>(() => search.Search(file + ".missing", "god"));
		}

		[Fact]
		public void PreferencesAreWrittenOnFirstRunAndReadBack()
		{
			// The fixture's install must already have created each of these folders under
			// CommonAppDataPath.
			foreach (string folder in "Bibles,OkToDelete,Settings,backgrounds,Commentaries,References,maps,MyLibrary".Split(','))
				Assert.True(Directory.Exists(Path.Combine(Config.CommonAppDataPath, folder)));
			// With the file gone, the next constructor takes the first-run path and writes a
			// default file.
			File.Delete(Config.MyPreferencesPath);
			Preferences first = new Preferences();
			Assert.True(File.Exists(Config.MyPreferencesPath));
			// A second instance reads back the defaults that were just written.
			Assert.Equal("times new roman", new Preferences().DisplayFont);

			first.DisplayFont = "arial";
			first.MaxSearchResults = 99;
			// SaveChanges writes to the file, so a new instance sees "arial" and 99.
			first.SaveChanges();
			Preferences second = new Preferences();
			Assert.Equal("arial", second.DisplayFont);
			Assert.Equal(99, second.MaxSearchResults);

			// A truncated XML file does not throw; the constructor falls back to the default font.
			File.WriteAllText(Config.MyPreferencesPath, "<?xml version=\"1.0\"?><Preferences><DisplayFont>ari");
			Assert.Equal("times new roman", new Preferences().DisplayFont);
			// Rewrites a complete file from the singleton so that later tests read valid
			// preferences.
			Preferences.Instance.SaveChanges();
		}

		[Fact]
		public void HistoryIsNewestFirstAndTrimmedWhenSaved()
		{
			Preferences pref = Preferences.Instance;
			pref.ClearHistory();
			// Sets the saved history to two entries. The next asserts show that the cap is applied
			// on save and not while adding.
			pref.MyHistoryItemsToRemeber = 2;
			try
			{
				pref.AddMyHistory(0, 0);
				// Adding 0:0 twice leaves a single entry, so three entries stay in memory.
				pref.AddMyHistory(0, 0);
				pref.AddMyHistory(42, 2);
				pref.AddMyHistory(39, 4);
				Assert.Equal(new[] { "39:4", "42:2", "0:0" }, pref.MyHistory.Cast<Preferences.History.Item>().Select(i => i.Book + ":" + i.Chapter));
				// Item text ends in " 5" for the stored chapter 4, so the text shows the
				// zero-based chapter plus one.
				Assert.EndsWith(" 5", ((Preferences.History.Item)pref.MyHistory[0]).Text);
				pref.SaveChanges();
				Preferences.History reread = new Preferences.History();
				// History read back from the file is oldest first and holds only the two newest
				// entries, 42:2 then 39:4. The cap dropped 0:0.
				Assert.Equal(new[] { "42:2", "39:4" }, reread.Items.Cast<Preferences.History.Item>().Select(i => i.Book + ":" + i.Chapter));
			}
			finally
			{
				// Sets the cap back to 100 even when an assert fails, because later tests share
				// the singleton.
				pref.MyHistoryItemsToRemeber = 100;
			}
		}

		[Fact]
		public void SearchHistoryIsSavedWithoutTabsOrNewlines()
		{
			Preferences pref = Preferences.Instance;
			pref.ClearMySearchHistory();
			pref.AddMySearchHistory("old", "<b>old</b>");
			// This HTML holds a tab and a newline, which would break the tab-separated file with
			// one entry per line.
			pref.AddMySearchHistory("love", "<b>\tfound\n</b>");
			// In memory the newest query comes first.
			Assert.Equal("love", ((SearchHistory)pref.MySearchHistory[0]).Query);
			pref.SaveChanges();
			// On disk the entries are oldest first, with the query and the HTML joined by one tab.
			// The tab and newline inside the HTML have been removed.
			Assert.Equal(new[] { "old\t<b>old</b>", "love\t<b>found</b>" }, File.ReadAllLines(Config.MySearchHistoryPath));
			// A fresh instance reads the file back newest first, so index 0 is the cleaned "love"
			// entry.
			Assert.Equal("<b>found</b>", ((SearchHistory)new Preferences().MySearchHistory[0]).Html);
		}

		[Fact]
		public void BackupFontSizeAndEdition()
		{
			Preferences pref = Preferences.Instance;
			pref.BackgroundColor = "#EEEEEE";
			// SaveBackup keeps the current values, and RestoreBackup puts them back over later
			// changes.
			pref.SaveBackup();
			pref.BackgroundColor = "#000000";
			pref.RestoreBackup();
			Assert.Equal("#EEEEEE", pref.BackgroundColor);
			// Leaves a fixed white background for later tests.
			pref.BackgroundColor = "#FFFFFF";

			pref.DisplayFontSize = "19";
			// 19 goes up to 20, and a second increase stays at 20, so 20 is the top size.
			pref.FontSizeIncrease();
			pref.FontSizeIncrease();
			Assert.Equal("20", pref.DisplayFontSize);
			pref.DisplayFontSize = "8";
			// 8 goes down to 7, and a second decrease stays at 7, so 7 is the bottom size.
			pref.FontSizeDecrease();
			pref.FontSizeDecrease();
			Assert.Equal("7", pref.DisplayFontSize);
			pref.DisplayFontSize = "10";

			// With the sample data, the registration check is false and the flavour is
			// BibleProCode.
			Assert.False(GeneralTools.IsRegistered());
			Assert.Equal(ApplicationFlavour.BibleProCode, pref.AppFlavour);
		}

		[Fact]
		public void SimplePreferencesAreReadFromAndSavedToTheFile()
		{
			// SimplePreferences reads the entry assembly's path with ".pref" added. The file is
			// written before Instance() is called here.
			string file = Assembly.GetEntryAssembly().Location + ".pref";
			// Each line holds one key and its value, separated by a tab.
			File.WriteAllText(file, "COLOUR\tblue\r\n");
			try
			{
				SimplePreferences prefs = SimplePreferences.Instance();
				// Lookup ignores case, so "colour" finds COLOUR.
				Assert.Equal("blue", prefs.GetProperty("colour", "red"));
				// A missing key returns the default. The saved file shows that the key is also
				// stored upper-case with that default.
				Assert.Equal("10", prefs.GetProperty("size", "10"));
				prefs.SetProperty("colour", "green");
				prefs.Save();
				// The lines are sorted before comparing, so the test does not depend on the order
				// in which keys are saved.
				Assert.Equal(new[] { "COLOUR\tgreen", "SIZE\t10" }, File.ReadAllLines(file).OrderBy(l => l));
			}
			finally
			{
				// Removes the file so that later runs do not start with these keys.
				File.Delete(file);
			}
		}

		[Fact]
		public void ColoursConvertToAndFromHex()
		{
			// Each hex pair is one channel: 1A is 26, 2B is 43, 3C is 60. The test compares ToArgb
			// values, because Color equality also compares names and known-colour state.
			Assert.Equal(Color.FromArgb(26, 43, 60).ToArgb(), GeneralTools.HexToColor("#1A2B3C").ToArgb());
			// Without the leading '#' the text is not parsed, and white is returned.
			Assert.Equal(Color.White, GeneralTools.HexToColor("1A2B3C"));
			// Output is upper-case with two digits per channel, padded with zeros: 10 becomes 0A
			// and 0 becomes 00.
			Assert.Equal("#0A00FF", GeneralTools.ColorToHex(Color.FromArgb(10, 0, 255)));
		}

		[Fact]
		public void DoneOnceIsTrueTheSecondTime()
		{
			// A new message on each run, so the first call cannot find an earlier record.
			string message = "TEST" + Guid.NewGuid().ToString("N");
			Assert.False(GeneralTools.DoneOnce(message));
			Assert.True(GeneralTools.DoneOnce(message));
			// The message is stored in the DoneOnce file, so it outlasts the process.
			Assert.Contains(message, File.ReadAllText(Config.DoneOncePath));
		}

		[Fact]
		public void FileTools()
		{
			// These checks pass only because the sample data is installed.
			Assert.True(GeneralTools.HasDatabases());
			Assert.True(GeneralTools.IsInstalled(IsInstalledType.MornEve));
			Assert.True(GeneralTools.IsInstalled(IsInstalledType.Strongs));

			string source = TempFolder();
			Directory.CreateDirectory(Path.Combine(source, "sub"));
			File.WriteAllText(Path.Combine(source, "a.txt"), "a");
			File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");
			File.WriteAllText(Path.Combine(source, "sub", "c.htm"), "c");
			string target = Path.Combine(TempFolder(), "copy");
			// The "*.txt" filter also applies inside subfolders, so sub/b.txt is copied and
			// sub/c.htm is not.
			GeneralTools.CopyRecursiveFolders(new DirectoryInfo(source), new DirectoryInfo(target), null, "*.txt", false);
			Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
			Assert.True(File.Exists(Path.Combine(target, "a.txt")));
			Assert.False(File.Exists(Path.Combine(target, "sub", "c.htm")));
			// A second copy into the now-filled target throws IOException.
			Assert.Throws<IOException>(() => GeneralTools.CopyRecursiveFolders(new DirectoryInfo(source), new DirectoryInfo(target), null, null, false));
		}

		[Fact]
		public void ValueChecksAndDateDiff()
		{
			Assert.True(GeneralTools.IsNumeric("12"));
			// Only whole numbers count as numeric.
			Assert.False(GeneralTools.IsNumeric("3.5"));
			Assert.True(GeneralTools.IsDate("2026-12-14"));
			Assert.False(GeneralTools.IsDate("not a date"));
			Assert.True(GeneralTools.IsGuid(Guid.NewGuid().ToString()));
			Assert.False(GeneralTools.IsGuid("123"));
			// Null gives false rather than an exception.
			Assert.False(GeneralTools.IsGuid(null));
			DateTime start = new DateTime(2026, 1, 3);
			DateTime end = new DateTime(2026, 1, 1);
			// The result is the first date minus the second: start is two days after end, which
			// gives 2.
			Assert.Equal(2, GeneralTools.DateDiff("d", start, end));
			// "m" counts minutes: minus two days is -2 × 1440 = -2880.
			Assert.Equal(-2880, GeneralTools.DateDiff("m", end, start));
			// "q" counts quarters: 730 days later gives 8.
			Assert.Equal(8, GeneralTools.DateDiff("q", end.AddDays(730), end));
		}

		[Fact]
		public void HtmlIsCopiedToTheClipboardWithTheStyleSheet()
		{
			// The style sheet is written first, because the copied HTML includes its rules.
			GeneralTools.CreateCSS();
			GeneralTools.CopyHtmlToClipBoard("<b>John 3:16</b>");
			string html = ClipboardHtml();
			// The fragment sits between the markers of the clipboard HTML format.
			Assert.Contains("<!--StartFragment--><b>John 3:16</b><!--EndFragment-->", html);
			Assert.Contains(".SearchResult {", html);
			// The header gives the fragment's start offset as the six characters after
			// "StartFragment:", which is 14 characters long. Jumping to that offset must land on
			// the fragment.
			int start = int.Parse(html.Substring(html.IndexOf("StartFragment:") + 14, 6));
			Assert.StartsWith("<b>John 3:16</b>", html.Substring(start));
		}

		/// <summary>
		/// Reads the clipboard's HTML format as a MemoryStream and decodes it as UTF-8. ShellTests
		/// also uses it.
		/// </summary>
		internal static string ClipboardHtml()
		{
			MemoryStream data = (MemoryStream)Clipboard.GetDataObject().GetData(DataFormats.Html);
			return System.Text.Encoding.UTF8.GetString(data.ToArray());
		}

		[Fact]
		public void ConfigNamesBooksAndDataFiles()
		{
			// Book name lists run from index 0 (Genesis) to 65 (Revelation). For Korean the list
			// gives the English name.
			Assert.Equal("Genèse", Config.LongBookNames(LanguageType.French)[0]);
			Assert.Equal("Revelation", Config.LongBookNames(LanguageType.Korean)[65]);
			Assert.Equal("Openbaring", Config.LongBookNames(LanguageType.Dutch)[65]);
			// Indexes 8 and 9 are the two books of Samuel.
			Assert.Equal(new[] { "1 Samuel", "2 Samuel" }, Config.LongBookNames(LanguageType.Afrikaans).Skip(8).Take(2));
			Assert.Equal(66, Config.ShortBookNames.Length);
			Assert.True(File.Exists(Config.TopicsPath));
			Assert.True(File.Exists(Config.StoriesPath));
			Assert.StartsWith(Config.CommonAppDataPath, Config.NotesPath);
		}

		[Fact]
		public void ErrorReportListsTheChainAndIsShownInTheDialog()
		{
			Exception error = new ApplicationException("outer", new InvalidOperationException("inner cause"));
			// Follows InnerException down to the deepest exception and returns its message.
			Assert.Equal("inner cause", ExceptionPublisher.GetLowestErrorMessage(error));

			string html = ExceptionPublisher.formatException(error, "here");
			Assert.Contains("Location: here<br>", html);
			Assert.Contains("1)  Exception Information for Exception # 1", html);
			Assert.Contains("2)  Exception Information for Exception # 2", html);
			Assert.Contains("<td>System.InvalidOperationException</td>", html);
			Assert.Contains("<td>inner cause</td>", html);
			string text = ExceptionPublisher.formatExceptionText(error, "here");
			// The text report gives the application flavour as Type and ends its lines with a
			// carriage return.
			Assert.Contains("Type: BibleProCode\r", text);
			Assert.Contains("ExceptionType: System.InvalidOperationException\r", text);

			string page = null;
			// Publish opens modal dialogs. CloseDialogs closes each one, and the callback copies
			// the error page's HTML before frmError closes.
			List<Form> dialogs = Forms.CloseDialogs(() => ExceptionPublisher.Publish(error, "here"),
				delegate(Form form) { if (form is frmError) page = form.Controls.OfType<HtmlControl>().Single().Html; });
			frmError shown = (frmError)dialogs[0];
			Assert.Contains("inner cause", shown.ErrorHTML);
			Assert.Contains("inner cause", page);
			// Publish opened two modal dialogs, and frmError was the first.
			Assert.Equal(2, dialogs.Count);
		}
	}

	/// <summary>
	/// There is no browser, word processor, mail client, Explorer or CD drive here: each hand-off
	/// runs up to the shell and falls back as written.
	/// </summary>
	[Collection("Core")]
	public class ShellTests
	{
		[Fact]
		public void ShellHandOffs()
		{
			// A plain program path is started as given, and the result's FileName is that path.
			Assert.Equal("/bin/true", GeneralTools.InternetRun("/bin/true").FileName);
			// A web address gives null in this environment.
			Assert.Null(GeneralTools.InternetRun("http://example.com/"));
			// Opening a folder in the file browser throws Win32Exception here.
			Assert.Throws<Win32Exception>(() => GeneralTools.OpenExplorer(Config.CommonAppDataPath));
			Assert.Equal(GeneralTools.TopAdText(), GeneralTools.TopAdGOOGLE());

			// OpenInWord shows one modal "Try Again" dialog and still writes the note as
			// Note-*.doc under OkToDelete.
			List<Form> dialogs = Forms.CloseDialogs(() => GeneralTools.OpenInWord("my note"));
			Assert.Equal("Try Again", dialogs.Single().Text);
			string note = Directory.GetFiles(Path.Combine(Config.CommonAppDataPath, "OkToDelete"), "Note-*.doc").Single();
			Assert.Equal("my note", File.ReadAllText(note));

			GeneralTools.Email("<b>John 3:16</b>");
			// Email puts the passage on the clipboard as HTML, followed by a paragraph, a rule and
			// a promotional line.
			Assert.Contains("<b>John 3:16</b><p><hr><strong>Get a ", CommonTests.ClipboardHtml());
		}

		[Fact]
		public void FontsAreCopiedOnceAndInterFaithComesFromItsFolder()
		{
			// An empty .ttf file gives the font step a file to copy.
			File.WriteAllText(Path.Combine(Config.CommonAppDataPath, "test.ttf"), "");
			GeneralTools.CopyAndRegisterFonts();
			// CopyAndRegisterFonts records INSTALLFONTS, so DoneOnce now returns true.
			Assert.True(GeneralTools.DoneOnce("INSTALLFONTS"));

			// Without an InterFaith/Tools folder the check fails and shows a "Download Required"
			// dialog.
			List<Form> dialogs = Forms.CloseDialogs(() => Assert.False(GeneralTools.IsInstalled(IsInstalledType.InterFaith)));
			Assert.Equal("Download Required", dialogs.Single().Text);
			Directory.CreateDirectory(Path.Combine(Config.CommonAppDataPath, "InterFaith", "Tools"));
			// Creating the folder is enough for the check to pass.
			Assert.True(GeneralTools.IsInstalled(IsInstalledType.InterFaith));
		}
	}

	[Collection("Core")]
	public class TypedCollectionTests
	{
		public class Tool : IToolName
		{
			public Tool(int number, string name)
			{
				Number = number;
				Name = name;
			}

			public int Number { get; private set; }
			public string Name { get; private set; }

			public string ToolName()
			{
				return Name;
			}
		}

		/// <summary>
		/// Add and Remove go through the inherited List, which raises the collection's begin and
		/// complete events.
		/// </summary>
		public class Tools : TypedCollection
		{
			public void Add(Tool tool)
			{
				List.Add(tool);
			}

			public void Remove(Tool tool)
			{
				List.Remove(tool);
			}
		}

		/// <summary>
		/// Items are added out of order (2, 3, 1), so sorting has a visible effect.
		/// </summary>
		private static Tools Three()
		{
			Tools tools = new Tools();
			tools.Add(new Tool(2, "B"));
			tools.Add(new Tool(3, "C"));
			tools.Add(new Tool(1, "A"));
			return tools;
		}

		[Fact]
		public void SortFindMaxAndBinarySearch()
		{
			Tools tools = Three();
			// Sort takes the property name as a string, together with a direction.
			tools.Sort("Number", SortDirection.Asc);
			Assert.Equal("ABC", string.Concat(tools.Cast<Tool>().Select(t => t.Name)));
			tools.Sort("Name", SortDirection.Desc);
			Assert.Equal("CBA", string.Concat(tools.Cast<Tool>().Select(t => t.Name)));
			Assert.Equal("C", ((Tool)tools.FindMax("Number")).Name);
			// Name descending is also Number descending here (3, 2, 1), so BinarySearch on Number
			// finds B. A value that is not present gives null.
			Assert.Equal("B", ((Tool)tools.BinarySearch(2, "Number")).Name);
			Assert.Null(tools.BinarySearch(4, "Number"));
			// An empty property name throws InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => tools.Sort("", SortDirection.Asc));
		}

		[Fact]
		public void IsInstalledMatchesTheToolName()
		{
			Tools tools = Three();
			Assert.True(tools.IsInstalled("C"));
			// Names match case-sensitively. An empty collection returns false.
			Assert.False(tools.IsInstalled("c"));
			Assert.False(new Tools().IsInstalled("C"));
		}

		[Fact]
		public void AddRemoveAndClearRaiseTheirEvents()
		{
			Tools tools = new Tools();
			List<string> events = new List<string>();
			tools.ItemAddBegin += delegate(object s, ItemAddedOrRemovedEventArgs e) { events.Add("add " + ((Tool)e.Item).Name + " " + tools.Count); };
			tools.ItemAddComplete += delegate(object s, ItemAddedOrRemovedEventArgs e) { events.Add("added " + tools.Count); };
			tools.ItemRemoveBegin += delegate(object s, ItemAddedOrRemovedEventArgs e) { events.Add("remove " + ((Tool)e.Item).Name + " " + tools.Count); };
			tools.ItemRemoveComplete += delegate(object s, ItemAddedOrRemovedEventArgs e) { events.Add("removed " + tools.Count); };
			tools.ClearBegin += delegate { events.Add("clear " + tools.Count); };
			tools.ClearComplete += delegate { events.Add("cleared " + tools.Count); };
			Tool a = new Tool(1, "A");
			tools.Add(a);
			tools.Add(new Tool(2, "B"));
			tools.Remove(a);
			tools.Clear();
			// Begin events fire before Count changes and Complete events after it. Clear raises
			// one pair of events, not one per item.
			Assert.Equal(new[] { "add A 0", "added 1", "add B 1", "added 2", "remove A 2", "removed 1", "clear 1", "cleared 0" }, events);
		}
	}
}
