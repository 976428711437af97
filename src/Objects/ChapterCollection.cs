/*
 * Holds the Chapter objects of one book of one Bible, creating as many as the count-per-book table
 * gives for that book, and passes each chapter's history event on as its own.
 */
using System;
using System.Data.OleDb;

namespace Core.Objects
{
	public class ChapterCollection : Common.TypedCollection 
	{
		
		#region Events
        public event Common.MessageEventHandler OnHistoryUpdate;
	    #endregion

		private OleDbConnection cn = null;
		private int bookID = 0;
		private int bibleID = 0;
		/// <summary>
		/// Comma-separated counts read by book index; the entry at bookID sets how many Chapter
		/// objects the constructor creates.
		/// </summary>
		private string  chapterPerBook = "50,40,27,36,34,24,21,4,31,24,22,25,29,36,10,13,10,42,150,31,12,8,66,52,5,48,12,14,3,9,1,4,7,3,3,3,2,14,4,28,16,24,21,28,16,16,13,6,6,4,4,5,3,6,4,3,1,13,5,5,3,5,1,1,1,22";
			
		public ChapterCollection(OleDbConnection connection,int BibleID,int BookID)
		{
			cn = connection;
			bookID = BookID;
			bibleID = BibleID;
			int numchapters  =  int.Parse(chapterPerBook.Split(',')[bookID]);
			for (int x = 0; x < numchapters ; x++)
			{
				Chapter Chapter = new Chapter(cn,bibleID, bookID,x );
                Chapter.OnHistoryUpdate += new Common.MessageEventHandler(this.chapter_OnHistoryUpdate);
				Add(Chapter);
			}

		}


		public Chapter this[int index] 
		{
			get 
			{
				// A null slot is refilled with a new Chapter, which is not subscribed to the
				// history event.
				if (List[index] == null)
					List[index] = new Chapter(cn,bibleID, bookID,index);
				return (Chapter)List[index];
				
			}
		}

		public void CopyTo(Chapter[] objArray)
			{
				// this won't work for a partial array
				int xPos=0;
				// Copying starts at the first null slot of the target, or at 0 if it has none.
				for (int x=0;x < objArray.Length;x++)
					if (objArray[x] == null)
					{
						xPos = x;
						break;
					}
				List.CopyTo(objArray,xPos);
			}

		public  void Add(Chapter Chapter)	
		{
			List.Add(Chapter);
		}

		public  void Remove(Chapter Chapter)
		{
			List.Remove(Chapter);
		}
		public void ClearCollection()
		{
			List.Clear();
		}

        private void chapter_OnHistoryUpdate(object source, Common.MessageEventArgs e)
        {
            // Passes the event on with the collection as the sender.
            if (this.OnHistoryUpdate != null)
                this.OnHistoryUpdate(this, e);
        }
	}
}
