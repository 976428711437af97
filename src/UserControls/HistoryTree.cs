/*
 * A TreeView that lists the reading history in Preferences as book-and-chapter nodes and reports a
 * picked node through OnHistorySelected. The constructor reads the last Bible, book and chapter
 * from Preferences and builds the list with UpdateMainFormTreeView. Each node's Tag holds the
 * zero-based 'book:chapter' pair that the AfterSelect handler parses back. Selecting a node stores
 * the position in Preferences and raises the event. DisableEvents, which
 * ClearandRefreshStructureForPreferenceChange sets during a rebuild, suppresses both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Core.Common;
using Core.Objects;

namespace Core.UserControls
{
    public class HistoryTree : TreeView
    {
        #region Class Member Declarations

        /// <summary>
        /// A public delegate field called on selection; with no handler, selecting a node changes
        /// nothing, not even Preferences.
        /// </summary>
        public OnHistorySelectedHandler OnHistorySelected = null;

        private bool disableEvents = false;
        private int bible = 0;
        private int book = 0;
        private int chapter = 0;
        private LanguageType currentLanguage = LanguageType.English;
        private BibleCollection bibleCollection = null;
        private Preferences pref = Preferences.Instance;

        #endregion

        #region Constructors 

        /// <summary>
        /// The bible, book and chapter fields are filled from Preferences here. iLocation records
        /// the last step reached; for example, a failure after book and chapter are read is
        /// rethrown as 'HistoryTree Location 4.1', wrapping the original. It is a decimal so that
        /// 4.1 can sit between 4 and 5.
        /// </summary>
        public HistoryTree(int Bible, int Book, int Chapter)
        {
            decimal iLocation = 0;
            this.BorderStyle = BorderStyle.None;
            this.Dock = DockStyle.Fill;
            this.HideSelection = false;
            this.Indent = 19;
            this.Location = new Point(0, 0);
            this.Name = "tvHistory";
            this.ShowLines = false;
            this.ShowPlusMinus = false;
            this.ShowRootLines = false;
            this.Size = new Size(194, 160);
            iLocation = 1;

            try
            {
                iLocation = 2;

                // In the designer no handler is attached and nothing is loaded.
                if (!this.DesignMode)
                {
                    iLocation = 3;
                    this.AfterSelect += new TreeViewEventHandler(HistoryTree_AfterSelect);
                    bibleCollection = BibleCollection.Instance;
                    bible = pref.LastBibleViewed;
                    iLocation = 4;
                    book = pref.LastBookViewed;
                    chapter = pref.LastChapterViewed;
                    iLocation = 4.1M;
                    // The language is taken from the collection only when the stored index is in
                    // range; otherwise it stays English.
                    if (bibleCollection != null && bibleCollection.Count > bible)
                    {
                        currentLanguage = bibleCollection[bible].Language;
                    }
                    iLocation = 5;

                    UpdateMainFormTreeView();
                }
            }
            catch (Exception exLocation)
            {
                throw new Exception("HistoryTree Location " + iLocation.ToString() , exLocation);
            }
        }

        public HistoryTree()
            : this(0, 0, 0)
        {
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Rebuilds all nodes from MyHistory in its order, and returns without touching the tree
        /// when there is no history. Book names come from the short list, or from the long list in
        /// the language of the Bible at index bible.
        /// </summary>
        public void UpdateMainFormTreeView()
        {

            try
            {
                if (Preferences.Instance.MyHistory == null)
                {
                    return;
                }

                Bible b = bibleCollection[bible];

                if (this != null && this.Nodes != null)
                {
                    this.Nodes.Clear();
                }
                // Tag reads 'Loading' while nodes are rebuilt and is reset to empty only on
                // success; an exception after this point is published and leaves Tag as 'Loading'.
                this.Tag = "Loading";

                string[] BookNames;
                if (pref.BookNameSizeType == BookNameSizeType.Short)
                {
                    BookNames = Config.ShortBookNames;
                }
                else
                {
                    BookNames = Config.LongBookNames(b.Language);
                }

                TreeNode[] tn = new TreeNode[Preferences.Instance.MyHistory.Count];

                int iCount = 0;
                foreach (Preferences.History.Item item in Preferences.Instance.MyHistory)
                {
                    // Chapters are stored zero-based and shown one-based. Example: Book 4, Chapter
                    // 0 shows BookNames[4] followed by ' 1', with Tag '4:0'.
                    TreeNode tnchild = new TreeNode(String.Format("{0} {1}", BookNames[item.Book], item.Chapter + 1));
                    tnchild.Tag = String.Format("{0}:{1}", item.Book, item.Chapter);
                    tnchild.ImageIndex = 2;
                    tnchild.SelectedImageIndex = 2;
                    tn[iCount] = tnchild;
                    iCount++;
                }
                // All nodes are added in a single AddRange call.
                this.Nodes.AddRange(tn);
                this.Tag = "";
            }
            catch (Exception ex)
            {
                ExceptionPublisher.Publish(ex, "History UpdateMainFormTreeView");
            }
        }

        public int Bible
        {
            get
            {
                return bible;
            }
            set
            {
                bible = value;
            }
        }

        public int Book
        {
            get
            {
                return book;
            }
            set
            {
                book = value;
            }
        }

        public int Chapter
        {
            get
            {
                return chapter;
            }
            set
            {
                chapter = value;
            }
        }

        public bool DisableEvents
        {
            get
            {
                return disableEvents;
            }
            set
            {
                disableEvents = value;
            }
        }

        /// <summary>
        /// Clears and rebuilds with events off, so selection changes during the rebuild raise
        /// nothing. UpdateMainFormTreeView catches its own exceptions, so the flag is turned back
        /// on even when the rebuild fails.
        /// </summary>
        public void ClearandRefreshStructureForPreferenceChange()
        {
            disableEvents = true;
            this.Nodes.Clear();
            UpdateMainFormTreeView();
            disableEvents = false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Parses the node's 'book:chapter' Tag back into zero-based numbers and keeps them in the
        /// fields and in Preferences, together with the current bible. It then raises
        /// OnHistorySelected with the same three values.
        /// </summary>
        private void HistoryTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (disableEvents)
            {
                return;
            }

            if (OnHistorySelected != null)
            {
                book = Int32.Parse(e.Node.Tag.ToString().Split(':')[0]);
                chapter = Int32.Parse(e.Node.Tag.ToString().Split(':')[1]);

                pref.LastBibleViewed = bible;
                pref.LastBookViewed = book;
                pref.LastChapterViewed = chapter;
                OnHistorySelected(this, new OnHistorySelectedArgs(bible, book, chapter));
            }
        }


        #endregion
    }

    public delegate void OnHistorySelectedHandler(object source, OnHistorySelectedArgs e);

    /// <summary>
    /// Carries the bible index and the zero-based book and chapter of the picked history entry.
    /// </summary>
    public class OnHistorySelectedArgs : EventArgs
    {
        private int bible = 0;
        private int book = 0;
        private int chapter = 0;

        public OnHistorySelectedArgs(int Bible, int Book, int Chapter)
        {
            bible = Bible;
            book = Book;
            chapter = Chapter;
        }

        public int Bible
        {
            get
            {
                return bible;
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
    }
}
