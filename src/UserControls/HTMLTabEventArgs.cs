/*
 * Declares the delegates, the page-type enum and the event-argument classes that HTMLTabPage and
 * HTMLTab use to pass link clicks, hovers and tab changes upward. OnClickHTMLLinkEventArgs fills
 * in book, chapter and verse by parsing its URL whenever no book is given.
 * OnSelectedHTMLTabChangedArgs carries both pages of a tab change along with a page type.
 */
using System;
using Janus.Windows.UI.Tab;
using Core.Common;


namespace Core.UserControls
{
    public delegate void OnSelectedHTMLTabChangedHandler(object source, OnSelectedHTMLTabChangedArgs e);
    public delegate void OnClickHTMLLinkEventHandler(object source,  OnClickHTMLLinkEventArgs e);
    public delegate void OnHoverEventHandler(object source, OnHoverEventArgs e);

    /// <summary>
    /// The kind of content a page shows; Other is the default for pages and event args, and HTMLTab
    /// forwards hovers only for Com, Ref and Search.
    /// </summary>
    public enum HTMLTabPageType
    {
        Other,
        Bible,
        Com,
        Ref,
        Search
    }

    public class OnClickHTMLLinkEventArgs : EventArgs
    {
        private string url = "";
        private string tla = "";
        private HTMLTabPageType pageType = HTMLTabPageType.Other;
        private int book = -1;
        private int chapter = -1;
        private int verse = -1;
        private string uniqueID = "";

        /// <summary>
        /// Stores the values as given. When Book is -1, it then replaces book, chapter and verse
        /// with VerseParse's result on the URL if that parse succeeds; on failure they keep the
        /// passed values. For Com and Ref links the three slots hold page, line and column.
        /// </summary>
        public OnClickHTMLLinkEventArgs(string URL, HTMLTabPageType PageType, int Book, int Chapter, int Verse,string TLA,string UniqueID)
        {
            url = URL;
            pageType = PageType;
            book = Book;
            chapter = Chapter;
            verse = Verse;
            tla = TLA;
            uniqueID = UniqueID;
                if (Book == -1)
                {
                   VerseParse v = new VerseParse(url);
                    if (v.Successful )
                    {
                        book = v.Book;
                        chapter = v.Chapter;
                        verse = v.Verse;
                    }
                }
        }

        /// <summary>
        /// Always attempts the verse parse, since Book is -1; HTMLTabPage uses this form for every
        /// raw click.
        /// </summary>
        public OnClickHTMLLinkEventArgs(string URL, HTMLTabPageType PageType)
            : this(URL, PageType, -1, -1, -1,"","")
        {
        }

        public string URL
        {
            get
            {
                return url;
            }
        }

        public int Book
        {
            get
            {
                return book;
            }
        }

        public int Chapter
        {
            get
            {
                return chapter;
            }
        }

        public int Verse
        {
            get
            {
                return verse;
            }
        }

        public string TLA
        {
            get
            {
                return tla;
            }
        }

        public string UniqueID
        {
            get
            {
                return uniqueID;
            }
        }

        public HTMLTabPageType HTMLTabPageType
        {
            get
            {
                return pageType;
            }
        }
    }

    public class OnSelectedHTMLTabChangedArgs : EventArgs
    {
        private HTMLTabPage oldTab = null;
        private HTMLTabPage newTab = null;
        private HTMLTabPageType pageType = HTMLTabPageType.Other;

        /// <summary>
        /// PageType is passed separately from the pages; HTMLTab supplies the new page's type.
        /// </summary>
        public OnSelectedHTMLTabChangedArgs(HTMLTabPageType PageType, HTMLTabPage OldTab, HTMLTabPage NewTab)
        {
            oldTab = OldTab;
            newTab = NewTab;
            pageType = PageType;
        }

        public HTMLTabPageType HTMLTabPageType
        {
            get
            {
                return pageType;
            }
        }

        public HTMLTabPage OldTab
        {
            get
            {
                return oldTab;
            }
        }

        public HTMLTabPage NewTab
        {
            get
            {
                return newTab;
            }
        }
    }
}
