/*
 * Shows each book of the current Bible as a top-level tree node, with one child node per chapter,
 * and reports the user's chapter choice. Every node's Tag is 'bookIndex:chapterIndex', zero-based.
 * The after-select handler parses that tag back, stores it in Preferences and raises
 * OnChapterSelected, and building the event args also updates Preferences and history. The
 * starting bible, book and chapter come from Preferences. disableEvents is raised while the tree
 * is rebuilt or selected in code, so those selections raise no event.
 */
using System;
using System.Windows.Forms;
using Core.Objects;
using Core.Common;

namespace Core.UserControls
{
    /// <summary>
    /// Useful Class for binding tree view
    /// </summary>
    public class BibleTree : TreeView
    {
      
        /// <summary>
        /// While true, AfterSelect returns at once. It is set during rebuilds and in
        /// ForceBookChapter, so selections made in code are neither reported nor saved.
        /// </summary>
        bool disableEvents = false;
      
        /// <summary>
        /// The current position: a bible ID, plus zero-based book and chapter indexes that match
        /// the node tags.
        /// </summary>
        private int bible = 0;
        private int chapter = 0;
        private int book = 0;
        

        BibleCollection bibleCollection = null;
        LanguageType currentLanguage = LanguageType.English;
        Preferences pref = Preferences.Instance;

        public OnChapterSelectedHandler OnChapterSelected;

        /// <summary>
        /// Constructor
        /// </summary>
        public BibleTree(int Bible, int Book, int Chapter)
            : base()
        {
            // errpos records the last step reached and is written into the wrapped exception's
            // message.
            int errpos = 0;
            
            try
            {
               
                errpos = 1;
                this.BorderStyle = System.Windows.Forms.BorderStyle.None;
                this.Dock = System.Windows.Forms.DockStyle.Left;
                this.FullRowSelect = true;
                this.HideSelection = false;
                this.Indent = 19;
                this.Name = "tvNavigate";
                this.ShowLines = false;
                this.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.BibleTree_AfterSelect);

                errpos = 2;

                // Outside design mode the position comes from Preferences. A failed language
                // lookup is swallowed, leaving English.
                if (!DesignMode)
                {
                    errpos = 3;
                    bibleCollection = BibleCollection.Instance;

                    if (pref != null && bibleCollection != null)
                    {
                        errpos = 4;
                        bible = pref.LastBibleViewed;
                        book = pref.LastBookViewed;
                        chapter = pref.LastChapterViewed;
                    }
                    else
                    {
                        bible = 0;
                        book = 0;
                        chapter = 0;
                    }

                    try
                    {
                        errpos = 5;
                        currentLanguage = bibleCollection[bible].Language;
                    }
                    catch { }
                    errpos = 6;
                  
                }
            }
            catch (NullReferenceException errNull)
            {
                throw new Exception(string.Format("BibleTree {0} {1} {2} {3}", bible, book, chapter, errpos), errNull);
            }
            finally
            {
                errpos = 7;
                UpdateMainFormTreeView();
            }

        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BibleTree() : this(0, 0, 0)
        {

        }

        /// <summary>
        /// Updates The TreeView with bible book ordering 
        /// </summary>
        public void UpdateMainFormTreeView()
        {
             // Rebuilds the nodes for the current bible and reselects the stored position, with
             // events disabled throughout. Errors are published with the step number rather than
             // thrown.
             int errpos = 0;
            
            try
            {
                this.disableEvents = true;

                errpos = 1;

                Bible currBible = bibleCollection[bible];

                errpos = 2;

                // A tree that already has nodes is rebuilt only when the bible's language differs,
                // since the long book names depend on it. The finally block still re-enables
                // events after this early return.
                if (base.Nodes.Count != 0 && currentLanguage==currBible .Language )
                {
                    return;
                }

                errpos = 3;

                currentLanguage = currBible.Language;

                base.SuspendLayout();

                if (this != null && base.Nodes != null)
                {
                    base.Nodes.Clear();
                }

                int chapNum = 0;

                // Short names are the default, and they stay in use if fetching the long names
                // fails.
                string[] sNames = Core.Common.Config.ShortBookNames;
                try
                {
                    if (pref.BookNameSizeType == Core.Common.BookNameSizeType.Short)
                    {
                        sNames = Core.Common.Config.ShortBookNames;
                    }
                    else
                    {
                        sNames = Core.Common.Config.LongBookNames(currBible.Language);
                    }
                 
                }
                catch { }

                errpos = 4;

                // Pairs name i with ChaptersPerBook[i]. Chapter nodes show i+1 but carry the tag
                // book:i, so the third chapter of the first book shows 3 with tag 0:2. A book
                // node's tag book:0 equals its first chapter's tag. Image indexes are 0 and 1 for
                // a book (unselected and selected) and 2 for a chapter.
                foreach (string str in sNames)
                {
                    TreeNode[] chapterNames = new TreeNode[currBible.ChaptersPerBook[chapNum]];
                    for (int i = 0; i < currBible.ChaptersPerBook[chapNum]; i++)
                    {
                        chapterNames[i] = new TreeNode((i + 1).ToString(), 2, 2);
                        chapterNames[i].Tag = chapNum + ":" + i;
                    }

                    TreeNode bookNode = new TreeNode(str, 0, 1, chapterNames);
                    bookNode.Tag = chapNum + ":" + 0;

                    base.Nodes.Add(bookNode);
                    chapNum++;
                }

                errpos = 5;

                // A stored book index past the built books resets the position to the first book
                // and its first chapter.
                if (base.Nodes.Count <= book) //if it doesn't match (eg. 1 chap bible)
                {
                    book = 0;
                    chapter = 0;
                }

                errpos = 6;

                try
                {
                    //if it doesn't match (eg. 1 chap bible)
                    if (book <= base.Nodes.Count - 1 && base.Nodes[book].Nodes.Count <= chapter)
                    {
                        chapter = 0;
                    }


                    // Chapter 0 selects the book node rather than its first chapter: book 5,
                    // chapter 0 selects node 5 itself. Events are disabled, so this selection
                    // raises nothing. Any failure falls back to the first node.
                    if (chapter > 0)
                    {
                        base.SelectedNode = base.Nodes[book].Nodes[chapter];
                    }
                    else
                    {
                        base.SelectedNode = base.Nodes[book];
                    }


                }
                catch
                {
                    if (base.Nodes.Count > 0)
                    {
                        base.SelectedNode = base.Nodes[0];
                    }
                }

                errpos = 7;

                // Plus/minus signs and root lines follow the preference; ordinary lines stay off
                // either way.
                if (Preferences.Instance .ShowPlusMinusInTreeviews )
                {
                    this.ShowLines = false;
                    this.ShowPlusMinus = true;
                    this.ShowRootLines = true;
                  
                }
                else
                {
                    this.ShowLines = false;
                    this.ShowPlusMinus = false;
                    this.ShowRootLines = false;
                    
                }
            }
            catch (Exception Err)
            {
               ExceptionPublisher.Publish( new Exception( "UpdateMainFormTreeView at "+ errpos.ToString() ,Err),"UpdateMainFormTreeView");
             
            }
            finally
            {
                this.disableEvents = false;
                base.ResumeLayout();
            }
           
        }

        /// <summary>
        /// Sets Or Gets the Bible ID
        /// </summary>
        public int Bible
        {
            get { return bible; }
            set
            {
                // Setting Bible rebuilds the tree, but while nodes exist the rebuild happens only
                // if the language changes.
                bible = value;
                UpdateMainFormTreeView();
            }
        }

        /// <summary>
        /// Sets or Gets the CurrentBook
        /// </summary>
        public int Book
        {
            get { return book; }
            set
            {
                // Book and Chapter only store the index. They change neither the selection nor the
                // tree until the next rebuild.
                book = value;
            }
        }

        /// <summary>
        /// Sets or Gets the CurrentChapter
        /// </summary>
        public int Chapter
        {
            get { return chapter; }
            set
            {
                chapter = value;
            }
        }

        
        public LanguageType LanguageType
        {
            get { return this.currentLanguage; }
        }

        /// <summary>
        /// Set or Get DisableEvents Boolean Value
        /// </summary>
        public bool DisableEvents
        {
            get { return this.disableEvents;}
            set { this.disableEvents = value; }
        }


        /// <summary>
        /// This is useful to refresh the tree if the preferences change
        /// </summary>
        public void ClearandRefreshStructureForPreferenceChange()
        {
            // Clearing first defeats the early return in UpdateMainFormTreeView and forces a full
            // rebuild, e.g. after the book-name size preference changes.
            this.disableEvents = true ;
            if ( this.Nodes !=null )
            {
                this.Nodes.Clear();
            }
            this.UpdateMainFormTreeView ();
            disableEvents = false;
        }


        /// <summary>
        /// Selects the node tagged Book:Chapter without raising OnChapterSelected or touching
        /// Preferences, and returns at once if the selected node already has that tag. Top-level
        /// nodes are checked before their children, so ForceBookChapter(2, 0) selects the book
        /// node, not its first chapter with the same tag.
        /// </summary>
        public void ForceBookChapter(int Book, int Chapter)
        {
            string Query = string.Format("{0}:{1}", Book, Chapter);
           
            if (Query == (string)this.SelectedNode.Tag)
            {
                return;
                
            }

            this.SuspendLayout();
            // Carries a child match out of the inner loop so the outer loop stops too.
            bool foundInSub = false;
            this.disableEvents = true;
            foreach (TreeNode nd in this.Nodes)
            {
                if (nd.Tag.ToString() == Query)
                {
                    this.SelectedNode = nd;
                    nd.EnsureVisible();
                    nd.Expand();
                    break;

                }
                else
                {
                    if (nd.Nodes.Count > 0)
                    {
                        foreach (TreeNode subnd in nd.Nodes)
                        {
                            if (subnd.Tag.ToString() == Query)
                            {
                                this.SelectedNode = subnd;
                                subnd.EnsureVisible();
                                subnd.Expand();
                                foundInSub = true;
                                break;
                            }
                        }
                        if (foundInSub)
                        {
                            break;
                        }
                    }


                }
            }
            this.disableEvents = false;
            this.ResumeLayout(true);



        }
        /// <summary>
        /// Handles the tree movements when the user navigates around and publishes an OnChapterSelected event
        /// When the end user clicks on the tree via mouse or Arrow Keys perform the navigation and publish the Event
        /// </summary>
        /// <param name="sender">Sender Object aka TreeView</param>
        /// <param name="e">The System EventArgs</param>
        private void BibleTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selections made in code end here. So does any selection while nobody subscribes, in
            // which case the book and chapter fields are not updated either.
            if (this.disableEvents)
            {
                return;
            }

            if (OnChapterSelected != null)
            {

                // A tag of 4:2 gives book 4 and chapter 2.
                this.book = int.Parse(e.Node.Tag.ToString().Split(':')[0]);

                this.chapter = int.Parse(e.Node.Tag.ToString().Split(':')[1]);
                pref.LastBookViewed = book;
                pref.LastChapterViewed = chapter;
                // The event carries the bible from Preferences, not this tree's bible field.
                OnChapterSelected(this, new OnChapterSelectedArgs(pref.LastBibleViewed, book, chapter));


            }

        }
      


    }

    /// <summary>
    /// Signature for OnChapterSelected subscribers; BibleTree passes itself as source.
    /// </summary>
    public delegate void OnChapterSelectedHandler(object source, OnChapterSelectedArgs e);

    /// <summary>
    /// OnChapterSelectedArgs is for the OnChapterSelected Event
    /// </summary>
    public class OnChapterSelectedArgs:System.EventArgs
    {
        private int bible = 0;
        private int book = 0;
        private int chapter = 0;
        Preferences pref = Preferences.Instance ;

        /// <summary>
        /// Constructor
        /// </summary>
        public OnChapterSelectedArgs(int Bible, int Book, int Chapter)
        {
            // Constructing the args writes all three values to Preferences and appends the book
            // and chapter to history, so every raised event adds one history entry.
            bible = Bible;
            book = Book;
            chapter = Chapter;

            pref.LastBibleViewed = Bible;
            pref.LastBookViewed = Book;
            pref.LastChapterViewed = Chapter;
            pref.AddMyHistory(pref.LastBookViewed, pref.LastChapterViewed);

        }

        /// <summary>
        /// Gets the Bible Id
        /// </summary>
        public int Bible
        {
            get { return bible; }
        }

        /// <summary>
        /// Gets the Book Id
        /// </summary>
        public int Book
        {
            get { return book; }
        }

        /// <summary>
        /// Gets the Chapter Id
        /// </summary>
        public int Chapter
        {
            get { return chapter; }
        }

    }
}
