// Stand-in for the embedded Internet Explorer control (the AxSHDocVw, SHDocVw and mshtml interop
// types) that HtmlControl, GoogleTab and HTMLTabPage use. Linux has no such browser and Mono
// cannot host ActiveX, so this is a plain Control with only the members those files call: it
// raises the navigation events in the browser's order, loads the body of local pages, keeps a
// document with a body and style sheets, and shows the body's text in a read-only text box.
// It renders nothing, prints nothing and makes no network calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using mshtml;
using SHDocVw;

namespace SHDocVw
{
	public enum OLECMDID
	{
		OLECMDID_PRINT,
		OLECMDID_PRINTPREVIEW,
		OLECMDID_PAGESETUP,
		OLECMDID_COPY,
		OLECMDID_SELECTALL,
		OLECMDID_CLEARSELECTION
	}

	public enum OLECMDEXECOPT
	{
		OLECMDEXECOPT_DODEFAULT,
		OLECMDEXECOPT_PROMPTUSER
	}
}

namespace mshtml
{
	public struct tagPOINT
	{
		public int x;
		public int y;
	}

	public struct tagRECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	public interface IHTMLElement
	{
		string GetInnerHTML();
		void SetInnerHTML(string html);
	}

	public interface IHTMLStyleSheet
	{
	}

	public interface IHTMLStyleSheetsCollection : IEnumerable
	{
	}

	public interface IHTMLDocument2
	{
		IHTMLElement GetBody();
		IHTMLStyleSheetsCollection GetStyleSheets();
		IHTMLStyleSheet CreateStyleSheet(string href, int index);
	}

	public interface ICustomDoc
	{
		void SetUIHandler(object handler);
	}

	public class HTMLBody : IHTMLElement
	{
		private string innerHTML;

		internal event EventHandler Changed;

		internal HTMLBody(string html)
		{
			innerHTML = html;
		}

		public string GetInnerHTML()
		{
			return innerHTML;
		}

		/// <summary>
		/// Null gives an empty body, as in the browser.
		/// </summary>
		public void SetInnerHTML(string html)
		{
			innerHTML = html ?? "";
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	public class HTMLStyleSheet : IHTMLStyleSheet
	{
		public readonly string Href;

		public HTMLStyleSheet(string href)
		{
			Href = href;
		}
	}

	public class HTMLStyleSheetsCollection : List<IHTMLStyleSheet>, IHTMLStyleSheetsCollection
	{
	}

	/// <summary>
	/// A loaded page: the text between its body tags, and its linked style sheets.
	/// </summary>
	public class HTMLDocument : IHTMLDocument2, ICustomDoc
	{
		private static readonly Regex bodyPattern = new Regex(@"<body[^>]*>(.*?)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex sheetPattern = new Regex(@"<link[^>]*rel=['""]?stylesheet[^>]*href=['""]([^'""]*)", RegexOptions.IgnoreCase);
		internal readonly HTMLBody Body;
		private readonly HTMLStyleSheetsCollection sheets = new HTMLStyleSheetsCollection();

		public HTMLDocument(string page)
		{
			Body = new HTMLBody(bodyPattern.Match(page).Groups[1].Value);
			foreach (Match m in sheetPattern.Matches(page))
				sheets.Add(new HTMLStyleSheet(m.Groups[1].Value));
		}

		public IHTMLElement GetBody()
		{
			return Body;
		}

		public IHTMLStyleSheetsCollection GetStyleSheets()
		{
			return sheets;
		}

		public IHTMLStyleSheet CreateStyleSheet(string href, int index)
		{
			HTMLStyleSheet sheet = new HTMLStyleSheet(href);
			sheets.Insert(index, sheet);
			return sheet;
		}

		/// <summary>
		/// There is no renderer here to call the handler back, so it is not kept.
		/// </summary>
		public void SetUIHandler(object handler)
		{
		}
	}
}

namespace AxSHDocVw
{
	public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object sender, DWebBrowserEvents2_BeforeNavigate2Event e);
	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
	public delegate void DWebBrowserEvents2_StatusTextChangeEventHandler(object sender, DWebBrowserEvents2_StatusTextChangeEvent e);

	/// <summary>
	/// A handler sets cancel to stop the navigation.
	/// </summary>
	public class DWebBrowserEvents2_BeforeNavigate2Event
	{
		public object uRL;
		public bool cancel;

		public DWebBrowserEvents2_BeforeNavigate2Event(object uRL)
		{
			this.uRL = uRL;
		}
	}

	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
	}

	public class DWebBrowserEvents2_StatusTextChangeEvent
	{
		public string text;

		public DWebBrowserEvents2_StatusTextChangeEvent(string text)
		{
			this.text = text;
		}
	}

	public class AxWebBrowser : Control, ISupportInitialize
	{
		private readonly TextBox view = new TextBox();
		private HTMLDocument document = null;

		public event DWebBrowserEvents2_BeforeNavigate2EventHandler BeforeNavigate2;
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_StatusTextChangeEventHandler StatusTextChange;

		public AxWebBrowser()
		{
			view.Multiline = true;
			view.ReadOnly = true;
			view.ScrollBars = ScrollBars.Vertical;
			view.Dock = DockStyle.Fill;
			Controls.Add(view);
		}

		/// <summary>
		/// Mono skips the docking layout of a control that was sized while hidden, as on a tab page
		/// not yet shown, so the text box is laid out again when this control is shown.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			PerformLayout();
		}

		public AxHost.State OcxState { get; set; }

		/// <summary>
		/// Null until the first navigation that no handler cancelled.
		/// </summary>
		public object Document
		{
			get { return document; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void DoVerb(int verb)
		{
		}

		public virtual void Navigate(string URL)
		{
			object none = null;
			Navigate(URL, ref none, ref none, ref none, ref none);
		}

		/// <summary>
		/// "about:blank" and addresses other than file: give an empty body (no network here); a
		/// file: address, with or without a fragment, is read from disk.
		/// </summary>
		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			RaiseStatusTextChange(URL);
			DWebBrowserEvents2_BeforeNavigate2Event before = new DWebBrowserEvents2_BeforeNavigate2Event(URL);
			if (BeforeNavigate2 != null)
				BeforeNavigate2(this, before);
			if (before.cancel)
				return;

			string page = "";
			if (URL.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				page = File.ReadAllText(new Uri(URL.Split('#')[0]).LocalPath);
			document = new HTMLDocument(page);
			document.Body.Changed += delegate { ShowBody(); };
			ShowBody();

			if (DocumentComplete != null)
				DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent());
			RaiseStatusTextChange("Done");
		}

		public virtual void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			Navigate((string)URL, ref Flags, ref TargetFrameName, ref PostData, ref Headers);
		}

		/// <summary>
		/// Select all, copy and clear selection work on the body's text; the print commands are
		/// accepted and do nothing, as there is no printer or renderer here.
		/// </summary>
		public void ExecWB(OLECMDID cmdID, OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
		{
			switch (cmdID)
			{
				case OLECMDID.OLECMDID_SELECTALL:
					view.SelectAll();
					break;
				case OLECMDID.OLECMDID_COPY:
					if (view.SelectionLength > 0)
						Clipboard.SetDataObject(view.SelectedText);
					break;
				case OLECMDID.OLECMDID_CLEARSELECTION:
					view.SelectionLength = 0;
					break;
			}
		}

		private void RaiseStatusTextChange(string text)
		{
			if (StatusTextChange != null)
				StatusTextChange(this, new DWebBrowserEvents2_StatusTextChangeEvent(text));
		}

		/// <summary>
		/// The body's text without tags, styles or scripts: white space runs become one space, as
		/// in HTML, line-ending tags become line breaks and table cells are parted by a space.
		/// </summary>
		private void ShowBody()
		{
			string text = Regex.Replace(document.Body.GetInnerHTML(), @"<(style|script)[^>]*>.*?</\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(text, @"\s+", " ");
			text = Regex.Replace(text, @"<(br|/p|/div|/tr|/table)[^>]*>", "\r\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"</t[dh]>", " ", RegexOptions.IgnoreCase);
			view.Text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")).Trim();
		}
	}
}
