/*
 * Builds the HTML page for one chapter of one commentary and answers row queries against that
 * commentary's data. The constructor maps the file name to a display name, TLA, verse flag, kind
 * and query table, and opens a connection unless the path ends in "txt". GetCommentaryHTML stores
 * the zero-based book and chapter in fields, then Initialize picks BuildTSK,
 * BuildStandardtblMainCommentary, BuildRWP or BuildMyNotes, and each of them writes the shared
 * html field. The three database builders keep finished pages in cashe and reuse them while the
 * Bible language is unchanged. Book and chapter are zero-based here and are raised by one in every
 * SQL query.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Text;
using System.IO;
using Core.Common;
using Core.Data;
namespace Core.Objects
{
	public class Commentary : IToolName
	{
		System.Data.OleDb.OleDbConnection cn;
		public string Name;
		public  string TLA;
		string html;
		public  string EncodingMetaTag;
		public  bool HasVerseResolution=false;
		/// <summary>
		/// The kind chooses the builder in Initialize. NOT is set only for the notes file, which is
		/// never cached.
		/// </summary>
		enum CommentaryType{ Normal, TSK, NOT, RWP };
		CommentaryType comType;
		int bookID,chapterID;
		/// <summary>
		/// Finished pages keyed "{book}:{chapter}" with zero-based numbers, so "0:2" holds the
		/// first book's third chapter.
		/// </summary>
		Hashtable cashe;
		/// <summary>
		/// Language the cached pages were built in. One value covers every entry in cashe.
		/// </summary>
		Core.Common.LanguageType lastBibleLanguage;
				
		public int CommentaryID;
		/// <summary>
		/// Table that GetDataTable queries. It is tblTSKDetail for TSK and tblMain otherwise.
		/// </summary>
		string sqlTable; 

		public Commentary( string FullCommentarypath, string FileName, int  CommentaryID)
		{
			cn=null;
			
			Name="NoName";
			TLA="";
			html="";
			EncodingMetaTag="";
			HasVerseResolution=false;
			comType=CommentaryType.Normal;
			bookID=0;
			chapterID=0;
			cashe=new Hashtable();
			lastBibleLanguage = Core.Common.LanguageType.English;

			// Set to 0 here and replaced by the argument at the end of the constructor.
			this.CommentaryID = 0;
			sqlTable = "tblMain";

			// A file name matching no case keeps "NoName", an empty TLA, the Normal kind and
			// tblMain.
			string file = FileName.ToLower();
			switch(file)
			{
				case "4foldgospel.bix":
					Name="4 Fold Gospel";
					TLA="4FG";
					HasVerseResolution=false;
					
					break;
				case "coffman.bix":
					Name="Coffman NT";
					TLA="COF";
					HasVerseResolution=false;
					break;
				case "gen.bix":
					Name="Geneva Study Bible";
					TLA="GEN";
					HasVerseResolution=true;
				
					break;
				case "gill.bix":
					Name="John Gill's Exposition";
					TLA="GIL";
					HasVerseResolution=true;
					break;
				case "henry.bix":
					Name="Matthew Henry Complete";
					TLA="MHC";
					HasVerseResolution=false;
					break;
				case "henryconcise.bix":
					Name="Matthew Henry Concise";
					TLA="MHS";
					HasVerseResolution=false;
					break;
				case "jfb.bix":
					Name="Jameison-Faussett-Brown";
					TLA="JFB";
					HasVerseResolution=true;
					break;
				case "johndarby.bix":
					Name="John Darby's Commentary";
					TLA="JDC";
					HasVerseResolution=false;
					break;
				case "jw.bix":
					Name="John Wesley's Commentary";
					TLA="JWC";
					HasVerseResolution=false;
					break;
				case "morneve.bix":
					Name="Spurgeon's Morning and Eve Devotional";
					TLA="SME";
					HasVerseResolution=true;
					break;
				case "people.bix":
					Name="Peoples NT";
					TLA="PNT";
					HasVerseResolution=true;
					break;
				case "scofield.bix":
					Name="Scofield Notes";
					TLA="SCO";
					HasVerseResolution=true;
					break;
				case "tsk.bix":
					Name="Treasury of Scripture Knowledge";
					TLA="TSK";
					HasVerseResolution=false;
					comType=CommentaryType.TSK;
					sqlTable = "tblTSKDetail";
					break;
				case "robertsonwordpictures.bix":
					Name="Robertson's Word Pictures of the New Testament 1933";
					TLA="RWP";
					comType=CommentaryType.RWP;
					HasVerseResolution=true;
					break;
				case "adamclarke.bix":
					Name="Adam Clarke Commentary";
					TLA="ACC";
					comType=CommentaryType.Normal;
					HasVerseResolution=true;
					sqlTable = "tblMain";
					this.EncodingMetaTag="<META HTTP-EQUIV='Content-Type' CONTENT='text/html; charset=utf-8'>";
					break;
				case "jacobabbottnewtestament.bix":
					Name="John S. C. Abbott and Jacob Abbott Illustrated New Testament";
					TLA="ABB";
					comType=CommentaryType.Normal;
					HasVerseResolution=true;
					sqlTable = "tblMain";
					this.EncodingMetaTag="<META HTTP-EQUIV='Content-Type' CONTENT='text/html; charset=utf-8'>";
					break;
				case "barnesnotesnewtestament.bix":
					Name="Barnes Notes on the New Testament";
					TLA="BNN";
					comType=CommentaryType.Normal;
					HasVerseResolution=true;
					sqlTable = "tblMain";
					this.EncodingMetaTag="<META HTTP-EQUIV='Content-Type' CONTENT='text/html; charset=utf-8'>";
					break;
				case "johnlightfootgospels.bix":
					Name="John Lightfoot Commentary on the Gospels";
					TLA="JLF";
					comType=CommentaryType.Normal;
					HasVerseResolution=true;
					sqlTable = "tblMain";
					break;
				case "treasuryofdavid.bix":
					Name="C.H. Spurgeons's The Treasury of David";
					TLA="TOD";
					comType=CommentaryType.Normal;
					HasVerseResolution=true;
					sqlTable = "tblMain";
					break;
			}
			// Runs after the switch and overrides its values. IndexOf must return a position above
			// 0, so "mynotes" must occur after the first character of the name.
			if(FileName.ToLower().IndexOf("mynotes")>0)
			{
				Name="My notes on the current chapter.";
				TLA="MyNotes";
				HasVerseResolution=false;
				comType=CommentaryType.NOT;
			}
			// For a path ending in "txt", cn stays null. Only the notes builder and NotesDataTable
			// run without it.
			if(!FullCommentarypath.EndsWith("txt"))
				cn=ConnectionHelper.GetConnection(FullCommentarypath);

			this.CommentaryID = CommentaryID;
		}
		void Initialize()
		{
			try
			{
				// The cached pages name their books in the language they were built in, so a
				// language change drops them all.
				if(lastBibleLanguage!=Core.Common.Preferences.Instance.CurrentBibleLanguage)
					cashe.Clear();
				// No case handles other kinds, so html would keep the previous page.
				switch(comType)
				{
					case CommentaryType.TSK:
						
						BuildTSK();
						break;
					case CommentaryType.Normal:
						
						BuildStandardtblMainCommentary();
						break;
					case CommentaryType.RWP:
						
						BuildRWP();
						break;
					case CommentaryType.NOT:
						BuildMyNotes();
						break;
				}
			}
			catch(System.InvalidOperationException exp)
			{
				// An InvalidOperationException from a builder shows this message, opens the page
				// and publishes the exception. html keeps whatever the builder had written before
				// the failure.
				MessageBox.Show("Your system has an old version of Microsoft JET. Please visit http://software-updates.example to get the newest JET update.","Error");
				GeneralTools.InternetRun("http://software-updates.example/default.aspx?UC=Download");
				ExceptionPublisher.Publish(exp,"Commentary Initialize()");
			}
		}
				
		/// <summary>
		/// Both IDs are zero-based. The result is the html field, which stays as it is until the
		/// next call.
		/// </summary>
		public string GetCommentaryHTML(int BookID,int ChapterID)
		{
			bookID = BookID;
			chapterID = ChapterID;
			Initialize();
			return html;
		}
		void BuildTSK()
		{
			string longBookName = "";

			// A cache hit needs the key and an unchanged language. Otherwise the page is rebuilt
			// and replaces the entry.
			if(cashe[string.Format("{0}:{1}",bookID,chapterID)]!=null && lastBibleLanguage==Core.Common.Preferences.Instance.CurrentBibleLanguage)
			{
				html = (string)cashe[string.Format("{0}:{1}",bookID,chapterID)];
				return;
			}
			html = "";
			// The stored numbers are one-based: bookID 0 and chapterID 2 query book=1 and
			// chapter=3.
			string overviewSql=
				string.Format(@"
                 Select verse, body from tblTSKOverview
                 Where book={0} and chapter={1}
                 Order by Book,Chapter,verse;",
						bookID+1, chapterID+1);

			string detailSql=
				string.Format(@"
                 select verse, body from tblTSKDetail
                 Where book={0} and chapter={1}
                 Order by Book,Chapter,verse;",
				bookID+1,chapterID+1);

			DataSet overviewTable=SqlHelper.ExecuteDataset(cn, CommandType.Text, overviewSql);
			DataSet detailTable=SqlHelper.ExecuteDataset(cn, CommandType.Text, detailSql);
			
			try
			{
				// If the index is out of range, the empty catch leaves longBookName as "" and the
				// page still builds.
				longBookName=
					Config.LongBookNames(Preferences.Instance.CurrentBibleLanguage)[bookID];
			}
			catch{}
			html+=string.Format("<table class=Header><tr><td>{0} {1}</td></tr></table></span><hr><table class='MainVerse'>"+
				"<tr><td colspan=2><b>Overview</b></td></tr>",longBookName, chapterID+1);
			foreach(DataRow row in overviewTable.Tables[0].Rows)
			{	
				// Each overview row links to "#verse", which is the anchor that the detail loop
				// below writes for the same verse.
				html+=string.Format("<tr><td><a href=\"#{0}\">{1}:{0}</a></td><td>{2}</td></tr>",row[0], chapterID+1, row[1]);
			}		
			html+="</table><hr>";
			html+=string.Format("<table class='MainVerse'>"+
				"<tr><td colspan=2><b>Detail</b></td></tr>",longBookName,  chapterID+1);
			
			foreach(DataRow row in detailTable.Tables[0].Rows)
			{	
				// row[0] is the verse and row[1] the body. The verse is the anchor name the
				// overview links point to.
				html+=string.Format("<tr><td nowrap valign='top'><a name='{0}'>{1} {2}:{0}</a></td><td valign='top'>{3}</td></tr>",row[0],
					longBookName, chapterID+1,row[1]);
			}		
			html+="</table>";

		
			// The language is recorded only after a full build. One language value is shared by
			// all cached chapters; Initialize drops them when the language changes.
			lastBibleLanguage=Core.Common.Preferences.Instance.CurrentBibleLanguage;
			cashe[string.Format("{0}:{1}",bookID,chapterID)]=html;
		}
		void BuildRWP()
		{
			try
			{
				string longBookName = "",shortBookName = "";
				StringBuilder sb=new StringBuilder();

				if(cashe[string.Format("{0}:{1}",bookID,chapterID)]!=null && lastBibleLanguage==Core.Common.Preferences.Instance.CurrentBibleLanguage)
				{
					html = (string)cashe[string.Format("{0}:{1}",bookID,chapterID)];
					return;
				}
				html = "";

				// The placeholders are filled below. Rows are ordered by id within the chapter,
				// not by verse.
				string sql=@"
                 Select Verse,Title,Body from tblMain
                 Where book={0} and chapter={1}
                 Order by Book,Chapter,id";

				DataSet overviewTable=
					SqlHelper.ExecuteDataset
					(cn, CommandType.Text, string.Format(sql,bookID+1, chapterID+1));

				longBookName=
					Config.LongBookNames(Preferences.Instance.CurrentBibleLanguage)[bookID];

				shortBookName=Config.ShortBookNames[bookID];

				sb.AppendFormat("<table class=Header><tr><td>{0} {1}</td></tr></table><table class='MainVerse'>",longBookName, chapterID+1);
				if(overviewTable.Tables[0].Rows.Count==0)
				{
					// When there are no rows, a bookID below 39 gets the New-Testament-only
					// notice. Any other bookID gets the no-entry notice.
					if(bookID<39)
						sb.Append("<tr><td><div class=greybox>Robertson's Word Pictures is a New Testament commentary only.</div></td></tr>");
					else
						sb.Append("<tr><td><div class=greybox>Robertson's Word Pictures has no entry for this chapter.</div></td></tr>");

				}
				else
				{
					foreach(DataRow r in overviewTable.Tables[0].Rows)
					{	
						// The href is "{short name}+{chapter}:{verse}", so chapterID 4 and verse 3
						// give "…+5:3".
						sb.AppendFormat("<tr><td><a href='{0}+{1}:{2}'>Verse {2}</a>&nbsp;<span class=title>{3}</span><blockquote>{4}</blockquote></td></tr>",shortBookName,chapterID+1,r["verse"],r["Title"],r["Body"]);
					}
				}
				sb.Append("</table>");
				html=sb.ToString();
			
				lastBibleLanguage=Core.Common.Preferences.Instance.CurrentBibleLanguage;
				cashe[string.Format("{0}:{1}",bookID,chapterID)]=html;
			}
			catch
			{
				// Any failure, such as a bad book index, replaces the page with a retry notice.
				// Nothing is cached, so the next call tries again.
				html="<p><div class=greybox>Please try again. There was a temporary problem retrieving the commentary.</p></p></table>";
			}
		}
		void BuildStandardtblMainCommentary()
		{
			try
			{
				string longBookName = "",metaTag = "";

				// When set, the meta tag starts the page so the page declares its charset.
				if(this.EncodingMetaTag!="")
					metaTag=this.EncodingMetaTag;

				if(cashe[string.Format("{0}:{1}",bookID,chapterID)]!=null && lastBibleLanguage==Core.Common.Preferences.Instance.CurrentBibleLanguage)
				{
					html = (string)cashe[string.Format("{0}:{1}",bookID,chapterID)];
					return;
				}
				html = metaTag;
				string verseSql="";
				string verseSql2="";
				// With verse resolution, row[0] is the verse and row[1] the body, and rows sort by
				// verse. Without it, the only column is body.
				if(this.HasVerseResolution)
				{
					verseSql=" verse, ";
					verseSql2=" ,verse ";
				}
				string sql=
					string.Format(@"
                 Select {0} body from tblMain
                 Where book={1} and chapter={2}
                 Order by Book,Chapter {3}",verseSql,bookID+1, chapterID+1,verseSql2);

				DataSet overviewTable=SqlHelper.ExecuteDataset(cn, CommandType.Text, sql );
			
				longBookName=Config.LongBookNames(Preferences.Instance.CurrentBibleLanguage)[bookID];

				html+=string.Format("<table class=Header><tr><td>{0} {1}</td></tr></table><table class='MainVerse'>",longBookName, chapterID+1);
				string verseID="";

				// An empty chapter gets a notice. TOD names its Psalms-only scope; every other TLA
				// gets the general text.
				if(overviewTable.Tables[0].Rows.Count==0)
				{
					switch(this.TLA)
					{
						case "TOD":
							html+="<tr><td><div class=GreyBox>This commentary contains only entries for the book of Psalms.</div></td></tr>";
							break;
						default:
							html+="<tr><td><div class=GreyBox>This commentary contains no entries for this chapter.</div></td></tr>";
							break;
					}
				}
				else
				{
					foreach(DataRow row in overviewTable.Tables[0].Rows)
					{	
						if(this.HasVerseResolution)
						{
							int verseInt=0;
							// A null verse counts as 0, and verse 0 becomes the unlinked
							// "Overview" row.
							if(row[0]!=System.DBNull.Value)
							{
								verseInt=int.Parse(row[0].ToString());
							}
							// chapterID 2 and verse 5 give "3:5", and the link href becomes "{long
							// name}+3:5".
							verseID=(chapterID+1).ToString()+":"+verseInt.ToString();
							if(verseInt==0)
							{
								verseID = "Overview";
								html+=string.Format("<tr><td valign=top>{0}</td><td>{1}</td></tr>",verseID,row[1]);
							}
							else
							{
								html+=string.Format("<tr><td valign=top><a href='{0}+{1}'>{1}</a></td><td>{2}</td></tr>",longBookName, verseID,row[1]);
							}
						}
						else
						{
							// Without verse resolution, row[0] is the body.
							html+=string.Format("<tr><td>{0}</td></tr>",row[0]); 
						}				
					}
				}
				html+="</table>";
			
				lastBibleLanguage=Core.Common.Preferences.Instance.CurrentBibleLanguage;
				cashe[string.Format("{0}:{1}",bookID,chapterID)]=html;
			}
			catch
			{
				// Same retry notice as in BuildRWP. Nothing is cached.
				html="<p><div class=GreyBox>Please try again. There was a temporary problem retrieving the commentary.</div></p></table>";
			}
		}
		public void BuildMyNotes()
		{
			// The note comes straight from GeneralTools on every call and bypasses cashe.
			html=GeneralTools.GetANote(bookID,chapterID);
		}
		/// <summary>
		/// Only empties the current page. Cached chapters stay.
		/// </summary>
		public void Clear()
		{
			html="";
		}
		/// <summary>
		/// whereClause is placed verbatim into the SQL. Columns are book, chapter, verse when
		/// HasVerseResolution is set, and body. The notes kind reads the notes file instead.
		/// </summary>
		public DataTable GetDataTable(string whereClause)
		{
			if( comType == CommentaryType.NOT )
				return NotesDataTable(whereClause);

			string verseSql="";
			if(this.HasVerseResolution)
			{
				verseSql=", verse ";
			}

			// With verse resolution and whereClause "book=1": "Select book,chapter , verse ,body
			// from tblMain where book=1 order by book,chapter, verse ".
			string sql=string.Format(
				@"
				Select book,chapter {0},body from {1} 
                where {2}
                order by book,chapter{0}",verseSql,sqlTable,whereClause);

	
			DataSet detailTable=SqlHelper.ExecuteDataset(cn, CommandType.Text, sql );
				
			return detailTable.Tables[0];
		}

		/// <summary>
		/// Each non-empty line of the notes file is "book\tchapter\tbody". Lines that fail to parse
		/// are skipped. The matching rows are returned sorted by book and chapter, and any other
		/// failure returns null.
		/// </summary>
		DataTable NotesDataTable(string whereClause)
		{
			try
			{
				Notes MyNotes= new Notes();
				Notes retVal= new Notes();
			
				StreamReader r=File.OpenText(Config.NotesPath);
				string all = r.ReadToEnd();
				string [] notes=all.Split('\n');
				r.Close();
				
				foreach(string n in  notes )
				{
					if(n!="")
					{
						try
						{
							int book=int.Parse(n.Split('\t')[0]);
							int chapter=int.Parse(n.Split('\t')[1]);
							string body=n.Split('\t')[2];

							// Strips the body tags from the stored note text.
							body=body.Replace("<body>","").Replace("</body>","");

							MyNotes.NoteTable.AddNoteTableRow(book,chapter,body);
						}
						catch{}
					}
				}

				DataRow [] Rows;
				// whereClause uses DataTable.Select filter syntax here, not SQL.
				Rows=MyNotes.NoteTable.Select(whereClause,"book, chapter");

				foreach(DataRow Row in Rows)
				{
					// Copies the matches into a fresh Notes set so the returned table holds only
					// the filtered rows.
					retVal.NoteTable.AddNoteTableRow((int)Row[0],(int)Row[1],(string)Row[2]);
				}
				return retVal.Tables[0];
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the TLA, which can be "" for an unrecognised file.
		/// </summary>
		public string ToolName()
		{
			return this.TLA;
		}

	}
}
