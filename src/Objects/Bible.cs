using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using Core.Common;
using Core.Data;

namespace Core.Objects
{
	/// <summary>
	/// One installed Bible file. Its names and language come from BibleInfo; its books and
	/// chapters are made on first use, because each Chapter looks its Bible up in
	/// BibleCollection, which is still being built while its Bibles are constructed.
	/// </summary>
	public class Bible
	{
		// Raised when any chapter of this Bible adds to the history.
		public event MessageEventHandler OnHistoryUpdate;

		private OleDbConnection cn = null;
		private int bibleID = 0;
		private BibleInfo info = null;
		private Book[] books = null;

		public Bible(string file, int bibleID)
		{
			this.info = BibleInfo.GetBibleInfo(file);
			this.cn = ConnectionHelper.GetConnection(file);
			this.bibleID = bibleID;
		}

		public string BibleNameLong
		{
			get { return info.BibleNameLong; }
		}

		public string BibleNameShort
		{
			get { return info.BibleNameShort; }
		}

		public LanguageType Language
		{
			get { return info.Language; }
		}

		public string MetaLangTagToAdd
		{
			get { return info.MetaLangTagToAdd; }
		}

		public bool IsAsian
		{
			get { return info.IsAsian; }
		}

		/// <summary>
		/// The 66 books, zero-based from Genesis.
		/// </summary>
		public Book[] Books
		{
			get
			{
				if (books == null)
				{
					books = new Book[66];
					for (int bookID = 0; bookID < books.Length; bookID++)
					{
						books[bookID] = new Book(new ChapterCollection(cn, bibleID, bookID));
						books[bookID].Chapters.OnHistoryUpdate += new MessageEventHandler(chapters_OnHistoryUpdate);
					}
				}
				return books;
			}
		}

		/// <summary>
		/// The chapter count of each book, zero-based from Genesis.
		/// </summary>
		public int[] ChaptersPerBook
		{
			get
			{
				int[] counts = new int[Books.Length];
				for (int bookID = 0; bookID < counts.Length; bookID++)
				{
					counts[bookID] = Books[bookID].Chapters.Count;
				}
				return counts;
			}
		}

		/// <summary>
		/// The first table of the results of the SQL run on this Bible's file.
		/// </summary>
		public DataTable GetDataTable(string sql)
		{
			return SqlHelper.ExecuteDataset(cn, CommandType.Text, sql).Tables[0];
		}

		/// <summary>
		/// Takes the one-based numbers that GeneralTools.GetBookChapter gives and returns the
		/// reference and the verse as plain text, e.g. "John 3:16 For God so loved..."; "" when
		/// the book is unknown (0).
		/// </summary>
		public string GetVerseRangeInClearText(int book, int chapter, int verse)
		{
			if (book < 1)
			{
				return "";
			}
			DataSet ds = new DataSet();
			using (OleDbCommand cmd = new OleDbCommand("select body from tblMain where book=? and chapter=? and verse=?", cn))
			{
				cmd.Parameters.AddWithValue("@book", book);
				cmd.Parameters.AddWithValue("@chapter", chapter);
				cmd.Parameters.AddWithValue("@verse", verse);
				new OleDbDataAdapter(cmd).Fill(ds);
			}
			string text = "";
			if (ds.Tables[0].Rows.Count > 0)
			{
				text = Regex.Replace(ds.Tables[0].Rows[0][0].ToString(), "<[^>]*>", "");
			}
			return string.Format("{0} {1}:{2} {3}", Config.LongBookNames(Language)[book - 1], chapter, verse, text);
		}

		private void chapters_OnHistoryUpdate(object source, MessageEventArgs e)
		{
			if (OnHistoryUpdate != null)
				OnHistoryUpdate(this, e);
		}
	}

	/// <summary>
	/// One book of a Bible.
	/// </summary>
	public class Book
	{
		private ChapterCollection chapters = null;

		public Book(ChapterCollection chapters)
		{
			this.chapters = chapters;
		}

		public ChapterCollection Chapters
		{
			get { return chapters; }
		}
	}
}
