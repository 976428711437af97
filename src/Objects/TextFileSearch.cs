/*
 * Reads a whole text file, splits it into sentences ending in !, ? or ., and raises
 * OnTextFileMatchFound for each sentence that contains the query, ignoring case. The event
 * arguments carry the query, the file path, the name of the file's folder and the matching
 * sentence.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;

using Core.Common;
using Core.Data;


namespace Core.Objects
{
	/// <summary>
	/// Summary description for TextFileSearch.
	/// </summary>
    public class TextFileSearch
	{
		public OnTextFileMatchFoundHandler OnTextFileMatchFound;

		public TextFileSearch()
		{
		}
		/// <summary>
		/// Do the actual search
		/// </summary>
		/// <param name="FullName">Name of file to search</param>
		/// <param name="Query"></param>
		public void Search(string FullName,string Query)
		{
			try
			{
				// For a path like C:\data\notes\a.txt this is "notes", the name of the file's own
				// folder.
				string sFolder = Path.GetFileName(Path.GetDirectoryName(FullName));
				RegexOptions options = RegexOptions.Singleline; //In case there are new lines.
				StreamReader sr = File.OpenText(FullName);
				// The lazy match ends at the first !, ? or ., so each match is one sentence; any
				// text after the last such mark is never matched.
				string sRegExp = string.Format(@"(.*?)[\!\?\.]");
				Regex regExp = new Regex(sRegExp,options);
				string input = "";
				try
				{
					input = sr.ReadToEnd();
				}
				finally
				{
					sr.Close();
				}
				MatchCollection matches = regExp.Matches(input);
				foreach(Match m in matches)
				{
					// Both sides are upper-cased to ignore case; an empty query is found at index
					// 0 in every sentence.
					int index=m.Value.ToUpper().IndexOf(Query.ToUpper());
					if(index>-1 && OnTextFileMatchFound!=null)
					{
						OnTextFileMatchFound(this, new OnTextFileMatchFoundArgs(Query, FullName, sFolder,m.Value));
					}
				}
			}
			catch(Exception ex)
			{
				// Only the inner exception's message is kept in the new exception.
				throw new ApplicationException("Unable to do file search: "+ex.Message);
			}
		}
	}

	public delegate void OnTextFileMatchFoundHandler(object source, OnTextFileMatchFoundArgs e);

	public class OnTextFileMatchFoundArgs : EventArgs
	{
		string sentence = "";
		string fullName="";
		string folder="";
		string query="";
		public OnTextFileMatchFoundArgs(string Query, string FullName, string Folder,string Sentence)
		{
			this.query=Query;
			this.sentence=Sentence;
			this.fullName=FullName;
			this.folder=Folder;
		}
		public string Query
		{
			get{return this.query;}
		}
		public string Sentence
		{
			get{return this.sentence;}
		}
		public string FullName
		{
			get{return this.fullName;}
		}
		public string Folder
		{
			get{return this.folder;}
		}
		public string DisplayName
		{
			get{return Path.GetFileNameWithoutExtension(fullName);}
		}
	}
}
