using System;
using Core.Common;

namespace Core.UserControls
{
	/// <summary>
	/// Parses a link text such as "JOH+3:16" or "GENESIS+1:3" with GeneralTools.GetBookChapter.
	/// Book, Chapter and Verse are zero-based like the object model, and -1 when the text names
	/// no book or cannot be parsed.
	/// </summary>
	public class VerseParse
	{
		private bool successful = false;
		private int book = -1;
		private int chapter = -1;
		private int verse = -1;

		public VerseParse(string text)
		{
			try
			{
				int bookID, chapterID, verseID;
				GeneralTools.GetBookChapter(text, out bookID, out chapterID, out verseID);
				if (bookID > 0)
				{
					successful = true;
					book = bookID - 1;
					chapter = chapterID - 1;
					verse = verseID - 1;
				}
			}
			catch
			{
			}
		}

		public bool Successful
		{
			get { return successful; }
		}

		public int Book
		{
			get { return book; }
		}

		public int Chapter
		{
			get { return chapter; }
		}

		public int Verse
		{
			get { return verse; }
		}
	}
}
