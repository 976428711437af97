/*
 * Provides static lookup data and file locations for the application: book-name lists in several
 * languages and abbreviation styles, the shared data folder under the machine-wide application
 * data directory, and per-user settings file paths built from that folder. Every member is static
 * and the class cannot be instantiated. Each path property except the data folder builds its
 * string on first access and caches it in a private field that starts empty. The user name and
 * version number inside a cached path therefore stay fixed for the rest of the process. Several
 * settings names embed the full assembly version, so each assembly version reads and writes its
 * own copy of those files.
 */
using System;
using System.Reflection;
using System.IO;

namespace Core.Common{
	public class Config
	{
		/// <summary>
		/// Long book names for one language, held as a single comma-separated string. LongBookNames
		/// splits it into a new array on every call. The same position names the same book in each
		/// language list. Spaces next to a comma stay part of the name, because splitting does not
		/// trim.
		/// </summary>
		private static string french = "Genèse,Exode,Lévitique,Nombres,Deutéronome,Josué,Juges,Ruth,1 Samuel,2 Samuel,1 Rois,2 Rois,1 Chroniques,2 Chroniques,Esdras,Néhémie,Esther,Job,Psaumes,Proverbes,Ecclésiaste,Cantique,Esaïe,Jérémie,Lamentations,ezéchiel,Daniel,Osée,Joël,Amos,Abdias,Jonas,Michée,Nahum,Habacuc,Sophonie,Aggée,Zacharie,Malachie,Matthieu,Marc,Luc,Jean,Actes,Romains,1 Corinthiens,2 Corinthiens,Galates,Ephésiens,Philippiens,Colossiens,1 Thessalonicien,2 Thessalonicien,1 Timothée ,2 Timothée,Tite,Philémon,Hébreux,Jacques,1 Pierre,2 Pierre,1 Jean,2 Jean,3 Jean,Jude,Apocalypse";
		private static string dutch = "Genesis,Exodus,Leviticus,Numeri,Deuteronomium,Jozua,Richteren,Ruth,1 Samuel,2 Samuel,1 Koningen,2 Koningen,1 Kronieken,2 Kronieken,Ezra,Nehemia,Esther,Job,Psalmen,Spreuken,Prediker,Hooglied,Jesaja,Jeremia,Klaagliederen,Ezechiel,Daniel,Hosea,Joel,Amos,Obadja,Jona,Micha,Nahum,Habakuk,Zefanja,Haggai,Zacharia,Maleachi,Mattheus,Marcus,Lucas,Johannes,Apostelen,Romeinen,1 Corinthiers,2 Corinthiers,Galaten,Efeziers,Filippenzen,Colossenzen,1 Thessalonicenzen,2 Thessalonicenzen,1 Timotheus,2 Timotheus,Titus,Filemon,Hebreeen,Jacobus,1 Petrus,2 Petrus,1 Johannes,2 Johannes,3 Johannes,Judas,Openbaring";
		private static string german = "1.Mose,2.Mose,3.Mose,4.Mose,5.Mose,Josua,Richter,Rut,1.Samuel,2.Samuel,1.Koenige,2.Koenige,1.Chronik,2.Chronik,Esra,Nehemia,Ester,Hiob,Psalm,Sprueche,Prediger,Hoholied,Jesaja,Jeremia,klagelieder,Hesekiel,Daniel,Hosea,Joel,Amos,Obadja,Jona,Micha,Nahum,Habakuk,Zephanja,Haggai,Sacharja,Maleachi,Matthaeus,Markus,Lukas,Johannes,Apostelgeschichte,Roemer,1.Korinther,2.Korinther,Galater,Epheser,Philipper,Kolosser,1.Thessalonicher,2.Thessalonicher,1.Timotheus,2.Timotheus,Titus,Philemon,Hebraeer,Jakobus,1.Petrus,2.Petrus,1.Johannes,2.Johannes,3.Johannes,Judas,Offenbarung";
		private static string spanish = "Génesis,Éxodo,Levítico,Números,Deuteronomio,Josué,Jueces,Rut,1 Samuel,2 Samuel,1 Reyes,2 Reyes,1 Crónicas,2 Crónicas,Esdras,Nehemías,Ester,Job,Salmos,Proverbios,Eclesiastés,Cantares,Isaías,Jeremías,Lamentaciones,Ezequiel,Daniel,Oseas,Joel,Amós,Abdías,Jonás,Miqueas,Nahúm,Habacuc,Sofonías,Hageo,Zacarías,Malaquías,Mateo,Marcos,Lucas,Juan,Hechos,Romanos,1 Corintios,2 Corintios,Gálatas,Efesios,Filipenses,Colosenses,1 Tesalonicenses,2 Tesalonicenses,1 Timoteo,2 Timoteo,Tito,Filemón,Hebreos,Santiago,1 Pedro,2 Pedro,1 Juan,2 Juan,3 Juan,Judas,Apocalipsis";
		private static string italian = "Genesi,Esodo,Levitico,Numeri,Deuteronomio,Giosué,Giudici,Rut,1 Samuele,2 Samuele,1 Re,2 Re,1 Cronache,2 Cronache,Esdra,Neemia,Ester,Giobbe,Salmi,Proverbi,Ecclesiaste,Cantico dei Cantici,Isaia,Geremia,Lamentazioni,Ezechiele,Daniele,Osea,Gioele,Amos,Abdia,Giona,Michea,Nahum,Abacuc,Sofonia,Aggeo,Zaccaria,Malachia,Matteo,Marco,Luca,Giovanni,Atti,Romani,1 Corinzi,2 Corinzi,Galati,Efesini,Filippesi,Colossesi,1 Tessalonicesi,2 Tessalonicesi,1 Timoteo,2 Timoteo,Tito,Filemone,Ebrei,Giacomo,1 Pietro,2 Pietro,1 Giovanni,2 Giovanni,3 Giovanni,Giuda,Apocalisse";
		private static string norwegian = "1 Mosebok,2 Mosebok,3 Mosebok,4 Mosebok,5 Mosebok,Josvasé,Dommernes,Ruts,1 Samuels,2 Samuel,1 Kongebok,2 Kongebok,1 Krønikebok,2 Krønikebok,Esras,Nehemias,Esters,Jobs,Salmenes,Salomos Ordsprog,Predikerens,Salomos høisang,Esaias,Jeremias,Klagesangene,Esekiel,Daniel,Hoseas,Joel,Amos,Obadias,Jonas,Mika,Nahum,Habakuk,Sefanias,Haggai,Sakarias,Malakias,Matteus,Markus,Lukas,Johannes,Apostlenes-gjerninge,Romerne,1 Korintierne,2 Korintierne,Galaterne,Efeserne,Filippenserne,Kolossenserne,1 Tessalonikerne,2 Tessalonikerne,1 Timoteus,2 Timoteus,Titus,Filemon,Hebreerne,Jakobs,1 Peters,2 Peters,1 Johannes,2 Johannes,3 Johannes,Judas,Apenbaring";
		private static string danish = "1 Mosebog,2 Mosebog,3 Mosebog,4 Mosebog,5 Mosebog,Josua,Dommer,Rut,1 Samuel,2 Samuel,Første Kongebog,Anden Kongebog,Første Krønikebog,Anden Krønikebog,Ezra,Nehemias,Ester,Job,Salme,Ordsprogene,Prædikeren,Højsangen,Esajas,Jeremias,Klagesangene,Ezekiel,Daniel,Hoseas,Joel,Amos,Obadias,Jonas,Mikas,Nahum,Habakkuk,Zefanias,Haggaj,Zakarias,Malakias,Matteus,Markus,Lukas,Johannes,Apostelenes gerninger,Romerne,1 Korinterne,2 Korinterne,Galaterne,Efeserne,Filipperne,Kolossenserne,1 Tessalonikerne,2 Tessalonikerne,1 Timoteus,2 Timoteus,Titus,Filemon,Hebræerne,Jakob,1 Peter,2 Peter,1 Johannes,2 Johannes,3 Johannes,Judas,Aabenbaringen";
		private static string swedish = "1 Moseboken 1,2 Moseboken 2,3 Moseboken 3,4 Moseboken 4,5 Moseboken 5,Josua,Domarboken,Rut,1 Samuelsboken,2 Samuelsboken,1 Kungaboken,2 Kungaboken,1 Krönikeboken,2 Krönikeboken,Esra,Nehemja,Ester,Job,Psaltaren,Ordspråksboken,Predikaren,Höga Visan,Jesaja,Jeremia,Klagovisorna,Hesekiel,Daniel,Hosea,Joel,Amos,Obadja,Jona,Mika,Nahum,Habackuk,Sefanja,Haggai,Sakarja,Malaki,Matteusevangeliet   ,Markusevangeliet,Lukasevangeliet,Johannesevangeliet,Apostlagärningarna,Romarbrevet,1 Korinthierbrevet,2 Korinthierbrevet,Galaterbrevet,Efesierbrevet,Filipperbrevet,Kolosserbrevet,1 Thessalonikerbrevet,2 Thessalonikerbrevet,1 Timotheosbrevet,2 Timotheosbrevet,Titusbrevet,Filemonbrevet,Hebreerbrevet,Jakobsbrevet,1 Petrusbrevet,2 Petrusbrevet,1 Johannesbrevet,2 Johannesbrevet,3 Johannesbrevet,Judasbrevet,Uppenbarelseboken";
		private static string portuguese = "Gênesis,Éxodo,Levítico,Números,Deuteronômio,Josué,Juízes,Rute,1 Samuel,2 Samuel,1 Reis,2 Reis,1 Crônicas,2 Crônicas,Esdras,Neemias,Ester,Jó,Salmos,Provérbios,Eclesiastes,Cantares de Salomâo,Isaías,Jeremias,Lamentaçôes de Jeremias,Ezequiel,Daniel,Oséias,Joel,Amós,Obadias,Jonas,Miquéias,Naum,Habacuque,Sofonias,Ageu,Zacarias,Malaquias,Mateus,Marcos,Lucas,João,Atos,Romanos,1 Coríntios,2 Coríntios,Gálatas,Efésios,Filipenses,Colossenses,1 Tessalonicenses,2 Tessalonicenses,1 Timóteo,2 Timóteo,Tito,Filemón,Hebreus,Tiago,1 Pedro,2 Pedro,1 João,2 João,3 João,Judas,Apocalipse";
		/// <summary>
		/// English is split once during type initialization. LongBookNames returns this one array
		/// instance both for English and for any language without its own case, so a caller that
		/// writes into it changes the names every later caller sees.
		/// </summary>
		private static string[] english = "Genesis,Exodus,Leviticus,Numbers,Deuteronomy,Joshua,Judges,Ruth,I Samuel,II Samuel,I Kings,II Kings,I Chronicles,II Chronicles,Ezra,Nehemiah,Esther,Job,Psalm,Proverbs,Ecclesiastes,Song of Solomon,Isaiah,Jeremiah,Lamentations,Ezekiel,Daniel,Hosea,Joel,Amos,Obadiah,Jonah,Micah,Nahum,Habakkuk,Zephaniah,Haggai,Zechariah,Malachi,Matthew,Mark,Luke,John,Acts,Romans,I Corinthians,II Corinthians,Galatians,Ephesians,Philippians,Colossians,I Thessalonians,II Thessalonians,I Timothy,II Timothy,Titus,Philemon,Hebrews,James,I Peter,II Peter,I John,II John,III John,Jude,Revelation".Split(new char[]{','});
		private static string finnish = "1 Moseboken 1,2 Moseboken 2,3 Moseboken 3,4 Moseboken 4,5 Moseboken 5,Josua,Domarboken,Rut,1 Samuelsboken,2 Samuelsboken,1 Kungaboken,2 Kungaboken,1 Krönikeboken,2 Krönikeboken,Esra,Nehemja,Ester,Job,Psaltaren,Ordspråksboken,Predikaren,Höga Visan,Jesaja,Jeremia,Klagovisorna,Hesekiel,Daniel,Hosea,Joel,Amos,Obadja,Jona,Mika,Nahum,Habackuk,Sefanja,Haggai,Sakarja,Malaki,Matteusevangeliet   ,Markusevangeliet,Lukasevangeliet,Johannesevangeliet,Apostlagärningarna,Romarbrevet,1 Korinthierbrevet,2 Korinthierbrevet,Galaterbrevet,Efesierbrevet,Filipperbrevet,Kolosserbrevet,1 Thessalonikerbrevet,2 Thessalonikerbrevet,1 Timotheosbrevet,2 Timotheosbrevet,Titusbrevet,Filemonbrevet,Hebreerbrevet,Jakobsbrevet,1 Petrusbrevet,2 Petrusbrevet,1 Johannesbrevet,2 Johannesbrevet,3 Johannesbrevet,Judasbrevet,Uppenbarelseboken";
		private static string afrikaans = "Genesis,Exodus,Livitikus,Numeri,Deuternomium,Joshua,Rigters,Rut,1 Samuel,2 Samuel,1 Konings,2 Konings,1 Kronieke,2 Kronieke,Esra,Nehemia,Ester,Job,Psalms,Spreuke Van Salomo,Prediker,Hooglied Van Salomo,Jesaja,Jeremia,Klaagliedere Van Jeremia,Esegiël,Daniël,Hosea,Joël,Amos,Obadja,Jona,Miga,Nahum,Habakuk,Sefanja,Haggai,Sagaria,Maleagi,Die Evangelie Volgens Mattheus,Die Evangelie Volgens Markus,Die Evangelie Volgens Lukas,Die Evangelie Volgens Johannes,Die Handelinge Van Die Apostels,Aan Die Romeine,1 Korinthërs,2 Korinthërs,Galate,Efesiërs,Filipense,Kolosense,1 Thessalonicense,2 Thessalonicense,1 Thimotheus,2 Thimotheus,Titus,Filemon,Hebreërs,Jakobus,1 Petrus,2 Petrus,1 Johannes,2 Johannes,3 Johannes,Judas,Openbaring";
		private static string indonesian = "Kejadian,Keluaran,Imamat,Bilangan,Ulangan,Yosua,Hakim-Hakim,Rut,1 Samuel,2 Samuel,1 Raja-Raja,2 Raja-Raja,1 Tawarikh,2 Tawarikh,Ezra,Nehemia,Ester,Ayub,Mazmur,Amsal,Pengkhotbah,Kidung Agung,Yesaya,Yeremia,Ratapan,Yehezkiel,Daniel,Hosea,Yoel,Amos,Obaja,Yunus,Mikha,Nahum,Habakuk,Zefanya,Hagai,Zakharia,Maleakhi,Matius,Markus,Lukas,Yohanes,Kisah Para Rasul,Roma,1 Korintus,2 Korintus,Galatia,Efesus,Filipi,Kolose,1 Tesalonika,2 Tesalonika,1 Timotius,2 Timotius,Titus,Filemon,Ibrani,Yakobus,1 Petrus,2 Petrus,1 Yohanes,2 Yohanes,3 Yohanes,Yudas,Wahyu";

		/// <summary>
		/// Upper-case abbreviations in the same book order, split once like the English list.
		/// MediumBookNames hands out this same array each time.
		/// </summary>
		private static string[] mediumBookNames = "GEN,EXOD,LEV,NUM,DEUT,JOSH,JUDG,RUTH,1SAM,2SAM,1KGS,2KGS,1CHRON,2CHRON,EZRA,NEH,ESTH,JOB,PS,PROV,ECC,SONG,ISA,JER,LAM,EZEK,DAN,HOSE,JOEL,AMOS,OBAD,JONAH,MICAH,NAHUM,HAB,ZEPH,HAG,ZECH,MAL,MATT,MARK,LUKE,JOHN,ACTS,ROM,1COR,2COR,GAL,EPH,PHIL,COL,1THES,2THES,1TIM,2TIM,TIT,PHILEM,HEB,JAS,1PET,2PET,1JOHN,2JOHN,3JOHN,JUDE,REV".Split(new char[]{','});
		/// <summary>
		/// Shorter upper-case codes in the same book order. Some codes equal the medium form; for
		/// example, PS and JOB appear in both lists.
		/// </summary>
		private static string[] shortBookNames = "GE,EX,LE,NU,DE,JOS,JUD,RU,1SA,2SA,1KI,2KI,1CH,2CH,EZR,NE,ES,JOB,PS,PR,EC,SO,ISA,JER,LA,EZE,DA,HO,JOE,AM,OB,JON,MIC,NA,HAB,ZEP,HAG,ZEC,MAL,MT,MR,LU,JOH,AC,RO,1CO,2CO,GA,EPH,PHP,COL,1TH,2TH,1TI,2TI,TIT,PHM,HEB,JAS,1PE,2PE,1JO,2JO,3JO,JUDE,RE".Split(new char[]{','});
		/// <summary>
		/// A second short-code set with mixed case, such as gen beside Gal and Rev, so an exact
		/// string comparison against it depends on case.
		/// </summary>
		private static string[] shortBookNames2 = "gen,exo,lev,num,de,jos,jdg,rut,1sa,2sa,1ki,2ki,1ch,2ch,exr,nem,est,job,psm,pro,ecc,sos,is,jer,lam,eze,dan,hos,joe,amo,obd,jon,mic,nam,hab,zep,hag,zec,mal,mat,mk,luk,john,act,rom,1co,2co,Gal,Eph,Php,Col,1th,2th,1ti,2ti,Tit,Phm,Heb,Jas,1pe,2pe,1jo,2jo,3jo,Jude,Rev".Split(new char[]{','});

		/// <summary>
		/// Private, so the class cannot be instantiated and all access goes through the static
		/// members.
		/// </summary>
		private Config()
		{
		}

		/// <summary>
		/// Returns the shared array itself, not a copy. The same holds for ShortBookNames and
		/// ShortBookNames2.
		/// </summary>
		public static string[] MediumBookNames
		{
			get{return mediumBookNames;}
		}

		public static string[] ShortBookNames
		{
			get{return shortBookNames;}
		}

		public static string[] ShortBookNames2
		{
			get{return shortBookNames2;}
		}

		/// <summary>
		/// Maps a language to its long book names by splitting the matching string, so each call
		/// allocates a fresh array the caller may change. For example, French yields an array that
		/// starts with Genèse and ends with Apocalypse.
		/// </summary>
		public static string[] LongBookNames(LanguageType language)
		{
			switch(language)
			{
				case LanguageType.French:
					return french.Split(new char[]{','});
				case LanguageType.Dutch:
					return dutch.Split(new char[]{','});
				case LanguageType.German:
					return german.Split(new char[]{','});
				case LanguageType.Spanish:
					return spanish.Split(new char[]{','});
				case LanguageType.Italian:
					return italian.Split(new char[]{','});
				case LanguageType.Norwegian:
					return norwegian.Split(new char[]{','});
				case LanguageType.Danish:
					return danish.Split(new char[]{','});
				case LanguageType.Swedish:
					return swedish.Split(new char[]{','});
				case LanguageType.Portuguese:
					return portuguese.Split(new char[]{','});
				case LanguageType.Finnish:
					return finnish.Split(new char[]{','});
				case LanguageType.Afrikaans:
					return afrikaans.Split(new char[]{','});
				case LanguageType.Indonesian:
					return indonesian.Split(new char[]{','});
				// Any value without a case here, English included, falls back to the pre-split
				// English array, which is shared rather than fresh.
				default:
					return english;
			}
		}

		public static string CommonAppDataPath
		{
			// Not cached: the special folder is looked up and combined with the BiblePro subfolder
			// on every read. Every other path in this class is built by appending to this result.
			get{return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BiblePro");}
		}

		/// <summary>
		/// Recomputed on each read. The path properties that embed it call it only once, when they
		/// first build and cache their path.
		/// </summary>
		public static string VersionNumber
		{
			get
			{
				Version vers = Assembly.GetExecutingAssembly().GetName().Version; 
				return vers.Major+"."+vers.Minor+"."+vers.Build+"."+vers.Revision;
			}
		}

		/// <summary>
		/// Cache for NotesPath: an empty string means the path is not built yet, and the getter
		/// fills it on first read. The same pattern backs every path property below.
		/// </summary>
		private static string notesPath = "";
		public static string NotesPath
		{
			get
			{
				// Example: for user name guest, the cached value becomes the data folder plus
				// \Settings\GUEST-MyNotes.txt. The user name is upper-cased, and the separators
				// are literal backslashes appended with + rather than Path.Combine.
				if(notesPath == "")
					notesPath = CommonAppDataPath+String.Format("\\Settings\\{0}-MyNotes.txt", Environment.UserName.ToUpper());

				return notesPath;
			}
		}

		private static string historyPath = "";
		public static string MyHistoryPath
		{
			get
			{
				if(historyPath == "")
					historyPath = CommonAppDataPath+String.Format("\\Settings\\{0}-MyHistory{1}.txt", Environment.UserName.ToUpper(), VersionNumber);

				return historyPath;
			}
		}

		private static string searchHistoryPath = "";
		/// <summary>
		/// Unlike the history path, search history carries no version, so it stays the same file
		/// whatever the assembly version.
		/// </summary>
		public static string MySearchHistoryPath
		{
			get
			{
				if(searchHistoryPath == "")
					searchHistoryPath = CommonAppDataPath+String.Format("\\Settings\\{0}-MySearchHistory.txt", Environment.UserName.ToUpper());

				return searchHistoryPath;
			}
		}

		private static string notesPathConfig = "";
		/// <summary>
		/// Notes settings go in an XML file in the same Settings folder as the notes text file,
		/// with the same upper-cased user prefix and no version.
		/// </summary>
		public static string NotesPathConfig
		{
			get
			{
				if(notesPathConfig == "")
					notesPathConfig = CommonAppDataPath+String.Format("\\Settings\\{0}-MyNotesConfig.xml", Environment.UserName.ToUpper()); 

				return notesPathConfig;
			}
		}

		private static string storiesPathConfig = "";
		/// <summary>
		/// Per-user XML for stories, unversioned like the notes files.
		/// </summary>
		public static string StoriesPathConfig
		{
			get
			{
				if(storiesPathConfig == "")
					storiesPathConfig = CommonAppDataPath+String.Format("\\Settings\\{0}-MyStories.xml", Environment.UserName.ToUpper()); 

				return storiesPathConfig;
			}
		}

		private static string searchPathConfig = "";
		/// <summary>
		/// Per-user XML for search settings, also unversioned.
		/// </summary>
		public static string SearchPathConfig
		{
			get
			{
				if(searchPathConfig == "")
					searchPathConfig = CommonAppDataPath+String.Format("\\Settings\\{0}-MySearch.xml", Environment.UserName.ToUpper()); 
            
				return searchPathConfig;
			}
		}

		private static string storiesPath = "";
		/// <summary>
		/// Shared by all users: no user name or version is added, and the file lives in the other
		/// subfolder rather than Settings.
		/// </summary>
		public static string StoriesPath
		{
			get
			{
				if(storiesPath == "")
					storiesPath = CommonAppDataPath+"\\other\\stories.BIX"; 

				return storiesPath;
			}
		}

		private static string doneOncePath = "";
		/// <summary>
		/// Versioned like the history path, so each assembly version maps to its own DoneOnce file
		/// name for each user.
		/// </summary>
		public static string DoneOncePath
		{
			get
			{
				if(doneOncePath == "")
					doneOncePath = CommonAppDataPath+String.Format("\\Settings\\{0}-DoneOnce{1}.txt", Environment.UserName.ToUpper(), VersionNumber); 
            
				return doneOncePath;
			}
		}

		private static string topicsPath = "";
		/// <summary>
		/// This and the reference and commentary paths that follow are shared by all users and
		/// unversioned. Only their subfolder and file name differ.
		/// </summary>
		public static string TopicsPath
		{
			get
			{
				if(topicsPath == "")
					topicsPath = CommonAppDataPath+"\\References\\topics.BIX"; 
            
				return topicsPath;
			}
		}

		private static string strongsPath = "";
		public static string StrongsPath
		{
			get
			{
				if(strongsPath == "")
					strongsPath = CommonAppDataPath+"\\References\\strong.BIX"; 
            
				return strongsPath;
			}
		}

		private static string mornEvePath = "";
		public static string MornEvePath
		{
			get
			{
				if(mornEvePath == "")
					mornEvePath = CommonAppDataPath+"\\Commentaries\\morneve.BIX"; 
            
				return mornEvePath;
			}
		}

		private static string myPreferencesPath = "";
		public static string MyPreferencesPath
		{
			get
			{
				if(myPreferencesPath == "")
					myPreferencesPath = CommonAppDataPath+String.Format("\\Settings\\{0}-MyPreferences{1}.xml", Environment.UserName, VersionNumber); 

				return myPreferencesPath;
			}
		}

		private static string myMainFormPrefPath = "";
		/// <summary>
		/// Same naming as MyPreferencesPath: the user name in its original case plus the full
		/// version, so each version gets its own main form settings file.
		/// </summary>
		public static string MyMainFormPrefPath
		{
			get
			{
				if(myMainFormPrefPath == "")
					myMainFormPrefPath = CommonAppDataPath+String.Format("\\Settings\\{0}-myMainFormPrefPath{1}.xml", Environment.UserName, VersionNumber);

				return myMainFormPrefPath;
			}
		}

		private static string interFaithDatasetPath = "";
		/// <summary>
		/// Also uses the user name in its original case plus the full version, giving one file per
		/// user and version.
		/// </summary>
		public static string InterFaithDatasetPath
		{
			get
			{
				if(interFaithDatasetPath == "")
					interFaithDatasetPath = CommonAppDataPath+String.Format("\\Settings\\{0}-interFaithDatasetPath{1}.xml", Environment.UserName, VersionNumber);

				return interFaithDatasetPath;
			}
		}

		private static string copyVerseDatasetPath = "";
		/// <summary>
		/// Same naming rule as the dataset path above: original-case user name, then the full
		/// version.
		/// </summary>
		public static string CopyVerseDatasetPath
		{
			get
			{
				if(copyVerseDatasetPath == "")
					copyVerseDatasetPath = CommonAppDataPath+String.Format("\\Settings\\{0}-copyVerseDatasetPath{1}.xml", Environment.UserName, VersionNumber);

				return copyVerseDatasetPath;
			}
		}

		private static string myPreferencesBackupPath = "";
		/// <summary>
		/// The backup name takes only the major and minor numbers, not the full version, so
		/// assembly versions that share those two numbers share one backup file.
		/// </summary>
		public static string MyPreferencesBackupPath
		{
			get
			{
				if(myPreferencesBackupPath == "")
					myPreferencesBackupPath = CommonAppDataPath+String.Format("\\Settings\\{2}-MyPreferencesBackup{0}{1}.xml", Assembly.GetExecutingAssembly().GetName().Version.Major, Assembly.GetExecutingAssembly().GetName().Version.Minor, Environment.UserName.ToUpper()); 

				return myPreferencesBackupPath;
			}
		}
	}
}
