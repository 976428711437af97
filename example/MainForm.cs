using System;
using System.Windows.Forms;
using Core.Common;
using Core.Objects;
using Core.UserControls;

namespace Example
{
	/// <summary>
	/// The books of the current Bible on the left, one tab for each installed Bible on the right.
	/// Choosing a chapter shows it in the selected Bible's tab; another tab shows the same chapter
	/// in that Bible.
	/// </summary>
	public class MainForm : Form
	{
		private BibleTree bibleTree = new BibleTree();
		private HTMLTab htmlTab = new HTMLTab();

		public MainForm()
		{
			Text = "Bible reader example";
			Size = new System.Drawing.Size(900, 600);
			htmlTab.Dock = DockStyle.Fill;
			foreach (Bible bible in BibleCollection.Instance)
			{
				htmlTab.HTMLAddTabPage(bible.BibleNameShort, bible.BibleNameLong, HTMLTabPageType.Bible, null);
			}
			Controls.Add(htmlTab);
			Controls.Add(bibleTree);
			bibleTree.OnChapterSelected += new OnChapterSelectedHandler(bibleTree_OnChapterSelected);
			htmlTab.OnSelectedHTMLTabChanged += new OnSelectedHTMLTabChangedHandler(htmlTab_OnSelectedHTMLTabChanged);
		}

		private void ShowChapter()
		{
			Preferences pref = Preferences.Instance;
			htmlTab.HTMLCurrentHTMLText = BibleCollection.Instance[pref.LastBibleViewed]
				.Books[pref.LastBookViewed].Chapters[pref.LastChapterViewed].GetChapterHTML();
		}

		private void bibleTree_OnChapterSelected(object source, OnChapterSelectedArgs e)
		{
			ShowChapter();
		}

		private void htmlTab_OnSelectedHTMLTabChanged(object source, OnSelectedHTMLTabChangedArgs e)
		{
			ShowChapter();
		}

		[STAThread]
		public static void Main()
		{
			Application.Run(new MainForm());
		}
	}
}
