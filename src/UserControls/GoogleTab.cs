/*
 * Hosts a set of HTML tabs beside an embedded browser that shows an ad page. Setting
 * GoogleAdPageURL loads that page, at most once a minute, with a fresh GUID as a query value.
 * Browser navigations whose URL contains ADURL are cancelled and opened in an 'Ad Supported' tab
 * instead, which sets HasClickedAd. HideGoogle docks the tab set to fill the control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using Core.UserControls;
using AxSHDocVw;
using Core.UserControls.WebBrowserUI;
using mshtml;

namespace Core.UserControls
{
	/// <summary>
	/// Summary description for GoogleTab.
	/// </summary>
	public class GoogleTab : System.Windows.Forms.UserControl
	{
		
		private Core.UserControls.HTMLTab tabMain ;
	    private DateTime googleLastRefresh = DateTime.MinValue;
        private Core.UserControls.WebBrowserUI.HtmlControl webGoogle;
        /// <summary>
        /// Set when an ad navigation is intercepted; nothing in this class clears it.
        /// </summary>
        public bool HasClickedAd = false;
    
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public GoogleTab()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GoogleTab));
            this.tabMain = new Core.UserControls.HTMLTab();
            this.webGoogle = new Core.UserControls.WebBrowserUI.HtmlControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webGoogle)).BeginInit();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.DisableEvents = false;
            this.tabMain.HTMLCurrentHTMLText = "";
            this.tabMain.HTMLCurrentTabPage = null;
            this.tabMain.Location = new System.Drawing.Point(120, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.Size = new System.Drawing.Size(530, 592);
            this.tabMain.TabIndex = 12;
            // 
            // webGoogle
            // 
            this.webGoogle.AllowHTTPCalls = false;
            this.webGoogle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webGoogle.Enabled = true;
            this.webGoogle.Html = null;
            this.webGoogle.Location = new System.Drawing.Point(0, 0);
            this.webGoogle.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("webGoogle.OcxState")));
            this.webGoogle.PlainText = null;
            this.webGoogle.Size = new System.Drawing.Size(648, 592);
            this.webGoogle.TabIndex = 13;
            // 
            // GoogleTab
            // 
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.webGoogle);
            this.Name = "GoogleTab";
            this.Size = new System.Drawing.Size(648, 592);
            this.Load += new System.EventHandler(this.GoogleTab_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webGoogle)).EndInit();
            this.ResumeLayout(false);

			
		}

    

        #endregion


      

        


		private void GoogleTab_Load(object sender, System.EventArgs e)
		{
			// The handler is attached on Load, so navigations before Load are not intercepted.
			webGoogle.BeforeNavigate2 += new DWebBrowserEvents2_BeforeNavigate2EventHandler(webGoogle_BeforeNavigate2);

		}

		private void webGoogle_BeforeNavigate2(object sender, DWebBrowserEvents2_BeforeNavigate2Event e)
		{
            //Issue a click on an ad may open up a new page
            string strURL = e.uRL.ToString().ToUpper();

            // The URL is upper-cased, so the test ignores case. Requiring IndexOf above 0 also
            // skips a URL that begins with ADURL.
            if (strURL.IndexOf("ADURL")>0) //someone's got an ad supported version so 
            {
                HasClickedAd = true;

                //Open the Ad Window
                if (tabMain.HTMLFindTab("Ad Supported") == null)
                {
                    tabMain.HTMLAddTabPage("Ad Supported", e.uRL.ToString());
                    tabMain.HTMLSetTabPage("Ad Supported");

                }
                else
                {
                    tabMain.HTMLSetTabPage("Ad Supported");
                    tabMain.HTMLCurrentTabPage.HTMLControl.Navigate (e.uRL.ToString());
                }

                // Cancelling keeps the browser on the ad page, so the target opens only in the
                // tab.
                e.cancel = true ;
            }
		}

        string googleAdPageURL = "";
		public string GoogleAdPageURL
		{
			get 
			{
				// While hidden, the getter reports about:blank, but the stored URL is kept and
				// DoGoogle still uses it.
				if (HideGoogle)
					return "about:blank";
				return googleAdPageURL; 
			}
			set 
			{ 
				// Setting the URL triggers a load at once, subject to the one-minute limit.
				googleAdPageURL = value;
				DoGoogle();
			}
		}

        bool hideGoogle = false;
        public bool HideGoogle
        {
        get
        {
            return hideGoogle;
        }
        set
        {
            hideGoogle = value;
            // Fill docking makes the tab set cover the whole control, and None removes that
            // docking.
            if (hideGoogle)
            {
                tabMain.Dock = DockStyle.Fill;
            }
            else
            {
                tabMain .Dock = DockStyle .None ;
             
            }

        }
		}
	

		/// <summary>
		/// Returns the Current HTMTabPage
		/// </summary>
		public HTMLTabPage CurrentHTMLTabPage 
		{
			get { return tabMain.HTMLCurrentTabPage ; }
		}

        public HTMLDocument GoogleDocument
        {
            get { return (HTMLDocument)this.webGoogle.Document; }
        }
        public void DoGoogle()
        {
            //Load Google Adds

            if (!DesignMode && googleAdPageURL != "")
            {
                
                // Loads only on the first call or once more than a minute has passed. If loaded at
                // 10:00:00, a call at 10:00:30 is skipped and one at 10:01:05 reloads. The new
                // GUID makes each requested URL different.
                if (googleLastRefresh == DateTime.MinValue || googleLastRefresh.AddMinutes(1)  <DateTime.Now)
		        {
                    webGoogle.AllowHTTPCalls = true;
                    webGoogle.Navigate(googleAdPageURL + "?BibleID=" + Guid.NewGuid().ToString());
                    googleLastRefresh = DateTime.Now;
		        
		        }
          	   

            }
        }

        public void AddHTMLTab(string TabName)
        {
            if (!DesignMode)
            {
                tabMain.HTMLAddTabPage(TabName, "");
            }

        }

        public void SetActiveHTMLTab(int Index)
        {
            if (!DesignMode)
            {
                tabMain.HTMLSetTabPage(Index);
            }
        }

        /// <summary>
        /// Returns the Ad Supported tab, creating an empty one on first use; returns null in design
        /// mode.
        /// </summary>
        public HTMLTabPage AdPageHTMLTab()
        {
            if (DesignMode) { return null; }
            HTMLTabPage tabPage = null;

            tabPage = tabMain.HTMLFindTab("Ad Supported");
            if (tabPage == null) // means its the first page to be visited
            {
                AddHTMLTab("Ad Supported");
                tabPage = tabMain.HTMLFindTab("Ad Supported");

            }
          

            return tabPage;

        }

     

    }


}
