using System;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Windows.Forms;
using Core.Common;
using Core.Data;

namespace Core.Objects
{
	/// <summary>
	/// Summary description for Story.
	/// </summary>
	public class Story
	{
		
		private OleDbConnection cn = null;
		public Story()
		{
			string path=Config.StoriesPath;

			// Fails early at construction when the stories file is absent, so later methods can
			// assume a connection exists.
			if (File.Exists(path))
			{
				cn = ConnectionHelper.GetConnection(path);
			}
			else
			{
				throw new ApplicationException("Stories database not installed in the 'other' folder. Please re-install thesoftware.");
			}
		}
        /// <summary>
        /// Get a story - HTML for display in browser
        /// </summary>
        /// <param name="GospelID">Used to control which gospel is to be used in the text translation</param>
        /// <param name="storyID">This is passed to the principal method to get the DB record</param>
        /// <param name="storyName">This is written into the display header</param>
        /// <returns>string containing the story content - HTML</returns>
		public string GetStoryHTML(int GospelID, int storyID,string storyName)
		{
			string strReturn="Unable to get Story. Please do try again.";
			
			try
			{
				string bName="";
				// GospelID 1 to 4 maps to Matthew, Mark, Luke and John; any other value leaves the
				// name empty.
				if(GospelID==1)
				{
					bName="Matthew";
				}
				if(GospelID==2)
				{
					bName="Mark";
				}
				if(GospelID==3)
				{
					bName="Luke";
				}
				if(GospelID==4)
				{
					bName="John";
				}
				string result = GetStory(GospelID,storyID,bName);
				strReturn=string.Format(@"
				<table class=Header><tr><td>{0}</font></td></tr></table>
                <table class=MainVerse>
				<tr>
				<td>{1}</td>
				</tr>
				</table>

				",storyName, result);
			}
			catch
			{
			}
			return strReturn;
		}

		private string GetStory(int gospelID, int storyID, string gospelName)
		{
			string returnString ="Unable to Get story. Please try again.";
			try
			{
				string strSQL="select matthew,mark,luke,john from tblStories where id ="+storyID;
				DataSet rs = SqlHelper.ExecuteDataset(cn, CommandType.Text, strSQL);
				string content="";
				foreach (DataRow dr in rs.Tables[0].Rows)
				{
					// Column index gospelID-1 relies on the select listing the gospels in the order
					// matthew, mark, luke, john.
					if(dr[gospelID-1]== System.DBNull.Value || dr[gospelID-1].ToString()=="")
					{
						return "Story not recorded by " + gospelName;
					}
					content=dr[gospelID-1].ToString();
				}
				// Gospel 1 to 4 becomes book number 40 to 43.
				strSQL="select id, chapter,verse,body from tblMain where book="+(39+gospelID)+" and (";
				// Stored ranges look like "5.3-12;6.1": ";" separates parts, "." splits chapter
				// from verse, and "-" marks an end verse. "5.3-12" becomes "(chapter=5 and
				// verse>=3 and verse<=12)".
				string [] args = content.Split(';');
				foreach (string arg in args)
				{
					string rowText=arg+ ") ";
					if(rowText.IndexOf("-")==-1)
					{
						rowText="(chapter="+rowText;
						rowText=rowText.Replace("." ," and verse=")+" ";
					}
					else
					{
						rowText="(chapter="+rowText;
						rowText=rowText.Replace(".", " and verse>=");
						rowText=rowText.Replace("-", " and verse<=");
					}
					strSQL=strSQL + rowText+" or ";
				}
				// Removes the trailing "or " left by the loop; the space before it stays.
				strSQL = strSQL.Substring(0,strSQL.Length-3);
				strSQL+=") order by id";
				
				// Verse text comes from the Bible last viewed, not from the stories database.
				DataTable rsRecords = BibleCollection.Instance[Preferences.Instance.LastBibleViewed].GetDataTable(strSQL);
				if(rsRecords !=null && rsRecords.Rows.Count >0)
				    returnString="";
				foreach(DataRow dr in rsRecords.Rows)
				{
					string Chapter = dr["chapter"].ToString();
					string verse = dr["verse"].ToString();
					string verseBody = dr["body"].ToString();
					
					returnString=returnString+String.Format("<b>{0}:{1}</b> {2}<br>",Chapter,verse,verseBody);
				}
			}
			catch (Exception e)
			{ 
				// The failure text is kept and the reason added to it.
				returnString += " " + e.Message;
			}
			return returnString;
		}
		public void BuildTreeView(TreeView tvStories)
		{
            tvStories.ShowPlusMinus = Preferences.Instance.ShowPlusMinusInTreeviews;
			tvStories.Nodes.Clear();
			string strSQL="Select id,grp,grpID,Title from tblStories Order by ID";
			DataSet rs = SqlHelper.ExecuteDataset(cn, CommandType.Text, strSQL);
			//***GROUPS
			foreach (DataRow dr in rs.Tables[0].Rows)
			{
				bool bCategory=false;
				// Rows whose grp is "group" become top-level nodes; every other row is treated as
				// a story.
				if(dr[1]!=System.DBNull.Value && (string)dr[1] == "group")
				{
					bCategory=true;
				}

				string sTitle =(string)dr[3];
				
				if(bCategory)
				{
					System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(sTitle, 0,1);	
					//Tag of node is the grpID
					node.Tag = "Group" + dr["grpID"].ToString();
					tvStories.Nodes.Add(node);
				}
			}
			//**Stories
			//Step over the groups adding individual stories to match the group ID
			foreach (System.Windows.Forms.TreeNode tn in tvStories.Nodes)
			{
				// Each group scans every row, so the work grows with groups times rows. A story
				// whose grpID matches no group does not appear in the tree.
				foreach (DataRow dr in rs.Tables[0].Rows)
				{
					bool bCategory=false;
					if(dr[1]!=System.DBNull.Value && (string)dr[1] == "group")
					{
						bCategory=true;
					}

					string sTitle =(string)dr[3];
				
					if(!bCategory) //ie. it's a story
					{
						//If the grpID of the story is the group id ie. Tag number
						if(dr["grpID"].ToString()==tn.Tag.ToString().Replace("Group",""))
						{
							System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(sTitle, 2,2);	
							// The story id is stored as the tag for later lookup with
							// GetStoryHTML.
							node.Tag = dr["id"];
							tn.Nodes.Add(node);
						}
					}
				}
			}
		}
	}
}
