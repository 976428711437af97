/*
 * Holds the list of reference works as a lazily created singleton, filled once when it is first
 * built. Initialize adds five fixed tables from topics.BIX at ordinals 0 to 4. It then scans the
 * References folder and adds each recognised .BIX file with the next ordinal. Callers look entries
 * up by list position or by TLA.
 */
using System;
using System.IO;
using System.Data.OleDb;
using Core.Common;
using Core.Data;

namespace Core.Objects
{
	/// <summary>
	/// Summary description for ReferenceCollection.
	/// </summary>
	public class ReferenceCollection:Core.Common.TypedCollection
	{
		//For use in singleton
		private static  ReferenceCollection singleton = null;
		private	static bool  instanceFlag = false;
		private static readonly object padlockThreadSafeSingleton = new object();


		private ReferenceCollection()
		{
			//singleton
			this.Initialize();
		}
		public static ReferenceCollection Instance
		{
			get
			{
				lock (padlockThreadSafeSingleton)
				{
					if (!instanceFlag)
					{
						singleton = new ReferenceCollection();
						instanceFlag = true;
					}
				}
				return singleton;
			}
		}
		/// <summary>
		/// Clearing the flag makes the next Instance call build and load a new collection.
		/// </summary>
		protected  void Finalize()
		 {
			 instanceFlag = false;
		 } 

		private void Initialize()
		{
			// GetFiles on this folder throws if the folder does not exist, so the collection can
			// only be built when the References folder is present.
			DirectoryInfo dir = new DirectoryInfo(Config.CommonAppDataPath + @"\References");
			//Don't forget, if adding extra references here, increase the ordinals that follow.
			this.Add(new Reference(Config.CommonAppDataPath + @"\References\topics.BIX", "tblEaston", 0));
			this.Add(new Reference(Config.CommonAppDataPath + @"\References\topics.BIX", "tblHitchcock", 1));
			this.Add(new Reference(Config.CommonAppDataPath + @"\References\topics.BIX", "tblNave", 2));
			this.Add(new Reference(Config.CommonAppDataPath + @"\References\topics.BIX", "tblSmith", 3));
			this.Add(new Reference(Config.CommonAppDataPath + @"\References\topics.BIX", "tblTorrey", 4));
            

			// Ordinals 0 to 4 belong to the fixed tables above; each recognised file below takes
			// the next one, in the order GetFiles lists them.
			int i = 5;

            
			foreach(FileInfo fi in dir.GetFiles())
			{
				if( fi.Extension.ToUpper()==".BIX")
				{
					switch (fi.Name.ToUpper())
					{
						// Skipped because its five tables were already added above.
						case "TOPICS.BIX":
							//Do nothing
							break;
						case "VINE.BIX":
							Add (new Reference(fi.FullName,"Vine",i++));
							break;
						case "STRONG.BIX":
							Add (new Reference(fi.FullName,"Strongs",i++));
							break;
                        case "NAMES.BIX":
                            Add(new Reference(fi.FullName, "Names", i++));
                            break;
                        case "KJVDIC.BIX":
                            Add(new Reference(fi.FullName, "KJVDic", i++));
                            break;
                        case "ISB.BIX":
                            Add(new Reference(fi.FullName, "ISB", i++));
                            break;
					}
				}
			}
		}

		/// <summary>
		/// Linear search comparing each entry's TLA by exact, case-sensitive equality; returns the
		/// first matching list position, or -1 if none matches.
		/// </summary>
		public int ReferenceOrdinal(string TLA)
		{
			for(int index=0; index < List.Count; index++)
			{
				if(((Reference)List[index]).TLA==TLA)
				{
					return index;
				}
			}
			return -1;
		}
		public  Reference this[int index] 
		{
			get	
			{
				return (Reference)List[index];
			} 
		}
		public  void CopyTo(Reference[] objArray)
		{
			int index=0;
			// Copying starts at the first null slot; if no slot is null, index stays 0 and copying
			// starts at the front, overwriting existing entries.
			for(int i=0;i<objArray.Length;i++)
			{
				if(objArray[i]==null)
				{
					index=i;
					break;
				}
			}
			List.CopyTo(objArray, index);			
		}
		public  void Add(Reference Reference)
		{
			List.Add(Reference);
		}
		public  void Remove(Reference Reference)
		{
			List.Remove(Reference);
		}
		public  void ClearCollection()
		{
			List.Clear();
		}
	}
}
