/*
 * A tab page that hosts one HtmlControl and turns its raw events into page-level events tagged
 * with this page's type. Clicks become OnClickHTMLLink with the URL, and verse parsing is left to
 * the event args. Browser status-text changes are trimmed and filtered into OnHover. Print,
 * page-setup, preview and copy calls are passed straight to the control, and HTMLTab attaches to
 * both events when a page is added to it.
 */
using System;
using Janus.Windows.UI.Tab;
using Core.Common;
using Core.Objects;
using Core.UserControls.WebBrowserUI;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using mshtml;
using AxSHDocVw;

namespace Core.UserControls
{
    public class HTMLTabPage : UITabPage
    {
        #region Declarations
        public event OnClickHTMLLinkEventHandler OnClickHTMLLink = null;
        public event OnHoverEventHandler OnHover = null;

        /// <summary>
        /// Created and added as a child by the main constructor, which every other constructor
        /// chains to.
        /// </summary>
        private HtmlControl html = null;
        private HTMLTabPageType pageType = HTMLTabPageType.Other;
        #endregion

        #region Constructors
        /// <summary>
        /// Sets the HTML before hooking events and adding the control. The type given here stays
        /// fixed for the page's life, since HTMLTabPageType has no setter.
        /// </summary>
        public HTMLTabPage(string TabPageText, string HTML, HTMLTabPageType PageType): base(TabPageText) 
        {
            html = new HtmlControl();
            html.Html = HTML;

            html.OnClickLink += new OnClickLinkEventHandler(html_OnClickLink);
            html.StatusTextChange += new DWebBrowserEvents2_StatusTextChangeEventHandler(html_StatusTextChange);
            
            this.Controls.Add(html);

            pageType = PageType;
        }

        public HTMLTabPage(string TabPageText)
            : this(TabPageText, "", HTMLTabPageType.Other)
        {
        }

        public HTMLTabPage(string TabPageText, string HTML)
            : this(TabPageText, HTML, HTMLTabPageType.Other)
        {
        }

        public HTMLTabPage(string TabPageText, HTMLTabPageType PageType)
            : this(TabPageText, "", PageType)
        {
        }
        #endregion

        #region Public Properties
        public string HTML
        {
            get
            {
                if (html != null)
                {
                    return html.Html;
                }
                return "";
            }
            set
            {
                if (html == null)
                {
                    html = new HtmlControl();
                }
                html.Html = value;
            }
        }

        public HtmlControl HTMLControl
        {
            get
            {
                if (html == null)
                {
                    html = new HtmlControl();
                }
                return html;
            }
            set
            {
                if (html == null)
                {
                    html = new HtmlControl();
                }
                // The new control takes the old one's place as Controls[0], shown and hooked up
                // as the constructor does it.
                html.OnClickLink -= new OnClickLinkEventHandler(html_OnClickLink);
                html.StatusTextChange -= new DWebBrowserEvents2_StatusTextChangeEventHandler(html_StatusTextChange);
                // By this point the old control has no handlers left, so once removed it can no
                // longer raise this page's events.
                this.Controls.Remove(html);
                html = value;
                html.OnClickLink += new OnClickLinkEventHandler(html_OnClickLink);
                html.StatusTextChange += new DWebBrowserEvents2_StatusTextChangeEventHandler(html_StatusTextChange);
                this.Controls.Add(html);
                this.Controls.SetChildIndex(html, 0);
            }
        }


        /// <summary>
        /// This reads Controls[0], which is the control in the html field.
        /// </summary>
        public Janus.Windows.UI.CommandBars.UIContextMenu HTMLControlContextMenu
        {
            get
            {
                HtmlControl h = (HtmlControl)this.Controls[0];
                return (Janus.Windows.UI.CommandBars.UIContextMenu)h.ContextMenuToSet;
            }
            set
            {
                HtmlControl h = (HtmlControl)this.Controls[0];
                h.ContextMenuToSet = value;
            }
        }
        #endregion

        #region Public Functions
        public HTMLTabPageType HTMLTabPageType
        {
            get
            {
                return pageType;
            }
        }

        /// <summary>
        /// Each of these helpers goes through the HTMLControl property, which creates a control if
        /// the field is null.
        /// </summary>
        public void HTMLPrint()
        {
            HTMLControl.ShowDialogPrint();
        }

        public void HTMLPrintPageSetup()
        {
            HTMLControl.ShowDialogPageSetup();
        }

        public void HTMLPrintPreview()
        {
            HTMLControl.ShowDialogPrintPreview();
        }

        public void HTMLCopy(bool AllText)
        {
            HTMLControl.Copy(AllText);
        }

        public void HTMLPlainTextCopy(bool AllText)
        {
            HTMLControl.CopyPlainText(AllText);
        }

        #endregion

        #region Events Functions
        /// <summary>
        /// Uses the two-argument event args, so the URL is verse-parsed there; with no handler
        /// attached the click is ignored.
        /// </summary>
        private void html_OnClickLink(object source, OnClickEventArgs e)
        {
            if (OnClickHTMLLink != null)
            {
                OnClickHTMLLink(this, new OnClickHTMLLinkEventArgs(e.URL, pageType));
            }
        }

        /// <summary>
        /// Turns status text into hover text. 'Done' returns at once. Otherwise the text after the
        /// last backslash, then after the last '/', is kept when that separator appears past index
        /// 0, so 'a/Done' becomes 'Done' and is filtered out by the check below.
        /// </summary>
        private void html_StatusTextChange(object sender, AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEvent e)
        {
            if (e.text == "Done")
            {
                return;
            }

            if (e.text.IndexOf("\\") > 0)
            {
               e.text =  e.text.Substring(e.text.LastIndexOf("\\") + 1);
            }
            if (e.text.IndexOf("/") > 0)
            {
                e.text = e.text.Substring(e.text.LastIndexOf("/") + 1);
            }
            // Texts containing '.htm', 'Waiting', 'Start' or 'Opening' raise nothing, so a link to
            // 'page.htm' never produces a hover.
            if (OnHover != null && e.text.IndexOf(".htm") == -1 && e.text != "Done" && e.text.IndexOf("Waiting") == -1
                && e.text.IndexOf("Start") == -1 && e.text.IndexOf("Opening") == -1)
            {
                string s = e.text.Replace("about:blank", "");
                // Only text with a '+' past index 0 and no '|' is sent, with '+0:' changed to
                // '+1:' (for example, 'A+0:5' becomes 'A+1:5'); anything else sends an empty text.
                // The test uses s, which has 'about:blank' removed, while the sent text is e.text,
                // which OnHoverEventArgs cleans the same way.
                if (s.IndexOf("+") > 0 && s.IndexOf("|") < 0)
                {
                    // ( CONTINUED ) 53 Matt 5:3 + 1 Blessed are the poor in spirit,
                    e.text = e.text.Replace("+0:", "+1:");
                    OnHover(this,new OnHoverEventArgs(e.text,pageType));
                }
                else
                {
                    OnHover(this,new OnHoverEventArgs("", pageType));
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries hover text with every 'about:blank' removed, and the type of the page it came from.
    /// </summary>
    public class OnHoverEventArgs:EventArgs 
{
  /*     
       0)Commentary: SC WD LC 1ST 2ND DJ JD AH WS \par ( CONTINUED ) 49 Matt \v 19 \xo 1.21-1.32 \xt Llosa 2:23 \par \PAR \par 49 Matt 19:22-19:42+ Does he mean those who are promised Heaven 
       1)Commentary: SC WD LC 1ST 2ND DJ JD AH WS 52 Matt Footnote 
       2)Verse: 53 Matt 5:3 + 1 
       3)Verse: Matt 1:1 

 */
        private string text = "";
        private HTMLTabPageType pageType = HTMLTabPageType.Other;

        public OnHoverEventArgs(string text, HTMLTabPageType PageType)
        {
            this.text = text.Replace("about:blank", ""); // Shouldn't hit this code, but it does...
            pageType = PageType;
        }

        public string Text
        {
            get
            {
                return text;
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
}
