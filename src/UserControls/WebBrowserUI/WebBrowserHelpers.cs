/*
 * Hosts the web browser ActiveX control as an HTML viewer. When its handle is created it navigates
 * to a blank page, then on a posted callback pushes any stored HTML into the document body and
 * adds a default style sheet if the page has none. Each DocumentComplete installs the control as
 * the document's UI handler, so the rendering engine calls the IDocHostUIHandler members here for
 * context menus, host flags and accelerator keys. BeforeNavigate2 filters navigations: it lets
 * them through, opens them externally, raises OnClickLink with the link's last path segment, or
 * cancels them. Html, PlainText and ApplyBody share the cached html field, and ApplyBody does
 * nothing until DelayedInitialize sets initialized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using mshtml;
using System.Drawing;
using AxSHDocVw;
using Janus.Windows.UI.CommandBars;
using System.Runtime.InteropServices;

namespace Core.UserControls.WebBrowserUI
{

    public class HtmlControl : AxSHDocVw.AxWebBrowser, IDocHostUIHandler
    {
        /// <summary>
        /// Verb number passed to DoVerb to make the control UI-active so it can take keyboard
        /// focus.
        /// </summary>
        public const int OLEIVERB_UIACTIVATE = -4;

        #region Event Delegates and Event Handlers

        /// <summary>
        /// Backing multicast delegate for OnClickLink; BeforeNavigate2 also tests it for null to
        /// decide whether links are handed to subscribers and whether some external opens happen at
        /// all.
        /// </summary>
        private OnClickLinkEventHandler OnClickLinkDelegate;

        /// <summary>
        /// The explicit accessors lock on the instance, so concurrent add and remove calls each
        /// combine against the latest delegate and no subscriber is lost.
        /// </summary>
        public event OnClickLinkEventHandler OnClickLink
        {
            add
            {
                lock (this)
                {
                    OnClickLinkDelegate = (OnClickLinkEventHandler)System.Delegate.Combine(OnClickLinkDelegate, value);
                }
            }
            remove
            {
                lock (this)
                {
                    OnClickLinkDelegate = (OnClickLinkEventHandler)System.Delegate.Remove(OnClickLinkDelegate, value);
                }
            }
        }
        #endregion

        #region Properties
       /// <summary>
       /// Last address passed to Navigate or Navigate2, exposed read-only through Url.
       /// </summary>
       string url = "";
       /// <summary>
       /// Cached body markup; a value set before the control is ready is applied later by
       /// DelayedInitialize.
       /// </summary>
       string html = "";
       /// <summary>
       /// Last text read from the clipboard by PlainText; it is returned again when a copy produces
       /// no text.
       /// </summary>
       string plainText = "";
       /// <summary>
       /// Set only by DelayedInitialize; until then ApplyBody leaves the document alone.
       /// </summary>
       bool initialized = false;
       bool allowHTTPCalls = false;


        /// <summary>
        /// Win32 key-state query; a negative result means the key is down right now, which
        /// TranslateAccelerator uses to test for Ctrl.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetAsyncKeyState")]
        public static extern short GetAsyncKeyState(int vKey);

        #endregion

        public HtmlControl()
        {
            this.Dock = DockStyle.Fill;
        }

        #region Initialization and Form Close
        /// <summary>
        /// Event hooks are attached here rather than in the constructor because the ActiveX
        /// instance is only usable once the handle exists.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            this.DocumentComplete += new DWebBrowserEvents2_DocumentCompleteEventHandler(this.HtmlControl_DocumentComplete);
            this.BeforeNavigate2 += new DWebBrowserEvents2_BeforeNavigate2EventHandler(this.HtmlControl_BeforeNavigate2);
            object objFlags = 0;
            object target = System.String.Empty;
            object postData = System.String.Empty;
            object header = System.String.Empty;


            // Loading about:blank gives the control a document with a body that ApplyBody can
            // write into.
            this.Navigate("about:blank", ref objFlags, ref target, ref postData, ref header);

            // BeginInvoke posts DelayedInitialize to the message queue, so it runs after this
            // handler returns rather than during handle creation.
            MethodInvoker method = new MethodInvoker(DelayedInitialize);
            this.BeginInvoke(method);
        }

        /// <summary>
        /// Marks the control ready, replays any HTML that was set before this point, and
        /// UI-activates the control.
        /// </summary>
        public void DelayedInitialize()
        {
            initialized = true;
            if (html != "")
            {
                ApplyBody(html);
            }
            UIActivate();
        }

        /// <summary>
        /// Any ArgumentException from DoVerb is swallowed, so activation is best-effort and never
        /// stops the caller.
        /// </summary>
        private void UIActivate()
        {
            try
            {
                this.DoVerb(OLEIVERB_UIACTIVATE);
            }
            catch (ArgumentException e)
            { }

        }

        /// <summary>
        /// Writes markup into the current document body. An empty string becomes a paragraph
        /// holding a non-breaking space. Before DelayedInitialize runs, or when there is no
        /// document or body, nothing is written and the text remains only in the html field.
        /// </summary>
        private void ApplyBody(string value)
        {
            try
            {
                if(value=="")
                {
                    value = "<p>&nbsp;</p>";
                }
                if (initialized == true && value != "")
                {
                    IHTMLElement body = null;
                    IHTMLDocument2 doc = (IHTMLDocument2)this.Document;
                    if (doc != null)
                    {
                        body = doc.GetBody();
                    }
                    if (body != null)
                    {
                        UIActivate();
                        body.SetInnerHTML(value);
                        // The loop only tests whether the collection holds at least one sheet and
                        // stops at the first one.
                        IHTMLStyleSheetsCollection sheets = doc.GetStyleSheets();
                        Boolean hasSheets = false;
                        foreach (IHTMLStyleSheet sheet in sheets)
                        {
                            hasSheets = true;
                            break;
                        }
                        if (hasSheets == false)
                        {
                            // The default sheet is read from the Settings folder under the common
                            // app data path and inserted at index 0.
                            string cssFilePath = Core.Common.Config.CommonAppDataPath + "\\Settings\\Style.css";
                            doc.CreateStyleSheet(cssFilePath, 0);
                        }
                    }
                }
            }
            catch (FileNotFoundException fnfe)
            {
                // A FileNotFoundException from the COM calls shows this message and opens an
                // external page instead of propagating to the caller.
                System.Windows.Forms.MessageBox.Show("Your PC needs the newest, free, Internet Explorer installed. Click OK to visit Microsoft to download it.", "IE Needed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Core.Common.GeneralTools.InternetRun("http://microsoft.com/ie");
            }
        }
        #endregion

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        #region Properties
        /// <summary>
        /// Returns the address stored by Navigate or Navigate2, not the document's live location.
        /// </summary>
        public string Url
        {
            get
            {
                return url;
            }
        }


        public bool AllowHTTPCalls
        {
            get
            {
                return allowHTTPCalls;
            }
            set
            {
                allowHTTPCalls = value;
            }
        }


        /// <summary>
        /// Reads the body's inner HTML from the document whenever it has a body; otherwise returns
        /// the stored string. Any failure returns a fixed message text instead of throwing.
        /// </summary>
        public string Html
        {
            get
            {
                string result = "";
                try
                {
                    IHTMLElement currentBody = null;
                    IHTMLDocument2 currentDoc = (IHTMLDocument2)this.Document;
                    if (currentDoc != null)
                    {
                        currentBody = currentDoc.GetBody();
                        // When the document has no body, the cached html is returned unchanged.
                        if (currentBody != null)
                            html = currentBody.GetInnerHTML();
                    }
                    result = html;
                }
                catch
                {
                    result = "Temporary Windows Error. Please try again.";
                }
                return result;
                
            }
            // Stores the markup and applies it at once if the control is initialized; otherwise
            // DelayedInitialize applies it later.
            set
            {
                html = value;
                ApplyBody(html);
            }
        }

        /// <summary>
        /// The getter extracts text by selecting all, copying and clearing the selection through
        /// the browser, then reading the text format back from the clipboard, which replaces
        /// whatever the clipboard held before.
        /// </summary>
        public string PlainText
        {
            get
            {

                // The clipboard is seeded with a single space first; if the copy puts nothing
                // there, the getter returns that space.
                Clipboard.SetDataObject(" ");

                object optional = null;
                base.ExecWB(SHDocVw.OLECMDID.OLECMDID_SELECTALL, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
                base.ExecWB(SHDocVw.OLECMDID.OLECMDID_COPY, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
                base.ExecWB(SHDocVw.OLECMDID.OLECMDID_CLEARSELECTION, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
                IDataObject clipData = Clipboard.GetDataObject();
                if (clipData != null && clipData.GetDataPresent(DataFormats.Text) && clipData.GetData(DataFormats.Text) != null)
                {
                    plainText = (string)clipData.GetData(DataFormats.Text);
                }
                return this.plainText;
            }
            // The setter treats the value as markup, exactly like the Html setter.
            set
            {
                html = value;
                ApplyBody(html);
            }
        }
        #endregion

        #region Navigate2 EventInterception Handled for A tag control changes + Document Complete Event
        /// <summary>
        /// Runs after every completed load, so each new document gets this control as its UI
        /// handler and the overrides below take effect.
        /// </summary>
        private void HtmlControl_DocumentComplete(object sender, DWebBrowserEvents2_DocumentCompleteEvent e)
        {
            IHTMLDocument2 htmlDoc = (IHTMLDocument2)this.Document;
            if (htmlDoc == null)
                return;
            ICustomDoc customDoc = htmlDoc as ICustomDoc;
            if (customDoc == null)
                return;
            //Set the IDocHostUIHandler as the custom IUIHandler
            customDoc.SetUIHandler(this);
        }

        /// <summary>
        /// Checks run in order. Example: with AllowHTTPCalls false and a subscriber, c:\docs\topic
        /// uppercases to C:\DOCS\TOPIC, passes none of the exemptions, is trimmed after its last
        /// backslash to TOPIC, is raised through OnClickLink, and is cancelled.
        /// </summary>
        private void HtmlControl_BeforeNavigate2(object sender, DWebBrowserEvents2_BeforeNavigate2Event e)
        {
            string urlString = (string)e.uRL;
            string urlUpper = ((string)e.uRL).ToUpper();
            // Local file URLs, .htm pages, about:blank itself and URLs with the checked suffix
            // always proceed, regardless of AllowHTTPCalls.
            if (urlUpper.StartsWith("FILE://") || urlUpper.EndsWith(".HTM") || urlUpper.EndsWith("9999") || urlUpper == "ABOUT:BLANK")
            {
                return;
            }
            // A URL containing this substring after position 0 never reaches the later checks: if
            // HTTP also appears past index 20 and a subscriber exists, it is opened externally and
            // cancelled, otherwise it loads normally.
            if (urlUpper.IndexOf("GOOGLE") > 0)
            {
                if (urlUpper.LastIndexOf("HTTP") > 20 && OnClickLinkDelegate != null)
                {
                    Core.Common.GeneralTools.InternetRun(urlString);
                    e.cancel = true;
                }
                return;
            }

            // An empty URL is cancelled, but evaluation continues; later steps can set cancel
            // again but never clear it.
            if (urlUpper == "")
            {
                e.cancel = true;
            }

            if (this.allowHTTPCalls == false && urlUpper.StartsWith("HTTP://"))
            {
                e.cancel = true;
            }
            if (this.allowHTTPCalls == true && urlUpper.StartsWith("HTTP://"))
            {
                return;
            }

            // Any about:blank text is removed before the URL is handed to subscribers.
            urlUpper = urlUpper.Replace("ABOUT:BLANK", "");
            if (OnClickLinkDelegate != null && urlUpper != "")
            {
                if (urlUpper.LastIndexOf("\\") > 0)
                {
                    urlUpper = urlUpper.Substring(urlUpper.LastIndexOf("\\") + 1);
                }
                // Subscribers receive the uppercased last segment, not the original URL.
                OnClickLinkDelegate(this, new OnClickEventArgs(urlUpper));
                e.cancel = true;
            }
            // With AllowHTTPCalls false, every navigation that reaches this point is cancelled,
            // whether or not a subscriber handled it.
            if (this.allowHTTPCalls == false)
            {
                e.cancel = true;
            }
        }
 
        #endregion


        #region Web Browser Methods
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void Print()
        {
            object optional = null;
            // PROMPTUSER makes the engine show the print dialog; ShowDialogPrint passes the
            // default option instead.
            base.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER, ref optional, ref optional);
        }

        /// <summary>
        /// Copies the current selection to the clipboard; when AllText is true, the whole document
        /// is selected first.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void Copy(bool AllText)
        {
            object optional = null;
            if (AllText)
            {
                base.ExecWB(SHDocVw.OLECMDID.OLECMDID_SELECTALL, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
            }
            base.ExecWB(SHDocVw.OLECMDID.OLECMDID_COPY, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
        }

        /// <summary>
        /// Copies like Copy, then replaces the clipboard contents with only the text format,
        /// passing true so the text stays on the clipboard after the application exits. Any
        /// exception is swallowed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void CopyPlainText(bool AllText)
        {
            try
            {
                object optional = null;
                if (AllText)
                {
                    base.ExecWB(SHDocVw.OLECMDID.OLECMDID_SELECTALL, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
                }
                base.ExecWB(SHDocVw.OLECMDID.OLECMDID_COPY, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
                IDataObject clipData = Clipboard.GetDataObject();
                if (clipData != null && clipData.GetDataPresent(DataFormats.Text) && clipData.GetData(DataFormats.Text) != null)
                {
                    Clipboard.SetDataObject((string)clipData.GetData(DataFormats.Text), true);
                }
            }
            catch { }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void ShowDialogPrint()
        {

            object optional = null;
            base.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
            return;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void ShowDialogPageSetup()
        {
            object optional = null;
            this.ExecWB(SHDocVw.OLECMDID.OLECMDID_PAGESETUP, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void ShowDialogPrintPreview()
        {
            object optional = null;
            this.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINTPREVIEW, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref optional, ref optional);
        }


        /// <summary>
        /// An empty address becomes about:blank. The address is stored before navigating, so Url
        /// reports it even when navigation throws, and every exception is discarded.
        /// </summary>
        public override void Navigate(string url)
        {
            if (url == "")
            {
                url = "about:blank";
            }
            this.url = url;
            object objFlags = 0;
            object target = System.String.Empty;
            object postData = System.String.Empty;
            object header = System.String.Empty;

            try
            {
                base.Navigate(url, ref objFlags, ref target, ref postData, ref header);
            }
            catch (System.Runtime.InteropServices.COMException exc)
            {
            }
            catch (System.Windows.Forms.AxHost.InvalidActiveXStateException eie)
            {
            }
            catch
            {
            }

        }

        /// <summary>
        /// Calls Navigate with empty flags, post data and headers, passing only the target frame
        /// through. urlPage is cast to string outside the try, and targetFrame inside it; only
        /// InvalidActiveXStateException is caught.
        /// </summary>
        public override void Navigate2(ref object urlPage, ref object flags, ref object targetFrame, ref object postData, ref object headers)
        {
            string url = (string)urlPage;
            try
            {
                if (url == "")
                {
                    url = "about:blank";
                }
                this.url = url;
                object objFlags = 0;
                object target = (string)targetFrame;
                object postDataObj = System.String.Empty;
                object header = System.String.Empty;

                base.Navigate(url, ref objFlags, ref target, ref postDataObj, ref header);
            }
            catch (System.Windows.Forms.AxHost.InvalidActiveXStateException eie)
            {
            }
        }
        #endregion

        /// <summary>
        /// Menu shown in place of the engine's context menu; ShowContextMenu requires it to be a
        /// UIContextMenu.
        /// </summary>
        public object ContextMenuToSet = null;
        /// <summary>
        /// Shows ContextMenuToSet at the current mouse position converted to client coordinates,
        /// then never returns normally: it throws a COMException carrying HRESULT 0.
        /// </summary>
        public uint ShowContextMenu(uint dwID, ref tagPOINT pPoint, [MarshalAs(UnmanagedType.IUnknown)] object pcmdtReserved, [MarshalAs(UnmanagedType.IDispatch)] object pdispReserved)
        {
            Point p = new Point(Control.MousePosition.X, Control.MousePosition.Y);
            p = this.PointToClient(p);
            (ContextMenuToSet as UIContextMenu).Show(this, p);

            //Cancel the HTML context menu
            throw new COMException("", 0);
        }

        /// <summary>
        /// ORs the no-3D-border and flat-scrollbar flags into whatever the engine already placed in
        /// dwFlags and leaves the other fields as they are.
        /// </summary>
        public void GetHostInfo(ref DOCHOSTUIINFO theHostUIInfo)
        {
            //Set the flag
            theHostUIInfo.dwFlags |= (uint)DOCHOSTUIFLAG.NO3DBORDER | (uint)DOCHOSTUIFLAG.FLAT_SCROLLBAR;
        }
        /// <summary>
        /// This handler and the empty ones below accept the engine's calls and change nothing.
        /// </summary>
        public void ShowUI(uint dwID, [MarshalAs(UnmanagedType.Interface)] IntPtr pActiveObject, [MarshalAs(UnmanagedType.Interface)] IntPtr pCommandTarget, [MarshalAs(UnmanagedType.Interface)] IntPtr pFrame, [MarshalAs(UnmanagedType.Interface)] IntPtr pDoc)
        {

        }
        public void HideUI()
        {
        }
        public void UpdateUI()
        {
        }
        public void EnableModeless(int fEnable)
        {
        }
        public void OnDocWindowActivate(int fActivate)
        {
        }
        public void OnFrameWindowActivate(int fActivate)
        {
        }
        public void ResizeBorder(ref tagRECT prcBorder, [MarshalAs(UnmanagedType.Interface)] IntPtr pUIWindow, int fRameWindow)
        {
        }
        /// <summary>
        /// Only WM_KEYDOWN messages with Ctrl held are examined. For Ctrl+N and Ctrl+P it throws
        /// with HRESULT 0 (S_OK, handled), and every other case throws with 1 (S_FALSE); the method
        /// always ends in a COMException.
        /// </summary>
        public void TranslateAccelerator(ref tagMSG lpMsg, ref Guid pguidCmdGroup, uint nCmdID)
        {
            if (lpMsg.message != 0x100)
            { //WM_KEYDOWN = 0x100,
                throw new COMException("", 1 /*S_FALSE*/);
            }
            if (GetAsyncKeyState((int)(System.Windows.Forms.Keys.ControlKey)) >= 0)
            {
                throw new COMException("", 1 /*S_FALSE*/);
            }
            // Keeps only the low byte of wParam, the virtual-key code; for example Ctrl+P arrives
            // with 0x50, which equals Keys.P.
            lpMsg.wParam &= 0x000000FF;
            if (lpMsg.wParam == (int)(System.Windows.Forms.Keys.N) ||
                lpMsg.wParam == (int)(System.Windows.Forms.Keys.P))
            {
                throw new COMException("", 0 /*S_OK*/ );
            }

            throw new COMException("", 1 /*S_FALSE*/);
        }


        public void GetOptionKeyPath(ref string pchKey, uint dw)
        {
        }
        public void GetDropTarget([MarshalAs(UnmanagedType.Interface)] IntPtr pDropTarget, [MarshalAs(UnmanagedType.Interface)] ref IntPtr ppDropTarget)
        {
        }
        /// <summary>
        /// Exposes no host object model to the page.
        /// </summary>
        public void GetExternal([MarshalAs(UnmanagedType.IDispatch)] out object ppDispatch)
        {
            ppDispatch = null;
        }
        /// <summary>
        /// Every URL passes through unchanged.
        /// </summary>
        public void TranslateUrl(uint dwTranslate, string URLIn, ref string URLOut)
        {
            URLOut = URLIn;
        }
        public void FilterDataObject(IDataObject pDO, ref IDataObject ppDORet)
        {
        }
    }

    #region CoClasses and Enums for HtmlControl
    /// <summary>
    /// Managed layout of a Win32 message, with fields in sequential order; TranslateAccelerator
    /// reads message and wParam.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class tagMSG
    {

        public IntPtr hwnd;
        public uint message;
        public uint wParam;
        public UIntPtr lParam;
        public uint time;
        public tagPOINT pt;
    }

    /// <summary>
    /// Host UI information that the engine passes to GetHostInfo; dwFlags holds DOCHOSTUIFLAG bits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class DOCHOSTUIINFO
    {

        public uint cbSize;
        public uint dwFlags;
        public uint dwDoubleClick;
        public uint dwReserved1;
        public uint dwReserved2;
    }

    /// <summary>
    /// Bit flags ORed into DOCHOSTUIINFO.dwFlags; GetHostInfo sets NO3DBORDER and FLAT_SCROLLBAR.
    /// </summary>
    [Flags]
    [Serializable]
    public enum DOCHOSTUIFLAG
    {
        DIALOG = 0x00000001,
        DISABLE_HELP_MENU = 0x00000002,
        NO3DBORDER = 0x00000004,
        SCROLL_NO = 0x00000008,
        DISABLE_SCRIPT_INACTIVE = 0x00000010,
        OPENNEWWIN = 0x00000020,
        DISABLE_OFFSCREEN = 0x00000040,
        FLAT_SCROLLBAR = 0x00000080,
        DIV_BLOCKDEFAULT = 0x00000100,
        ACTIVATE_CLIENTHIT_ONLY = 0x00000200,
        NO3DOUTERBORDER = 0x00200000,
        THEME = 0x00040000
    }
    #endregion
}
