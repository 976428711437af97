/*
 * Exercises the program's study tools end to end against installed data: commentaries, the
 * personal notes file, topic and word dictionaries, the gospel story tree, Bible, commentary and
 * Strong's searches, and the morning and evening readings. Book and chapter arguments are
 * zero-based, so (42, 2) means John 3, while rendered links and stored rows use one-based numbers.
 * Several tests change shared singletons or files on disk (notes, preferences, the Strong's file)
 * and put them back in finally blocks.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Core.Common;
using Core.Objects;
using Core.Search;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// Tests in one xUnit collection run one at a time, which matters because these tests change
	/// shared singletons and files that other tests read.
	/// </summary>
	[Collection("Core")]
	public class ToolTests
	{
		private static Commentary Commentary(string tla)
		{
			return CommentaryCollection.Instance[CommentaryCollection.Instance.CommentaryOrdinal(tla)];
		}

		private static Reference Reference(string tla)
		{
			return ReferenceCollection.Instance[ReferenceCollection.Instance.ReferenceOrdinal(tla)];
		}

		[Fact]
		public void CommentariesRenderTheirChapters()
		{
			// The first slot is the personal notes commentary, which the notes test reaches as
			// Instance[0].
			Assert.Equal("MyNotes", CommentaryCollection.Instance[0].TLA);
			Assert.Equal(6, CommentaryCollection.Instance.Count);
			Assert.Equal(-1, CommentaryCollection.Instance.CommentaryOrdinal("NONE"));

			Assert.Matches("<table class='MainVerse'><tr><td>[^<]*grace[^<]*</td></tr></table>", Commentary("MHC").GetCommentaryHTML(42, 2));
			// Book 40 with chapter 0 has no Matthew Henry entry, so the placeholder text comes
			// back instead of a table.
			Assert.Contains("This commentary contains no entries for this chapter.", Commentary("MHC").GetCommentaryHTML(40, 0));

			string jfb = Commentary("JFB").GetCommentaryHTML(42, 2);
			Assert.Contains("<tr><td valign=top>Overview</td>", jfb);
			Assert.Contains("<a href='John+3:16'>3:16</a>", jfb);

			string tsk = Commentary("TSK").GetCommentaryHTML(42, 2);
			Assert.Contains("<a href=\"#16\">3:16</a>", tsk);
			Assert.Contains("<a name='16'>John 3:16</a></td><td valign='top'>Ro 5:8; 1Jo 4:9</td>", tsk);

			Assert.Contains("<a href='JOH+3:16'>Verse 16</a>&nbsp;<span class=title>For God so loved</span>", Commentary("RWP").GetCommentaryHTML(42, 2));
			// Book 0 is Genesis, so a New Testament-only commentary answers with a notice instead
			// of entries.
			Assert.Contains("is a New Testament commentary only.", Commentary("RWP").GetCommentaryHTML(0, 0));
			Assert.Contains("John+3:16", Commentary("SME").GetCommentaryHTML(42, 2));
		}

		[Fact]
		public void NotesAreSavedReadBackAndFound()
		{
			Commentary notes = CommentaryCollection.Instance[0];
			// Deletes the notes file so the test starts from no notes. The first AddUpdateANote
			// must then create it.
			File.Delete(Config.NotesPath);
			GeneralTools.AddUpdateANote(42, 2, "<b>first\tnote</b>");
			// The tab inside the note is removed on save, so "first\tnote" reads back as
			// "firstnote".
			Assert.Equal("<b>firstnote</b>", GeneralTools.GetANote(42, 2));
			// Appends a line whose book field is not a number. The calls after it must still add,
			// replace and read notes.
			File.AppendAllText(Config.NotesPath, "x\t1\tbroken\n");
			GeneralTools.AddUpdateANote(0, 0, "<i>Genesis note</i>");
			// Writing the same book and chapter again replaces the earlier note; it does not add a
			// second one.
			GeneralTools.AddUpdateANote(42, 2, "<b>My note on John</b>");

			Assert.Equal("<b>My note on John</b>", GeneralTools.GetANote(42, 2));
			Assert.Equal("<i>Genesis note</i>", GeneralTools.GetANote(0, 0));
			Assert.Equal("<b>My note on John</b>", notes.GetCommentaryHTML(42, 2));
			// A chapter with no note gives a prompt to create one, not an empty string.
			Assert.Contains("You have not yet created a note", GeneralTools.GetANote(1, 0));

			DataTable found = notes.GetDataTable("body like '%note on%'");
			Assert.Single(found.Rows);
			// The row holds one-based numbers: the note saved for (42, 2) is stored as book 43,
			// chapter 3.
			Assert.Equal(new object[] { 43, 3, "<b>My note on John</b>" }, found.Rows[0].ItemArray);
		}

		[Fact]
		public void TopicDictionariesRenderTheirEntries()
		{
			Assert.Equal(new[] { "EBD", "HBD", "NTB", "SBD", "TTT" }, ReferenceCollection.Instance.Cast<Reference>().Take(5).Select(r => r.TLA));
			Reference easton = Reference("EBD");
			// Chapter-based lookup, so (0, 0) gives Easton's entries for Genesis 1. Names lists
			// those entries in the order shown.
			string html = easton.GetReferenceHTML(0, 0);
			Assert.Contains("<td>Genesis 1</td>", html);
			Assert.Contains("<strong>Creation</strong>", html);
			Assert.Contains("<strong>Light</strong>", html);
			Assert.Equal(new ArrayList { "Creation", "Light" }, easton.Names);

			Assert.Contains("<strong>Love</strong>", easton.GetReferenceHTMLByUniqueID("Love"));
			// An entry can be found by its name or by its numeric id; 102 is Easton's id, which
			// ReferenceAuthors also reports.
			Assert.Contains("<strong>Love</strong>", easton.GetReferenceHTMLByUniqueID("102"));
			Assert.Contains("No entries found for this chapter.", Reference("HBD").GetReferenceHTML(0, 0));
		}

		[Fact]
		public void WordDictionariesRenderTheirEntries()
		{
			Reference vine = Reference("VIN");
			Assert.Contains("<td>Love</td></tr></table><table class=MainVerse><tr><td>", vine.GetReferenceHTML("Love"));
			Assert.Contains("Grace", vine.Names.Cast<string>());

			Reference strongs = Reference("STR");
			// The third argument is a zero-based verse, so 15 is John 3:16. Verse index 16 has no
			// Strong's entry and gives the not-found message.
			string html = strongs.GetReferenceHTML(42, 2, 15);
			Assert.Contains("<td>John 3:16</td>", html);
			Assert.Contains("<b><i>agapao</i></b>", html);
			Assert.Contains("<tr><td>love</td><td>135</td></tr>", html);
			Assert.Equal(new ArrayList { "God", "loved" }, strongs.Names);
			Assert.Equal("Strong's entry not found.", strongs.GetReferenceHTML(42, 2, 16));

			string names = Reference("KJN").GetReferenceHTML("Ab");
			// A prefix lookup: only names starting with "Ab" are listed, joined by a bold middle
			// dot, so "Aaron" is left out.
			Assert.Contains("Abel <b>·</b> Abraham", names);
			Assert.DoesNotContain("Aaron", names);
			Assert.Contains("<b>Firmament</b>", Reference("KJD").GetReferenceHTML(0, 0));
			Assert.Contains("<b>Abraham</b>", Reference("ISB").GetReferenceHTML("ABR"));
		}

		[Fact]
		public void StoriesFormATreeAndShowTheirVerses()
		{
			TreeView tree = new TreeView();
			Story story = new Story();
			story.BuildTreeView(tree);
			// The tree's top level holds the story categories, and each story node keeps its id in
			// Tag.
			Assert.Equal(new[] { "Teachings", "Conversations" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
			TreeNode beatitudes = tree.Nodes[0].Nodes[0];
			Assert.Equal("The Beatitudes", beatitudes.Text);

			// The story's verse text is expected in KJV wording, so the shared last-viewed Bible
			// is set to KJV first.
			Preferences.Instance.LastBibleViewed = BibleTests.IndexOf("KJV");
			// The first argument picks the gospel. 1 gives Matthew's Beatitude verses, and 2 gives
			// a note that Mark does not record the story.
			string html = story.GetStoryHTML(1, Convert.ToInt32(beatitudes.Tag), beatitudes.Text);
			Assert.Contains("<td>The Beatitudes</font></td>", html);
			Assert.Contains("<b>5:3</b> Blessed are the poor in spirit", html);
			Assert.Contains("<b>5:5</b> Blessed are the meek", html);
			Assert.Contains("Story not recorded by Mark", story.GetStoryHTML(2, 2, "The Beatitudes"));
		}

		[Fact]
		public void BibleSearchFindsHighlightsAndLimits()
		{
			SearchHelper search = new SearchHelper();
			int kjv = BibleTests.IndexOf("KJV");

			string html = search.SearchBooks(QueryType.AllWords, "God  loved", kjv);
			Assert.Contains("(1 found)", html);
			Assert.Contains("<a href='JOH+3:16'>JOH 3:16</a></td><td>For <span class=SearchResult>God</span> so <span class=SearchResult>loved</span>", html);
			Assert.Contains("(1 found)", search.SearchBooks(QueryType.AllWords, "God" + new string(' ', 20) + "loved", kjv));
			Assert.Contains("(2 found)", search.SearchBooks(QueryType.AnyWord, "light meek", kjv));
			Assert.Contains("'the earth' (3 found)", search.SearchBooks(QueryType.ExactPhrase, "the earth", kjv));
			// The string array limits the search to the listed book numbers, so "earth" matches
			// only once in them.
			Assert.Contains("(1 found)", search.SearchBooks(new[] { "40", "41" }, QueryType.AnyWord, "earth", kjv));
			Assert.Contains("No verses found.", search.SearchBooks(QueryType.AllWords, "nothing here", kjv));
			// A trailing space in the query does not stop the match.
			Assert.Contains("<a href='MT+5:4'>MT 5:4</a>", search.SearchBooks(QueryType.AnyWord, "mourn ", kjv));
			// The apostrophe is part of the phrase. The hit is shown upper-cased inside a
			// SearchResultBox span.
			Assert.Matches("(?s)'qu'il' \\(\\d+ found\\).*<span class=SearchResultBox>QU'IL</span>", search.SearchBooks(QueryType.ExactPhrase, "qu'il", BibleTests.IndexOf("French LSG")));

			int max = Preferences.Instance.MaxSearchResults;
			// Caps the results at 2 so a common word goes over the limit and the overflow notice
			// appears. The finally block restores the shared preference for later tests.
			Preferences.Instance.MaxSearchResults = 2;
			try
			{
				html = search.SearchBooks(QueryType.AnyWord, "the", kjv);
				Assert.Contains("(2 found)", html);
				Assert.Contains("More than 2 verses found.", html);
			}
			finally
			{
				Preferences.Instance.MaxSearchResults = max;
			}
		}

		[Fact]
		public void CommentarySearchLinksEachEntry()
		{
			SearchHelper search = new SearchHelper();
			string html = search.SearchCommentary(QueryType.AllWords, "loved", CommentaryCollection.Instance.CommentaryOrdinal("JFB"));
			Assert.Contains("(1 found)", html);
			Assert.Contains("<a href='JOH+3:16'>JOH 3:16</a><br>", html);
			// Each commentary hit links to its verse and, through a COM| link carrying the
			// commentary code, to the entry itself.
			Assert.Contains("<a href='COM|JFB-JOH+3:16'>Com</a>", html);
			Assert.Contains("'heaven loved' (1 found)", search.SearchCommentary(new[] { "43" }, QueryType.AnyWord, "heaven loved", CommentaryCollection.Instance.CommentaryOrdinal("JFB")));
			// Here the commentary is given by ordinal 1 directly, not looked up by code.
			Assert.Contains("No verses found.", search.SearchCommentary(QueryType.AnyWord, "nothing here", 1));
		}

		[Fact]
		public void TopicLookUpsFindTopicsAndTheirDictionaries()
		{
			SearchHelper search = new SearchHelper();
			// ReferenceWords returns matching topic words in the first column. The test sorts
			// them, so their row order is not checked.
			Assert.Equal(new[] { "Light", "Love" }, search.ReferenceWords("L").Rows.Cast<DataRow>().Select(r => (string)r[0]).OrderBy(s => s));
			Assert.Equal(new ArrayList { "301 - Torrey's Topical Index", "102 - Easton's Bible Dictionary", "202 - Nave's Topical Index" }, search.ReferenceAuthors("Love"));
			Assert.Equal(search.ReferenceAuthors("Love"), search.ReferenceAuthors("love"));
		}

		[Fact]
		public void StrongsEntriesAndTheNotInstalledMessage()
		{
			SearchHelper search = new SearchHelper();
			// Strong's lookups take a transliteration prefix or an entry number and return links
			// tagged with the language.
			Assert.Contains("<a href='GREEK|25'>agapao</a>", search.SearchStrongs("aga", AncientLanguage.Greek));
			Assert.Contains("<a href='HEBREW|1254'>bara'</a>", search.SearchStrongs("1254", AncientLanguage.Hebrew));
			Assert.Contains("to love", search.SingleStrongHtml(AncientLanguage.Greek, 25));
			string html = search.SingleStrongHtmlComprehensive(AncientLanguage.Hebrew, 1254);
			Assert.Contains("<b><i>bara'</i></b>", html);
			Assert.Contains("<tr><td>create</td><td>42</td></tr>", html);
			Assert.Contains("does not exist", search.SingleStrongHtmlComprehensive(AncientLanguage.Greek, 9999));

			// Moves the Strong's file aside to test the not-installed message, and the finally
			// block moves it back. A new SearchHelper is built after the move, so the earlier
			// instance plays no part.
			File.Move(Config.StrongsPath, Config.StrongsPath + ".away");
			try
			{
				search = new SearchHelper();
				Assert.StartsWith("Strong's Reference is not installed. Visit", search.SingleStrongHtml(AncientLanguage.Greek, 25));
				Assert.StartsWith("Strong's Reference is not installed. Visit", search.SingleStrongHtmlComprehensive(AncientLanguage.Greek, 25));
			}
			finally
			{
				File.Move(Config.StrongsPath + ".away", Config.StrongsPath);
			}
		}

		[Fact]
		public void MorningAndEveningReadingOfADate()
		{
			SearchHelper search = new SearchHelper();
			int book, chapter;
			// The same day gives one reading at 8:00 and another at 20:00. A date with no reading
			// sets both outputs to -1.
			search.MornEvenBookChapter(new DateTime(2026, 1, 1, 8, 0, 0), out book, out chapter);
			Assert.Equal(new[] { 43, 3 }, new[] { book, chapter });
			search.MornEvenBookChapter(new DateTime(2026, 1, 1, 20, 0, 0), out book, out chapter);
			Assert.Equal(new[] { 1, 1 }, new[] { book, chapter });
			search.MornEvenBookChapter(new DateTime(2026, 3, 3, 8, 0, 0), out book, out chapter);
			Assert.Equal(new[] { -1, -1 }, new[] { book, chapter });
		}
	}
}
