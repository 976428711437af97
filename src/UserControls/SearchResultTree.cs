/*
 * A two-level tree of search results: top-level nodes are groups matched by title, and child nodes
 * carry a tag supplied by the caller. ForceTagOpen selects the node whose tag text matches without
 * raising the selection event. Other selections raise OnSearchResultSelected with the node's text
 * and tag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Core.UserControls
{
	public class SearchResultTree : System.Windows.Forms.TreeView
	{
		private System.Windows.Forms.ImageList ilMain;
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SearchResultTree));
            this.ilMain = new System.Windows.Forms.ImageList(this.components);
            // 
            // ilMain
            // 
            this.ilMain.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ilMain.ImageSize = new System.Drawing.Size(16, 16);
            this.ilMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMain.ImageStream")));
            this.ilMain.TransparentColor = System.Drawing.Color.Transparent;
		}

		private bool disableEvents = false;

        public SearchResultTree(int Book, int Chapter)
        {
			InitializeComponent();
			this.ImageList = ilMain;
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FullRowSelect = true;
			this.HideSelection = false;
			this.Indent = 19;
			this.Name = "tvNavigate";
			this.ShowLines = false;
			this.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.SearchResultTree_AfterSelect);
		}

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SearchResultTree() : this(1, 1)
        {
        }

        /// <summary>
        /// Always adds a new group, so two calls with the same title give two groups, and
        /// AddChildNode then attaches to the first of them.
        /// </summary>
        public void AddParentNode(string Title, object Tag)
        {
            TreeNode node;
            node = new TreeNode(Title, 0, 1);
            node.Tag = Tag;
            Nodes.Add(node);
        }

        public void AddChildNode(string ParentTitle, string ChildTitle, object Tag)
        {
            TreeNode curParent = null;
            disableEvents = true;
            SuspendLayout();
            foreach (TreeNode tn in Nodes)
            {
                // Titles are compared after upper-casing both, so "Genesis" and "GENESIS" share a
                // group. A missing group is created with an empty-string tag, which keeps
                // ForceTagOpen's ToString call valid.
                if (tn.Text.ToUpper() == ParentTitle.ToUpper())
                {
                    curParent = tn;
                    break;
                }
            }
            if (curParent == null)
            {
                curParent = new TreeNode(ParentTitle, 0, 1);
                curParent.Tag = "";
                this.Nodes.Add(curParent);
            }
            TreeNode node;
            node = new TreeNode(ChildTitle, 2, 2);
            node.Tag = Tag;
            curParent.Nodes.Add(node);
            disableEvents = false;
            ResumeLayout();
        }

		public bool DisableEvents
		{
			get {return disableEvents;}
			set {disableEvents = value;}
		}

		public void ForceTagOpen(string Tag)
		{
			string strTag = Tag;
			// Returns at once when the requested tag is already the selected node's tag; that tag
			// is cast to string for the comparison.
			if (SelectedNode != null && strTag == (string)SelectedNode.Tag)
				return;
			this.SuspendLayout();
			bool foundInner = false;
			// Selection changes made here are kept from raising OnSearchResultSelected. The search
			// covers only top-level nodes and their direct children, and the first match wins.
			disableEvents = true;
			foreach(TreeNode tn in this.Nodes)
			{
				// Tags are compared through ToString, so every node needs a non-null tag.
				if (tn.Tag.ToString() == strTag)
				{
					SelectedNode = tn;
					tn.EnsureVisible();
					tn.Expand();
					break;
				}
				else
				{
					if (tn.Nodes.Count > 0)
					{
						foreach(TreeNode ctn in tn.Nodes)
						{
							if (ctn.Tag.ToString() == strTag)
							{
								SelectedNode = ctn;
								ctn.EnsureVisible();
								ctn.Expand();
								foundInner = true;
								break;
							}
						}
					}
					// foundInner carries the inner loop's break out to the outer loop.
					if (foundInner)
						break;
				}
			}			
			disableEvents = false;
			this.ResumeLayout(true);
		}


        private void SearchResultTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
			// Unlike the folder tree, there is no focus check, so every selection outside
			// ForceTagOpen and AddChildNode raises the event.
			if (disableEvents)
				return;
			if (OnSearchResultSelected != null)
			{
                OnSearchResultSelectedHandler f = OnSearchResultSelected;
				f(this, new OnSearchResultSelectedArgs(e.Node.Text, e.Node.Tag));
			}
		}
        
    
        public OnSearchResultSelectedHandler OnSearchResultSelected;

    }
    /// <summary>
    /// a simple class containing the title and tag of the search result selected.
    /// </summary>
    public class OnSearchResultSelectedArgs : System.EventArgs
    {
        private object tag = null;
        private string title = "";

        public OnSearchResultSelectedArgs(string Title, object Tag)
        {
            title = Title;
            tag = Tag;
        }
        public string Title
        {
            get { return title; }
        }
        public object Tag
        {
            get { return tag; }
        }
    }
    
    public delegate void OnSearchResultSelectedHandler(object sender, OnSearchResultSelectedArgs e);
}
