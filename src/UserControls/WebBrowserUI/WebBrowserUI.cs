/*
 * Event argument types and a handler delegate for a browser control. Navigation arguments carry a
 * URL and a cancel flag, inherited from CancelEventArgs, that is set at construction and can be
 * changed by handlers; click arguments carry a single URL.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SHDocVw;
using mshtml;

using Core.UserControls;

namespace Core.UserControls.WebBrowserUI
{
	#region WebBrowser Events Declarations Section
	public class BrowserNavigateEventArgs : CancelEventArgs
	{
		private string url;

		public BrowserNavigateEventArgs(string url, bool cancel) : base(cancel)
		{
			this.url = url;
		}

		public string Url
		{
			get { return url; }
		}
	}

	#endregion


    public delegate void OnClickLinkEventHandler(object source, OnClickEventArgs e);

    public class OnClickEventArgs : System.EventArgs
    {
        private string url = "";

        public OnClickEventArgs(string url)
        {
            this.url = url;
        }
        public string URL
        {
            get { return url; }
        }
    }
   
}
