/*
 * Shows a folder on disk as a tree: each directory becomes a checkable node and each file a leaf
 * whose tag holds its full path. FillTree rebuilds the whole tree and points a file system watcher
 * at the root. Any change, creation, deletion or rename under that root triggers another full
 * rebuild, marshalled to the control's thread. Selecting a node while the tree has focus raises
 * OnNodeSelected with that node's path, and checking a node pushes its state down to its children.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Core.UserControls
{
	public class RecursiveFolderTree : System.Windows.Forms.TreeView
	{
		private System.Windows.Forms.ImageList ilMain;
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RecursiveFolderTree));
            this.ilMain = new System.Windows.Forms.ImageList(this.components);
            this.fswWatcher = new System.IO.FileSystemWatcher();
            ((System.ComponentModel.ISupportInitialize)(this.fswWatcher)).BeginInit();
            // 
            // ilMain
            // 
            this.ilMain.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ilMain.ImageSize = new System.Drawing.Size(16, 16);
            this.ilMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMain.ImageStream")));
            this.ilMain.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // fswWatcher
            // 
            this.fswWatcher.EnableRaisingEvents = true;
            this.fswWatcher.IncludeSubdirectories = true;
            this.fswWatcher.SynchronizingObject = this;
            this.fswWatcher.Changed += new System.IO.FileSystemEventHandler(this.fswWatcher_Changed);
            this.fswWatcher.Created += new System.IO.FileSystemEventHandler(this.fswWatcher_Changed);
            this.fswWatcher.Deleted += new System.IO.FileSystemEventHandler(this.fswWatcher_Changed);
            this.fswWatcher.Renamed += new System.IO.RenamedEventHandler(this.fswWatcher_Changed);
            // 
            // RecursiveFolderTree
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FullRowSelect = true;
            this.HideSelection = false;
            this.ImageIndex = 0;
            this.ImageList = this.ilMain;
            this.Indent = 19;
            this.SelectedImageIndex = 0;
            this.ShowLines = false;
            this.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.RecursiveFolderTree_AfterSelect);
            ((System.ComponentModel.ISupportInitialize)(this.fswWatcher)).EndInit();

		}

		private bool disableEvents = false;
		public string rootFolder = "";

		/// <summary> 
		/// Constructor to be used for local files.
		/// </summary>
        public RecursiveFolderTree(DirectoryInfo RootFolder)
		{
			InitializeComponent();
			FillTree(RootFolder, null);
		}

        /// <summary>
        /// Default constructor.
        /// </summary>
        public RecursiveFolderTree()
        {
            InitializeComponent();
        }

        public void FillTree(DirectoryInfo RootFolder, TreeNode ParentNode)
        {
            // Events are stopped during the rebuild and turned back on only after Path points at
            // the new root.
            fswWatcher.EnableRaisingEvents = false;
            CheckBoxes = true;
            Nodes.Clear();
            RecurseFill(RootFolder, ParentNode);
            // With ParentNode null, RecurseFill adds the root folder as the only top-level node.
            // This loop lifts that node's children to the top level and then drops it, so the root
            // folder itself is never shown.
            TreeNode temp = Nodes[0];
        	while (temp.Nodes.Count > 0)
			{
				TreeNode tn = temp.Nodes[0];
				temp.Nodes.Remove(tn);
				Nodes.Add(tn);
			}
			Nodes.Remove(temp);
            // Removing the handler before adding it keeps exactly one AfterCheck subscription,
            // however many times FillTree runs.
            AfterCheck -= new TreeViewEventHandler(this.RecursiveFolderTree_AfterCheck);
            AfterCheck += new TreeViewEventHandler(this.RecursiveFolderTree_AfterCheck);
            fswWatcher.Path = RootFolder.FullName;
            fswWatcher.EnableRaisingEvents = true;
        }
    
		private void RecurseFill(DirectoryInfo RootFolder, TreeNode ParentNode)
		{
			// Folders use image 0 when unselected and image 1 when selected, files use image 2,
			// and every node starts checked. The Tag holds the full path that OnNodeSelectedArgs
			// later reads.
			TreeNode tempNode = new TreeNode(RootFolder.Name, 0, 1);
			tempNode.Tag = RootFolder.FullName;
            tempNode.Checked = true;
			if (ParentNode == null)
				Nodes.Add(tempNode);
			else
			{
				ParentNode.Nodes.Add(tempNode);
			}
			foreach (FileInfo Doc in RootFolder.GetFiles())
			{
                TreeNode node;
                // Every ".txt" and ".htm" anywhere in the name is removed for display only; the
                // tag keeps the real path.
                node = new TreeNode(Doc.Name.Replace(".txt", "").Replace(".htm", ""), 2, 2);
                node.Tag = Doc.FullName;
                node.Checked = true;
                tempNode.Nodes.Add(node);
            }
			foreach (DirectoryInfo childFolder in RootFolder.GetDirectories())
			{
				RecurseFill(childFolder, tempNode);
			}
		}

		public bool DisableEvents
		{
			get { return disableEvents; }
			set { disableEvents = value; }
		}

        private void RecursiveFolderTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
			// Selections made while the tree lacks focus, such as programmatic ones, or made while
			// disableEvents is set, raise nothing.
			if (!Focused || disableEvents)
				return;
			if (OnNodeSelected != null)
			{
                OnNodeSelectedHandler f = OnNodeSelected;
				f(this, new OnNodeSelectedArgs((string)e.Node.Tag));
			}
		}

        /// <summary>
        /// when a node is selected/deselected, this is called
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecursiveFolderTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting Checked on a child raises AfterCheck for that child too, so the state
            // spreads down through all descendants, not only the direct children.
            disableEvents = true;
            bool parentChecked = e.Node.Checked;
            foreach (TreeNode tn in e.Node.Nodes)
            {
                tn.Checked = parentChecked;
            }
            disableEvents = false;
        }
    
        public OnNodeSelectedHandler OnNodeSelected;
        private FileSystemWatcher fswWatcher;

        /// <summary>
        /// Any watcher event rebuilds the tree from scratch. The current selection and expansion
        /// are lost, every check box is reset to checked, and FillTree turns raising back on.
        /// </summary>
        private void fswWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            fswWatcher.EnableRaisingEvents = false;
            FillTree(new DirectoryInfo(fswWatcher.Path), null);
        }
    }
    /// <summary>
    /// a simple class containing the fully qualified text name of the file selected.
    /// </summary>
    public class OnNodeSelectedArgs : System.EventArgs
    {
        private string fullName = "";

        public OnNodeSelectedArgs(string FullName)
        {
            fullName = FullName;
        }

        /// <summary>
        /// Reads the whole file again on every call and returns an empty string for a directory.
        /// </summary>
        public string FullText
        {
            get
            {
                if (IsFile)
                {
                    StreamReader tr = File.OpenText(fullName);
                    string s = tr.ReadToEnd();
                    tr.Close();
                    return s;
                }
                else
                    return "";
            }
        }

        public bool IsFile
        {
            get
            {
                // Any path that is not an existing directory counts as a file, including a path
                // that no longer exists.
                return !(Directory.Exists(fullName));
            }
        }

        public string FileName
        {
            get
            {
                FileInfo file;
                file = new FileInfo(fullName);
                return file.Name;
            }
        }
        public string DisplayName
        {
            get
            {
                FileInfo file;
                file = new FileInfo(fullName);
                // Uses the same extension stripping as the tree labels, so it matches the node's
                // text.
                return file.Name.Replace(".htm","").Replace(".txt", "");
            }
        }
        public string FullName
        {
            get { return fullName; }
        }
    }
    public delegate void OnNodeSelectedHandler(object sender, OnNodeSelectedArgs e);
}
