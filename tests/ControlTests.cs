/*
 * Drives the user controls inside a real shown form: HtmlControl, the tabbed HTMLTab, the ad tab,
 * and the Bible, history, folder and search-result trees. Each test builds a control, hosts it
 * with Forms.Show in a using block so the form is disposed, and collects the control's events into
 * lists that the asserts check. Several controls read and write Preferences.Instance and the
 * installed Bibles, so the tests set back changed values, such as the current Bible language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Core.Common;
using Core.Objects;
using Core.UserControls;
using Core.UserControls.WebBrowserUI;
using Xunit;

namespace Core.Tests
{
	[Collection("Core")]
	public class ControlTests
	{
		[Fact]
		public void StyleSheetAndPagesAreWrittenAndShown()
		{
			// RefreshCSS rewrites Settings/Style.css from the current DisplayFont.
			string css = Path.Combine(Config.CommonAppDataPath, "Settings", "Style.css");
			Preferences.Instance.DisplayFont = "verdana";
			GeneralTools.RefreshCSS();
			Assert.Contains("FONT-FAMILY: verdana;", File.ReadAllText(css));
			// Sets the default font again for later tests.
			Preferences.Instance.DisplayFont = "times new roman";

			HtmlControl html = new HtmlControl();
			using (Forms.Show(html))
			{
				// Writes the HTML into a page file and navigates to it, with the anchor as the URL
				// fragment.
				GeneralTools.CreateHTMLFileAndNavigateToIt(html, "<b>In the beginning</b>", "v16");
				Assert.EndsWith(".htm#v16", html.Url);
				// The body read back starts with a newline before the given HTML.
				Assert.Equal("\n<b>In the beginning</b>", html.Html);
				string page = File.ReadAllText(new Uri(html.Url).LocalPath);
				// The 6 skips "href='". The path up to the next quote must be an existing style
				// sheet file.
				string link = page.Substring(page.IndexOf("href='") + 6);
				Assert.True(File.Exists(new Uri(link.Substring(0, link.IndexOf("'"))).LocalPath));

				// With a frameset, the content goes to CONTENT.HTM and the frameset to
				// FRAMESET.HTM in OkToDelete, and the control navigates to the frameset.
				GeneralTools.CreateHTMLFileAndNavigateToIt(html, "<i>content</i>", "", "<frameset><frame src='CONTENT.HTM'></frameset><noframes><body>No frames</body></noframes>");
				Assert.EndsWith("/OkToDelete/FRAMESET.HTM", html.Url);
				// Html reads back the body inside noframes.
				Assert.Equal("No frames", html.Html);
				Assert.Contains("<i>content</i></body>", File.ReadAllText(Path.Combine(Config.CommonAppDataPath, "OkToDelete", "CONTENT.HTM")));
			}
		}

		[Fact]
		public void HtmlControlSetsReadsCopiesAndFollowsLinks()
		{
			HtmlControl html = new HtmlControl();
			List<string> links = new List<string>();
			html.OnClickLink += delegate(object source, OnClickEventArgs e) { links.Add(e.URL); };
			using (Forms.Show(html))
			{
				GeneralTools.CreateHTMLFileAndNavigateToIt(html, "", "");
				html.Html = "<p>For God so <b>loved</b> the world</p>";
				Assert.Equal("<p>For God so <b>loved</b> the world</p>", html.Html);
				Assert.Equal("For God so loved the world", html.PlainText);
				Clipboard.SetDataObject("empty");
				// The clipboard is filled first, so the assert shows that CopyPlainText replaced
				// it.
				html.CopyPlainText(true);
				Assert.Equal("For God so loved the world", Clipboard.GetDataObject().GetData(DataFormats.Text));

				// While HTTP calls are not allowed, each navigation is raised as OnClickLink
				// instead. The URL arrives upper-cased and the page stays unchanged.
				html.Navigate("JOH+3:16");
				html.Navigate("http://example.com/");
				Assert.Equal(new[] { "JOH+3:16", "HTTP://EXAMPLE.COM/" }, links);
				Assert.Equal("<p>For God so <b>loved</b> the world</p>", html.Html);

				// Once HTTP calls are allowed, the web address is really navigated, so no link
				// event is raised and the body is empty.
				html.AllowHTTPCalls = true;
				html.Navigate("http://example.com/");
				Assert.Equal(2, links.Count);
				Assert.Equal("", ((mshtml.IHTMLDocument2)html.Document).GetBody().GetInnerHTML());
			}
		}

		/// <summary>
		/// Adds one Bible tab per installed Bible in BibleCollection order, then a TSK commentary
		/// tab, and sends the three events into the caller's lists. With the sample data this gives
		/// two Bibles at indexes 0 and 1 and TSK at 2.
		/// </summary>
		private static HTMLTab BibleTabs(List<OnSelectedHTMLTabChangedArgs> changes, List<OnClickHTMLLinkEventArgs> links, List<OnHoverEventArgs> hovers)
		{
			HTMLTab tab = new HTMLTab();
			foreach (Bible bible in BibleCollection.Instance)
				tab.HTMLAddTabPage(bible.BibleNameShort, bible.BibleNameLong, HTMLTabPageType.Bible, null);
			tab.HTMLAddTabPage("TSK", "", HTMLTabPageType.Com, null);
			tab.OnSelectedHTMLTabChanged += delegate(object source, OnSelectedHTMLTabChangedArgs e) { changes.Add(e); };
			tab.OnClickLink += delegate(object source, OnClickHTMLLinkEventArgs e) { links.Add(e); };
			tab.OnHover += delegate(object source, OnHoverEventArgs e) { hovers.Add(e); };
			return tab;
		}

		[Fact]
		public void TabsAreAddedFoundSetAndRemoved()
		{
			List<OnSelectedHTMLTabChangedArgs> changes = new List<OnSelectedHTMLTabChangedArgs>();
			HTMLTab tab = BibleTabs(changes, new List<OnClickHTMLLinkEventArgs>(), new List<OnHoverEventArgs>());
			using (Forms.Show(tab))
			{
				int lsg = BibleTests.IndexOf("French LSG");
				Assert.Equal("French LSG", tab.HTMLFindTab(lsg).Text);
				Assert.Null(tab.HTMLFindTab("NONE"));
				// Index 3 is past the last tab and gives null.
				Assert.Null(tab.HTMLFindTab(3));

				changes.Clear();
				// Selecting a Bible tab stores it as LastBibleViewed, sets the Bible language, and
				// raises one change event.
				Assert.True(tab.HTMLSetTabPage("French LSG"));
				Assert.Equal(lsg, tab.SelectedIndex);
				Assert.Equal(lsg, Preferences.Instance.LastBibleViewed);
				Assert.Equal(LanguageType.French, Preferences.Instance.CurrentBibleLanguage);
				Assert.Same(tab.HTMLFindTab(lsg), changes.Single().NewTab);

				Assert.True(tab.HTMLSetTabPage(2));
				// Selecting the commentary tab leaves LastBibleViewed on the Bible.
				Assert.Equal(HTMLTabPageType.Com, changes.Last().HTMLTabPageType);
				Assert.Equal(lsg, Preferences.Instance.LastBibleViewed);
				// An out-of-range index returns false.
				Assert.False(tab.HTMLSetTabPage(3));

				tab.HTMLCurrentHTMLText = "<b>Commentary</b>";
				// Text set on the current tab reads back with a leading newline.
				Assert.Equal("\n<b>Commentary</b>", tab.HTMLCurrentHTMLText);
				Assert.Equal("Commentary", tab.HTMLCurrentPlainText);

				tab.HTMLCurrentHTMLText = "<b>Other</b>";
				Assert.Equal("\n<b>Other</b>", tab.HTMLCurrentHTMLText);

				tab.HTMLRemoveTabPage("TSK");
				Assert.Equal(2, tab.TabPages.Count);

				// This overload takes the initial HTML. The plain text is read only after messages
				// are pumped following the selection.
				tab.HTMLAddTabPage("Notes", "", "<b>My notes</b>", HTMLTabPageType.Other, null);
				tab.HTMLSetTabPage("Notes");
				Forms.Pump();
				Assert.Equal("My notes", tab.HTMLCurrentPlainText);
			}
			// Sets back the language that selecting French LSG changed.
			Preferences.Instance.CurrentBibleLanguage = LanguageType.English;
		}

		[Fact]
		public void LinkClicksBecomeBibleComAndRefEventsAndHoverIsRelayed()
		{
			List<OnClickHTMLLinkEventArgs> links = new List<OnClickHTMLLinkEventArgs>();
			List<OnHoverEventArgs> hovers = new List<OnHoverEventArgs>();
			HTMLTab tab = BibleTabs(new List<OnSelectedHTMLTabChangedArgs>(), links, hovers);
			using (Forms.Show(tab))
			{
				HtmlControl bible = tab.HTMLFindTab(0).HTMLControl;
				// Each link on a Bible tab becomes a typed event with zero-based numbers.
				// "JOH+3:16" gives book 42, chapter 2, verse 15, and a spelled-out book name is
				// also recognised. "COM|code-..." raises Com with that code, "REF|EBD-102" raises
				// Ref with UniqueID 102, and a bare number raises Ref with STR.
				bible.Navigate("JOH+3:16");
				bible.Navigate("I Thessalonians+4:16");
				bible.Navigate("COM|TSK-1:1:1");
				bible.Navigate("COM|JFB-JOH+3:16");
				bible.Navigate("REF|EBD-102");
				bible.Navigate("7225");
				bible.Navigate("#16");
				// Six events for seven navigations: "#16" raised none.
				Assert.Equal(new[] { "Bible 42:2:15 |", "Bible 51:3:15 |", "Com 0:0:0 TSK|", "Com 42:2:15 JFB|", "Ref -1:-1:-1 EBD|102", "Ref -1:-1:-1 STR|7225" },
					links.Select(e => string.Format("{0} {1}:{2}:{3} {4}|{5}", e.HTMLTabPageType, e.Book, e.Chapter, e.Verse, e.TLA, e.UniqueID)));
				// Links on a Bible tab raise no hover.
				Assert.Empty(hovers);

				// On the commentary tab, the same reference raises a hover tagged Com.
				tab.HTMLFindTab("TSK").HTMLControl.Navigate("JOH+3:16");
				Assert.Equal("JOH+3:16", hovers.Single().Text);
				Assert.Equal(HTMLTabPageType.Com, hovers.Single().HTMLTabPageType);

				tab.HTMLSetTabPage("TSK");
				HtmlControl replacement = new HtmlControl();
				// Replacing a tab's HtmlControl puts the new control into the tab and connects
				// both link and hover events to it.
				tab.HTMLFindTab("TSK").HTMLControl = replacement;
				Assert.Same(replacement, tab.HTMLFindTab("TSK").Controls[0]);
				int hovered = hovers.Count;
				replacement.Navigate("JOH+3:16");
				Assert.Equal("JOH+3:16", links.Last().URL);
				Assert.Equal("JOH+3:16", hovers.Skip(hovered).Single().Text);
			}
		}

		[Fact]
		public void AnAdLinkOpensTheAdSupportedTab()
		{
			GoogleTab google = new GoogleTab();
			using (Forms.Show(google))
			{
				// The ad document starts with an empty body.
				Assert.Equal("", ((mshtml.IHTMLDocument2)google.GoogleDocument).GetBody().GetInnerHTML());
				google.AddHTMLTab("KJV");
				google.SetActiveHTMLTab(0);
				Assert.Equal("KJV", google.CurrentHTMLTabPage.Text);

				// Setting an ad page URL counts as a clicked ad. It opens the URL in a tab renamed
				// "Ad Supported", and AdPageHTMLTab returns that tab.
				google.GoogleAdPageURL = "http://ads.example/click?adurl=http://shop.example";
				Assert.True(google.HasClickedAd);
				Assert.Equal("Ad Supported", google.CurrentHTMLTabPage.Text);
				Assert.StartsWith("http://ads.example/click?adurl=http://shop.example", google.CurrentHTMLTabPage.HTMLControl.Url);
				Assert.Same(google.CurrentHTMLTabPage, google.AdPageHTMLTab());

				// Hiding the ad area resets the ad URL to about:blank.
				google.HideGoogle = true;
				Assert.Equal("about:blank", google.GoogleAdPageURL);
			}
		}

		[Fact]
		public void BookNavigatorListsTheCurrentBibleAndRaisesSelections()
		{
			// The tree reads the Bible, book and chapter from Preferences when it is shown.
			Preferences.Instance.LastBibleViewed = BibleTests.IndexOf("KJV");
			Preferences.Instance.LastBookViewed = 42;
			Preferences.Instance.LastChapterViewed = 21;
			BibleTree tree = new BibleTree();
			List<OnChapterSelectedArgs> selections = new List<OnChapterSelectedArgs>();
			tree.OnChapterSelected = delegate(object source, OnChapterSelectedArgs e) { selections.Add(e); };
			using (Forms.Show(tree))
			{
				// Tags are "book:chapter". When shown, the tree selects the book node "42:0", not
				// chapter 21.
				Assert.Equal("42:0", tree.SelectedNode.Tag);
				Assert.Equal(66, tree.Nodes.Count);
				Assert.Equal("Genesis", tree.Nodes[0].Text);
				// John, at index 42, has 21 chapter nodes.
				Assert.Equal(21, tree.Nodes[42].Nodes.Count);

				selections.Clear();
				// Picking a chapter node raises one selection and stores that chapter in
				// Preferences.
				tree.SelectedNode = tree.Nodes[42].Nodes[2];
				Assert.Equal(new[] { 42, 2 }, new[] { selections.Single().Book, selections.Single().Chapter });
				Assert.Equal(2, Preferences.Instance.LastChapterViewed);

				// ForceBookChapter moves the selection without raising an event, so the count
				// stays at one.
				tree.ForceBookChapter(0, 2);
				Assert.Equal("0:2", tree.SelectedNode.Tag);
				Assert.Single(selections);

				// Changing the Bible reloads the book names in that Bible's language.
				tree.Bible = BibleTests.IndexOf("French LSG");
				Assert.Equal("Genèse", tree.Nodes[0].Text);
			}
		}

		[Fact]
		public void HistoryListIsNewestFirstAndRaisesSelections()
		{
			Preferences pref = Preferences.Instance;
			pref.LastBibleViewed = BibleTests.IndexOf("KJV");
			pref.ClearHistory();
			pref.AddMyHistory(0, 0);
			pref.AddMyHistory(42, 2);
			HistoryTree tree = new HistoryTree();
			List<OnHistorySelectedArgs> selections = new List<OnHistorySelectedArgs>();
			tree.OnHistorySelected = delegate(object source, OnHistorySelectedArgs e) { selections.Add(e); };
			using (Forms.Show(tree))
			{
				// Newest first, with the chapter shown one-based: the stored 42:2 appears as "John
				// 3".
				Assert.Equal(new[] { "John 3", "Genesis 1" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
				tree.SelectedNode = tree.Nodes[1];
				// Selecting the second node raises its stored book and chapter, 0 and 0.
				Assert.Equal(new[] { 0, 0 }, new[] { selections.Last().Book, selections.Last().Chapter });
			}
		}

		[Fact]
		public void FolderTreeChecksCascadeAndSelectionGivesTheText()
		{
			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(Path.Combine(root, "Sermons"));
			File.WriteAllText(Path.Combine(root, "notes.txt"), "my notes");
			File.WriteAllText(Path.Combine(root, "Sermons", "grace.htm"), "<p>grace</p>");
			RecursiveFolderTree tree = new RecursiveFolderTree(new DirectoryInfo(root));
			List<OnNodeSelectedArgs> selections = new List<OnNodeSelectedArgs>();
			tree.OnNodeSelected = delegate(object source, OnNodeSelectedArgs e) { selections.Add(e); };
			using (Forms.Show(tree))
			{
				// File nodes show the name without its extension.
				Assert.Equal(new[] { "notes", "Sermons" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
				TreeNode sermons = tree.Nodes[1];
				// Nodes start checked, and unchecking a folder also unchecks its children.
				Assert.True(sermons.Nodes[0].Checked);
				sermons.Checked = false;
				Assert.False(sermons.Nodes[0].Checked);

				tree.Focus();
				tree.SelectedNode = tree.Nodes[0];
				// Selecting a file node raises its text, while a folder node raises an empty
				// string.
				Assert.Equal("my notes", selections.Single().FullText);
				tree.SelectedNode = sermons;
				Assert.Equal("", selections.Last().FullText);
			}
		}

		[Fact]
		public void SearchResultsAreGroupedAndRaiseSelections()
		{
			SearchResultTree tree = new SearchResultTree();
			List<OnSearchResultSelectedArgs> selections = new List<OnSearchResultSelectedArgs>();
			tree.OnSearchResultSelected = delegate(object source, OnSearchResultSelectedArgs e) { selections.Add(e); };
			using (Forms.Show(tree))
			{
				tree.AddChildNode("Genesis", "1:1", "GEN+1:1");
				tree.AddChildNode("John", "3:16", "JOH+3:16");
				// Children are grouped under a parent named by the book. "GENESIS" joins
				// "Genesis", so book names match ignoring case and the first spelling is kept.
				tree.AddChildNode("GENESIS", "1:3", "GEN+1:3");
				Assert.Equal(new[] { "Genesis", "John" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
				Assert.Equal(2, tree.Nodes[0].Nodes.Count);
				Assert.Empty(selections);

				// ForceTagOpen selects the child with that tag without raising an event.
				tree.ForceTagOpen("JOH+3:16");
				Assert.Equal("3:16", tree.SelectedNode.Text);
				Assert.Empty(selections);

				tree.SelectedNode = tree.Nodes[0].Nodes[1];
				// Setting SelectedNode directly raises the child's tag.
				Assert.Equal("GEN+1:3", selections.Single().Tag);
			}
		}
	}
}
