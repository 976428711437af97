namespace Core.Objects
{
    using System;
    using System.IO;
    using Core.Common;

    /// <summary>
    /// A collection of bibles.
    /// </summary>
    public sealed class BibleCollection :
        TypedCollection
    {
        #region Private Member Variables
        /// <summary>
        /// singleton and instanceFlag are only changed under the lock in Instance. Finalize is the
        /// exception: it clears the flag, so the next Instance call builds a new collection and
        /// rescans the folder.
        /// </summary>
        static BibleCollection singleton = null;
        static bool instanceFlag = false;
        static readonly object padlockThreadSafeSingleton = new object();
        // Fire this event when the															
        // history of any bible in the collection is updated										
        public event MessageEventHandler OnHistoryUpdate;
        #endregion

        #region Constructors
        /// <summary>
        /// Hide the constructor. Use the static "Instance" instead.
        /// </summary>
        private BibleCollection()
        {
            Initialize();
        }
        #endregion

        #region Thread Safe Singleton implemation
        /// <summary>
        /// Thread Safe Singleton
        /// </summary>
        public static BibleCollection Instance
        {
            get
            {
                // The check and the creation happen together inside one lock, so two threads
                // racing at first use cannot both build and scan the collection.
                lock (padlockThreadSafeSingleton)
                {
                    // Lazy initialize																												
                    if (instanceFlag == false)
                    {
                        // Not initialized, so create it								
                        singleton = new BibleCollection();
                        instanceFlag = true;
                    }
                }
                return singleton;
            }
        }

        // If the object is finalized (i.e. destroyed) then set the			
        // flag false so it can be reinitialized														
        internal void Finalize()
        {
            // This only resets the flag. The old singleton stays referenced until Instance
            // replaces it.
            instanceFlag = false;
        }
        #endregion
        /// <summary>
        /// A bible in the collection.
        /// </summary>
        public Bible this[int index]
        {
            get
            {
                // Try the index
                if (List.Count > 0 && index >= 0 && index < List.Count)
                {
                    return (Bible)List[index];
                }
                // Try the first one
                else if (List.Count > 0)
                {
                    return (Bible)List[0];
                }
                // Nothing found
                else
                {
                    // This can run on a non-UI thread, and it shows again on every indexer access
                    // while the list is empty.
                    System.Windows.Forms.MessageBox.Show("No Bibles found. This is probably because this program is not running from the original install folder. Please check to make sure it is.");
                    return null;
                }
            }
        }

        public string[] BibleTLAs
        {
            get
            {
                string tmpStr = "";
                foreach (Bible bible in this)
                {
                    tmpStr = tmpStr + bible.BibleNameShort + ",";
                }
                // This joins the short names with commas and splits them again. A short name that
                // contains a comma turns into two entries. An empty collection gives an empty list.
                if (tmpStr == "")
                    return new string[0];
                return tmpStr.Substring(0, tmpStr.Length - 1).Split(',');
            }
        }

        /// <summary>
        /// Copies the collection to an array of bibles.
        /// </summary>
        public void CopyTo(Bible[] objArray)
        {
            // Copying begins at the first null slot. When the array has no null slot it begins at
            // 0 and overwrites from the start. Either way List.CopyTo throws if the items do not
            // fit after that point.
            int startingIndex = 0;

            // Find the first null slot in the array						
            for (int i = 0; i < objArray.Length; i++)
            {
                if (objArray[i] == null)
                {
                    startingIndex = i;
                    break;
                }
            }
            List.CopyTo(objArray, startingIndex);
        }
        /// <summary>
        /// Call this method to add a reference type item to the Collection.
        /// </summary>
        public void Add(Bible Bible)
        {
            // Add it												
            List.Add(Bible);
        }
        /// <summary>
        /// Call this method to remove a reference type item.
        /// </summary>
        public void Remove(Bible Bible)
        {
            // Remove it												
            List.Remove(Bible);
        }
        /// <summary>
        /// Call this method to clear out the collection
        /// </summary>
        public void ClearCollection()
        {
            List.Clear();
        }
        /// <summary>
        /// Clears the cached chapters of every bible in the collection.
        /// </summary>
        public static void ClearCashe()
        {
            // This uses the static singleton directly. If Instance has never been read, singleton
            // is null and the foreach throws NullReferenceException.
            foreach (Bible bible in singleton)
            {
                foreach (Book book in bible.Books)
                {
                    foreach (Chapter chap in book.Chapters)
                    {
                        chap.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// Initialize the collection.
        /// </summary>
        private void Initialize()
        {
            // Clear the collection												
            this.Clear();
            // The index follows the order that GetFiles returns, and each Bible gets its own
            // position. It is not sorted, so the same files can get different indexes on another
            // system.
            int index = 0;
            FileAttributes attributes;
            Bible bible;
            // If Files are Read Only, Set File Attributes To Normal	
            foreach (string myFile in
                System.IO.Directory.GetFiles(System.IO.Path.Combine(Config.CommonAppDataPath, "Bibles"), "*.BIX"))
            {
                // Read-only files are reset to Normal before Bible opens them, so that later
                // writes to the file do not fail. This needs write permission on the folder under
                // CommonAppDataPath.
                attributes = System.IO.File.GetAttributes(myFile);

                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // Normal replaces every attribute, not only read-only. Hidden, archive and the
                    // rest are cleared as well.
                    System.IO.File.SetAttributes(myFile, FileAttributes.Normal);
                }
                bible = new Bible(myFile, index);
                // Each bible's history event is passed on through this collection. Subscribers
                // attach to the collection's OnHistoryUpdate once, not to each bible.
                bible.OnHistoryUpdate += new MessageEventHandler(bible_OnHistoryUpdate);
                this.Add(bible);
                index++;
            }
        }

        //This is the spokesperson for the receiving of history msg and passing along to who ever is attached.
        private void bible_OnHistoryUpdate(object source, MessageEventArgs e)
        {
            if (OnHistoryUpdate != null)
            {
                // The sender is replaced with the collection. Listeners must tell bibles apart
                // from the event args, not from the source.
                OnHistoryUpdate(this, e);
            }
        }

    }

}
