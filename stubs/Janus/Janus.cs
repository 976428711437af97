// Stand-in for the commercial Windows Forms control suite (tab control, context menu and the
// visual style settings) that HTMLTab, HTMLTabPage, WebBrowserHelpers and Preferences use. No
// registry serves it, so this holds only the members those files call and hands the real work
// to the Windows Forms controls that Mono provides.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
	public enum VisualStyle
	{
		Office2007
	}

	public enum DropDownAnimation
	{
		Random
	}
}

namespace Janus.Windows.UI.Dock
{
	public enum PanelVisualStyle
	{
		VisualStudio2005
	}
}

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// A context menu, shown with Show(Control, Point).
	/// </summary>
	public class UIContextMenu : ContextMenuStrip
	{
	}
}

namespace Janus.Windows.UI.Tab
{
	public enum TabVisualStyle
	{
		VisualStudio2005
	}

	public delegate void TabEventHandler(object sender, TabEventArgs e);

	public class TabEventArgs : EventArgs
	{
		public TabEventArgs(TabPage page, TabPage previousPage)
		{
			Page = page;
			PreviousPage = previousPage;
		}

		/// <summary>The page now selected.</summary>
		public TabPage Page { get; private set; }

		/// <summary>The page selected before.</summary>
		public TabPage PreviousPage { get; private set; }
	}

	public class UITabPage : TabPage
	{
		public UITabPage(string text) : base(text)
		{
		}
	}

	/// <summary>
	/// A tab control that raises SelectedTabChanged each time another page becomes selected.
	/// </summary>
	public class UITab : TabControl, ISupportInitialize
	{
		private TabPage previousPage = null;

		public event TabEventHandler SelectedTabChanged;

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			TabPage previous = previousPage;
			previousPage = SelectedTab;
			if (SelectedTab != null && SelectedTab != previous && SelectedTabChanged != null)
				SelectedTabChanged(this, new TabEventArgs(SelectedTab, previous));
		}
	}
}
