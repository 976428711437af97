/*
 * Keeps one Commentary per commentary file as a lazily built singleton. The first read of Instance
 * runs Initialize, which creates the notes file if needed, adds the notes commentary first, then
 * adds each .BIX file in the Commentaries folder, passing each one its list position as its ID.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Data.SqlClient;
using Core.Data;
using Core.Common;
using Core.Objects;

namespace Core.Objects
{
	public class CommentaryCollection : TypedCollection
	{
		static CommentaryCollection singleton=null;
		private CommentaryCollection()
		{
			Initialize();
		}

		static bool instanceFlag=false; // true if instantiated 

		public static CommentaryCollection Instance
		{
			get
			{
				// The lock ensures only one thread builds the collection.
				lock (padlockThreadSafeSingleton)
				{
					if (!instanceFlag)
					{
						singleton=new CommentaryCollection();
						instanceFlag=true;
					}
					return singleton;
				}
			}
		}

		~CommentaryCollection() 
		{
			instanceFlag=false;
		}

		static readonly object padlockThreadSafeSingleton = new object();

		void Initialize()
		{
			DirectoryInfo d = new DirectoryInfo(Config.CommonAppDataPath+"\\Commentaries");
			int offset=0;


			// A missing notes file is created holding one space, so the notes entry has a file to
			// read.
			if(!File.Exists(Config.NotesPath))
			{
				StreamWriter w=File.CreateText(Config.NotesPath);
				w.Write(" ");
				w.Close();
			}
			
			Add(new Commentary(Config.NotesPath, Path.GetFileName(Config.NotesPath), offset));
			offset++;

			foreach(FileInfo f in d.GetFiles())
			{
				if(f.Extension.ToUpper()==".BIX")
				{
					Add(new Commentary(f.FullName,f.Name, offset));
					offset++;
				}
			}

		}

		public int CommentaryOrdinal(string TLA)
		{
			int offset=0;
			foreach(Commentary b in this)
			{
				if(b.TLA==TLA)
					return offset;
				offset++;
			}
			// Returns -1 when no TLA matches. With duplicate TLAs, the first position wins.
			return - 1;
		}

		public Commentary this[int index] 
		{
			get {  return (Commentary)List[index];}
		}
		
		public void CopyTo(Commentary[] objArray) 
		{
			// Copying starts at the first null slot. If there is none, i stays 0.
			int i=0;
			for(int pos=0;pos< objArray.Length;pos++) 
			{
				if( objArray[pos]==null) 
				{
					i=pos;
					break;
				}
			}
			List.CopyTo(objArray,i);
		}

		public void Add(Commentary Commentary)
		{
			List.Add(Commentary);
		}

		public void Remove(Commentary Commentary)
		{
			List.Remove(Commentary);
		}

		public void ClearCollection()
		{
			List.Clear();
		}
	}
}
