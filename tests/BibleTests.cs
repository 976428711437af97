/*
 * Checks the object model against the two installed Bibles, KJV and French LSG, through the shared
 * BibleCollection and Preferences singletons. Tests that change a preference, a highlight or the
 * collection put it back in a finally block, because later tests read the same instances.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Core.Common;
using Core.Objects;
using Core.UserControls;
using Core.UserControls.Popup;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// xUnit runs the tests of one collection one after another, so no two tests change the shared
	/// singletons at once.
	/// </summary>
	[Collection("Core")]
	public class BibleTests
	{
		/// <summary>
		/// The position in the collection is what Preferences takes as a Bible ID, e.g.
		/// LastBibleViewed or the compare IDs.
		/// </summary>
		internal static int IndexOf(string shortName)
		{
			return ((IList)BibleCollection.Instance).IndexOf(Find(shortName));
		}

		internal static Bible Find(string shortName)
		{
			// First throws when no Bible has this short name, which fails the test at once.
			return BibleCollection.Instance.Cast<Bible>().First(b => b.BibleNameShort == shortName);
		}

		private static Chapter Genesis1(string shortName)
		{
			Chapter chapter = Find(shortName).Books[0].Chapters[0];
			// The tests call this again after changing a preference, and one calls it in finally
			// only for this Clear, so each read of Genesis 1 comes after a Clear.
			chapter.Clear();
			return chapter;
		}

		[Fact]
		public void InstalledBiblesAreListedWithTheirInfo()
		{
			string[] tlas = BibleCollection.Instance.BibleTLAs;
			Array.Sort(tlas);
			Assert.Equal(new[] { "French LSG", "KJV" }, tlas);
			Bible[] bibles = new Bible[BibleCollection.Instance.Count];
			BibleCollection.Instance.CopyTo(bibles);
			// The finally block adds the same Bible objects back in their copied order, so IndexOf
			// keeps its values for the other tests.
			BibleCollection.Instance.ClearCollection();
			try
			{
				Assert.Empty(BibleCollection.Instance.BibleTLAs);
			}
			finally
			{
				foreach (Bible bible in bibles)
					BibleCollection.Instance.Add(bible);
			}
			Bible lsg = Find("French LSG");
			Assert.Equal("French (Louis Segond LSG)", lsg.BibleNameLong);
			Assert.Equal(LanguageType.French, lsg.Language);
			Assert.Equal(50, lsg.ChaptersPerBook[0]);
		}

		[Fact]
		public void ChapterIsReadInItsLanguageAndDisplayTypeAndAddedToHistory()
		{
			Preferences pref = Preferences.Instance;
			int historyEvents = 0;
			MessageEventHandler count = delegate { historyEvents++; };
			BibleCollection.Instance.OnHistoryUpdate += count;
			// History is cleared first so that ExistsInMyHistory proves this read added Genesis 1,
			// given zero-based as book 0, chapter 0.
			pref.ClearHistory();
			try
			{
				string html = Genesis1("French LSG").GetChapterHTML();
				Assert.Contains("<b>Genèse 1</b>", html);
				Assert.Contains("<a name='#1'>1</a></td><td>Au commencement, Dieu créa les cieux et la terre.</td>", html);
				Assert.True(pref.ExistsInMyHistory(0, 0));
				Assert.Equal(1, historyEvents);

				pref.ChapterDisplayType = ChapterDisplayType.OnlyVerseReferenceInOneBlock;
				html = Genesis1("French LSG").GetChapterHTML();
				Assert.Contains("<tr><td><superscript>3</superscript> Dieu dit: Que la lumière soit! Et la lumière fut.</td></tr>", html);
				// The second read of a chapter already in history is expected to raise no further
				// event.
				Assert.Equal(1, historyEvents);
			}
			finally
			{
				pref.ChapterDisplayType = ChapterDisplayType.EachLineHasFullReference;
				BibleCollection.Instance.OnHistoryUpdate -= count;
			}
		}

		[Fact]
		public void ReferenceLinksGoBelowOrRightOfEachVerse()
		{
			Preferences pref = Preferences.Instance;
			pref.ShowReferenceLinksUnderVerses = true;
			try
			{
				string html = Genesis1("KJV").GetChapterHTML();
				// With links below, they follow a br in the verse's own cell; in this data only
				// verse 1 has a TSK link.
				Assert.Contains("<td class=RefLinks>In the beginning God created the heaven and the earth.<br><a title=\"Strong's Numbers\" href='REF|STR-1:1:1'>STR</a> ", html);
				Assert.Contains("href='COM|TSK-1:1:1'>TSK</a>", html);
				Assert.DoesNotContain("COM|TSK-1:1:2'", html);

				pref.RefLinkDisplayType = ReferenceLinkDisplayType.Right;
				html = Genesis1("KJV").GetChapterHTML();
				Assert.Contains("<td>In the beginning God created the heaven and the earth.</td><td class=RefLinks><a title=\"Strong's Numbers\"", html);
			}
			finally
			{
				pref.ShowReferenceLinksUnderVerses = false;
				pref.RefLinkDisplayType = ReferenceLinkDisplayType.Below;
				Genesis1("KJV");
			}
		}

		[Fact]
		public void CompareModeShowsBothBiblesSideBySide()
		{
			Preferences pref = Preferences.Instance;
			pref.BibleCompareModeON = true;
			// Both IDs come from IndexOf, so the test does not depend on the order of the
			// collection.
			pref.BibleCompareMainBibleID = IndexOf("KJV");
			pref.BibleCompareMainToBibleID = IndexOf("French LSG");
			try
			{
				// Highlight color 1 is expected to render as the SearchResult class.
				Genesis1("KJV").SetHighlight("In the beginning God created the heaven and the earth.", 1);
				string html = Genesis1("KJV").GetChapterHTML();
				Assert.Contains("<td><span class=SearchResult>In the beginning God created the heaven and the earth.</span></font></td>", html);
				Assert.Contains("King James 1611</td>", html);
				Assert.Contains("French (Louis Segond LSG)</td>", html);
				Assert.Matches("<td>And God said, Let there be light: and there was light.</font></td>\\s*<td>Dieu dit: Que la lumière soit! Et la lumière fut.</font></td>", html);
			}
			finally
			{
				Genesis1("KJV").ClearHighlight();
				pref.BibleCompareModeON = false;
				pref.BibleCompareMainBibleID = 0;
				pref.BibleCompareMainToBibleID = 1;
			}
		}

		[Fact]
		public void ChapterAsTextHasOneTabbedLineAVerse()
		{
			// Zero-based indexes: book 42 and chapter 2 are John 3, the one-based 43 and 3 in the
			// lines' references.
			string text = Find("KJV").Books[42].Chapters[2].GetChapterInTabbedFormat();
			string[] lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(17, lines.Length);
			Assert.StartsWith("John 3:1\tThere was a man of the Pharisees", lines[0]);
			Assert.StartsWith("John 3:16\tFor God so loved the world", lines[15]);
			Assert.Contains("<a name='#16'>16</a></td><td>For God so loved the world", Find("KJV").Books[42].Chapters[2].GetChapterHTML());
		}

		[Fact]
		public void HighlightsAreStoredInTheFileShownAndCleared()
		{
			Bible kjv = Find("KJV");
			Chapter chapter = Genesis1("KJV");
			try
			{
				// The selection runs from verse 1 across the line break and verse number into
				// verse 2, so it is stored as two rows: verse 1 from 17, the length of "In the
				// beginning ", for the 11 characters of "God created", and verse 2 from 0 for the
				// 14 of "And the earth ".
				chapter.SetHighlight("God created\n2 And the earth", 3);
				DataTable stored = kjv.GetDataTable("select verse, StartHighLight, LengthHighLight, ColorHighLight from tblMain where book=1 and chapter=1 and StartHighLight is not null order by verse");
				Assert.Equal(2, stored.Rows.Count);
				// The color is stored as text, "3", not as a number.
				Assert.Equal(new object[] { 1, 17, 11, "3" }, stored.Rows[0].ItemArray);
				Assert.Equal(new object[] { 2, 0, 14, "3" }, stored.Rows[1].ItemArray);

				string html = chapter.GetChapterHTML();
				Assert.Contains("In the beginning <span class='ColorHighlight3'>God created</span> the heaven", html);
				Assert.Contains("<span class='ColorHighlight3'>And the earth </span>was without form", html);

				chapter.SetHighlight("And God said, Let there be light: and there was light.", 2);
				Assert.Contains("<span class='ColorHighlight2'>And God said, Let there be light: and there was light.</span>", chapter.GetChapterHTML());
			}
			finally
			{
				chapter.ClearHighlight();
			}
			Assert.DoesNotContain("ColorHighlight", chapter.GetChapterHTML());
		}

		[Fact]
		public void PopupShowsTheVerseFromTheLastViewedBible()
		{
			Preferences pref = Preferences.Instance;
			ucPopup popup = new ucPopup();
			// The popup reads the verse from the Bible at LastBibleViewed, and the book name comes
			// in that Bible's language.
			pref.LastBibleViewed = IndexOf("French LSG");
			popup.GetVerse("JOH+3:16");
			Assert.StartsWith("Jean 3:16 Car Dieu a tant aimé le monde", popup.Controls["lblText"].Text);

			pref.LastBibleViewed = IndexOf("KJV");
			popup.GetVerse("JOH+3:16");
			Assert.StartsWith("John 3:16 For God so loved the world", popup.Controls["lblText"].Text);
			// 0, 0 and -1 are what GetBookChapter gives for an unknown book, and any book below 1
			// gives an empty string.
			Assert.Equal("", Find("KJV").GetVerseRangeInClearText(0, 0, -1));
		}

		[Fact]
		public void VerseReferencesGiveBookChapterAndVerse()
		{
			int book, chapter, verse;
			GeneralTools.GetBookChapter("JOH+3:16", out book, out chapter, out verse);
			// GetBookChapter gives one-based numbers: John is book 43.
			Assert.Equal(new[] { 43, 3, 16 }, new[] { book, chapter, verse });
			GeneralTools.GetBookChapter("x/Genesis+1:3", out book, out chapter, out verse);
			// Text before the slash is skipped and full book names are accepted.
			Assert.Equal(new[] { 1, 1, 3 }, new[] { book, chapter, verse });
			GeneralTools.GetBookChapter("Revelation+22", out book, out chapter, out verse);
			// With no verse given, the verse is 1.
			Assert.Equal(new[] { 66, 22, 1 }, new[] { book, chapter, verse });
			GeneralTools.GetBookChapter("rut+1:1", out book, out chapter, out verse);
			Assert.Equal(new[] { 8, 1, 1 }, new[] { book, chapter, verse });
			GeneralTools.GetBookChapter("Song of Solomon+2:1-4", out book, out chapter, out verse);
			// A verse range gives its first verse.
			Assert.Equal(new[] { 22, 2, 1 }, new[] { book, chapter, verse });
			GeneralTools.GetBookChapter("NOBOOK+1:1", out book, out chapter, out verse);
			Assert.Equal(new[] { 0, 0, -1 }, new[] { book, chapter, verse });

			VerseParse parsed = new VerseParse("GENESIS+1:3");
			Assert.True(parsed.Successful);
			// VerseParse takes one off each number, so Genesis 1:3 becomes 0, 0, 2.
			Assert.Equal(new[] { 0, 0, 2 }, new[] { parsed.Book, parsed.Chapter, parsed.Verse });
			foreach (string text in new[] { "NOBOOK+1:1", "JOH" })
			{
				parsed = new VerseParse(text);
				// An unknown book and a text with no chapter both leave every field at -1.
				Assert.False(parsed.Successful);
				Assert.Equal(new[] { -1, -1, -1 }, new[] { parsed.Book, parsed.Chapter, parsed.Verse });
			}
		}
	}
}
