/*
 * Runs text searches over a chosen Bible or commentary, plus lookups in topic, lexicon and
 * daily-reading databases, and returns most results as HTML fragments. The constructor gets three
 * OleDb connections and checks once whether the lexicon is installed. Later methods reuse these
 * fields. The Bible and commentary searches instead build a LIKE condition from the query words
 * and query type, add an optional book filter, and run it through the chosen Bible or commentary
 * object. Each returned row becomes a table line with a book+chapter:verse link, and the result
 * cap comes from Preferences.
 */
using System;
using System.Data;
using Core.Common;
using System.Data.OleDb;
using Core.Data;
using Core.Objects;

namespace Core.Search
{
    public class SearchHelper
    {
        /// <summary>
        /// Used by the topic lookups (cnRef), the lexicon lookups (cnStrong) and the daily-reading
        /// lookup (cnMornEve); the Bible and commentary searches never touch them.
        /// </summary>
        private OleDbConnection cnRef , cnStrong , cnMornEve;

        #region Constructor
        /// <summary>
        /// Set once in the constructor. While it is false, the two single-number lexicon methods
        /// return a not-installed message instead of querying, and an install made later is not
        /// seen by an existing instance.
        /// </summary>
        bool STRInstalled=false;
        public SearchHelper()
        {
            cnRef = ConnectionHelper.GetConnection(Core.Common.Config.TopicsPath);
            cnStrong = ConnectionHelper.GetConnection(Core.Common.Config.StrongsPath);
            cnMornEve = ConnectionHelper.GetConnection(Core.Common.Config.MornEvePath);
            STRInstalled = Core.Common.GeneralTools.IsInstalled (Core.Common.IsInstalledType.Strongs);
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// it's becomes it''s; null is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Search By Words
        /// </summary>
        /// <param name="BookNumbers">Notation ranges example 10-15</param>
        /// <param name="QType">Query Type</param>
        /// <param name="Query">Select Term Word or Phrase</param>
        /// <param name="BibleID">The bible id</param>
        /// <returns></returns>
        public string SearchBooks(string[] BookNumbers, QueryType QType, string Query, int BibleID)
        {
            // Any exception raised while building, running or formatting the search is caught
            // below and returned as an error line with its message, so callers get a string rather
            // than an exception.
            string HtmlResults = "";
            DataTable dt = null;
            try
            {
                // Runs of spaces of any length become one, so no word between them is empty.
                while (Query.IndexOf("  ") > -1)
                    Query = Query.Replace("  ", " ");
                // Trimming after the collapse removes the edge spaces, so the split yields no
                // empty words: '  love   God ' becomes 'love God', giving love and God. An empty
                // query gives a single empty word.
                Query = Query.Trim();
                string[] QueryWords = Query.Split(' ');

                

                // The search runs through this Bible object looked up by ID, not through any
                // connection held by this class.
                Core.Objects.Bible currentBible = Core.Objects.BibleCollection.Instance[BibleID];

                string strSQL = "";
                string strQuery = Query.Replace("'", "''");
                // Each space becomes a joining clause. For AllWords, 'love God' gives (body like
                // '%love%' and body like '%God%' ), and AnyWord joins with or instead. ExactPhrase
                // keeps the spaces and tests the whole string as one pattern. The outer brackets
                // keep an or-chain together when the book filter is ANDed on.
                switch (QType)
                {
                    case QueryType.AllWords:
                         strSQL = " (body like '%" + strQuery.Replace(" ", "%' and body like '%") + "%' ) ";
                        break;
                    case QueryType.AnyWord:
                        strSQL = " (body like '%" + strQuery.Replace(" ", "%' or body like '%") + "%' ) ";
                        break;
                    case QueryType.ExactPhrase:
                        strSQL = " (body like '%" + strQuery + "%' ) ";
                        break;
                }

               

                // An empty array, or one with 66 entries, means all books and adds no filter.
                // Otherwise the entries are joined as given, so {"40","41"} appends and (book in
                // (40,41)).
                if (BookNumbers.Length != 66 && BookNumbers.Length != 0)
                {
                    strSQL = strSQL + " and (book in ("+string.Join ( "," , BookNumbers)+")) ";
                }

                // top N from MaxSearchResults caps the rows. Because no more than N can come back,
                // a count equal to N is treated below as a sign that more verses may match.
                string strFinalSQL = string.Format(@"
					select top {0} book,chapter,verse,body
					from tblMain
					where {1}
					order by book,chapter,verse;"
					, Core.Common.Preferences.Instance.MaxSearchResults, strSQL);

                 dt = currentBible.GetDataTable(strFinalSQL);

                if (dt.Rows.Count == 0)
                {
                    HtmlResults = string.Format("<table class=Header><tr><td>Search Results: {0}</td></tr></table>" +
                        "<div class=warning>No verses found. Please try another selection.</div>", Query);
                  
                }

                if (dt.Rows.Count > 0)
                {
                    string strMaxVerses = "";

                        // The warning fires on reaching the cap exactly: with a cap of 500, a
                        // search that returns 500 rows shows it even when exactly 500 verses
                        // match.
                        if (dt.Rows.Count >= Core.Common.Preferences.Instance.MaxSearchResults)
                        {
                            strMaxVerses = string.Format("<div class=Warning>More than {0} verses found. You may wish to narrow your search and try again.</div>", Core.Common.Preferences.Instance.MaxSearchResults);
                        }


                    HtmlResults = string.Format("<table class=Header><tr><td>'{0}' ({1} found)</td></tr></table>{2}<table class=MainVerse>", Query, dt.Rows.Count, strMaxVerses);

                    foreach (DataRow dr in dt.Rows)
                    {
                        string strBook = "";
                        // Maps the 1-based book column to the 0-based name array, clamped to
                        // 0..65, so book 1 reads index 0 and book 70 reads index 65. If parsing
                        // fails, the empty catch leaves strBook blank and the row is still
                        // written.
                        try
                        {
                            int bookNumber = int.Parse(dr[0].ToString());
                            int bookNumberIndex = bookNumber - 1;
                            if (bookNumberIndex > 65) { bookNumberIndex = 65; }
                            if (bookNumberIndex < 0) { bookNumberIndex = 0; }
                            strBook = Core.Common.Config.ShortBookNames[bookNumberIndex];
                        }
                        catch { }
                        string strVerse = (string)dr[3];
                        strVerse = ApplyHighlightToResults(strVerse, QueryWords, Query, QType);

                        // The link target and its label both take the form book+chapter:verse,
                        // e.g. B+3:16 for book name B, chapter 3, verse 16.
                        HtmlResults += string.Format("<tr><td nowrap><a href='{0}+{1}:{2}'>{0} {1}:{2}</a></td><td>{3}</td></tr>", strBook, dr[1], dr[2], strVerse);
                    }
                    HtmlResults += "</table>";
                }
               
            }
            catch (Exception eErr)
            {
                HtmlResults = "Error: Unable to execute your search. Please report this to support@evbelix.com. <br>Message: " + eErr.Message;
            }
            finally
            {
                dt = null;
            }
            return HtmlResults;
        }

        /// <summary>
        /// The whole query is matched as literal text (Regex.Escape), ignoring case, and replaced
        /// by its upper-case form inside a SearchResultBox span. For AllWords and AnyWord, each
        /// word is then wrapped using String.Replace, which is case-sensitive. Example: query 'love
        /// God' on 'God is love' finds no whole phrase, so love and God are each wrapped
        /// separately.
        /// </summary>
        private string ApplyHighlightToResults(string VerseLine, string[] Words, string Query, QueryType QType)
        {
            // Put the whole phrase in a boxed span
            string strLineResult = System.Text.RegularExpressions.Regex.Replace(VerseLine, System.Text.RegularExpressions.Regex.Escape(Query), string.Format("<span class=SearchResultBox>{0}</span>",Query.ToUpper()), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
              
            // Highlight each individual word

            if (QType != QueryType.ExactPhrase)
            {
                foreach (string Word in Words)
                {
                    strLineResult = strLineResult.Replace(Word, string.Format("<span class=SearchResult>{0}</span>",Word));
                }
            }
            return strLineResult;
        }

        /// <summary>
        /// Search By Words
        /// </summary>
        /// <param name="QType">Query Type</param>
        /// <param name="Query">Select Term Word or Phrase</param>
        /// <returns></returns>
        public string SearchBooks( QueryType QType, string Query, int BibleID)
        {
            // An empty book list makes SearchBooks apply no book filter.
            string[] blank = new string[0];
            return SearchBooks(blank, QType, Query, BibleID);
        }

        /// <summary>
        /// Lists commentary hits with a verse link, a link to the commentary entry and a text
        /// preview. This method has no catch, so database and conversion errors reach the caller.
        /// </summary>
        public string SearchCommentary(string[] BookNumbers, QueryType QType, string Query, int CommentaryID)
        {
            string HtmlResults = "";

            Core.Objects.Commentary CurrCom = Core.Objects.CommentaryCollection.Instance[CommentaryID];
            string strSQL = "";

            Query = Query.Trim();
            string strQuery = Query.Replace("'", "''");
            // After Trim there is no leading space, so an IndexOf result below 1 means the query
            // holds no space at all. A single pattern is then used whatever the query type.
            if (Query.IndexOf(" ") <1)
            {
                strSQL = " body like '%" + strQuery + "%' ";
            }
            else
            {
                // Only AnyWord is bracketed. Since and binds tighter than or, an appended and book
                // in (...) would otherwise apply only to the last or-term. AllWords is a pure
                // and-chain and ExactPhrase is one test, so neither needs brackets.
                switch (QType)
                {
                    case QueryType.AllWords:
                        strSQL = " body like '%" + strQuery.Replace(" ", "%' and body like '%") + "%' ";
                        break;
                    case QueryType.AnyWord:
                        strSQL = " (body like '%" + strQuery.Replace(" ", "%' or body like '%") + "%') ";
                        break;
                    case QueryType.ExactPhrase:
                        strSQL = " body like '%" + strQuery + "%' ";
                        break;
                }
            }

            if (BookNumbers.Length!=66 && BookNumbers.Length !=0) 
            {
		        strSQL = strSQL + " and book in (" + string.Join(",", BookNumbers) + ") ";
	        }

            // The commentary object receives only this condition text, not a full statement.
            DataTable dt = CurrCom.GetDataTable(strSQL);
           

            if (dt.Rows.Count == 0)
            {
                HtmlResults = string.Format("<table class=Header><tr><td>Search Results: {0}</td></tr></table><table class=MainVerse><tr><td>No verses found. Please try another selection.</td></tr></table>", Query);
            }

            if (dt.Rows.Count > 0)
            {
                string strMaxVerses = "";

                if (dt.Rows.Count >= Core.Common.Preferences.Instance.MaxSearchResults)
                {
                    strMaxVerses = string.Format("<div class=Warning>Note: There were more than the maximim {0} verses found so only these first times are shown. You may with to narrow your search and try again.</div>",Core.Common.Preferences.Instance.MaxSearchResults);
                }
 
                HtmlResults = string.Format("<table class=Header><tr><td>'{0}' ({1} found)</td></tr></table>{2}<table class=MainVerse>", Query, dt.Rows.Count, strMaxVerses);
     
                // The column layout depends on HasVerseResolution. With it, the columns are book,
                // chapter, verse, text. Without it, column 2 is the text and the verse shown is 1.
                // Convert.ToInt16 throws OverflowException for values outside the Int16 range.
                foreach (DataRow dr in dt.Rows)
                {
                    int book = System.Convert.ToInt16(dr[0]);
                    int chapter = System.Convert.ToInt16(dr[1]);
                    int verse = 1;
                    string content = "";
                    if (CurrCom.HasVerseResolution)
                    {
                        verse = System.Convert.ToInt16(dr[2]);
                        content = (string)dr[3];
                    }
                    else
                    {
                        content = (string)dr[2];
                    }
                    // Cuts long entries to a preview: a 250-character entry shows its first 100
                    // characters followed by ...
                    if (content.Length > 100)
                    {
                        content = content.Substring(0, 100) + "...";
                    }
                    // book is 1-based in the data, so book 1 reads index 0. Book 0, or a value
                    // past the array, throws IndexOutOfRangeException, which is not caught here.
                    string strBook = Core.Common.Config.ShortBookNames[book-1];
                    // The second link takes the form COM|TLA-book+chapter:verse, built from this
                    // commentary's TLA value, so it can lead to the entry itself rather than the
                    // verse.
                    HtmlResults += string.Format("\r\n                   <tr>\r\n                     <td nowrap><a href='{0}+{1}:{2}'>{0} {1}:{2}</a><br>\r\n\t\t\t\t\t\t <a href='COM|{3}-{0}+{1}:{2}'>Com</a>\r\n                     </td>\r\n                     <td>{4}</td>\r\n                  </tr>", strBook, chapter, verse, CurrCom.TLA, content);
                }
                HtmlResults += "</table>";
            }
            return HtmlResults;
        }

        /// <summary>
        /// Search By Words
        /// </summary>
        /// <param name="QType">Query Type</param>
        /// <param name="Query">Select Term Word or Phrase</param>
        /// <returns></returns>
        public string SearchCommentary(QueryType QType, string Query, int CommentaryID)
        {
            // An empty book list makes SearchCommentary apply no book filter.
            string [] blank = new string[0];
            return SearchCommentary( blank, QType, Query, CommentaryID);
        }

        /// <summary>
        /// Returns up to 25 topic names that start with the given text. Quotes are doubled and % is
        /// appended, so ab matches every topic beginning with ab.
        /// </summary>
        public DataTable ReferenceWords(string KeyWordLike)
        {
            KeyWordLike = KeyWordLike.Replace("'", "''");

            string strSql = "Select top 25 Topic from tblTopic where topic like '"+ KeyWordLike +"%'";

            return SqlHelper.ExecuteDataset(cnRef, CommandType.Text, strSql).Tables[0];
        }

        /// <summary>
        /// For each row matching the exact topic, checks the five integer columns in a fixed order
        /// and turns each positive value into a 'value - work name' string. Values 2,0,0,5,0 give
        /// two strings, starting with 2 and 5. A DBNull or non-Int32 column makes the casts throw
        /// InvalidCastException.
        /// </summary>
        public System.Collections.ArrayList ReferenceAuthors(string KeyWord)
        {
            string strSql = "Select  Torrey,Easton,Smith,Nave,Hitchcock from tblTopic where topic = '"+ EscapeSql(KeyWord) +"'";
           

            DataTable dt = SqlHelper.ExecuteDataset(cnRef, CommandType.Text, strSql).Tables[0];
            System.Collections.ArrayList al = new System.Collections.ArrayList();

            foreach ( DataRow dr in dt.Rows)
	        {
		 
                int torrey = (int)dr[0];
                int easton = (int)dr[1];
                int smith = (int)dr[2];
                int nave = (int)dr[3];
                int hitchcock = (int)dr[4];

                if (torrey > 0) { al.Add( string.Format("{0} - {1}",torrey, "Torrey's Topical Index")); }
                if (easton > 0) { al.Add(string.Format("{0} - {1}", easton, "Easton's Bible Dictionary")); }
                if (smith > 0) { al.Add(string.Format("{0} - {1}", smith, "Smith's Bible Dictionary")); }
                if (nave > 0) { al.Add(string.Format("{0} - {1}", nave, "Nave's Topical Index")); }
                if (hitchcock > 0) { al.Add(string.Format("{0} - {1}", hitchcock, "Hitchcock's Bible Name Dictionary")); }
		
	        }

            return al;
           
        }

        
        
        /// <summary>
        /// A numeric key matches the strong column exactly, and any other key matches words
        /// starting with it: 25 gives strong=25, while agap gives word like 'agap%'. Greek is the
        /// default, and Hebrew switches the view, font and link prefix together. At most 35 rows
        /// are returned, ordered by number.
        /// </summary>
        public string SearchStrongs(string keyWordLike, AncientLanguage lang)
        {
            string strDefTable = "vwGreekLookup";
            string strFont = "BSTGreek";
            string colname = "GREEK";

            if (lang == AncientLanguage.Hebrew)
            {
                colname = "HEBREW";
                strFont = "BSTHebrew";
                strDefTable = "vwHebrewLookup";
            }

	        string strWhere = "strong=" + keyWordLike;	
	        if (!Core .Common .GeneralTools .IsNumeric(keyWordLike))
            {
		        strWhere = " word like '" + EscapeSql(keyWordLike) + "%'";
	        }

	       

	        string strSQL = string.Format("select top 35 Strong, Word, Original, Phonetic  from {0} where {1} order by strong;", strDefTable, strWhere);
            DataSet ds = Core .Data .SqlHelper .ExecuteDataset(cnStrong, CommandType.Text, strSQL);
                
            string HTMLNotes = "<table class=Header><tr><td>Strong's Numbers Search: " + keyWordLike + "</td></tr></table>";
            HTMLNotes = HTMLNotes + "<table class=MainVerse>";
            HTMLNotes = HTMLNotes + "<tr class=title><td>Strong#</td><td>Word</td><td>Original</td><td>Phonetic</td></tr>";

            foreach(DataRow dr in ds.Tables[0].Rows)
	        {
		        // Each word links as LANGUAGE|number, e.g. GREEK|25, so the link handler gets both
		        // the language and the number. The original-script column is shown in that
		        // language's font.
		        HTMLNotes = HTMLNotes + string .Format ( @"
					<tr>
					<td>{0}</td>
					<td><a href='{5}|{0}'>{1}</a></td>
					<td><font face='{4}' size+1>{2}</font></td>
					<td>{3}</td>
					</tr>",dr[0],dr[1],dr[2],dr[3],strFont, colname);
	        }

	        HTMLNotes = HTMLNotes + "</table>";

	        return HTMLNotes;

        }

        /// <summary>
        /// Returns the original form and definition HTML for one number. It gives the not-installed
        /// message, worded by application flavour, when STRInstalled is false. It gives an empty
        /// string when no row matches.
        /// </summary>
        public string SingleStrongHtml(AncientLanguage lang, int strongNumber)
        {
            if (!STRInstalled)
            {
                if (Preferences.Instance.AppFlavour == ApplicationFlavour.GardeNoCD)
                {
                    return "Strong's Reference is not installed. Please choose the Add Bibles menu to add it.";
                }
                else
                {
                    return "Strong's Reference is not installed. Visit http://EvbeLix.com to get the $2.99 CD which contains it.";
                }
            }

            string strDefTable = "GreekDef";
            string strFont = "BSTGreek";

            if (lang == AncientLanguage.Hebrew)
            {
                strFont = "BSTHebrew";
                strDefTable = "HebDef";          
            }

	        string strWhere = "strong=" + strongNumber.ToString();	
	        string strSQL = string.Format("select top 1 Original, HTMLDef  from {0} where {1} order by strong;", strDefTable, strWhere);
            DataSet ds = Core.Data.SqlHelper.ExecuteDataset(cnStrong, CommandType.Text, strSQL);

            string HTMLNotes = "";
	        foreach(DataRow dr in ds.Tables[0].Rows)
	        {
                // Assigns rather than appends: with top 1 there is at most one row, and an empty
                // result leaves the empty string.
                HTMLNotes = string.Format("<font face='{0}' size=+1>{1}</font><br>{2}", strFont, dr[0], dr[1]);
	        }
	        return HTMLNotes;
        }
        
        /// <summary>
        /// Builds a full entry for one number: a title with an anchor, then a table of original
        /// form, transliteration, phonetic form, source language, part of speech, origin and
        /// definition, then word counts from a second query. It uses the same install check as
        /// SingleStrongHtml. A number with no row yields a does-not-exist message.
        /// </summary>
        public string SingleStrongHtmlComprehensive(AncientLanguage lang, int strongNumber)
        {
            if (!STRInstalled)
            {
                if (Preferences.Instance.AppFlavour == ApplicationFlavour.GardeNoCD)
                {
                    return "Strong's Reference is not installed. Please choose the Add Bibles menu to add it.";
                }
                else
                {
                    return "Strong's Reference is not installed. Visit http://EvbeLix.com to get the $2.99 CD which contains it.";
                }
            }
            string HTMLNotes = "";

	        string strDefTable = "GreekDef";
	        string strWordTable = "GreekWords";
            string strLanguage = "Greek";
            string strFont = "BSTGreek";

            if (lang == AncientLanguage.Hebrew)
            {
                strDefTable = "hebDef";
                strLanguage = "Hebrew";
                strWordTable = "HebrewWords";
                strFont = "BSTHebrew";
            }

	        string strSQL = string .Format ( @"SELECT Transliterated, Strong, Original, WordOrigin, Phonetic, PartofSpeech, HTMLDef
                  FROM {0}
                  where strong ={1};",strDefTable, strongNumber);

            DataSet ds = SqlHelper.ExecuteDataset(cnStrong, CommandType.Text, strSQL);


            if (ds.Tables[0].Rows.Count == 0)
            {
                HTMLNotes = "The number '" + strongNumber.ToString() + "' in Strong's Reference does not exist.";
            }

            foreach(DataRow dr in ds.Tables [0].Rows)
	        {

		        string translit = (string ) dr["Transliterated"];
// The anchor name is the transliteration with spaces removed, e.g. ab ba becomes abba, so in-page
// links can jump to this entry.
String HTMLNotesbefore =		string .Format( @"<span class=Title><a name='{0}'>{1}: {2}</a></span>",translit.Replace(" ",""), translit ,dr["Strong"]);
		        HTMLNotes += HTMLNotesbefore ;
		        // The cell opened here stays open. The word-count table is written inside it, and
		        // the cell, row and table are closed after the counts.
		        HTMLNotesbefore =
				string .Format (@"
					<table class=MainVerse>
					<tr>
					<td><font face={0} size=+1><b>{1}</b> </font><b><i>{2}</i></b> ({3}); 

					<br> Word Origin: {4}{5}
                    <br>{6}
					<br>{7}
                    ",
					strFont,dr["Original"],dr["Transliterated"],dr["Phonetic"],strLanguage, ", " + dr["PartofSpeech"],dr["WordOrigin"],dr["HTMLDef"]);
		        HTMLNotes += HTMLNotesbefore ;

		        //++++++++++++++++++++++++++++ Word Counts
		        strSQL = string .Format( "select word,count from {0} where strong={1}",strWordTable, dr["strong"]);
                // Runs one extra query per definition row. DataRow lookup by name falls back to
                // case-insensitive matching, so strong finds the Strong column.
                DataSet dsWordCounts = SqlHelper.ExecuteDataset(cnStrong, CommandType.Text, strSQL);

		        HTMLNotes = HTMLNotes + string .Format ( @"
					<br><span class=title>KJV Word Count ({0} #{1})</span>
                    <table border=0>",translit ,dr["strong"]);

		        foreach(DataRow drWords in dsWordCounts.Tables [0].Rows)
		        {
			        HTMLNotes = HTMLNotes + string .Format( @"
                    <tr><td>{0}</td><td>{1}</td></tr>",drWords["word"],drWords["count"]);
		        
		        }
		        HTMLNotes = HTMLNotes + "</table>";

		        HTMLNotes = HTMLNotes + "</td></tr></table><br>";

	        }
       


	        return HTMLNotes;
        }

        /// <summary>
        /// Both outputs stay -1 when no row matches. An hour above 12 (13:00 onward) selects PM,
        /// and earlier hours select AM: 18:30 on 5 March queries month=3, day=5, AMORPM='PM'.
        /// </summary>
        public void MornEvenBookChapter(DateTime DateChosen, out int Book, out int Chapter)
        {

            Book = -1;
            Chapter = -1;

            string strAMORPM = "AM";
            if (DateChosen.Hour > 12)
            {
                strAMORPM = "PM";
            }

            string strSQL = string.Format(@"
select top 1 book,chapter 
from tblmain 
where month={0} and day={1} and AMORPM='{2}'"
                , DateChosen.Month, DateChosen.Day, strAMORPM);

            DataSet ds = Core.Data.SqlHelper.ExecuteDataset(cnMornEve, CommandType.Text, strSQL);



            // Only the first row is used, since the break stops after copying it. Both columns
            // must be Int32 for the casts to succeed.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                Book = ((int)dr[0]);
                Chapter = (int)dr[1];
                break;
            }
        }
    }
}
