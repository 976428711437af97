/*
 * Builds, for one book and chapter, an array of HTML link strings, one per verse row, from a table
 * of boolean flags in a database file under the common application data folder. The class is a
 * lazily created singleton, and its constructor opens the one connection that every query uses.
 * Each verse always gets a Strong's link, plus one anchor for each flag that is true. Each
 * finished array is cached under a "book:chapter" key, so repeat calls skip the database.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Text;
using Core.Common;
using Core.Data;

namespace Core.Objects
{
	/// <summary>
	/// Summary description for RefLinks.
	/// </summary>
	public class RefLinks
	{
		/// <summary>
		/// Opened once in the private constructor and reused by every LinkHTML query.
		/// </summary>
		private OleDbConnection cn = null;
		//For use in singleton
		private static RefLinks singleton = null;
		private	static bool instanceFlag = false;
		private static readonly object padlockThreadSafeSingleton = new object();
		/// <summary>
		/// Maps a "book:chapter" key to the array LinkHTML built for it; nothing here removes
		/// entries, so each chapter is queried once per instance.
		/// </summary>
		private Hashtable cashe = new Hashtable();

		private RefLinks()
		{
			string path=Config.CommonAppDataPath + @"\other\allrefs.BIX";

			cn = ConnectionHelper.GetConnection(path);
		}
		public static RefLinks Instance
		{
			get
			{
				lock (padlockThreadSafeSingleton)
				{
					if (!instanceFlag)
					{
						// The flag is set after construction, so a constructor that throws is
						// tried again on the next call.
						singleton = new RefLinks();
						instanceFlag = true;
					}
				}
				return singleton;
			}
		}
		public string[] LinkHTML(int book, int chapter)
		{
			// For book 40, chapter 5 the key is "40:5". An empty chapter caches an empty array,
			// which is not null, so it is also returned from here on the next call.
			if(cashe[book.ToString()+':'+chapter.ToString()] != null)
			{
				return (string[])cashe[book.ToString()+':'+chapter.ToString()];
			}
			string strSQL= @"
                          select  People,Scofield,TSK,Easton,MornEve,nave,Smith,Torrey,Geneva,Wesley,JD,JFB,HCN,HCMP,GILL,COFFMAN
                          from tblmain 
						  where book={0} and chapter={1}
                          order by book,chapter,verse";
			// Both values are ints, so the formatted query only ever holds digits in these places.
			strSQL=String.Format(strSQL, book, chapter);
			DataSet rsRaw = SqlHelper.ExecuteDataset(cn, CommandType.Text, strSQL);
			// One slot per verse row; a chapter with no rows gives an empty array.
			string[] links = new string[rsRaw.Tables[0].Rows.Count];
   
			// Serves as the verse number and, minus one, as the array index, so verse numbers come
			// from row position under "order by verse", not from a column.
			int iRecordCount=1;
			//set html for each(!!) verse in the chapter
			foreach (DataRow dr in rsRaw.Tables[0].Rows)
			{
				//Begin(!!) anchor tag
				StringBuilder sb=new StringBuilder();
				// For book 40, chapter 5, third row this is "40:5:3'>", which closes both the href
				// value and the opening tag, so an anchor reads href='COM|SCO-40:5:3'>SCO</a>.
				string dta=string.Format("{0}:{1}:{2}'>", book, chapter, iRecordCount);
				// Every verse always gets the Strong's link; the other links depend on the boolean
				// flags for that row. This title is in double quotes, as it holds an apostrophe.
				sb.Append("<a title=\"Strong's Numbers\" href='REF|STR-");
				sb.Append(dta);
				sb.Append("STR</a> " );
				
				// Each flag column is cast straight to bool, so a null value in any of them makes
				// the cast throw.
				if((bool)dr["People"])
				{
					sb.Append("<a title='Peoples NT' href='COM|PNT-");
					sb.Append(dta);
					sb.Append("PNT</a> " );
				}
				if((bool)dr["Scofield"])
				{
					sb.Append("<a title='Scofield Notes' href='COM|SCO-");
					sb.Append(dta);
					sb.Append("SCO</a> " );
				}
				if((bool)dr["TSK"])
				{
					sb.Append("<a title='Treasury of Scripture Knowledge' href='COM|TSK-");
					sb.Append(dta);
					sb.Append("TSK</a> " );
				}
				if((bool)dr["Easton"])
				{
					sb.Append("<a title='Easton Bible Dictionary' href='REF|EBD-");
					sb.Append(dta);
					sb.Append("EBD</a> " );
				}
				if((bool)dr["MornEve"])
				{
					sb.Append("<a title='Spurgeon Morning and Eve Devotional' href='COM|SME-");
					sb.Append(dta);
					sb.Append("SME</a> " );
				}
				if((bool)dr["nave"])
				{
					sb.Append("<a title='Naves Topical Bible' href='REF|NTB-");
					sb.Append(dta);
					sb.Append("NTB</a> " );
				}
				if((bool)dr["Smith"])
				{
					sb.Append("<a title='Smith Bible Dictionary' href='REF|SBD-");
					sb.Append(dta);
					sb.Append("SBD</a> " );
				}
				if((bool)dr["Torrey"])
				{
					sb.Append("<a title='Torrey Topical Textbook' href='REF|TTT-");
					sb.Append(dta);
					sb.Append("TTT</a> " );
				}
				if((bool)dr["Geneva"])
				{
					sb.Append("<a title='Geneva Study Bible' href='COM|GEN-");
					sb.Append(dta);
					sb.Append("GEN</a> " );
				}
				if((bool)dr["Wesley"])
				{
					sb.Append("<a title='John Wesley Commentary' href='COM|JWC-");
					sb.Append(dta);
					sb.Append("JWC</a> " );
				}
				if((bool)dr["JD"])
				{
					sb.Append("<a title='John Darby Commentary' href='COM|JDC-");
					sb.Append(dta);
					sb.Append("JDC</a> " );
				}
				if((bool)dr["JFB"])
				{
					sb.Append("<a title='Jameison-Faussett-Brown' href='COM|JFB-");
					sb.Append(dta);
					sb.Append("JFB</a> " );
				}
				if((bool)dr["HCN"])
				{
					sb.Append("<a title='Matthew Henry Concise' href='COM|MHS-");
					sb.Append(dta);
					sb.Append("MHS</a> " );
				}
				if((bool)dr["HCMP"])
				{
					sb.Append("<a title='Matthew Henry Complete' href='COM|MHC-");
					sb.Append(dta);
					sb.Append("MHC</a> " );
				}
				if((bool)dr["GILL"])
				{
					sb.Append("<a title='John Gills Exposition' href='COM|GIL-");
					sb.Append(dta);
					sb.Append("GIL</a> " );
				}
				if((bool)dr["COFFMAN"])
				{
					sb.Append("<a title='Coffman NT' href='COM|COF-");
					sb.Append(dta);
					sb.Append("COF</a> " );
				}

				links[iRecordCount-1]=sb.ToString();
				iRecordCount++;
			}
			// The check at the top of the method keeps this key from already being present here.
			cashe.Add(book.ToString()+':'+chapter.ToString(), links);
			return links;
		}
	}
}
