/*
 * A small yellow popup control that shows verse text in a label, set over a bordered label of the
 * same size as the control. GetVerse turns a reference into book, chapter and verse, picks a Bible
 * from the collection and writes that verse range into the label. The text is cleared whenever
 * visibility changes, so it must be set after the popup is shown. Each move pulls the control back
 * inside the primary screen's right edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Core.Common;
using Core.Objects;

namespace Core.UserControls.Popup
{
	public class ucPopup : System.Windows.Forms.UserControl
	{		

		#region "Variables Declarations Section"
		private System.Windows.Forms.Label lblText;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label label1;
		#endregion

		#region "Constructor, Destructor Implementation Part"
		public ucPopup()
		{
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
       #endregion
			
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblText = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(200)));
			this.lblText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblText.Location = new System.Drawing.Point(8, 8);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(200, 96);
			this.lblText.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 112);
			this.label1.TabIndex = 1;
			// 
			// ucPopup
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(215)));
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.label1);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Name = "ucPopup";
			this.Size = new System.Drawing.Size(216, 112);
			this.LocationChanged += new System.EventHandler(this.ucPopup_LocationChanged);
			this.VisibleChanged += new System.EventHandler(this.ucPopup_VisibleChanged);
			this.ResumeLayout(false);
		}
		#endregion

		#region "Custom Routines Implementation Part"
       public string TextToDisplay
        {
            set
            {
                lblText.Text = value;
                // DoEvents runs pending window messages so the new text is painted at once; it
                // also runs any other queued input before the setter returns.
                System.Windows.Forms.Application.DoEvents();
            }
        }
        public void GetVerse(string VerseReference)
        {
            // When the preference is off, nothing happens and the label keeps whatever text it
            // already had.
            if (Preferences.Instance.ShowYellowHoverPopups)
            {
                int book = 0;
                int chapter = 0;
                int verse = 0;
                GeneralTools.GetBookChapter(VerseReference, out book, out chapter, out verse);
                Bible bible;
                // Starts from the Bible last viewed. For the listed cases it switches to the first
                // English Bible in collection order, and if there is none the last-viewed Bible is
                // kept.
                bible = BibleCollection.Instance[Preferences.Instance.LastBibleViewed];
                if (bible.IsAsian || bible.BibleNameShort == "KJV#" ||
                    bible.Language == LanguageType.Bulgarian ||
                    bible.Language == LanguageType.Cebuano ||
                    bible.Language == LanguageType.Haitian_Creole ||
                    bible.Language == LanguageType.Hungarian ||
                    bible.Language == LanguageType.Indonesian ||
                    bible.Language == LanguageType.Maori)
                {
                    BibleCollection bibles = BibleCollection.Instance;
                    foreach (Bible bbl in bibles)
                    {
                        if (bbl.Language == LanguageType.English)
                        {
                            bible = bbl;
                            break;
                        }
                    }
                }
                lblText.Text = bible.GetVerseRangeInClearText(book, chapter, verse);
            }
        }

        private void ucPopup_VisibleChanged(object sender, System.EventArgs e)
        {
            // This handler runs both on showing and on hiding, so any text set while the control
            // was hidden is lost when it appears.
            lblText.Text = "";
        }
		#endregion 

        private void ucPopup_LocationChanged(object sender, EventArgs e)
        {
            // Only the right edge is checked, against the primary screen width. For example, Width
            // 216 at Left 1800 on a 1920-wide screen gives 2016 > 1920, so Left becomes 1704. That
            // move raises LocationChanged again, and the second pass finds the control inside and
            // stops.
            if (this.Left+this.Width > Screen.PrimaryScreen.Bounds.Width)
                this.Left = Screen.PrimaryScreen.Bounds.Width - this.Width;
        }
    }
}
