/*
 * Builds HTML pages for a set of Bible reference works stored in an OleDb database, and lists the
 * entry names a caller can offer for choosing. The table name given to the constructor picks the
 * work and its RefType. Each public GetReferenceHTML overload stores the requested position or
 * word in instance fields and calls a Build method, either directly or through Initialize. The
 * Build method writes its page into the shared html field, which the overload then returns. Built
 * pages go into cashe and entry-name lists into namesCashe, keyed by position or word, and the
 * Names property reads those lists back using the position left by the last request.
 * lastBibleLanguage records the language pages were built in, so a change of the preferred Bible
 * language empties or bypasses cached pages.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using Core.Common;
using Core.Data;

namespace Core.Objects
{
	/// <summary>
	/// Reference tool. This tool displays the references based on the from,chapter book
	/// </summary>
	public class Reference : IToolName
	{
		/// <summary>
		/// Obtained once in the constructor from the reference path; every query in this class runs
		/// on it.
		/// </summary>
		private OleDbConnection cn;
		public string Name;
		/// <summary>
		/// Entry table that BuildNormal puts into its topic queries; BuildStrongs declares a local
		/// of the same name that hides this field.
		/// </summary>
		private string tableName;
		/// <summary>
		/// Short code returned by ToolName; it stays empty when the constructor does not recognise
		/// the table name.
		/// </summary>
		public string TLA;
		/// <summary>
		/// Result of the most recent build; every public GetReferenceHTML overload returns this
		/// field, and it keeps its old value when a path does not overwrite it.
		/// </summary>
		private string html;
		/// <summary>
		/// Set only for the five topical tables; BuildNormal filters vwVerseTopic rows by it.
		/// </summary>
		private int authorID;
		public ReferenceType RefType;
		/// <summary>
		/// Book, chapter and verse are zero-based here; each query adds 1, so bookID 0 with
		/// chapterID 2 asks for book=1 and chapter=3.
		/// </summary>
		private int bookID;
		private int chapterID;
		private int verseID;
		/// <summary>
		/// Holds cached page HTML under several key shapes: "book:chapter" for topical chapter
		/// pages, a unique ID or word for single entries, the book number as a string for
		/// word-dictionary book pages, and "book:chapter:verse" for Strong's pages.
		/// </summary>
		private Hashtable cashe;
		/// <summary>
		/// Holds name lists for the drop-down under the same position keys, or under "VINENAMES"
		/// and "NAMES" for whole word lists; the word-dictionary lists are keyed by the boxed int
		/// bookID, which does not equal its string form.
		/// </summary>
		private Hashtable namesCashe;
		private LanguageType lastBibleLanguage;
		/// <summary>
		/// An empty value means chapter mode for topical works; a value means a single entry is
		/// wanted, looked up by ID when numeric or by text otherwise.
		/// </summary>
		private string uniqueIDOfResource;
		/// <summary>
		/// Column of tblTopic that BuildNormal joins to the entry table's id when it looks up a
		/// single entry.
		/// </summary>
		private string topicFieldName;
		public int ReferenceID;
		/// <summary>
		/// Read once at construction, so installing Strong's later is not seen by this instance;
		/// BuildStrongs shows a not-installed page while it is false.
		/// </summary>
		private bool STRInstalled;

		/// <summary>
		/// Decides which Build method Initialize calls and which namesCashe key Names reads; Normal
		/// covers the five topical tables, which share one query layout.
		/// </summary>
		public enum ReferenceType
		{
			Normal=0,
			Strongs=1,
			Vine=2,
			Names=3,
			KJVDic=4,
			ISB=5
		}
		/// <summary>
		/// Defaults are set first, so a table name the switch does not match gives "NoName", an
		/// empty TLA, the Normal type and authorID 0. The connection is opened only after the
		/// switch.
		/// </summary>
		public Reference(string FullReferencepath,string TableName,int ReferenceID)
		{
			this.cn=null;
			this.Name="NoName";
			this.tableName="";
			this.TLA="";
			this.html="";
			this.authorID=0;
			this.RefType=ReferenceType.Normal;
			this.bookID=0;
			this.chapterID=0;
			this.verseID=0;
			this.cashe=new Hashtable();
			this.namesCashe=new Hashtable();
			this.lastBibleLanguage=LanguageType.English;
			this.uniqueIDOfResource="";
			this.topicFieldName="";
			this.ReferenceID=0;
			this.STRInstalled=false;
			this.tableName=TableName;
			switch (TableName)
			{
				case "tblEaston":
					this.Name="Easton's Bible Dictionary";
					this.TLA="EBD";
					this.RefType=ReferenceType.Normal;
					this.authorID=1;
					this.topicFieldName="easton";
					break;
				case "tblHitchcock":
					this.Name="Hitchcock's Bible Dictionary";
					this.TLA="HBD";
					this.RefType=ReferenceType.Normal;
					this.authorID=2;
					this.topicFieldName="Hitchcock";
					break;
				case "tblNave":
					this.Name="Nave's Topical Index";
					this.TLA="NTB";
					this.RefType=ReferenceType.Normal;
					this.authorID=3;
					this.topicFieldName="Nave";
					break;
				case "tblSmith":
					this.Name="Smith's Bible Dictionary";
					this.TLA="SBD";
					this.RefType=ReferenceType.Normal;
					this.authorID=5;
					this.topicFieldName="smith";
					break;
				case "tblTorrey":
					this.Name="Torrey's Topical Index";
					this.TLA="TTT";
					this.RefType=ReferenceType.Normal;
					this.authorID=4;
					this.topicFieldName="torrey";
					break;
				case "Vine":
					this.Name="Vine's Bible Study Guide";
					this.TLA="VIN";
					this.RefType=ReferenceType.Vine;
					break;
				case "ISB":
					this.Name="International Standard Bible Encyclopedia";
					this.TLA="ISB";
					this.RefType=ReferenceType.ISB;
					break;
				case "Strongs":
					this.Name="Strong's Numbers Reference";
					this.TLA="STR";
					this.RefType=ReferenceType.Strongs;
					break;
				case "Names":
					this.Name="KJV Names Dictionary";
					this.TLA="KJN";
					this.RefType=ReferenceType.Names;
					break;
				case "KJVDic":
					this.Name="KJV Words Dictionary";
					this.TLA="KJD";
					this.RefType=ReferenceType.KJVDic;
					break;
			}

			this.cn=ConnectionHelper.GetConnection(FullReferencepath);
			this.STRInstalled=GeneralTools.IsInstalled(IsInstalledType.Strongs);
			this.ReferenceID=ReferenceID;
		}

		private void Initialize()
		{
			// The cached pages name their books in the language they were built in, so a language
			// change drops them all.
			if(this.lastBibleLanguage!=Preferences.Instance.CurrentBibleLanguage)
				this.cashe.Clear();
			// For the Vine, Names and KJVDic types, an empty or numeric unique ID is replaced by
			// "", which gives the default list page. For example, "12" leads to BuildVine("") and
			// "Grace" leads to BuildVine("Grace"). ISB passes numeric IDs on because BuildISB can
			// look entries up by id, and Strongs ignores the unique ID.
			switch(RefType)
			{
				case(ReferenceType.Normal):
					this.BuildNormal();
					break;
				case(ReferenceType.Vine):
					if(this.uniqueIDOfResource != "" && !GeneralTools.IsNumeric(this.uniqueIDOfResource))
					{
						this.BuildVine(this.uniqueIDOfResource);
					}
					else
						this.BuildVine("");
					
					break;
				case(ReferenceType.Names):
					if(this.uniqueIDOfResource != "" && !GeneralTools.IsNumeric(this.uniqueIDOfResource))
					{
						this.BuildNames(this.uniqueIDOfResource);
					}
					else
						this.BuildNames("");

					break;
				case(ReferenceType.KJVDic):
					if(this.uniqueIDOfResource != "" && !GeneralTools.IsNumeric(this.uniqueIDOfResource))
					{
						this.BuildKJVDic(this.uniqueIDOfResource);
					}
					else
						this.BuildKJVDic("");
					
					break;
				case(ReferenceType.Strongs):
						this.BuildStrongs();
					
					break;
				case(ReferenceType.ISB):
					if(this.uniqueIDOfResource == "")
						this.BuildISB("");
					else
						this.BuildISB(this.uniqueIDOfResource);
					
					break;

			}
		}

		/// <summary>
		/// Only the Vine, Names and ISB types respond to a word. For the other types html keeps
		/// whatever the last build left. Unlike the other Initialize, this one does not clear cashe
		/// on a language change.
		/// </summary>
		private void Initialize(string Word)
		{
			if(this.RefType == ReferenceType.Vine)
			{
				this.BuildVine(Word);
			}
			if(this.RefType == ReferenceType.Names)
			{
				this.BuildNames(Word);
			}
			if(this.RefType== ReferenceType.ISB)
			{
				this.BuildISB(Word);
			}
		}

		/// <summary>
		/// Resets the verse and unique ID so that BuildNormal runs in chapter mode with the
		/// "book:chapter" key, and Names finds that chapter's list afterwards.
		/// </summary>
		public string GetReferenceHTML(int BookID, int ChapterID)
		{
			this.bookID=BookID;
			this.chapterID=ChapterID;
			this.verseID=0;
			this.uniqueIDOfResource="";

			
			this.Initialize();

			return html;
		}

		public string GetReferenceHTML(string Word)
		{
			// Book and chapter are kept from the previous request; the STRONGS placeholder below
			// forms its keys from them, with the verse set to 0.
			this.uniqueIDOfResource="";
			this.verseID=0;

			//Strong's
			if(Word=="STRONGS")
			{
				html="<table class=MainVerse><tr><td><div class=GreyBox>Strong's Reference is a Verse-by-Verse tool. To enable, click the View menu, then choose the first menu item. <p>Please click the STR link under the verse of interest in the Bible Chapter view. Alternatively, you can use the Strong's Tool located under the Tools menu for more features.</div></td><tr></table>";

				// Clears the Strong's names for the current key so the drop-down shows nothing for
				// this placeholder page, and the page for that key, so that asking for the verse
				// again builds both anew.
				namesCashe[string.Format("{0}:{1}:{2}",bookID,chapterID,verseID)]=null;
				cashe[string.Format("{0}:{1}:{2}",bookID,chapterID,verseID)]=null;
				return html;
			}

			this.Initialize(Word);

			return html;
		}

		/// <summary>
		/// The installation check runs before any field is set, so a not-installed answer leaves
		/// the previous position and html untouched. BuildStrongs is then called directly whatever
		/// this instance's RefType is.
		/// </summary>
		public string GetReferenceHTML(int BookID, int ChapterID,int VerseID)
		{
			if(!ReferenceCollection.Instance.IsInstalled("STR"))
				return @"<div class=GreyBox>The Strong's Reference is not installed from the CD. <p>To get the $2.99 CD, click this link: <a href='LINK://publisher.example'>$2.99 CD</a></p></div>";

			this.bookID=BookID;
			this.chapterID=ChapterID;
			this.verseID=VerseID;
			this.uniqueIDOfResource="";

			if(this.lastBibleLanguage!=Preferences.Instance.CurrentBibleLanguage)
				this.cashe.Clear();
			this.BuildStrongs();

			return html;
		}

		/// <summary>
		/// Keeps the current book and chapter and lets Initialize route the ID by RefType.
		/// </summary>
		public string GetReferenceHTMLByUniqueID(string UniqueID)
		{
			this.uniqueIDOfResource=UniqueID;
			this.Initialize();

			return html;
		}

		/// <summary>
		/// Has two modes. With no unique ID it lists every topic attached to verses of the current
		/// chapter; with a unique ID it shows a single entry. Both modes cache their page and name
		/// list for reuse while the language is unchanged.
		/// </summary>
		private void BuildNormal()
		{
			
			try
			{
				string bookName="";
				string refParam=string.Format("{0}+{1}:",Config.ShortBookNames[this.bookID],chapterID+1);
				string mainHTMLOut="";
				string shortcuts="";
				string topicIds="";
				Hashtable verses=new Hashtable();

				this.html="";
				string head="";
				ArrayList names=new ArrayList();

				bool inCasheAlready=false;
				// The chapter key is used only in chapter mode, so a single entry cannot be served
				// a chapter page.
				if(this.uniqueIDOfResource=="" && this.cashe[string.Format("{0}:{1}",bookID,chapterID)]!=null && this.lastBibleLanguage==Preferences.Instance.CurrentBibleLanguage)
					inCasheAlready=true;
				
				if(inCasheAlready)
				{
					html=(string)this.cashe[string.Format("{0}:{1}",bookID,chapterID)];
					
					this.lastBibleLanguage=Preferences.Instance.CurrentBibleLanguage;
					return;
				}

				if(uniqueIDOfResource != "" && this.cashe[uniqueIDOfResource]!=null && this.lastBibleLanguage==Preferences.Instance.CurrentBibleLanguage)
				{
					html=(string)this.cashe[uniqueIDOfResource];

					this.lastBibleLanguage=Preferences.Instance.CurrentBibleLanguage;
					return;
				}
				
				
				// Book names come from the current language, which is why a cached page built in
				// another language is not reused.
				bookName=Config.LongBookNames(Preferences.Instance.CurrentBibleLanguage)[this.bookID];
				mainHTMLOut=string.Format("<table class=Header><tr><td>{0} {1}</td></tr></table><table class='MainVerse'>",bookName,this.chapterID+1);
				

				if(uniqueIDOfResource == "")
				{
					string sql=string.Format(@"
                 Select TopicID,verse from vwVerseTopic
                 Where book={0} and chapter={1} and AuthorID={2}
                 Order by Book,Chapter,verse;",this.bookID+1,this.chapterID+1,this.authorID);
				
					DataSet ds=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
				
					// The first column of each row holds topic IDs joined by '|'. For example,
					// rows "12|40" and "7" build topicIds "12,40,7,", and the trailing comma is
					// then cut off to give "12,40,7" for the IN list.
					foreach(DataRow dr in ds.Tables[0].Rows)
					{
						string[] strs=((string)dr[0]).Split('|');
						foreach(string strTopicID in strs)
						{
							topicIds+=strTopicID+",";
						}
					}

					if(topicIds.Length>0)
					{

						topicIds=topicIds.Substring(0,topicIds.Length-1);
						sql=string.Format(@"SELECT {0}.TopicID, TblTopic.Topic, {0}.Description, {0}.ID
                  FROM {0} INNER JOIN TblTopic ON {0}.TopicID = TblTopic.TopicID
                  where {0}.ID in ({1})
                  order by {0}.ID;",this.tableName,topicIds);
						
						DataSet ds1=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
				
						foreach(DataRow dr in ds1.Tables[0].Rows)
						{
							names.Add(dr[1].ToString());
							// Each topic becomes a table row whose anchor is '#' followed by the
							// topic with its spaces removed, so "Burnt Offering" gives
							// "#BurntOffering"; the topic text is also added to names for the
							// drop-down.
							head+=string.Format(@"
						<tr>
						 <td valign=top><a name='#{3}'><strong>{0}</strong></a></td>   
						 <td>{1}</td>
						</tr>
						",dr[1],dr[2],dr[3],dr[1].ToString().Replace(" ",""));
						}
					}
				
					else
						mainHTMLOut+="<tr><td><div class=GreyBox>No entries found for this chapter.</div></td></tr>";
					
					mainHTMLOut+=shortcuts+head+"</table>";
				
				}
				else//this is not a verse separated reference
				{
					string sql="";
					DataSet ds=null;

					// A numeric ID is matched against the entry table's ID; any other value is
					// matched as topic text, with single quotes doubled so that "Lord's" is read
					// as one string literal.
					if(GeneralTools.IsNumeric(uniqueIDOfResource))
					{
						sql=string.Format(@"SELECT top 1  tblTopic.Topic, {0}.Description
					FROM  {0} inner join tblTopic on tblTopic.{1} = {0}.id  
					where {0}.ID = {2};",this.tableName,this.topicFieldName,uniqueIDOfResource);
					}
					else
					{
						sql=string.Format(@"SELECT top 1  tblTopic.Topic, {0}.Description
					FROM  {0} inner join tblTopic on tblTopic.{1} = {0}.id  
					where tblTopic.Topic = '{2}';",this.tableName,this.topicFieldName,uniqueIDOfResource.Replace("'","''"));
					}

					ds=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
					// Replaces the chapter header built above, so a single-entry page carries no
					// book and chapter title.
					mainHTMLOut="<table class='MainVerse'>";

					foreach(DataRow dr in ds.Tables[0].Rows)
					{
						head+=string.Format(@"
						<tr>
						 <td valign=top><a name='#{0}'><strong>{1}</strong></a></td>   
						 <td>{2}</td>
						</tr>
						",dr[0].ToString().Replace(" ",""),dr[0],dr[1]);
					}

					mainHTMLOut+=head+"</table>";
				}

				this.html=mainHTMLOut;
				this.lastBibleLanguage=Preferences.Instance.CurrentBibleLanguage;
				
				// The cache key follows the mode. In single-entry mode the names list stored is
				// empty, because only chapter mode fills it.
				if(uniqueIDOfResource=="")
				{
					this.cashe[string.Format("{0}:{1}",bookID,chapterID)]=this.html;
					this.namesCashe[string.Format("{0}:{1}",bookID,chapterID)]=names;
				}
				else
				{
					this.cashe[this.uniqueIDOfResource]=this.html;
					this.namesCashe[this.uniqueIDOfResource]=names;
				}
			}
			catch(System.InvalidOperationException exc)
			{
				System.Windows.Forms.MessageBox.Show("Your system has an old version of Microsoft JET. Please visit http://publisher.example to get the newest JET update.","Error");
				GeneralTools.InternetRun("http://publisher.example/default.aspx?UC=Download");
				ExceptionPublisher.Publish(exc,"Reference Initialize()");
			}
			catch (Exception exc)
			{
				html="<div class=greybox>There was a momentary problem retrieving this reference. Please try again. <p>" + exc.Message + "</div>";
			}
		}
		private void BuildVine(string VineWord)
		{
			// A word looked up once is kept in cashe and read back from there.
			ArrayList names=new ArrayList();
			//see if we already have this word cashed
			if(this.cashe[VineWord]!=null && this.lastBibleLanguage==Preferences.Instance.CurrentBibleLanguage)
			{
				html=(string)this.cashe[VineWord];
				return;
			}

			//if we haven't already done so, need to build the word list for this dictionary
			if(namesCashe["VINENAMES"]==null)
			{
				string sql=string.Format(@"SELECT Word
						from tblMain
						order by word;");
				
				DataSet ds=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
				
				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					names.Add((string)dr[0]);
				}
				namesCashe["VINENAMES"]=names;
			}

			// This prompt is the result for an empty word. It is also the result for a word with
			// no matching row, and in that case the prompt is cached under that word.
			html="<table class='MainVerse'><tr><td>This reference is a simple word-list. Please choose a word from the above drop down.</td></tr></table>";
			if(VineWord!="")
			{
				string sql=string.Format(@"SELECT top 1 Body
						from tblMain
						where word='{0}'",VineWord.Replace("'","''"));
				
				DataSet ds=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
				
				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					html=string.Format("<table class=Header><tr><td>{0}</td></tr></table><table class=MainVerse><tr><td>{1}</td></tr></table>",VineWord,dr[0]);

					break;
				}
				lastBibleLanguage=Preferences.Instance.CurrentBibleLanguage;
				cashe[VineWord]=html;
			}

		}

		private void BuildKJVDic(string KJVWord)
		{
			try
			{
				// Single-word lookups go to BuildKJVDicSingleWord, which does not cache; only
				// whole-book pages are cached.
				if(KJVWord != "")
				{
					this.BuildKJVDicSingleWord(KJVWord);
					return;
				}

				ArrayList names=new ArrayList();
				string mainHTMLOut="";
				string bookName="";

				//see if we already have this word cashed
				if(this.cashe[string.Format("{0}",bookID)]!=null && this.lastBibleLanguage==Preferences.Instance.CurrentBibleLanguage)
				{
					html=(string)this.cashe[string.Format("{0}",bookID)];
					return;
				}

				bookName=Config.LongBookNames(Preferences.Instance.CurrentBibleLanguage)[bookID];

				//if we haven't already done so, need to build the word list for this dictionary
				if(namesCashe[bookID]==null)
				{
					string sql=string.Format(@"SELECT Word
						from tblMain
                        where book={0}
						order by word;",bookID+1);
				
					DataSet ds=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
				
					foreach(DataRow dr in ds.Tables[0].Rows)
					{
						// Words are lowercased and then passed to ToTitleCase; the same form is
						// used for the row anchors below, so a drop-down entry can match an anchor
						// name.
						names.Add(GeneralTools.ToTitleCase(((string)dr[0]).ToLower()));
					}
					namesCashe[bookID]=names;
				}

				string sql1=string.Format(@"SELECT word,definition,Body
						from tblMain
						where book={0} order by word",bookID+1,chapterID+1);
				
				
				DataSet ds1=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql1);
				
				mainHTMLOut=string.Format("<table class=Header><tr><td>{0}</td></tr></table><table class=MainVerse>",bookName);

				foreach(DataRow dr1 in ds1.Tables[0].Rows)
				{
					mainHTMLOut+=string.Format("<tr><td><a name='{0}'><b>{0}</b></a></td><td><i>{1}</i><br>{2}</td></tr>",GeneralTools.ToTitleCase(((string)dr1[0]).ToLower()),dr1[1],dr1[2]);
				}

				// An empty book still gets a header and this notice, and that page is cached like
				// any other.
				if(ds1.Tables[0].Rows.Count==0)
					mainHTMLOut+="<div class=greybox>There are no entries for this chapter.</div>";
			
				mainHTMLOut+="</table>";

				html=mainHTMLOut;
				lastBibleLanguage=Preferences.Instance.CurrentBibleLanguage;
				cashe[string.Format("{0}",bookID)]=html;

			}
			catch
			{
				this.html="<div class=greybox>Unable to retrieve King James Dictionary Entry. <p>Please try again.</div>";
			}

		}

		/// <summary>
		/// The word is matched across all books, but the header shows the name of the current
		/// bookID.
		/// </summary>
		private void BuildKJVDicSingleWord(string KJVWord)
		{
			try
			{
				string sql=string.Format(@"SELECT top 1 word,definition,Body
						from tblMain
						where word='{0}' ",KJVWord.Replace("'","''"));
				
				
				DataSet ds=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
				
				string bookName=Config.LongBookNames(Preferences.Instance.CurrentBibleLanguage)[bookID];
				string mainHTMLOut=string.Format("<table class=Header><tr><td>{0}</td></tr></table><table class=MainVerse>",bookName);

				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					mainHTMLOut+=string.Format("<tr><td><b>{0}</b></td><td><i>{1}</i><br>{2}</td></tr>",GeneralTools.ToTitleCase(((string)dr[0]).ToLower()),dr[1],dr[2]);
				}
			
				mainHTMLOut+="</table>";

				html=mainHTMLOut;
				lastBibleLanguage=Preferences.Instance.CurrentBibleLanguage;
				//don't cash since its an individual word

			}
			catch
			{
				// Unlike the other failure messages in this class, this one is plain text rather
				// than HTML.
				this.html="Unable to retrieve King James Dictionary Entry. \n\nPlease try again.";
			}

		}

		/// <summary>
		/// Returns a prompt for an empty word. A non-numeric word returns up to 25 entries whose
		/// word starts with it, and a numeric one returns the entry with that id. Nothing is
		/// cached, and query failures are not caught here, so they reach the caller.
		/// </summary>
		private void BuildISB(string ISBWord)
		{
			if(ISBWord=="")
			{
				html="<table class='MainVerse'><tr><td><div class=GreyBox>Type in the first few letters of any word into the drop down control above.</span></td></tr></table>";
				return;
			}

			string sql="";
			if(!GeneralTools.IsNumeric(ISBWord))
			{
				sql=string.Format(@"SELECT top 25 word,Body
						from tblMain
						where word like '{0}%' ",ISBWord.Replace("'","''"));
			
			}
			else
			{
				sql=string.Format(@"SELECT top 25 word,Body
						from tblMain
						where id ={0} ",ISBWord.Replace("'","''"));
			
			}
	
		
			DataSet ds=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
			
			string mainHTMLOut=string.Format("<table class=Header><tr><td>International Standard Bible Encyclopedia</td></tr></table><table class=MainVerse>");

			string matchTable="<tr><td><b>Matches:</b></td><td>";
			string entryTable="";
			
			foreach(DataRow dr in ds.Tables[0].Rows)
			{
				// For example, rows "AARON" and "ABBA" give a matches line "Aaron · Abba", each
				// followed by its own entry row.
				string temp=GeneralTools.ToTitleCase(((string)dr[0]).ToLower());
				matchTable+=temp+" <b>·</b> ";

				entryTable+=string.Format("<tr><td nowrap><b>{0}</b></td><td>{1}</td></tr>",temp,dr[1]);
			}

			// The trailing " <b>·</b> " separator, 10 characters, is dropped when there are rows.
			if(ds.Tables[0].Rows.Count>0)
				matchTable=matchTable.Substring(0,matchTable.Length-10);
			this.html=mainHTMLOut + matchTable + "</td></tr>" + entryTable + "</table>";
		}
		
		private void BuildStrongs()
		{
            try
            {
                // The not-installed text depends on the application flavour. Neither text is
                // cached, so the installed check runs on every call.
                if (!this.STRInstalled)
                {
                    if (Preferences.Instance.AppFlavour != ApplicationFlavour.GardeNoCD)
                        this.html = @"<div class=greybox>Strong's Reference is not installed. Visit http://publisher.example to get the $2.99 CD which contains it.</div>";
                    else
                        this.html = @"<div class=greybox>Strong's Reference is not installed. Please insert your CD and choose the <b>Add Bibles</b> menu to add it.</div>";

                    return;
                }
                string[] numbers = null;
                string[] words = null;
                string mainHTMLOut = "";
                string strBook = "";
                ArrayList names = new ArrayList();

                //see if we already have this word cashed
                if (this.cashe[string.Format("{0}:{1}:{2}", bookID, chapterID, verseID)] != null && this.lastBibleLanguage == Preferences.Instance.CurrentBibleLanguage)
                {
                    html = (string)this.cashe[string.Format("{0}:{1}:{2}", bookID, chapterID, verseID)];
                    return;
                }

                strBook = Config.LongBookNames(Preferences.Instance.CurrentBibleLanguage)[bookID];
                mainHTMLOut = string.Format("<table class=Header><tr><td>{0} {1}:{2}</td></tr></table>", strBook, chapterID + 1, verseID + 1);

                string sql = string.Format(@"SELECT top 1 Strong, Words
						from vwNumbersWords
						where book={0} and chapter={1} and verse={2}", bookID + 1, chapterID + 1, verseID + 1);

                DataSet ds = SqlHelper.ExecuteDataset(cn, CommandType.Text, sql);

                // A verse with no row gets a plain message that is not cached, so the next request
                // for it queries again.
                if (ds.Tables == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    this.html = "Strong's entry not found.";
                    return;
                }

                // Only the first row is read. Its two columns are comma lists aligned by position;
                // for example, "7225,1254" with "beginning,created" pairs each number with a word.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    numbers = dr[0].ToString().Split(',');
                    words = dr[1].ToString().Split(',');
                    break;
                }

                if (numbers != null)
                {
                    // Only as many words as the shorter list are added to names, so an extra
                    // number without a word adds nothing to the drop-down.
                    int q = numbers.Length;
                    if (q > words.Length)
                        q = words.Length;

                    for (int i = 0; i < q; i++)
                    {
                        names.Add(words[i]);
                    }
                }

                string colName = "GreekDef";
                string colWords = "GreekWords";
                string lang = "Greek";
                string tableName = "BSTGreek";

                // Book indices below 39 use the Hebrew tables and font, and all others use the
                // Greek ones.
                if (bookID < 39)
                {
                    colName = "hebDef";
                    lang = "Hebrew";
                    colWords = "HebrewWords";
                    tableName = "BSTHebrew";
                }

                for (int i = 0; i < numbers.Length; i++)
                {
                    // Blank numbers are skipped. A number with no definition row is also skipped
                    // without notice, so the page can list fewer entries than the verse has
                    // numbers.
                    if (numbers[i].Trim() != "")
                    {
                        sql = string.Format(@"SELECT top 1 Transliterated, Strong, Original, WordOrigin, Phonetic, PartofSpeech, HTMLDef
                  FROM {0}
                  where strong = {1};", colName, numbers[i]);

                        ds = SqlHelper.ExecuteDataset(cn, CommandType.Text, sql);

                        if (ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            DataRow dr = ds.Tables[0].Rows[0];

                            string word = "";

                            // When there are more numbers than words, the title falls back to an
                            // empty word but still shows the number.
                            if (i < words.Length)
                                word = GeneralTools.ToTitleCase(words[i]);

                            // Adds two anchors per entry, one named by the word without spaces and
                            // one named by the Strong's number, so a link can jump to either.
                            mainHTMLOut += string.Format(@"<span class=Title><a name='{0}' title='{2}'>{1}: {2}</a><a name='{2}'></a></span>", word.Replace(" ", ""), word, dr["Strong"]);
                            mainHTMLOut += string.Format(@"
					<table class=MainVerse>
					<tr>
					<td><font face={0} size=+1><b>{1}</b> </font><b><i>{2}</i></b> ({3}); 

					<br> Word Origin: {4}{5}
                    <br>{6}
					<br>{7}
                    ", tableName, dr["Original"], dr["Transliterated"], dr["Phonetic"], lang, ", " + dr["PartofSpeech"], dr["WordOrigin"], dr["HTMLDef"]);

                            // Lists every KJV word recorded for this number with its count, in a
                            // small table inside the entry.
                            sql = string.Format(@"select word,count from {0} where strong={1}", colWords, dr["strong"]);

                            DataSet ds1 = SqlHelper.ExecuteDataset(cn, CommandType.Text, sql);

                            mainHTMLOut += string.Format(@"
					<br><span class=title>KJV Word Count ({0} #{1})</span>
                    <table border=0>", word, dr["strong"]);

                            foreach (DataRow dr1 in ds1.Tables[0].Rows)
                            {
                                mainHTMLOut += string.Format(@"
                    <tr><td>{0}</td><td>{1}</td></tr>", dr1["word"], dr1["count"]);
                            }
                            mainHTMLOut += "</table>";
                            mainHTMLOut += "</td></tr></table><br>";
                        }
                    }
                }
                // The page and its names are cached only after every number has been processed, so
                // a failure part way through leaves nothing cached.
                lastBibleLanguage = Preferences.Instance.CurrentBibleLanguage;
                cashe[string.Format("{0}:{1}:{2}", bookID, chapterID, verseID)] = mainHTMLOut;
                namesCashe[string.Format("{0}:{1}:{2}", bookID, chapterID, verseID)] = names;
                this.html = mainHTMLOut;
            }
            catch (Exception e)
            {
                this.html = "Please try again: Error in BuildStrongs() <br>" + e.Message;
            }
		}

		private void BuildNames(string word)
		{
			ArrayList names=new ArrayList();
			if(this.cashe[word]!=null && this.lastBibleLanguage==Preferences.Instance.CurrentBibleLanguage)
			{
				html=(string)this.cashe[word];
				return;
			}

			// The full name list is read once per instance and kept under "NAMES", which Names
			// returns for this type.
			if(namesCashe["NAMES"]==null)
			{
				string sql=string.Format(@"SELECT [Name]
						from tblMain
						order by Name;");
				
				DataSet ds=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
				
				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					names.Add((string)dr[0]);
				}
				namesCashe["NAMES"]=names;
			}

			html="<table class='MainVerse'><tr><td><div class=GreyBox>To use the King James Names Dictionary either: <ul><li>Choose a word from the drop down list</li><li>-OR- type in the first few letters of the word into the drop downlist</li></ul></div></td></tr></table>";
			// Matching is by prefix, so "Ab" returns every name that starts with "Ab"; the prompt
			// above stays when the word is empty.
			if(word!="")
			{
					string sql=string.Format(@"SELECT [Name],Definition
						from tblMain
						where [Name] like'{0}%'",word.Replace("'","''"));
				
					DataSet ds=SqlHelper.ExecuteDataset(cn,CommandType.Text,sql);
				
					string mainHTMLOut=string.Format("<table class=Header><tr><td>King James Names Dictionary</td></tr></table><table class=MainVerse>");

					string matchTable="<tr><td><b>Matches:</b></td><td>";
					string entryTable="";
				
					//no table if only 1 match from search
					if(ds.Tables[0].Rows.Count!= 1)
					{
				
						foreach(DataRow dr in ds.Tables[0].Rows)
						{
							string temp=GeneralTools.ToTitleCase(((string)dr[0]).ToLower());
							matchTable+=temp+" <b>·</b> ";

							entryTable+=string.Format("<tr><td nowrap><b>{0}</b></td><td>{1}</td></tr>",temp,dr[1]);
						}
					}
					else//if only 1 match
					{
						matchTable="";
						foreach(DataRow dr in ds.Tables[0].Rows)
						{
							string temp=GeneralTools.ToTitleCase(((string)dr[0]).ToLower());
						
							entryTable+=string.Format("<tr><td nowrap><b>{0}</b></td><td>{1}</td></tr>",temp,dr[1]);
						}
					}
					this.lastBibleLanguage=Preferences.Instance.CurrentBibleLanguage;
					// A single match sets matchTable to "" and no match leaves the bare heading, so
					// only two or more matches carry the trailing " <b>·</b> " separator, 10
					// characters, to trim.
					if(ds.Tables[0].Rows.Count>1)
						html=mainHTMLOut + matchTable.Substring(0,matchTable.Length-10) + "</td></tr>" + entryTable + "</table>";
					else
						html=mainHTMLOut + matchTable + "</td></tr>" + entryTable + "</table>";
			}
		}

		/// <summary>
		/// Empties only html; both caches and the current position stay as they are.
		/// </summary>
		public void Clear()
		{
			this.html="";
		}

		/// <summary>
		/// Reads the list stored by the last build for the current position. It returns null when
		/// nothing was stored under that key, as after the STRONGS placeholder. For a Normal single
		/// entry and for ISB it returns a new empty list, because no key applies.
		/// </summary>
		public ArrayList Names
		{
			get
			{
				ArrayList names=new ArrayList();
				switch(RefType)
				{
					case(ReferenceType.Normal):
						if(this.uniqueIDOfResource == "")
							names=(ArrayList)this.namesCashe[string.Format("{0}:{1}",bookID,chapterID)];
						break;

					case(ReferenceType.Vine):
						names=(ArrayList)this.namesCashe["VINENAMES"];
						break;

					case(ReferenceType.Names):
						names=(ArrayList)this.namesCashe["NAMES"];
						break;

					case(ReferenceType.Strongs):
						if(this.namesCashe[string.Format("{0}:{1}:{2}",bookID,chapterID,verseID)]!=null)
							names=(ArrayList)this.namesCashe[string.Format("{0}:{1}:{2}",bookID,chapterID,verseID)];
						else
							names=null;
						break;

					case(ReferenceType.KJVDic):							 
						names=(ArrayList)this.namesCashe[bookID];
						break;
				}
			
				return names;
			}
		}

		/// <summary>
		/// Returns the short code set by the constructor, which is empty for an unrecognised table
		/// name.
		/// </summary>
		public string ToolName()
		{
			return this.TLA;
		}
	}
}
