/*
 * A tab control whose pages are HTMLTabPage browser pages. It adds, finds, selects and removes
 * those pages, and funnels their link-click and hover events into its own OnClickLink and OnHover
 * events. Each page added through HTMLAddTabPage gets TabPage_OnClickHTMLLink and TabPage_OnHover
 * attached, so events from those pages pass through this class first. Link clicks are sorted by
 * their upper-cased URL: links naming one of several fixed hosts are opened or navigated, plain
 * references become Bible verse events, and '#' anchors re-render the current page. 'COM|' and
 * 'REF|' links are parsed by DecideWhatToDoWithLinkClick into page, line and column, a unique ID,
 * or a verse. Tab changes are forwarded with both pages, and for Bible pages they are also written
 * to Preferences.
 */
using System;
using System.Collections.Generic;
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.CommandBars;
using Core.Common;
using Core.Objects;
using System.Windows.Forms;
using Core.UserControls.WebBrowserUI;

namespace Core.UserControls
{
    public class HTMLTab : UITab 
    {
        #region Declarations

        /// <summary>
        /// Raised after the selected tab changes, carrying the new page's type and both pages; not
        /// raised while DisableEvents is set or when no handler is attached.
        /// </summary>
        public event OnSelectedHTMLTabChangedHandler OnSelectedHTMLTabChanged = null;
        public event OnHoverEventHandler OnHover = null;
        /// <summary>
        /// Raised with a parsed link: a Bible page type with book, chapter and verse for verse
        /// references, or Com or Ref with page, line and column or a unique ID for 'COM|' and
        /// 'REF|' links.
        /// </summary>
        public event OnClickHTMLLinkEventHandler OnClickLink = null;

        /// <summary>
        /// When true, link clicks, hovers and tab changes are swallowed here, and Bible tab changes
        /// no longer update Preferences.
        /// </summary>
        private bool disableEvents = false;
        /// <summary>
        /// Shared Preferences instance, read once at construction; Bible tab changes write the last
        /// Bible viewed and its language into it.
        /// </summary>
        private Preferences pref = Preferences.Instance;
        #endregion

        #region Constructors
        public HTMLTab()
        {
            this.SelectedTabChanged += new TabEventHandler(HTMLTab_SelectedTabChanged);
        }

        #endregion

        #region Public Functions
        /// <summary>
        /// Returns the browser control of the selected page, or null when no tab is selected or the
        /// selected page is not an HTMLTabPage, so callers must check for null.
        /// </summary>
        public HtmlControl CurrentHTMLControl()
        {
            if (this.SelectedTab == null)
            {
                return null;
            }

            if (this.SelectedTab is HTMLTabPage)
            {
                HTMLTabPage tp = (HTMLTabPage)this.SelectedTab;
                return tp.HTMLControl;
            }

            return null;
        }

        /// <summary>
        /// The getter falls back to an empty string when there is no current HTML control; the
        /// setter does nothing in that case.
        /// </summary>
        public string HTMLCurrentHTMLText
        {
            get
            {
                HtmlControl html = CurrentHTMLControl();
                if (html == null)
                {
                    return "";
                }
                return html.Html;
            }
            set
            {
                if (this.SelectedTab == null)
                {
                    return;
                }

                HtmlControl html = CurrentHTMLControl(); 
                if (html == null)
                {
                    return;
                }
                // Passes the text to the same helper the '#' link branch uses, with an empty third
                // argument where that branch passes the anchor.
                GeneralTools.CreateHTMLFileAndNavigateToIt(html, value, "");
            }
        }

        public string HTMLCurrentPlainText
        {
            get
            {
                HtmlControl html = CurrentHTMLControl();
                if (html == null)
                {
                    return "";
                }
                return html.PlainText;
            }
        }

        /// <summary>
        /// Returns the selected tab as an HTMLTabPage, or null when nothing is selected; setting it
        /// selects the given page.
        /// </summary>
        public HTMLTabPage HTMLCurrentTabPage
        {
            get
            {
                if (this.SelectedTab != null )
                {
                    return (HTMLTabPage)this.SelectedTab;
                }
                return null;
            }
            set
            {
                this.SelectedTab = value;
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
        /// Builds a page from the given HTML and type and attaches this control's click and hover
        /// handlers before adding it. A null ContextMenu leaves the page's menu untouched, and
        /// layout stays suspended while the page is built and added.
        /// </summary>
        public void HTMLAddTabPage(string TabPageText, string ToolTip, string HTML, HTMLTabPageType PageType, UIContextMenu ContextMenu)
        {
            this.SuspendLayout();
            HTMLTabPage page = new HTMLTabPage(TabPageText, HTML, PageType);
            page.OnClickHTMLLink += new OnClickHTMLLinkEventHandler(TabPage_OnClickHTMLLink);
            page.OnHover += new OnHoverEventHandler(TabPage_OnHover);
            page.ToolTipText = ToolTip;
            if (ContextMenu != null)
            {
                page.HTMLControlContextMenu = ContextMenu;
            }
           
            this.TabPages.Add(page);
            this.ResumeLayout();
        }

        /// <summary>
        /// Opens a page of type Other that may make HTTP calls. Navigation to URL starts only after
        /// the page is in TabPages and layout has resumed.
        /// </summary>
        public void HTMLAddTabPage(string TabPageText, string URL)
        {
            this.SuspendLayout();
            HTMLTabPage page = new HTMLTabPage(TabPageText, "", HTMLTabPageType.Other);
            page.OnClickHTMLLink += new OnClickHTMLLinkEventHandler(TabPage_OnClickHTMLLink);
            page.OnHover += new OnHoverEventHandler(TabPage_OnHover);
            this.TabPages.Add(page);
            page.HTMLControl.AllowHTTPCalls = true;
            this.ResumeLayout();
            page.HTMLControl.Navigate(URL);
        }

        /// <summary>
        /// Shortcuts to the main overload with empty HTML, and with an empty tooltip as well in
        /// this shorter form.
        /// </summary>
        public void HTMLAddTabPage(string TabPageText, HTMLTabPageType PageType, UIContextMenu ContextMenu)
        {
            HTMLAddTabPage(TabPageText, "", "", PageType,ContextMenu);
        }

        public void HTMLAddTabPage(string TabPageText, string ToolTip, HTMLTabPageType PageType, UIContextMenu ContextMenu)
        {
            HTMLAddTabPage(TabPageText,ToolTip, "", PageType,ContextMenu);
        }

        /// <summary>
        /// Wires a caller-built page the same way but without suspending layout. Every call adds
        /// the handlers again, so a page passed in twice forwards each of its events twice.
        /// </summary>
        public void HTMLAddTabPage(HTMLTabPage Page, UIContextMenu ContextMenu)
        {
            Page.OnClickHTMLLink += new OnClickHTMLLinkEventHandler(TabPage_OnClickHTMLLink);
            Page.OnHover += new OnHoverEventHandler(TabPage_OnHover);
            if (ContextMenu != null)
            {
                Page.HTMLControlContextMenu = ContextMenu;
            }
            this.TabPages.Add(Page);
        }

        public void HTMLRemoveTabPage(HTMLTabPage Page)
        {
            this.TabPages.Remove(Page);
        }

        /// <summary>
        /// Removes every page whose text equals TabPageText, not only the first.
        /// </summary>
        public void HTMLRemoveTabPage( string TabPageText)
        {
            // Walks backwards so that removing a page does not shift the pages still to be
            // checked.
            for (int x = this.TabPages.Count - 1; x >= 0; x--)
            {
                if (this.TabPages[x].Text == TabPageText)
                {
                    this.TabPages.Remove(this.TabPages[x]);
                }
            }
        }

        /// <summary>
        /// Navigates each page to about:blank and calls Application.DoEvents after each one, so
        /// that navigation is processed before the next; other queued UI events can also run during
        /// the loop.
        /// </summary>
        public void HTMLClearCSS()
        {
            foreach (HTMLTabPage tp in this.TabPages)
            {
                tp.HTMLControl.Navigate("about:blank");
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Selects the first page whose text or string Tag equals TLAorTag and returns true, or
        /// returns false when none match; the finally block resumes layout on both returns.
        /// </summary>
        public bool HTMLSetTabPage(string TLAorTag)
        {
            try
            {
                this.SuspendLayout();
                foreach (HTMLTabPage tp in this.TabPages)
                {
                    if (tp.Text == TLAorTag || (string)tp.Tag == TLAorTag)
                    {
                        this.HTMLCurrentTabPage = tp;
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Selects the page at Index when Index is below the tab count; an Index at or past the
        /// count returns false and leaves the selection unchanged.
        /// </summary>
        public bool HTMLSetTabPage(int Index)
        {
            try
            {
                this.SuspendLayout();
                if (this.TabPages.Count > Index)
                {
                    this.HTMLCurrentTabPage = (HTMLTabPage)this.TabPages[Index];

                    return true;
                }
                return false;
            }
            finally
            {
                this.ResumeLayout();
            }
        }



        /// <summary>
        /// Uses the same match rule as HTMLSetTabPage(string), but returns the page, or null,
        /// without selecting it.
        /// </summary>
        public HTMLTabPage HTMLFindTab(string TLAorTag)
        {
            try
            {
                this.SuspendLayout();
                foreach (HTMLTabPage tp in this.TabPages)
                {
                    if (tp.Text == TLAorTag || (string)tp.Tag == TLAorTag)
                    {
                        return tp;
                    }
                }
                return null;
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Returns the page at Index, or null when Index is at or past the tab count.
        /// </summary>
        public HTMLTabPage HTMLFindTab(int Index)
        {
            try
            {
                this.SuspendLayout();
                if (this.TabPages.Count > Index)
                {
                    return (HTMLTabPage)this.TabPages[Index];
                }
                return null;
            }
            finally
            {
                this.ResumeLayout();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs for every link a page reports and returns at once when events are disabled or
        /// nobody listens, so the later OnClickLink calls, including those in
        /// DecideWhatToDoWithLinkClick, rely on this null check. Branches are tried in order and
        /// each one returns. A link that fits none of them, such as one with '|' past index 0 that
        /// is not 'COM|' or 'REF|', is dropped.
        /// </summary>
        private void TabPage_OnClickHTMLLink(object source, OnClickHTMLLinkEventArgs e)
        {
            if (disableEvents || OnClickLink == null)
            {
                return;
            }

            // All later tests compare against upper case. The external-link branch reads e.URL
            // instead, so the target address keeps its case.
            string url = e.URL.ToUpper().Trim();
            // A bare number becomes a string reference. Example: '7225' turns into 'REF|STR-7225',
            // which fails the verse test because of the '|' at index 3 and ends up in
            // DecideWhatToDoWithLinkClick.
            if (GeneralTools.IsNumeric(url))
            {
                url = "REF|STR-" + url;
            }

            // A host name matches anywhere past the first character, so a URL that starts with one
            // of the names is not caught here.
            if (url.IndexOf("GOOGLE") > 0 || url.IndexOf("BIBLEOCEAN") > 0 || url.IndexOf("BIBLERIVER") > 0
                || url.IndexOf("GARDENO") > 0 || url.IndexOf("BIBLEMAXIMUM") > 0)
            {
                // Checked on the original URL, whose case is kept. Example: 'x&adurl=abc%3Fq&z'
                // gives 'abc&q&z' after the replace and 'abc' after the split, and the current
                // page navigates to 'abc?&9999'. Any failure is ignored.
                if (e.URL.IndexOf("&adurl") > 0)
                {
                    try
                    {
                        string toread = e.URL.Substring(e.URL.IndexOf("&adurl=") + 7); // get adurl
                        toread = toread.Replace("%3F", "&"); // Fix sermonindex.net
                        string[] splits = toread.Split('&'); // Ignore google params
                        HTMLCurrentTabPage.HTMLControl.Navigate(splits[0] + "?&9999"); // fix no thank you
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // The url is passed on as written, with "LINK:" turned into "http:".
                    GeneralTools.InternetRun(e.URL.Trim().Replace("LINK:", "http:"));
                }
                // External links stop here whichever way they were handled.
                return;
            }

            // This runs only after the host check, so external links never reach VerseParse. It
            // passes when "+" is absent or before index 17, which admits the longest English long
            // book name ("II Thessalonians+"), and "|" is absent or at index 0, so "COM|..." and
            // "REF|..." fall through, as do in-page anchors ("#16"). Example: "MATT 5:3" is parsed
            // as a verse.
            if (url.IndexOf("+") < 17 && url.IndexOf("|") < 1 && !url.StartsWith("#"))
            {
                VerseParse v = new VerseParse(url);
                OnClickLink(this, new OnClickHTMLLinkEventArgs(url, HTMLTabPageType.Bible, v.Book, v.Chapter, v.Verse,"",""));
                return;
            }


            // Anchors re-render the current page's own HTML with the anchor passed along; url is
            // upper case at this point, so any letters in the anchor reach the helper upper-cased.
            if (url.StartsWith("#"))
            {
                // Gets Current HTML - issue #8744
                GeneralTools.CreateHTMLFileAndNavigateToIt(HTMLCurrentTabPage.HTMLControl, HTMLCurrentTabPage.HTMLControl.Html,url);
                return;
            }

            // Only 'COM|' and 'REF|' links reach the parser; anything left over raises nothing.
            if (url.StartsWith("COM|") || url.StartsWith("REF|"))
            {
                DecideWhatToDoWithLinkClick(url);
            }
        }

        /// <summary>
        /// Turns a 'COM|' or 'REF|' link into an OnClickLink event, passing the text between '|'
        /// and the first '-' as the TLA. One of three forms is chosen: exactly two colons give
        /// page, line and column; a '-' with no '+' gives a unique ID (REF only); a '-' with a '+'
        /// past index 1 gives a verse parsed from the part between the first and second '-'. Any
        /// exception, such as a failed int.Parse, is published together with the URL.
        /// </summary>
        private void DecideWhatToDoWithLinkClick(string URL)
        {
            #region Comments
            
            // 210)   COM|21-93-35   Jeu 2:14 - 3:18 
            // 307)   REF|SNW-22-232-6   Work On 13th Revelation
            // 319)   COM|31-440-7   26:7-10, 13, ( 10-15-1980 p23)
            // 403)   COM|01-251-7   14 Then what did he mean by the words, "Hitherto you shall come,
            // 410)   COM|01-436-15   22 The world sees ecclesias as rival sects.313 Catholics betray Jesus
            // 0Commentary: SC WD LC 1ST 2ND DJ JD AH WS 401 Genesis  Thayer's Greek Lexicon -
            // 0Commentary: SC WD LC 1ST 2ND DJ JD AH WS 401 Genesis Footnote
            // 1 0 COM|21-93-35 Jeu 2:14-3:18    0 WD
            // 2 0 REF|SNW-22-232-6 Work On 13th Revelation    0 WD
            #endregion

            try
            {
                // Numeric input is prefixed the same way as in the caller, so a bare number also
                // yields a 'REF|STR-' link.
                if (GeneralTools.IsNumeric(URL ))
                {
                    URL = "REF|STR-" + URL;
                }

                if (URL.StartsWith("COM|") || URL.StartsWith("REF|"))
                {
                    // Verse Reference or Commentary Type?
                    string type = URL.Split('|')[0];

                    // COM|
                    // REF|
                    string list = URL.Split('|')[1].Split('-')[0];

                    // COM|21-93-35
                    // REF|SNW-22-232-6  #########
                    if (URL.Split(':').Length == 3)
                    {
                        // Navigate and we've got all we can...
                        int page = 0;
                        int line = 0;
                        int col = 0;
                        int len = URL.Split('|')[1].Split('-')[1].Split(':').Length;
                        if (len == 3)
                        {
                            // 'REF|STR-7225-43:287-23   Take Heed to Yourselves part 1  
                            // = COM|21-93-35             Jeu 2:14-3:18                  0 WD
                            // = REF|SNW-22-232-6         Work On 13th Revelation        0 WD 
                            // COM|27-66-7  10:11 + 2 Let not your heard -
                            page = int.Parse((URL.Split('|')[1].Split('-')[1].Split(':')[0]));
                            line = int.Parse((URL.Split('|')[1].Split('-')[1].Split(':')[1]));
                            col = int.Parse((URL.Split('|')[1].Split('-')[1].Split(':')[2])); // not a std b/g
                        }

                        // change to zero based
                        page = page - 1;
                        line = line - 1;
                        col = col - 1;
                        // When len is not 3, all three values are -1 here; a Book of -1 makes
                        // OnClickHTMLLinkEventArgs try VerseParse on the URL instead.
                        if (type == "COM")
                        {
                            OnClickLink(this, new OnClickHTMLLinkEventArgs(URL, HTMLTabPageType.Com, page, line, col, list,""));
                        }
                        else
                        {
                            OnClickLink(this, new OnClickHTMLLinkEventArgs(URL, HTMLTabPageType.Ref, page, line, col, list,""));
                        }
                        return;
                    }

                    // No '+' (absent or at index 0) means a cross reference known only by ID.
                    // Example: 'REF|SNW-22-232-6' gives TLA 'SNW' and unique ID '22' and is sent
                    // with -1 positions; a 'COM|' link of this form raises nothing.
                    if (URL.IndexOf("-") > 1 && URL.IndexOf("+") < 1)
                    {
                        // Cross references changed, so query DB later to nav to page, line etc....
                        string uniqueid = URL.Split('-')[1].Trim().ToUpper();
                        if (type == "REF")
                        {
                            OnClickLink(this, new OnClickHTMLLinkEventArgs(URL, HTMLTabPageType.Ref, -1, -1, -1, list, uniqueid));
                        }
                    }
                    else if (URL.IndexOf("-") > 1 && URL.IndexOf("+") > 1)
                    {
                        // With a '+', the segment between the first and second '-' is parsed as a
                        // verse and sent as Ref or Com.
                        string toparse = URL.Split('-')[1];
                        VerseParse v = new VerseParse(toparse);
                        if (type == "REF")
                        {
                            OnClickLink(this, new OnClickHTMLLinkEventArgs(URL, HTMLTabPageType.Ref, v.Book, v.Chapter, v.Verse, list,""));
                        }
                        else
                        {
                            OnClickLink(this, new OnClickHTMLLinkEventArgs(URL, HTMLTabPageType.Com, v.Book, v.Chapter, v.Verse, list,""));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are published, not rethrown, so a malformed link only leaves the
                // click unanswered.
                ExceptionPublisher.Publish(ex, "DecideWhatToDoWithLinkClick - " + URL);
            }
        }

        /// <summary>
        /// Forwards hovers only from Com, Ref and Search pages; hovers on Bible and Other pages are
        /// dropped.
        /// </summary>
        private void TabPage_OnHover(object source, OnHoverEventArgs e)
        {
            /*     
             0)Commentary: SC WD LC 1ST 2ND DJ JD AH WS 401 Genesis  Thayer's Greek Lexicon -
             1)Commentary: SC WD LC 1ST 2ND DJ JD AH WS 401 Genesis Footnote
             2)Verse: Matt 5:3
             3)Verse: 52 Matt 5:3 + 1 
             4)Verse: Matt 1:1 

             58Commentary: Thayer's Greek Lexicon - 1535 hand, from the befits Gospel one ;the end of Holy;
             
             60Verse: 53 Matt 5:3 + 1 Blessed
             
             61Verse: Matt 5:3 Blessed
 */
            if (disableEvents)
            {
                return;
            }

            if (e.HTMLTabPageType == HTMLTabPageType.Com || e.HTMLTabPageType == HTMLTabPageType.Ref
                || e.HTMLTabPageType == HTMLTabPageType.Search)
            {
                if (OnHover != null)
                {
                    OnHover(this,e);
                }
            }
        }

        /// <summary>
        /// Runs only when a handler is attached, so Preferences are updated only then. For a Bible
        /// page, the selected tab index is stored as LastBibleViewed and used as an index into
        /// BibleCollection, so Bible tabs are expected at the same positions as their Bibles in the
        /// collection.
        /// </summary>
        private void HTMLTab_SelectedTabChanged(object sender, TabEventArgs e)
        {
            if (disableEvents)
            {
                return;
            }

            if (OnSelectedHTMLTabChanged != null)
            {
                HTMLTabPage oldPage = (HTMLTabPage)e.PreviousPage;
                HTMLTabPage newPage = (HTMLTabPage)e.Page;
                if (newPage.HTMLTabPageType == HTMLTabPageType.Bible)
                {
                    pref.LastBibleViewed = this.SelectedIndex;
                    pref.CurrentBibleLanguage = BibleCollection.Instance[pref.LastBibleViewed].Language ;
                }
                // The page type sent is the new page's type.
                OnSelectedHTMLTabChanged(this, new OnSelectedHTMLTabChangedArgs(newPage.HTMLTabPageType, oldPage, newPage));
            }
        }
        #endregion
    }
}
