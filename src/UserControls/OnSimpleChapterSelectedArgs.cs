/*
 * Event arguments that carry a book and chapter number, both set in the constructor and readable
 * only through properties; the field defaults of 1 are always overwritten by the constructor.
 */
using System;

namespace Core.UserControls
{
    /// <summary>
    /// a simple class containing the book/chapter reference, 
    /// </summary>
    public class OnSimpleChapterSelectedArgs : System.EventArgs
    {
        private int book = 1;
        private int chapter = 1;

        public OnSimpleChapterSelectedArgs(int Book, int Chapter)
        {
            book = Book;
            chapter = Chapter;
        }

        public int Book
        {
            get { return book;}
        }

        public int Chapter
        {
            get { return chapter; }
        }
    }
}
