/*
 * Builds the HTML page for one chapter of one Bible from the tblMain table over an OLE DB
 * connection, and writes user highlights back into that table. GetChapterHTML is the entry point.
 * In compare mode it fetches the verse tables of two Bibles through GetHashtable and lays them
 * side by side. Otherwise Initialize loads the verse text into the verses list and FormatVerses
 * turns it into the html field, which is reused until Clear empties it. Book and chapter IDs are
 * zero-based in the object, and one is added to both in every query.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Text;

namespace Core.Objects
{
	public class Chapter	
	{
		#region Events
        /// <summary>
        /// Raised by GetChapterHTML when this book and chapter pair is first added to the history
        /// in Preferences.
        /// </summary>
        public event Common.MessageEventHandler OnHistoryUpdate;
        #endregion

		private OleDbConnection cn = null;
		/// <summary>
		/// Zero-based chapter index; queries and page titles use chapterID+1.
		/// </summary>
		private int chapterID=1;
		private int bookID=0;
		private int bibleID = 0;
		/// <summary>
		/// Cached page for normal mode; an empty string means it must be built again.
		/// </summary>
		private string html = "";
		/// <summary>
		/// One formatted string per row in verse order, with the highlight markup already applied;
		/// null until Initialize runs.
		/// </summary>
		private ArrayList verses = null;
		private Common.LanguageType languageType=Common.LanguageType .English;
        
		public Chapter(OleDbConnection Connection,int BibleID,int BookID, int ChapterID)
		{
			cn = Connection;
			chapterID = ChapterID;
			bookID = BookID;
			bibleID = BibleID;
			// Picks the language of the Bible entry for BibleID, which selects the list of long
			// book names used in titles.
			languageType = Core.Objects.BibleCollection.Instance[BibleID].Language;
			
		}

		public int	ID{get{return chapterID;}}

		public string GetChapterHTML()
		{
			string error = "";
			try 
			{
				// Compare mode rebuilds the page on every call and ignores the cached html.
				if (Common.Preferences.Instance.BibleCompareModeON)
				{
					InitializeAndBuildCompareHTML();
				}
				else
				{
					if (html == "")
					{
						Initialize();
						FormatVerses();
					}
				}
			}
			catch (Exception e)
			{
				// A failure is shown in the page text, so the caller always gets a string back. It
				// is not kept in html, so the next call tries again.
				error = "Unable to get this chapter, please try again, it should work. "+e.Message;
			}

			try
			{
				// History and last-viewed updates swallow their own failures so they never replace
				// the chapter text.
				if (!Common.Preferences.Instance.ExistsInMyHistory(bookID,chapterID))
				{
					Common.Preferences.Instance.AddMyHistory(bookID,chapterID);
					if (OnHistoryUpdate != null)
                        this.OnHistoryUpdate(this, new Common.MessageEventArgs(""));
				}
			}
			catch 
			{}

			try
			{
				Common.Preferences.Instance.LastChapterViewed=chapterID ;
				Common.Preferences.Instance.LastBookViewed = bookID;
			}
			catch 
			{}

			if (error != "")
				return error;
			return html;
		}

		/// <summary>
		/// Returns a table from verse number to text with the stored search highlight wrapped in a
		/// span. Compare mode calls it on two Bibles; it closes the connection if it is left open.
		/// </summary>
		public Hashtable GetHashtable()
			{
				Hashtable table = new Hashtable();
				DataSet ds = null;
				string storedproc = "";
				try
				{
				   // Columns are read by position below: 0 verse, 1 body, 2 and 3 highlight start
				   // and length.
				   storedproc = string.Format(@"
				select  verse,body,StartHighLight, LengthHighLight,StartRed,LengthRed
				from tblMain where book={0} and chapter={1} 
				order by book,chapter,verse",bookID+1,ID+1);
					 ds = Data.SqlHelper.ExecuteDataset(cn,CommandType.Text, storedproc);
				}
				catch(OleDbException queryError)
				{
					// An OleDbException here is taken to mean an older database without the
					// highlight columns, so they are added and the query is retried once. If that
					// fails too, the query's own error is passed on.
					try
					{
						Data.SqlHelper.ExecuteNonQuery(cn,CommandType.Text, "alter table tblmain add column StartHighLight number,LengthHighLight number, ColorHighlight text(25), StartRed number,LengthRed number");
						ds = Data.SqlHelper.ExecuteDataset(cn,CommandType.Text, storedproc);
					}
					catch
					{ 
						throw queryError;
					}
				}

				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					string line = (string)dr[1];
					int HighLightStart = 0; 
					int HighLightLength = 0; 
					int verse = int.Parse(dr[0].ToString());
					// Both start and length must be set, and a negative start is clamped to 0; for
					// example, body "In the beginning" with start 3 and length 3 becomes "In " +
					// span "the" + " beginning".
					if (!(dr[2] is System.DBNull)&& !(dr[3] is System.DBNull))
					{
						HighLightStart = Convert.ToInt16(dr[2]);
						if (HighLightStart < 0)
							HighLightStart = 0;
								
						HighLightLength = Convert.ToInt16(dr[3]);
						string sline1 = "";
						string sline2 = "";
						string sline3 = "";
						if (HighLightStart > 0)
							sline1 = line.Substring(0,HighLightStart);
						
						// A length past the end of the text, as a line selected with its verse
						// number gives, takes one character fewer: the number's space.
						if (HighLightLength <= line.Length)
							sline2 = line.Substring(HighLightStart, HighLightLength);
						else
							sline2 = line.Substring(HighLightStart, HighLightLength-1);
						
						if (HighLightStart + HighLightLength < line.Length)
							sline3 = line.Substring(HighLightStart + HighLightLength);
						
						line = sline1 + "<span class=SearchResult>"+sline2 + "</span>"+ sline3;
					}
					// If a verse number comes back twice, the first row is kept and later ones are
					// dropped.
					if (!table.ContainsKey(verse))
						table.Add(verse,line);
				}
				if (cn.State == ConnectionState.Open) cn.Close();
				return table;
		}
			
		/// <summary>
		/// Puts the main and compare Bibles in one table with one row per verse. It returns with
		/// html untouched when no compare Bible is set, marked by -1.
		/// </summary>
		private void InitializeAndBuildCompareHTML()
		{
			  if (Common.Preferences.Instance.BibleCompareMainToBibleID == -1)
				  return;
			  // Each call queries both Bibles again through their own Chapter objects in the
			  // collection.
			  Hashtable VersesMain = 
			  Core.Objects.BibleCollection.Instance[Common.Preferences.Instance.BibleCompareMainBibleID ].Books[bookID].Chapters[chapterID ].GetHashtable();
			  Hashtable VersesCompare = 
				  Core.Objects.BibleCollection.Instance[ Common.Preferences.Instance.BibleCompareMainToBibleID ].Books[bookID].Chapters[chapterID].GetHashtable();

			  Bible MainBible = Core.Objects.BibleCollection.Instance[Common.Preferences.Instance.BibleCompareMainBibleID]; 

			  Bible CompareBible = Core.Objects.BibleCollection.Instance[Common.Preferences.Instance.BibleCompareMainToBibleID];
 			  String topBible=MainBible.BibleNameLong;
			  String bottomBible=CompareBible.BibleNameLong;
			  // The meta tags of both Bibles go in front of the page, so text in either language
			  // can be shown.
			  string LanguageTag = MainBible.MetaLangTagToAdd +CompareBible.MetaLangTagToAdd;


			  string displaytext ="";
			  string longbookname = Common.Config.LongBookNames(languageType)[bookID];
			  // Sized to the main verse count; if links are shown, it is replaced by the LinkHTML
			  // result, so the Length checks below guard the index.
			  string[] RefLinkText = new string[VersesMain.Count];
			  string mainSpace = "";
			  string compareSpace = "";
			 
			  Common.LanguageType c = Core.Objects.BibleCollection.Instance[Common.Preferences.Instance.BibleCompareMainBibleID]
					        .Books[bookID].Chapters[chapterID].languageType;
			  // A font face is opened per Bible. Books below index 39 get the Hebrew face and the
			  // rest the Greek face, and each cell closes the font tag either way.
			  if (c == Common.LanguageType.HebrewGreek) 
			  {
				  if (bookID < 39) 
					mainSpace = "<font face='bsthebrew'>"; 
				  else 
					  mainSpace = "<font face='bstgreek'>";
			  }

			  c = Core.Objects.BibleCollection.Instance[Common.Preferences.Instance.BibleCompareMainToBibleID]
					.Books[bookID].Chapters[chapterID].languageType;
			  if (c  == Common.LanguageType.HebrewGreek) 
			  {
				  if (bookID  < 39) 
					  compareSpace = "<font face='bsthebrew'>"; 
				  else 
					  compareSpace = "<font face='bstgreek'>";
			  }

			  
			if (Common.Preferences.Instance.ShowReferenceLinksUnderVerses)
				RefLinkText = RefLinks.Instance.LinkHTML(bookID+1,chapterID+1);

				
			string DonateText ="";
				if (Common.Preferences.Instance.AppFlavour == Common.ApplicationFlavour.BibleProCode )
				DonateText = Common.GeneralTools.TopAdText();


			displaytext =  displaytext + 
				@"<table class=header><tr><td>" + longbookname + 
				" " + (chapterID+1)+" " +DonateText+
				@"</td></tr></table>
                          <table class=MainVerse>
                            <tr>
                               <td></td>
                               <td class=CompareTitle width='50%'>"+ topBible +"</td>" +
				"\r\n                               <td class=CompareTitle width='50%'>"+bottomBible	+	"</td></tr>";
			try
			{
				// Rows run from 1 to the main verse count, for example 1 to 25 for 25 verses. A
				// verse missing from either table gives an empty cell, and compare verses past
				// that count are not shown.
				for (int verse=1;verse< VersesMain.Count+1;verse++)
				{
					string line = "";
					if (VersesMain.ContainsKey(verse))
						line = (string)VersesMain[verse];
					string lineCompare = "";
					if (VersesCompare.ContainsKey(verse))
						lineCompare = (string)VersesCompare[verse];

					if (Common.Preferences.Instance.ShowReferenceLinksUnderVerses)
					{
						switch(Common.Preferences.Instance.RefLinkDisplayType)
						{
							case Common.ReferenceLinkDisplayType.Below:
								displaytext = displaytext +
									string.Format(@"<tr>
								<td valign=top><a name='#{0}'>{0}</a></td>
								<td>{3}{1}</font></td>
								<td>{4}{2}</font></td>
								</tr>",verse,line,lineCompare,mainSpace,compareSpace);
								// RefLinkText[verse-1] holds the links for this verse.
								if (RefLinkText.Length >=verse)
									displaytext = displaytext +
										string.Format("<tr><td></td><td colspan=2>{0}</td></tr>",RefLinkText[verse-1]);
								break;
							case Common.ReferenceLinkDisplayType.Right:								
								displaytext = displaytext +
									string.Format(@"<tr>
								<td valign=top><a name='#{0}'>{0}</a></td>
								<td>{3}{1}</font></td>
								<td>{4}{2}</font></td>",verse,line,lineCompare,mainSpace,compareSpace);
								if (RefLinkText.Length>=verse)
									displaytext = displaytext + string.Format("<td>{0}</td>",RefLinkText[verse-1]);
								displaytext = displaytext +"</tr>";
								break;
						}
					}
					else
					{
						displaytext = displaytext +
							string.Format(@"<tr>
								<td valign=top><a name='#{0}'>{0}</a></td>
								<td>{3}{1}</font></td>
								<td>{4}{2}</font></td>
								</tr>",verse,line,lineCompare,mainSpace,compareSpace);
					}
				}
			}
			catch(Exception E)
			{
				// An error closes the table early and adds the message. The closing tag below is
				// still appended.
				displaytext = displaytext + "</table><p><div class=greybox>ERROR:" + E.Message + "</div>";
			}


			displaytext = displaytext  + "</table>";


			  html =  LanguageTag +  displaytext;

		}

		/// <summary>
		/// Reads each verse body in verse order into verses, with any stored highlight wrapped in a
		/// span whose class carries its color. It opens the connection if it is closed, and does
		/// nothing when verses are loaded and html is built.
		/// </summary>
		private void Initialize()
		{
			try
			{
					if (verses == null || html == "")
					{
						DataSet ds = null;
						string storedproc = "";
						try
						{
							 storedproc = string.Format(@"
						select  Body,StartHighLight,LengthHighLight,ColorHighLight,StartRed,LengthRed 
						from tblMain where book={0} and chapter={1} 
						order by book,chapter,verse",bookID+1,ID+1);
							if (cn.State == ConnectionState.Closed )
								cn.Open();

							ds = Data.SqlHelper.ExecuteDataset(cn,CommandType.Text, storedproc);
						}
						catch(InvalidOperationException OpEx)
						{
							// Connection state and source details go into an ApplicationException,
							// which the outer catch (Exception) below takes.
							if (cn != null)
							{
								string state = string.Format("State: {0}<br>{1}<br>{2}",
									Enum.GetName(typeof(ConnectionState),cn.State),
									cn.ConnectionString, cn.DataSource);
								throw new ApplicationException(state,OpEx);
							}
						}
						catch(OleDbException queryError)
						{
							// The same retry as in GetHashtable: add the highlight columns, then
							// run the query once more.
							try
							{
								Data.SqlHelper.ExecuteNonQuery(cn,CommandType.Text, "alter table tblmain add column StartHighLight number,LengthHighLight number, ColorHighlight text(25), StartRed number,LengthRed number");
								ds = Data.SqlHelper.ExecuteDataset(cn,CommandType.Text, storedproc);
							}
							catch
							{ 
								throw queryError;
							}
						}

				
						verses = new ArrayList();
						foreach (DataRow dr in ds.Tables[0].Rows)
						{
							try
							{
							string line = (string)dr[0];
							int HighLightStart = 0; 
							int HighLightLength = 0; 

							if (!(dr["StartHighLight"] is System.DBNull) 
								&& !(dr["LengthHighLight"] is System.DBNull))
							{
								HighLightStart = Convert.ToInt16(dr["StartHighLight"]);
								// Here a negative start means no highlight, where GetHashtable
								// clamps it to 0. The color text is parsed as a number, so "2"
								// gives class ColorHighlight2.
								if (HighLightStart > -1)
								{
									
									int ColorID = 0;
									if (dr["ColorHighLight"] != DBNull.Value)
										ColorID = int.Parse((string)dr["ColorHighLight"]);
									
									HighLightLength = Convert.ToInt16(dr["LengthHighLight"]);
									string sline1 = "";
									string sline2 = "";
									string sline3 = "";
									if (HighLightStart > 0 &&
										line.Length > 0)
										sline1 = line.Substring(0,HighLightStart);
						
									if (HighLightLength <= line.Length)
										sline2 = line.Substring(HighLightStart, HighLightLength);
									else
										sline2 = line.Substring(HighLightStart, HighLightLength-1);
						
									if (HighLightStart + HighLightLength < line.Length)
										sline3 = line.Substring(HighLightStart + HighLightLength);

									line = string.Format("{0}<span class='ColorHighlight{1}'>{2}</span>{3}",
										sline1,ColorID, sline2,sline3);
								}
							}
							verses.Add(line);
							}
							catch
							{
								// A row that fails to format keeps its place, without its highlight,
								// so every later verse keeps its number in FormatVerses.
								verses.Add(dr[0].ToString());
							}
						}
						// With no rows, a notice becomes the only entry, so FormatVerses shows it
						// as verse 1.
						if (verses.Count < 1)
							verses.Add("<div class=greybox>This Bible has New Testament Verses only.</div>");
					}
			}
			catch(System.Data.OleDb.OleDbException)
			{
				// Both handlers show the same notice and hand an address to InternetRun without
				// rethrowing. If the load failed before the list was made, verses stays null, and
				// FormatVerses then throws into GetChapterHTML's error text.
				System.Windows.Forms.MessageBox.Show("You are missing the Microsoft JET 4.0 Engine.\n\nIt's free.\n\nClick OK to download and install it.","Missing JET 4.0",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);
				Common.GeneralTools.InternetRun("http://bible-reader.example/default.aspx?UC=JET");
			}
			catch(Exception)
			{
				System.Windows.Forms.MessageBox.Show("You are missing the Microsoft JET 4.0 Engine.\n\nIt's free.\n\nClick OK to download and install it.","Missing JET 4.0",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);
				Common.GeneralTools.InternetRun("http://bible-reader.example/default.aspx?UC=JET");
			}
		}

		/// <summary>
		/// Builds html from verses, numbering verses by list position from 1. The table class, the
		/// text-direction class and the meta tag prefix depend on this Bible's language.
		/// </summary>
		private void FormatVerses()
		{
			 string title = "";
			 string tableclass = "MainVerse";
			 int verse = 0;
			 StringBuilder sb = new StringBuilder();
			 // Sized to the verse count; it is replaced by LinkHTML when links are shown, so rows
			 // past its length get no link cell.
			 string [] RefLinkText = new string[verses.Count];
			if (Common.Preferences.Instance.ShowReferenceLinksUnderVerses)
				RefLinkText = RefLinks.Instance.LinkHTML(bookID+1,chapterID+1);
				
			 title =  Core.Common.Config.LongBookNames(languageType)[bookID];
			 string textdirection="";
			 // Arabic, Russian and Asian Bibles add a class to the verse-number cell, while
			 // Hebrew/Greek changes the whole table's class instead.
			 switch(Core.Objects.BibleCollection.Instance[bibleID].Language)
			 {
				 case Common.LanguageType.Arabic:
					 textdirection = " class='ASIAN' ";
					 break;
				 case Common.LanguageType.Russian:
					 textdirection = " class='RUSSIAN' ";
					 break;
				 case Common.LanguageType.HebrewGreek:
					 if (bookID < 39)
						 tableclass = "HebrewMainDisplay";
					 else
						 tableclass = "GreekMainDisplay";
					 break;
				 default:
					 if (Core.Objects.BibleCollection.Instance[bibleID].IsAsian)
						 textdirection=" class='ASIAN' ";
					 break;
			 }
			 
			string donate = "";
			string googleAdLink="";
			// The donate note and ad link appear only in the BibleProCode flavour; otherwise the
			// header holds only the title.
			if (Common.Preferences.Instance.AppFlavour == Common.ApplicationFlavour.BibleProCode)
			{
				googleAdLink = Common.GeneralTools.TopAdGOOGLE();
				donate =
					"  &nbsp;&nbsp;&nbsp;(Ads do not appear on the <a href='LINK://bible-reader.example/default.aspx?UC=FreeCD'>$2.99 CD</a>)";
			}
			sb.AppendFormat(@"
				<table class=Header>
                    <tr><td><b>{0} {1}</b>{2}{3}</td></tr>
                </table>
				<table class='{4}'>",title, chapterID+1,donate,googleAdLink, tableclass);

			 // EachLineHasFullReference gives each verse a number cell with an anchor, while
			 // OnlyVerseReferenceInOneBlock puts the number inline as a superscript.
			 switch(Common.Preferences.Instance.ChapterDisplayType)
			 {
				 case Common.ChapterDisplayType.EachLineHasFullReference:
					 verse=0;
					 foreach(string line in verses)
					 {
						 verse ++;
						 if (!Common.Preferences.Instance.ShowReferenceLinksUnderVerses)
							 sb.AppendFormat("<tr><td valign=top {2}><a name='#{0}'>{0}</a></td><td>{1}</td></tr>",verse, line,textdirection);
						 else
						 {
							 // Below puts the links in the verse cell after a line break, and
							 // Right puts them in a third cell.
							 if (Common.Preferences.Instance.RefLinkDisplayType == Common.ReferenceLinkDisplayType.Below)
							 {
								 //below the verse
								 if (RefLinkText.Length >= verse)
									 sb.AppendFormat("<tr><td valign=top {3}><a name='#{0}'>{0}</a></td><td class=RefLinks>{1}<br>{2}</td></tr>",
										 verse, line, RefLinkText[verse-1],textdirection);
								 else
									 sb.AppendFormat("<tr><td valign=top {2}><a name='#{0}'>{0}</a></td><td>{1}</td></tr>",
										 verse, line,textdirection);
							 }
							 else //right of verse
								 if (RefLinkText.Length >= verse)
								 sb.AppendFormat("<tr><td valign=top {3}><a name='#{0}'>{0}</a></td><td>{1}</td><td class=RefLinks>{2}</td></tr>",
									 verse, line, RefLinkText[verse-1],textdirection);
							 else
								 sb.AppendFormat("<tr><td valign=top {2}><a name='#{0}'>{0}</a></td><td>{1}</td></tr>",
									 verse, line,textdirection);

						 }
					 }
					 break;
				 case Common.ChapterDisplayType.OnlyVerseReferenceInOneBlock:
					 verse=0;
					 foreach(string line in verses)
					 {
						 verse ++;
						 sb.AppendFormat("<tr><td><superscript>{0}</superscript> {1}</td></tr>",verse,line);
					 }
					 break;

			 }
			 sb.Append("</table>");
			
			// add a meta tag to for non English languages so we can see them
			 if (BibleCollection.Instance[bibleID].MetaLangTagToAdd != "")
			 {
				 html  =  BibleCollection.Instance[bibleID].MetaLangTagToAdd + sb.ToString();
			 }
			 else
				 html  =  sb.ToString();
			
		}


		/// <summary>
		/// Returns plain text with one line per row, "&lt;book name&gt;
		/// &lt;chapter&gt;:&lt;verse&gt;", a tab, then the body. For chapterID 2 and verse 5 that
		/// gives "&lt;name&gt; 3:5". The book name uses the current Bible language from
		/// Preferences, not this chapter's language.
		/// </summary>
		public string GetChapterInTabbedFormat()
		{
			string data ="";
			string storedproc = string.Format(@"
				select  verse, body 
				from tblMain where book={0} and chapter={1} 
				order by book,chapter,verse",bookID+1,chapterID+1);
			DataSet ds = Data.SqlHelper.ExecuteDataset(cn,CommandType.Text, storedproc);

			string title =  Core.Common.Config.LongBookNames(Common.Preferences.Instance.CurrentBibleLanguage)[bookID] + " " + string.Format("{0}",ID+1);
			foreach (DataRow dr in ds.Tables[0].Rows)
				data  = data + string.Format("{0}:{1}\t{2}{3}",title,dr[0],dr[1],Environment.NewLine);

			return data;

		}

		/// <summary>
		/// Empties the cache so the next GetChapterHTML reloads and rebuilds the page.
		/// </summary>
		public void Clear()
		{
            this.html  =  "";
			this.verses = null;
			
		}

		#region HighlightingCode
		
		/// <summary>
		/// Sets start and length to null for every verse of this chapter, leaving the color column
		/// as it is, then drops the cache.
		/// </summary>
		public void ClearHighlight()
		{
			string q = string.Format(@"update tblMain 
                        set StartHighlight=null, LengthHighLight=null
                        where book={0} and chapter={1}",bookID+1,chapterID+1);
			Data.SqlHelper.ExecuteNonQuery(cn,CommandType.Text, q);
			Clear();
		}
		/// <summary>
		/// Removes carriage returns, splits the selected text into lines and stores a highlight for
		/// each non-blank trimmed line. It then reloads verses; html stays empty, so the next
		/// GetChapterHTML builds the page again.
		/// </summary>
		public void SetHighlight(string TextHighlighted, int HighlightColorID)
		{
			TextHighlighted = TextHighlighted.Replace("\r","");
			string[] lines = TextHighlighted.Split('\n');
			foreach (string line in lines)
			{
				if (line.Trim() !="")
					ProcessHighLightLine(line.Trim(),HighlightColorID);
			}
			Clear();
			Initialize();
		}
			
		private void ProcessHighLightLine(string line, int ColorID)
		{
			// A line beginning with a number and a space names its verse, and everything from the
			// space on is highlighted from start 0. For example, "12 And he said" gives verse 12,
			// start 0 and length 12, including the leading space, which is why Initialize takes
			// one fewer than a length past the body's end.
			int verse = BeginsWithNumber(line);
			int Length = 0; 
			int Start=0;
			string query="";
			
			if (verse==0)
			{
				try
				{
					query = string.Format(@"select verse,body from tblMain 
                        where book={0} and chapter={1} and body like ?",bookID+1,	chapterID+1);
					DataSet ds = new DataSet();
					using (OleDbCommand cmd = new OleDbCommand(query, cn))
					{
						// OleDb binds the ? placeholder by position, and the fragment is wrapped
						// in % to match anywhere in the body.
						cmd.Parameters.AddWithValue("@body", "%" + line + "%");
						new OleDbDataAdapter(cmd).Fill(ds);
					}
					// No match stores nothing; with several matches only the first row is used.
					if (ds.Tables[0].Rows.Count==0)
						return;
					verse = Convert.ToInt16(ds.Tables[0].Rows[0][0]);
					string body = (string)ds.Tables[0].Rows[0][1];
					// If the LIKE match is not an exact substring, IndexOf gives -1, which
					// Initialize treats as no highlight.
					Start = body.IndexOf(line);
					Length = line.Length;
				}
				catch (Exception)
				{
					System.Windows.Forms.MessageBox.Show("Unable to highlight the verses. Please try again.",
						"Highlight Error",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
					return;
				}
			}
			else
			{
				Start = 0;
				Length = line.Substring(line.IndexOf(" ")).Length;
			}
			
			try
			{
				// The color is stored as text, matching the int.Parse in Initialize.
				query = string.Format(@"
			   update tblMain 
                    set StartHighLight={0}, 
                     LengthHighLight={1},
                     ColorHighLight='{2}' 
					where book={3} and chapter={4} and verse={5}",
					Start,Length,ColorID,bookID+1,chapterID+1,verse);
				Data.SqlHelper.ExecuteNonQuery(cn,CommandType.Text, query);
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show("Unable to highlight the verses. Please try again.",
					"Highlight Error",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
			}

		}



		/// <summary>
		/// Returns the number before the first space, or 0 when the line is shorter than 3
		/// characters, has no space, or its prefix is not numeric. For example, "3 x" gives 3 and
		/// "abc def" gives 0, so a leading "0 " is handled as search text.
		/// </summary>
		private int BeginsWithNumber(string line)
		{
			if (line.Length<3)
				return 0;
			int space  =  line.IndexOf(" ");
			if (space == -1)
				return 0;
			if (Common.GeneralTools.IsNumeric(line.Substring(0,space)))
				return int.Parse(line.Substring(0,space).Trim());
			else
				return 0;
		}
		#endregion

	}
}
