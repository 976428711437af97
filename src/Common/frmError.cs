using System;
using System.Windows.Forms;
using Core.UserControls.WebBrowserUI;

namespace Core.Common
{
	/// <summary>
	/// The error dialog of ExceptionPublisher.Publish: shows the HTML report and closes.
	/// </summary>
	public class frmError : Form
	{
		private HtmlControl htmlError;
		private Button btnClose;
		private string errorHTML = "";

		public frmError()
		{
			this.htmlError = new HtmlControl();
			this.btnClose = new Button();
			this.btnClose.Text = "Close";
			this.btnClose.Dock = DockStyle.Bottom;
			this.btnClose.DialogResult = DialogResult.OK;
			this.Controls.Add(this.htmlError);
			this.Controls.Add(this.btnClose);
			this.AcceptButton = this.btnClose;
			this.Text = "Error";
			this.Size = new System.Drawing.Size(600, 500);
			this.StartPosition = FormStartPosition.CenterParent;
		}

		public string ErrorHTML
		{
			get { return errorHTML; }
			set { errorHTML = value; }
		}

		/// <summary>
		/// The report is shown the way the tabs show pages: written to a file and navigated to.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			GeneralTools.CreateHTMLFileAndNavigateToIt(htmlError, errorHTML, "");
		}
	}
}
