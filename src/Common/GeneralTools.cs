/*
 * Static helpers for a Windows Forms program, covering color and hex text conversion, install and
 * registration checks, font setup, recursive folder copy, verse reference parsing, a tab-separated
 * notes file, temporary HTML pages for an HtmlControl, HTML on the clipboard, a mail client launch
 * and small value checks. The methods share no fields; they share files under
 * Config.CommonAppDataPath. CreateCSS writes Settings\Style.css, which the page writers link to
 * and CopyHtmlToClipBoard inlines. DoneOnce keeps a marker file, the note methods keep the notes
 * file, and the page writers fill the OkToDelete folder. Most methods catch every exception and
 * return a fallback value rather than throw.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Core.UserControls.WebBrowserUI;
using Microsoft.Win32;

namespace Core.Common
{
    /// <summary>
    /// Description of GeneralTools.
    /// </summary>
    public class GeneralTools
    {
        /// <summary>
        /// Turns "#RRGGBB" text into an opaque Color by parsing each two-digit pair with HexToInt.
        /// For example, "#FF8000" gives FF=255, 80=128 and 00=0, so the result is (255,128,0). A
        /// pair with a non-hex character becomes 0 for that channel only, because HexToInt returns
        /// 0 for the whole pair.
        /// </summary>
        public static System.Drawing.Color HexToColor(String hexString)
        {
            Int32 actr = 0;
            Int32 actg = 0;
            Int32 actb = 0;
            System.Drawing.Color myReturnColor;

            // Only the exact 7-character form with a leading '#' is parsed, so "FF8000", "#F80"
            // and "#FF8000FF" all fall through to White. A null string throws here.
            if (hexString.StartsWith("#") && hexString.Length == 7)
            {
                actr = GeneralTools.HexToInt(hexString.Substring(1, 2));
                actg = GeneralTools.HexToInt(hexString.Substring(3, 2));
                actb = GeneralTools.HexToInt(hexString.Substring(5, 2));
                myReturnColor = System.Drawing.Color.FromArgb(actr, actg, actb);
            }
            else
            {
                myReturnColor = System.Drawing.Color.White;
            }

            return myReturnColor;
        }

        /// <summary>
        /// The reverse of HexToColor, with the alpha channel dropped. Each channel is padded to two
        /// digits, so Color (255,8,0) gives "#FF0800" and a zero channel gives "00".
        /// </summary>
        public static string ColorToHex(System.Drawing.Color actColor)
        {
            return "#" + IntToHex(actColor.R, 2) + IntToHex(actColor.G, 2) + IntToHex(actColor.B, 2);
        }




        /// <summary>
        /// Enum values not listed below leave the result false. The InterFaith case is not a plain
        /// file check: it may show dialogs and copy folders from removable media.
        /// </summary>
        public static bool IsInstalled(IsInstalledType installed)
        {
            bool isInstalled = false;
            switch (installed)
            {
                case IsInstalledType.MornEve:
                    isInstalled = File.Exists(Config.MornEvePath);
                    break;
                case IsInstalledType.Strongs:
                    isInstalled = File.Exists(Config.StrongsPath);
                    break;
                case IsInstalledType.InterFaith:
                    isInstalled = IsInterfaithInstalled();
                    break;
            }
            return isInstalled;
        }

        /// <summary>
        /// Registration is recorded only by whether a marker file of this name exists in the user's
        /// application data folder, whatever its contents. If the path cannot be built or checked,
        /// the method returns true.
        /// </summary>
        public static bool IsRegistered()
        {
            try
            {
                string myPrintPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Microsoft.Office.Print.dll");
                if (File.Exists(myPrintPath))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Creates or overwrites the marker file that IsRegistered looks for, with a single line of
        /// text. Errors are not caught here, so they reach the caller.
        /// </summary>
        public static void DoRegister()
        {
            string myPrintPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Microsoft.Office.Print.dll");
            StreamWriter mySW = File.CreateText(myPrintPath);
            mySW.WriteLine("Print.dll");
            mySW.Close();
        }

        /// <summary>
        /// Returns a constant; callers get true on every call.
        /// </summary>
        public static bool IsTimeLeftOnTrial()
        {
            return true;
        }

        /// <summary>
        /// Returns a constant of one day on every call.
        /// </summary>
        public static double DaysLeftOnTrial()
        {
            return 1;
        }


        #region Font Stuff
        /// <summary>
        /// Runs its body at most once per settings folder: DoneOnce records "INSTALLFONTS" before
        /// any font is copied. A failure partway through is therefore not retried on a later start.
        /// </summary>
        public static void CopyAndRegisterFonts()
        {
            if (!DoneOnce("INSTALLFONTS"))
            {
                try
                {
                    // Each .ttf in the common data folder is handled in its own try block, so one
                    // failure does not stop the rest. File.Copy is called without overwrite, so a
                    // font already present in the fonts folder throws and is skipped.
                    foreach (string Font in Directory.GetFiles(Config.CommonAppDataPath, "*.ttf"))
                    {
                        try
                        {
                            string fontFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.System);

                            // Takes the parent of the system folder and adds "\fonts". For
                            // example, "C:\Windows\System32" becomes "C:\Windows\fonts".
                            fontFolder = fontFolder.Substring(0,fontFolder.LastIndexOf("\\")) + "\\fonts";
                            
                            if (Directory.Exists(fontFolder))
                            {
                                string tempFilename = Path.Combine(fontFolder, Path.GetFileName(Font));
                                File.Copy(Font, tempFilename);
                                // The copied font is opened through the shell in a minimized
                                // window, using whatever handler the system has for .ttf files.
                                ProcessStartInfo pi = new ProcessStartInfo(tempFilename);
                                pi.WindowStyle = ProcessWindowStyle.Minimized;
                                pi.UseShellExecute = true;
                                Process.Start(pi);
                                Application.DoEvents();
                            }
                        }
                        catch
                        {
                        } // try-catch
                    } // foreach




                    Application.DoEvents();


                    // Afterwards, every process whose main window title contains "BST" is asked to
                    // close its main window. Processes without a window have an empty title and
                    // are not matched. An exception from any process ends the loop, because only
                    // the outer catch covers it.
                    Process[] proc = Process.GetProcesses();
                    foreach (Process x in proc)
                    {
                        if (x.MainWindowTitle.IndexOf("BST")>-1)
                        {
                            x.CloseMainWindow();
                        }
                    }
                    
                }
                catch
                {
                } // try-catch
            }
        }
        #endregion

        #region File System Stuff
        /// <summary>
        /// Returns false only when the registry key cannot be opened because it is absent. An
        /// exception while opening it, such as denied access, also leads to true.
        /// </summary>
        public static bool HasJET40()
        {
            try
            {
                RegistryKey myKey1 = Registry.LocalMachine;
                myKey1 = myKey1.OpenSubKey("SOFTWARE\\Microsoft\\Jet\\4.0\\Engines");

                if (myKey1 == null) return false;

                return true;
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Returns false only when one of the three data folders is missing. GetFiles never returns
        /// a negative length, so the .bix test passes even when a folder has no such files. Any
        /// exception also gives true.
        /// </summary>
        public static bool HasDatabases()
        {

            try
            {
                // The three folders are checked in this order, and the first missing one ends the
                // method.
                string[] dirList = { Path.Combine(Config.CommonAppDataPath,"Bibles"),
                                     Path.Combine(Config.CommonAppDataPath,"Commentaries"),
                                     Path.Combine(Config.CommonAppDataPath,"References")};

                foreach (string dir in dirList)
                {
                    if (Directory.Exists(dir))
                    {
                        DirectoryInfo di = new DirectoryInfo(dir);
                        FileInfo[] fi = di.GetFiles("*.bix");
                        if (fi != null && fi.Length >= 0)
                        {
                        }
                        else
                        {
                            return false;
                        }

                    }
                    else
                    {
                        return false;
                    }

                }

            }
            catch
            {
            }
            return true;
        }


        /// <summary>
        /// Copies a tree to the destination, which is created when absent. The folder filter
        /// applies at every level, so a subfolder that does not match is not copied and is not
        /// searched. The file filter applies inside each folder. Null filters mean everything.
        /// Subfolders are copied before the files of the current folder. When Overwrite is false,
        /// an existing target file makes CopyTo throw, and nothing here catches that, so the whole
        /// copy stops.
        /// </summary>
        public static void CopyRecursiveFolders(DirectoryInfo SourceDirectory,
                                                DirectoryInfo DestinationDirectory,
                                                string SourceDirectoryFilter,
                                                string SourceFileFilter,
                                                bool Overwrite)
        {
            DirectoryInfo[] myChildFolders;
            FileInfo[] myChildFiles;

            if (SourceFileFilter != null)
            {
                // Filters are trimmed, so " *.txt " works the same as "*.txt".
                myChildFiles = SourceDirectory.GetFiles(SourceFileFilter.Trim());
            }
            else 
            {
                myChildFiles = SourceDirectory.GetFiles();
            }

            if (SourceDirectoryFilter != null)
            {
                myChildFolders = SourceDirectory.GetDirectories(SourceDirectoryFilter.Trim());
            }
            else 
            {
                myChildFolders = SourceDirectory.GetDirectories();
            }

            if (!DestinationDirectory.Exists) DestinationDirectory.Create();

            foreach (DirectoryInfo myDir in myChildFolders)
            {
                // The target path is built with a literal backslash, so the destination's FullName
                // must not end in one. Otherwise the result holds a doubled separator.
                CopyRecursiveFolders(myDir, new DirectoryInfo(DestinationDirectory.FullName + @"\" + myDir.Name), SourceDirectoryFilter, SourceFileFilter, Overwrite);
            }

            foreach (FileInfo myFile in myChildFiles)
            {
                myFile.CopyTo(DestinationDirectory.FullName + @"\" + myFile.Name, Overwrite);
            }
        }

        #endregion

        #region Misc Stuff

        /// <summary>
        /// Starts the URL or path through the shell, which picks the registered handler. Returns
        /// the start info when Process.Start succeeds and null when it throws.
        /// </summary>
        public static ProcessStartInfo InternetRun(string URL)
        {
            try
            {
                ProcessStartInfo myPI = new ProcessStartInfo(URL);
                myPI.WindowStyle = ProcessWindowStyle.Normal;
                myPI.UseShellExecute = true;
                Process.Start(myPI);
                return myPI;
            }
            catch
            {

            }

            return null;
        }

        public static void OpenInWord(string Text)
        {
            try
            {
                // The seed is the clock's tick count reduced below int.MaxValue, so calls at
                // different times normally get different file names. Two names can still collide,
                // and CreateText then overwrites the earlier file.
                int seed = (int)(DateTime.Now.Ticks % int.MaxValue);
                Random rnd = new Random(seed);


                // The "OkToDelete" folder is not created here. If it is missing, CreateText throws
                // and the user sees the message below.
                string filename = Config.CommonAppDataPath + @"\OkToDelete\Note-" + rnd.Next().ToString() + ".doc";
                // The text is written as-is under a .doc name. The shell then opens it with the
                // handler registered for that extension.
                StreamWriter sw = File.CreateText(filename);
                sw.Write(Text);
                sw.Close();

                ProcessStartInfo myPI = new ProcessStartInfo(filename);

                myPI.WindowStyle = ProcessWindowStyle.Maximized;
                myPI.UseShellExecute = true;
                Process.Start(myPI);
            }
            catch (Exception E)
            {
                MessageBox.Show("Unable to open that in Microsoft Word. Please try again.\n\n If it happens again, reboot as you have Word stuck in memory.\n\n"
                    + E.Message, "Try Again", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
        }

        /// <summary>
        /// Parses references shaped like "prefix/BOOK+chapter:verse" into 1-based book, chapter and
        /// verse numbers. For example, "x/Ge+3:15-17" gives book index+1 of "GE", chapter 3 and
        /// verse 15. An unknown book gives BookID 0 and ChapterID 0, with VerseID left at -1. A
        /// missing colon gives verse 1. A reference without '+' after a known book throws at the
        /// chapter step.
        /// </summary>
        public static void GetBookChapter(string VerseRef, out int BookID, out int ChapterID, out int VerseID)
        {
            // Only text after the last '/' is kept. A '/' at position 0 is not stripped, because
            // the test is "> 0".
            if (VerseRef.LastIndexOf("/") > 0)
            {
                VerseRef = VerseRef.Substring(VerseRef.LastIndexOf("/") + 1);
            }

            string myShortBookKey = VerseRef;
            BookID = -1;
            ChapterID = -1;
            VerseID = -1;

            // Split always returns at least one element, so this branch is always taken and the
            // else branch below is never reached.
            if (myShortBookKey.Split('+').Length > 0)
            {
                myShortBookKey = VerseRef.Split('+')[0].ToUpper();
                // "MK" is remapped to "MR" before lookup, so both spellings find the same book.
                if (myShortBookKey=="MK") myShortBookKey = "MR";
            }
            else
            {
                BookID = 0;
                ChapterID = 0;
                return;
            }
                        
            // Names are tried in order: short names, then upper-cased alternate short names, then
            // upper-cased English long names. The first match wins, and the book number is the
            // array index plus 1.
            for (int i=0; i<66; i++)
            {
                // This list is compared as stored, while the key is upper case. Only entries
                // already in upper case can match here. The other two lists are upper-cased before
                // comparison. Each list must hold at least 66 entries.
                if (myShortBookKey == Config.ShortBookNames[i])
                {
                    BookID = i + 1;
                    break;
                }
            }

            if (BookID == -1)
            {
                for (int i = 0; i < 66; i++)
                {
                    if (myShortBookKey == Config.ShortBookNames2[i].ToUpper())
                    {
                        BookID = i + 1;
                        break;
                    }
                }
            }


            if (BookID == -1)
            {
                for (int i = 0; i < 66; i++)
                {
                    if (myShortBookKey == Config.LongBookNames(LanguageType.English)[i].ToUpper())
                    {
                        BookID = i + 1;
                        break;
                    }
                }
            }


            // No list matched. Book and chapter are set to 0, and VerseID stays -1.
            if (BookID == -1)
            {
               BookID = 0;
               ChapterID = 0;
                return;
            }


            // This is always true for the same reason as above. Split('+')[1] needs a '+' to
            // exist, or it throws IndexOutOfRangeException.
            if (VerseRef.Split('+').Length > 0)
            {
                string myShortChapterKey = VerseRef.Split('+')[1];
                //remove any paragraph markers
                myShortChapterKey = myShortChapterKey.Replace("-", " ");
                myShortChapterKey = myShortChapterKey.Replace(";", " ");
                myShortChapterKey = myShortChapterKey.Replace(":", " ");
                myShortChapterKey = myShortChapterKey.Replace(",", " ");
                if (myShortChapterKey.IndexOf(" ") < 1)
                {
                    ChapterID = int.Parse(myShortChapterKey);
                }
                else
                {
                    int myFirstSpace = myShortChapterKey.IndexOf(" ");
                    ChapterID = int.Parse(myShortChapterKey.Substring(0, myFirstSpace));
                }

            }
            else
            {
                BookID = -1;
                ChapterID = -1;
                VerseID = -1;
                return;
            }

            // The verse is taken from the text after the first colon anywhere in the reference,
            // then cut at the first separator in the same way as the chapter.
            if (VerseRef.IndexOf(":") > 0)
            {
                string myShortVerseKey = VerseRef.Split(':')[1];
                myShortVerseKey = myShortVerseKey.Replace("-", " ");
                myShortVerseKey = myShortVerseKey.Replace(";", " ");
                myShortVerseKey = myShortVerseKey.Replace(":", " ");
                myShortVerseKey = myShortVerseKey.Replace(",", " ");
                if (myShortVerseKey.IndexOf(" ") < 1)
                {
                    VerseID = int.Parse(myShortVerseKey);
                }
                else
                {
                    int myFirstSpace = myShortVerseKey.IndexOf(" ");
                    VerseID = int.Parse(myShortVerseKey.Substring(0, myFirstSpace));
                }
            }
            else
            {
                VerseID = 1;
            }

        }

        /// <summary>
        /// Same parse as the four-argument overload, with the verse result thrown away.
        /// </summary>
        public static void GetBookChapter(string VerseRef, out int BookID, out int ChapterID)
        {
            int myVerseID = 0;
            GetBookChapter(VerseRef, out BookID, out ChapterID, out myVerseID);
        }

        /// <summary>
        /// Returns the stored HTML for one chapter, or a placeholder box styled by the GreyBox
        /// class when the notes file is missing or has no matching line. Any read or parse error
        /// returns the short error text instead.
        /// </summary>
        public static string GetANote(int BookID,int ChapterID)
        {
            try
            {
            if (File.Exists(Config.NotesPath))
            {
             
                    // Callers pass 0-based ids, while the file stores them 1-based, the same as in
                    // AddUpdateANote. So book 0, chapter 2 is looked up as "1\t3\t...".
                    BookID += 1;
                    ChapterID += 1;

                    StreamReader sr = File.OpenText(Config.NotesPath);
                    string myAllNotes = sr.ReadToEnd();
                    sr.Close();
                    // Each line is book, chapter and HTML, separated by tabs. Lines without
                    // exactly three fields are skipped. A non-numeric id in a three-field line
                    // throws, and the catch below returns the error text. The first matching line
                    // wins.
                    string[] myNote = myAllNotes.Split('\n');

                    foreach (string x in myNote)
                    {
                        string[] myTemp = x.Split('\t');
                        if (myTemp.Length == 3)
                        {
                            int myBook = int.Parse(myTemp[0]);
                            int myChapter = int.Parse(myTemp[1]);
                            string HTML = myTemp[2];
                            if (myBook == BookID && myChapter == ChapterID)
                            {
                                return HTML;
                            }
                        }
                    }

                   

                }

            return "<div class=GreyBox>You have not yet created a note for this chapter. To do so click the Notes button in this window.</div>";
            }
            catch 
            {
                return "Unable to retrieve note.";
            }
        }

        /// <summary>
        /// Rewrites the whole notes file with this chapter's note inserted or replaced. A missing
        /// file is started with this note. Any error after CreateText leaves the file truncated.
        /// </summary>
        public static void AddUpdateANote(int BookID,int ChapterID,string HTML)
        {
            try
            {
                // Converts to the file's 1-based ids, matching GetANote.
                BookID += 1;
                ChapterID += 1;
                string mySavedNotes = "";
                if (File.Exists(Config.NotesPath))
                {
                    StreamReader sr = File.OpenText(Config.NotesPath);
                    // Trim removes the trailing newline, so splitting does not produce an empty
                    // last line. An empty or whitespace-only file counts as having no notes.
                    mySavedNotes = sr.ReadToEnd().Trim();
                    sr.Close();
                }

                StreamWriter sw = File.CreateText(Config.NotesPath);
                bool Updated = false;

                string[] myNotes = mySavedNotes.Split('\n');
                // Newlines and tabs are stripped from the new note, because either one would break
                // the one-line, three-field record format.
                HTML = HTML.Replace("\n","").Replace("\t","");
                if (mySavedNotes == "")
                {
                    sw.WriteLine(String.Format("{0}\t{1}\t{2}",BookID,ChapterID,HTML));
                }
                else
                {
                    foreach (string x in myNotes)
                    {
                        string[] myTemp = x.Split('\t');
                        // Lines that don't have three fields, or whose ids are not numbers, are
                        // dropped on rewrite; the other lines are written back.
                        int myBookID;
                        int myChapterID;
                        if (myTemp.Length == 3 && int.TryParse(myTemp[0], out myBookID) && int.TryParse(myTemp[1], out myChapterID))
                        {
                            string myHTML = myTemp[2];

                            // Only the first line with the same ids is replaced. Later lines with
                            // those ids are written back unchanged and still shadow nothing, since
                            // GetANote also stops at the first match.
                            if (Updated == false)
                            {
                                if (myBookID == BookID && myChapterID == ChapterID)
                                {
                                    myHTML = HTML;
                                    Updated = true;
                                }
                            }
                            sw.WriteLine(String.Format("{0}\t{1}\t{2}",myBookID, myChapterID, myHTML));
                        }
                    }

                    // No existing line matched, so the note is appended as a new last line.
                    if (Updated == false)
                    {
                        sw.WriteLine(String.Format("{0}\t{1}\t{2}", BookID, ChapterID, HTML));
                    }

                }
                sw.Close();
                sw=null;


            }
            catch 
            {
            }
        }


        /// <summary>
        /// Writes HTML into a new GUID-named .htm file under OkToDelete, with a head that links
        /// Settings\Style.css, then navigates the control to it. The files are not removed here, so
        /// each call leaves one more file behind. Any exception, including a null AdditionalURL,
        /// sends the control to about:blank.
        /// </summary>
        public static void CreateHTMLFileAndNavigateToIt(HtmlControl htmlControl, String HTML, string AdditionalURL)
        {
            try
            {
                string myTempPath = Config.CommonAppDataPath + @"\OkToDelete";
                // Collapses a doubled backslash, so a base path ending in "\" still gives one
                // separator. For example, "C:\Data\" + "\OkToDelete" becomes "C:\Data\OkToDelete".
                myTempPath = myTempPath.Replace(@"\\", @"\");
                if (!Directory.Exists(myTempPath))
                {
                    Directory.CreateDirectory(myTempPath);
                }
                string myFilePath = String.Format(@"{0}\{1}.htm", myTempPath, Guid.NewGuid().ToString());

                // The file encoding follows a plain substring search of the HTML. "windows-874"
                // wins over "utf-8", and neither one means the system default. A match at position
                // 0 is ignored, because the test is "> 0".
                Encoding myEncoding = Encoding.Default;
                if (HTML.IndexOf("windows-874") > 0)
                {
                    myEncoding = Encoding.GetEncoding("windows-874");
                }
                else
                {
                    if (HTML.IndexOf("utf-8") > 0)
                    {
                        myEncoding = Encoding.UTF8;
                    }
                }



                StreamWriter sw = new StreamWriter(myFilePath, false, myEncoding);

                // The stylesheet URL is a file URL with backslashes turned into slashes and spaces
                // written as %20. Other characters that are special in URLs are not escaped.
                sw.Write("<head><link rel='stylesheet' href='file:///" + Config.CommonAppDataPath.Replace(@"\", "/").Replace(" ", "%20") + "/Settings/Style.css' type='text/css'></head>" + "<body>\n");
                sw.Write(HTML + "</body>");
                sw.Close();


                // "0" and "1" are treated as no anchor. Any other non-empty value becomes a
                // fragment, so "v5" becomes "#v5" and "#v5" is left as it is.
                if (AdditionalURL == "0" || AdditionalURL == "1")
                {
                    AdditionalURL = "";
                }

                if (!AdditionalURL.StartsWith("#") && AdditionalURL.Length > 0)
                {
                    AdditionalURL = "#" + AdditionalURL;
                }

                htmlControl.Navigate("file:///" + myFilePath.Replace(@"\", "/").Replace(" ", "%20") + AdditionalURL);
            }
            catch (Exception E)
            {
                E.ToString();
                htmlControl.Navigate("about:blank");
            }
        }


        /// <summary>
        /// Frameset variant: writes the content page and the caller's frameset text to the fixed
        /// names CONTENT.HTM and FRAMESET.HTM, overwriting them on each call, then navigates to the
        /// frameset. Unlike the other overload, it has no utf-8 branch and catches only
        /// COMException, so IO errors or a null argument reach the caller.
        /// </summary>
        public static void CreateHTMLFileAndNavigateToIt(HtmlControl htmlControl, String HTML, string AdditionalURL,string ParentFrameSetHTML)
        {
            try
            {
                string myTempPath = Config.CommonAppDataPath + @"\OkToDelete";
                myTempPath = myTempPath.Replace(@"\\", @"\");
                if (!Directory.Exists(myTempPath))
                {
                    Directory.CreateDirectory(myTempPath);
                }

                string myContentPath = Path.Combine(myTempPath, "CONTENT.HTM");

                string myFramesetPath = Path.Combine(myTempPath, "FRAMESET.HTM");



                Encoding myEncoding = Encoding.Default;
                if (HTML.IndexOf("windows-874") > 0)
                {
                    myEncoding = Encoding.GetEncoding("windows-874");
                }

                StreamWriter sw = new StreamWriter(myContentPath, false, myEncoding);

                // Same stylesheet link as the other overload, with body margins set to zero.
                sw.Write("<head><link rel='stylesheet' href='file:///" + Config.CommonAppDataPath.Replace(@"\", "/").Replace(" ", "%20") + "/Settings/Style.css' type='text/css'></head>" + "<body leftmargin=0 topmargin=0 marginwidth=0 marginheight=0>\n");
                sw.Write(HTML + "</body>");
                sw.Close();


                StreamWriter sw2 = new StreamWriter(myFramesetPath, false, myEncoding);
                // The frameset text is written exactly as given. It shares the content page's
                // encoding.
                sw2.WriteLine(ParentFrameSetHTML);
                sw2.Close();

                if (AdditionalURL == "0" || AdditionalURL == "1")
                {
                    AdditionalURL = "";
                }

                if (!AdditionalURL.StartsWith("#") && AdditionalURL.Length > 0)
                {
                    AdditionalURL = "#" + AdditionalURL;
                }

                htmlControl.Navigate("file:///" + myFramesetPath.Replace(@"\", "/").Replace(" ", "%20") + AdditionalURL);

            }
            catch (COMException)
            {
                htmlControl.Navigate("about:blank");
            }


        }
        #endregion

        #region Popup Javascript
        /// <summary>
        /// Returns a script block to embed in pages. DivON shows the given HTML in a popup placed
        /// from the mouse event's offset, and DivOFF hides it. DivOFF assumes DivON has already set
        /// oPopup. The script depends on window.createPopup and window.event being available in the
        /// hosting browser.
        /// </summary>
        public static string PopupJavascript()
        {
            return(@"        
        <SCRIPT LANGUAGE='JavaScript'>
        <!--
        var oPopup;
        function DivON(sHTML)
        {
            oPopup = window.createPopup();
            var oPopBody = oPopup.document.body;
            oPopBody.style.backgroundColor = 'lightyellow';
            oPopBody.style.border = 'solid gold 1px';
            oPopBody.style.padding = '1px 1px 1px 1px';
            oPopBody.innerHTML = sHTML;
            oPopup.show (window.event.offsetX+50, -200, 400, 250, document.body);
        }
        
        function DivOFF()
        {
            oPopup.hide();
        }
        -->
        </SCRIPT>");
        }
        #endregion


        #region CSS Builder
        /// <summary>
        /// Regenerates Settings\Style.css from the preferences. Every page written by
        /// CreateHTMLFileAndNavigateToIt links to this file, so changes show up on the next
        /// navigation.
        /// </summary>
        public static void CreateCSS()
        {
            string myBackground = "";

            // The image path goes into a file URL unescaped. Paths with spaces or other special
            // characters are written as they are.
            if (Preferences.Instance.BackgroundImage != "")
            {
                myBackground = string.Format("BACKGROUND-IMAGE: url(file:///{0})", Preferences.Instance.BackgroundImage);
            }


            string myScrollbarColor = "";

            // An unknown scheme name leaves the scrollbar rules empty. "STANDARD XP" sets a single
            // space, which adds no rules either.
            switch (Preferences.Instance.ScrollBarColorName)
            {
                case "STANDARD XP":
                    myScrollbarColor = " ";
                    break;

                case "SOFT BUTTONFACE":
                    myScrollbarColor = " SCROLLBAR-FACE-COLOR: buttonface;" +
                           @"SCROLLBAR-HIGHLIGHT-COLOR: white;" +
                           @"SCROLLBAR-SHADOW-COLOR: buttonface;" +
                           @"SCROLLBAR-3DLIGHT-COLOR: buttonface;" +
                           @"SCROLLBAR-ARROW-COLOR: buttonshadow;" +
                           @"SCROLLBAR-TRACK-COLOR: silver;" +
                           @"SCROLLBAR-DARKSHADOW-COLOR: buttonshadow;" +
                           @"SCROLLBAR-BASE-COLOR: buttonface;";
                    break;

                case "SOFT BLUE":
                    myScrollbarColor = @"SCROLLBAR-FACE-COLOR: #6a84ae;"+
                                       @"SCROLLBAR-HIGHLIGHT-COLOR: #aaaaff;"+
                                       @"SCROLLBAR-SHADOW-COLOR: #335997;"+
                                       @"SCROLLBAR-3DLIGHT-COLOR: #335997;"+
                                       @"SCROLLBAR-ARROW-COLOR: #ffffce;"+
                                       @"SCROLLBAR-TRACK-COLOR: #335997;"+
                                       @"Scrollbar-DARKSHADOW-Color: black;";
                    break;
                    
                case "SANDY RED":
                    myScrollbarColor = @"SCROLLBAR-FACE-COLOR: #ae8464;"+
                                       @"SCROLLBAR-HIGHLIGHT-COLOR: #ffaaaa;"+
                                       @"SCROLLBAR-SHADOW-COLOR: #975933;"+
                                       @"SCROLLBAR-3DLIGHT-COLOR: #975933;"+
                                       @"SCROLLBAR-ARROW-COLOR: #ffffce;"+
                                       @"SCROLLBAR-TRACK-COLOR: #975933;"+
                                       @"Scrollbar-DARKSHADOW-Color: black;";
                    break;

                case "NEON BLUE":
                    myScrollbarColor = @"scrollbar-3d-light-color: #0000FF;"+
                                       @"scrollbar-arrow-color: red;"+
                                       @"scrollbar-base-color: #000099;"+
                                       @"scrollbar-dark-shadow-color: #000000;"+
                                       @"scrollbar-face-color: #0000FF;"+
                                       @"scrollbar-highlight-color: #00CCFF;"+
                                       @"scrollbar-shadow-color: #0066FF;";
                    break;

                case "GREY OUTLINE":
                    myScrollbarColor = @"SCROLLBAR-FACE-COLOR: #a6a6a6;"+
                                       @"SCROLLBAR-HIGHLIGHT-COLOR: #cacaca;"+
                                       @"SCROLLBAR-SHADOW-COLOR: #000000;"+
                                       @"SCROLLBAR-3DLIGHT-COLOR: #445555;"+
                                       @"SCROLLBAR-ARROW-COLOR: #ffffff;"+
                                       @"SCROLLBAR-TRACK-COLOR: #c8c8c8;"+
                                       @"SCROLLBAR-DARKSHADOW-COLOR: #aaaaaa;";
                    break;

                case "PURPLE":
                    myScrollbarColor = @"scrollbar-base-color:purple; scrollbar-arrow-color:gold; scrollbar-DarkShadow-color:black;";
                    break;

                case "GOLD":
                    myScrollbarColor = @"scrollbar-base-color: gold; scrollbar-arrow-color: black; scrollbar-DarkShadow-Color: grey;scrollbar-Track-Color: grey;";
                    break;
            }

            // This is a string.Format template, so doubled braces become literal CSS braces. {0}
            // is the font, {1} the text color, {2} the point size, {3} the background image rule,
            // {4} the scrollbar rules, {5} the link color and {6} the background color. Any single
            // brace added here must be doubled, or Format throws.
            string myCSS = @"
       
       a:link    {{color: {5} }} a:visited {{color: {5} }} a:hover {{color: red }} a:active  {{color: {5} }}
      table.MainVerse {{ALIGN: center;BORDER: 0px; padding 0; WIDTH: 100%;}}      
      table.MainVerse td {{FONT-FAMILY: {0}; vertical-align: top; FONT-SIZE: {2}pt; COLOR:  {1} }}
      table.MainVerse td.CompareTitle {{ FONT-WEIGHT: bolder; COLOR:{1};}}
        ol {{FONT-FAMILY: {0}; FONT-SIZE: {2}pt; COLOR:{1}; }}    
      .Title {{FONT-FAMILY: {0}; FONT-SIZE: {2}pt; FONT-WEIGHT: bolder; COLOR:{1};}}

      table.Story {{FONT-FAMILY: {0}; vertical-align: top; WIDTH: 100%;COLOR:{1};BORDER: 0px; padding 0;}}
	  table.Story td.Story {{ }}

      TD.RefLinks {{ 
		font-family:verdana,arial,helvetica,sans-serif;
		font-size:65%;
	  }}

	  table.Header {{
		border-top:solid 1px #cccccc;
		border-bottom:solid 1 px #cccccc;
		background-color:#eeeeee;
		width:100%;
		border-collapse:collapse;
		margin:0px;
	  }}

	  table.Header TD {{
		color:#666666;
		padding:4px;
		text-transform:uppercase;
		font-family:verdana,arial,helvetica,sans-serif;
		font-size:65%;
		line-height:bold;
		width:100%;
        
		 
	  }}

	   .GreyBox {{
			border-right: dimgray 1px solid;
			padding-right: 5px;
			border-top: dimgray 1px solid;
			padding-left: 5px;
			font-size: 10pt;
			padding-bottom: 5px;
			margin: 10px;
			border-left: dimgray 1px solid;
			padding-top: 5px;
			border-bottom: dimgray 1px solid;
			font-family: Verdana;
			border-collapse: collapse;
			background-color: #eeeeee;
	  }} 



       .Warning {{
			color:#95973e;
			border-style: solid;
			border-width:1;
			padding 2 2 2 2 ;
			background-color: #ffffc4;
			line-height: 110%;
            font-size:65%;
        }}
       .SearchResult {{
			color:#000000;
			background-color: #ffff00;
        }}
       .SearchResultBox {{

			background-color: #ffff00;
        }}

        .ColorHighlight0 {{color:#000000; background-color: #ffff00; }} 
		.ColorHighlight1 {{color:#000000; background-color: #FF9900; }}
        .ColorHighlight2 {{color:#000000; background-color: #99FF00; }}
		.ColorHighlight3 {{color:#000000; background-color: #00FF99; }}
        .ColorHighlight4 {{color:#000000; background-color: #00FFFF; }} 
		.ColorHighlight5 {{color:#000000; background-color: #0099FF; }}
        .ColorHighlight6 {{color:#000000; background-color: #FF66FF; }}
		.ColorHighlight7 {{color:#000000; background-color: #CC99CC; }}
        .ColorHighlight8 {{color:#000000; background-color: #CC66FF; }} 
		.ColorHighlight9 {{color:#000000; background-color: #FF00CC; }}
 
        .GREEK {{FONT-FAMILY:BSTGREEK; COLOR:RED;}} 
        .HEBREW {{FONT-FAMILY:BSTHEBREW; COLOR:RED;}}
 

         .GreekMainDisplay {{FONT-FAMILY:BSTGREEK; text-decoration:none; vertical-align: top; FONT-SIZE: {2}pt; COLOR:  {1} }}
         .HebrewMainDisplay {{FONT-FAMILY:BSTHebrew; text-decoration:none; vertical-align: top; FONT-SIZE: {2}pt; COLOR:  {1} }}
 
          .HebrewMainDisplay a {{ text-decoration:none; }}
          .GreekMainDisplay a {{ text-decoration:none; }}
 
      .VerseReference {{FONT-FAMILY: {0} ;vertical-align: top;FONT-SIZE:{2}pt;COLOR:{1};BORDER-RIGHT: 2px;BORDER-TOP: 1px; BORDER-LEFT: 2px; BORDER-BOTTOM: 1px solid; FONT-SIZE: {2}pt}}
      .BookTitle {{FONT-FAMILY:  {0} ;vertical-align: top;FONT-WEIGHT: bolder;COLOR:  {1} ;BORDER-RIGHT: white thin outset;BORDER-TOP: white thin outset;FONT-WEIGHT: bolder; BACKGROUND-COLOR: silver; BORDER-LEFT: white thin outset; BORDER-BOTTOM: white thin outset;FONT-SIZE: {2}pt}}
      h3 {{FONT-FAMILY:  {0} ;vertical-align: top;FONT-WEIGHT: bolder;COLOR:  {1} ;FONT-SIZE: {2}pt}}
      .VerseHeader {{FONT-FAMILY:  {0} ;vertical-align: top;COLOR:{1} ; FONT-WEIGHT: bolder ;FONT-SIZE: {2}pt}}
      .ASIAN {{FONT-FAMILY: Times New Roman;COLOR:{1};FONT-SIZE: {2}pt}}
      .RUSSIAN {{FONT-FAMILY: Baltica;COLOR:{1} ;FONT-SIZE: {2}pt}}
      .ARABIC {{FONT-FAMILY: Times New Roman;TEXT-ALIGN: RIGHT;COLOR:{1};FONT-SIZE:{2}pt}}
      
      
      BODY {{
            vertical-align: top; 
            {3}; {4}; 
            background-color:{6};
            margin: 0 0 0 0;padding: 0 0 0 0;
            }}
@media print{{
	 .RefLinks {{ display: none }}

}}
        ";

            string myCSS2 = string.Format(myCSS, Preferences.Instance.DisplayFont,
                Preferences.Instance.FontColor,
                Preferences.Instance.DisplayFontSize,
                myBackground,
                myScrollbarColor,
                Preferences.Instance.LinksColor,
                Preferences.Instance.BackgroundColor,
                Preferences.Instance.DisplayFontSize + 1);

            // CreateText does not create the Settings folder and nothing here catches errors, so a
            // missing folder throws to the caller. DoneOnce is one place in this class that
            // creates that folder.
            StreamWriter sw = File.CreateText(Config.CommonAppDataPath + @"\Settings\Style.css");
            sw.Write(myCSS2);
            sw.Close();

        }
        #endregion

        #region Update
        /// <summary>
        /// Deletes the stylesheet and writes it again. If CreateCSS throws, the stylesheet is left
        /// missing until the next successful call.
        /// </summary>
        public static void RefreshCSS()
        {
            // delete the file
            if (File.Exists(Config.CommonAppDataPath + @"\Settings\Style.css"))
            {
                File.Delete(Config.CommonAppDataPath + @"\Settings\Style.css");
            }

            // recreate it.
            CreateCSS();
        }
        #endregion

        #region Other functions

        /// <summary>
        /// Asks the system's offline flag through InetIsOffline. If the DLL or entry point cannot
        /// be loaded, the resulting exception gives false.
        /// </summary>
        public static bool IsOnline()
        {
            try
            {
                return (!InetIsOffline(0));
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Native import from url.dll. The only flag value passed in this class is 0.
        /// </summary>
        [DllImport("url.dll")]
        public static extern bool InetIsOffline(int dwFlags);



        /// <summary>
        /// Returns the description from the first AssemblyDescriptionAttribute, or null when the
        /// assembly has none.
        /// </summary>
        public static string AssemblyDescription(System.Reflection.Assembly Assembly)
        {
            object[] attributes;

            attributes = Assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
            return null;

        }



        /// <summary>
        /// Returns the configuration from the first AssemblyConfigurationAttribute, or null when
        /// the assembly has none.
        /// </summary>
        public static string AssemblyConfiguration(System.Reflection.Assembly Assembly)
        {
            object[] attributes;

            attributes = Assembly.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), false);
            if (attributes.Length > 0)
            {
                return ((AssemblyConfigurationAttribute)attributes[0]).Configuration;
            }
            return null;

        }



        /// <summary>
        /// Uses the current thread's culture rules. TextInfo.ToTitleCase leaves words that are
        /// entirely upper case unchanged, so "NIV bible" becomes "NIV Bible".
        /// </summary>
        public static string ToTitleCase(string message)
        {

            //obtain the Culture information from the thread
            CultureInfo myCI = Thread.CurrentThread.CurrentCulture;
            TextInfo myTI = myCI.TextInfo;

            return myTI.ToTitleCase(message);

        }
        /// <summary>
        /// Parses the value's text with the current culture. A FormatException gives false. A null
        /// value throws in ToString, and the outer catch also turns that into false.
        /// </summary>
        public static bool IsDate(object inValue)
        {
            try
            {
                bool bValid;

                try
                {

                    //Try parse.
                    DateTime.Parse(inValue.ToString());

                    bValid = true;

                }
                catch (FormatException e)
                {
                    e.ToString();
                    bValid = false;
                }


                return bValid;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// NumberStyles.Integer allows surrounding whitespace and a leading sign only. So " -7 " is
        /// true, while "12.5" and "1,000" are false. Parsing into a double means digit strings too
        /// long for long still count. A null argument throws, because nothing here catches it.
        /// </summary>
        public static bool IsNumeric(System.Object Expression)
        {


            string _tempNumber = Expression.ToString();
            System.Globalization.NumberStyles style;
            style = System.Globalization.NumberStyles.Integer;

            double _tempDouble = 0;
            return System.Double.TryParse(_tempNumber, style, null, out _tempDouble);
        }

        /// <summary>
        /// A Guid value is accepted directly. Otherwise the text must be a form the Guid
        /// constructor accepts, such as 32 digits, hyphenated, or wrapped in braces or parentheses.
        /// Null gives false.
        /// </summary>
        public static bool IsGuid(object inValue)
        {
            if (inValue == null)
            {
                return false;
            }
            if (inValue is System.Guid)
            {
                return true;
            }

            bool _tempBool;
            string _tempGuidString = inValue.ToString();
            try
            {
                new System.Guid(_tempGuidString);

                _tempBool = true;
            }
            catch
            {
                _tempBool = false;
            }
            return _tempBool;
        }

        /// <summary>
        /// The result is start minus end, so it is negative when start is earlier. "yyyy" and "q"
        /// use 365-day years. Unrecognised codes give days.
        /// </summary>
        public static double DateDiff(string howtocompare, System.DateTime startDate, System.DateTime endDate)
        {
            double diff = 0;

            try
            {
                // The span is start minus end. For example, a start 90 minutes before the end with
                // "m" gives -90.
                TimeSpan TS = new TimeSpan(startDate.Ticks - endDate.Ticks);
                switch (howtocompare.ToLower())
                {
                    // "m" means minutes and "mm" means milliseconds. Neither one means months.
                    case "m":
                        diff = Convert.ToDouble(TS.TotalMinutes);
                        break;
                    case "s":
                        diff = Convert.ToDouble(TS.TotalSeconds);
                        break;
                    case "t":
                        diff = Convert.ToDouble(TS.Ticks);
                        break;
                    case "mm":
                        diff = Convert.ToDouble(TS.TotalMilliseconds);
                        break;
                    case "yyyy":
                        diff = Convert.ToDouble(TS.TotalDays / 365.0);
                        break;
                    case "q":
                        // Four quarters a year, so 730 days give 8.
                        diff = Convert.ToDouble(TS.TotalDays / 365.0 * 4.0);
                        break;
                    default:
                        diff = Convert.ToDouble(TS.TotalDays);
                        break;
                }
            }
            catch
            {
                // A null code lands here, so -1 can mean either an error or a real difference of
                // -1.
                diff = -1;
            }

            return diff;



        }

        /// <summary>
        /// Starts Explorer in a new window with the given item selected. The path is quoted so that
        /// spaces survive, but a path containing a quote mark would break the argument.
        /// </summary>
        public static void OpenExplorer(string Path)
        {
            System.Diagnostics.Process p;

            p = new System.Diagnostics.Process();
            p.StartInfo.FileName = "explorer.exe";
            p.StartInfo.Arguments = string.Format("/n, /root, /select, \"{0}\"", Path);
            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            p.Start();
        }

        /// <summary>
        /// Adds a promotional footer unless the app flavour is GardeNoCD, puts the HTML on the
        /// clipboard, then finds the mailto handler in the registry. It starts that handler only if
        /// a process with a matching name is already running. It then sends keystrokes to paste the
        /// clipboard into a new message. Every error, including a missing registry value, is
        /// swallowed by the outer catch.
        /// </summary>
        public static void Email(string html)
        {
            if (Preferences.Instance.AppFlavour != ApplicationFlavour.GardeNoCD)
            {
                html += "<p><hr><strong>Get a BiblePro CD free at <a href='http://www.cdoffer.example'>cdoffer.example</a></strong></p>";
            }
            // The clipboard is filled before any check, so it holds the HTML even when no mail
            // program is found.
            CopyHtmlToClipBoard(html);
            try
            {

            string myPath = "";
            string myParam = "";

            

            RegistryKey myKey1 = Registry.ClassesRoot;
            myKey1 = myKey1.OpenSubKey("mailto\\shell\\open\\command");

            if (myKey1 != null)
            {

                string myReg1 = myKey1.GetValue("").ToString();

                // Searching from index 2 finds the closing quote of a quoted executable. For
                // example, with "\"C:\Mail\m.exe\" -c %1", the path becomes C:\Mail\m.exe and the
                // parameters become " -c %1 /nopollmail ". Without such a quote, the path stays
                // empty and the whole command becomes the parameters.
                if (myReg1.IndexOf("\"", 2) >= 0)
                {
                    myPath = myReg1.Substring(0, myReg1.IndexOf("\"", 2));
                }

                myPath = myPath.Replace("\"", "");
                myParam = myReg1.Substring(myReg1.IndexOf("\"", 2) + 1);
                myParam = myParam + " /nopollmail ";


                bool bOpen = false;
                System.Diagnostics.Process[] myProcess = System.Diagnostics.Process.GetProcesses();
                foreach (System.Diagnostics.Process xx in myProcess)
                {
                    // A process counts as the mail program when its name appears anywhere in the
                    // upper-cased executable path. An empty path matches no process.
                    if (myPath.ToUpper().IndexOf(xx.ProcessName.ToUpper()) > -1)
                    {
                        // email type process is open
                        bOpen = true;
                        
                        break;
                    }
                }


                if (!bOpen) 
                {
                    MessageBox.Show("Please start your Email program then try again.", "Please start EMail");
                    return;
                }

                

                {
                    try
                    {
                        System.Diagnostics.Process p;

                        p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = myPath;
                        
                        p.StartInfo.Arguments = myParam;
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        p.EnableRaisingEvents = true;
                        p.Start();

                        // Waits up to three seconds for the new window to accept input. Then it
                        // sends four Tabs, Enter and Ctrl+V to whatever window has focus, so the
                        // paste lands wherever focus happens to be.
                        p.WaitForInputIdle(3000);
                        SendKeys.SendWait("{TAB}{TAB}{TAB}{TAB}{ENTER}^v");


                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show("Unable to send email. The error was:\n\n"+exc.Message+"\n\n"+myPath, "Emailer Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                }

            }

            }
            catch
            {
            }
        }

        public static string TopAdText()
        {
            // Format has no arguments here, so the literal text comes back unchanged. Any brace
            // added to it would make Format throw.
            return string.Format("\r\n\t\t\t\tGet the free <a href='LINK://www.cdoffer.example'>BiblePro CD</a> \r\n\t\t\t\tor free <a href='LINK://webversion.cdoffer.example'>BiblePro Web Version</a> \r\n\t\t\t\twith 43 more Bibles, maps, and 1 million verse links. This notice does not appear on the CD version.\t\t\t\t\r\n\t\t\t\t");
        }

        public static string TopAdGOOGLE()
        {
            // When online, one of the eight page names is picked at random for the iframe; Next's
            // upper bound is exclusive, so every index is valid. When offline, the plain text
            // notice from TopAdText is used instead.
            if (IsOnline())
            {
                string[] adPages = { "NIV_BIBLE2.htm",
                                     "BiblePro.htm",
                                     "Church_supplies.htm",
                                     "NIV_Bible.htm",
                                     "Christian_Youth_Camps.htm",
                                     "Christian_Ministry.htm",
                                     "Christian_TV_Ministry.htm",
                                     "Christian_Products.htm" };

                int seed = (int)(DateTime.Now.Ticks % int.MaxValue);
                Random rnd = new Random(seed);
                string myPage = adPages[rnd.Next(0, adPages.Length)];

                return string.Format("<iframe \r\nsrc='http://www.cdoffer.example/Products/AdProviders/{0}'\r\nFRAMEBORDER=no\r\nscrolling=no\r\nstyle='background:#eeeeee; border:0px; margin:0px; width:100%; height:23px; padding:0px;'></iframe>", myPage);
            }

            return TopAdText();
        }

        #endregion

        #region GetCD
        public static void GetCD()
        {
            // Opens the site through the shell. InternetRun's result, null on failure, is ignored.
            InternetRun("http://www.cdoffer.example");
        }

        #endregion

        #region DoneOnce Stuff
        /// <summary>
        /// Returns false the first time a marker is seen, recording it in the file, and true on
        /// later calls. This lets callers run a step once. The test is a substring search, so after
        /// "INSTALLFONTS" is recorded, DoneOnce("FONTS") already returns true. Any error returns
        /// true, so the guarded step is skipped when the file cannot be used.
        /// </summary>
        public static bool DoneOnce(string Message)
        {
            try
            {
                if (!Directory.Exists(Path.Combine(Config.CommonAppDataPath,"Settings")))
                {
                    Directory.CreateDirectory(Path.Combine(Config.CommonAppDataPath,"Settings"));
                }

                if (!File.Exists(Config.DoneOncePath))
                {
                    StreamWriter sw = File.CreateText(Config.DoneOncePath);
                    sw.Close();
                }

                StreamReader sr = File.OpenText(Config.DoneOncePath);
                string myContents = sr.ReadToEnd().Trim();
                sr.Close();

                // An empty file never matches. Without the empty check, an empty marker would
                // match any content.
                if (myContents!="" && myContents.IndexOf(Message) > -1) return true;
                
                StreamWriter sw1 = File.CreateText(Config.DoneOncePath);
                // Rewrites the whole file with the new marker on its own line. The first write
                // starts with a blank line, which Trim removes on the next read.
                sw1.Write(myContents + System.Environment.NewLine + Message);
                sw1.Close();

                return false;
            }
            catch
            {
                return true;
            }
        }
        #endregion

        #region Hex/Dec conversion routines

        /// <summary>
        /// takes a string of characters and hex-characters and converts it to an integer.
        /// </summary>
        /// <param name="hexstr"></param>
        /// <returns>an integer.</returns>
        public static int HexToInt(string hexstr)
        {
            //make sure everything is in upper case!
            int iMyResult = 0;
            // Empty input gives 0. Each digit is weighted by 16 raised to its distance from the
            // right, so "1F" gives 15*1 + 1*16 = 31. A single invalid character resets the whole
            // result to 0, so "1G" gives 0.
            hexstr = hexstr.ToUpper();
            // break the string into a character array
            char[] ar = hexstr.ToCharArray();

            // go through each character starting at the end
            for (int i = ar.Length - 1; i >= 0; i--)
            {
                // if it's a valid number (between 0 and 9) then 
                // calculate it's value, and add it to the total
                if (ar[i] >= '0' && ar[i] <= '9')
                {
                    iMyResult += (ar[i] - 48) * (int)Math.Pow(16, ar.Length - 1 - i);
                }
                // if it's a valid letter (A-F) then calculate it's 
                else // value, and add it to the total
                    if (ar[i] >= 'A' && ar[i] <= 'F')
                    {
                        iMyResult += (ar[i] - 55) * (int)Math.Pow(16, ar.Length - 1 - i);
                    }
                    // otherwise it's an invalid character, so return zeros.
                    else
                    {
                        iMyResult = 0;
                        break;
                    }
            } // end for-loop

            return iMyResult;

        }


        /// <summary>
        /// Converts an integer to hexidecimal.
        /// </summary>
        /// <param name="hexint">an integer to convert.</param>
        /// <returns>a string representation of that number in hexidecimal.</returns>
        public static string IntToHex(int hexint)
        {
            int i = 1;
            int m;
            string strResult = "";

            // Each pass takes the digit at position i (counting from 1 at the right) and stops
            // once 16^(i-1) is no longer below hexint+15. Tracing 300: C (12) at i=1, 2 at i=2, 1
            // at i=3, then it stops at i=4, and "C21" is reversed to "12C". For 0 one pass runs
            // and gives "0".
            for (i = 1; hexint + 15 > Math.Pow(16, i - 1); i++)
            {
                // m is the hex digit at position i
                m = (int)(hexint % Math.Pow(16, i));
                m = (int)(m / Math.Pow(16, i - 1));

                // convert m to its digit or letter
                // and add it to the return value
                if (m <= 9)
                {
                    strResult += (char)(m + 48);
                }
                else
                {
                    strResult += (char)(m + 55);
                }
                // For 255 this leaves 240 after 'F' at i=1; at i=2, 240 mod 256 divided by 16
                // gives another 15, so the result is "FF".
                hexint -= m;
            }

            // return the result
            return ReverseString(strResult);
        }


        /// <summary>
        /// convert an integer to hex, and pad it with zeros.
        /// </summary>
        /// <param name="hexint">the value of an integer to convert.</param>
        /// <param name="length">the total length of the hex-number.</param>
        /// <returns>a padded hexnumber.</returns>
        public static string IntToHex(int hexint, int length)
        {
            // Left-pads with zeros up to the length and never truncates. IntToHex(8,2) gives "08",
            // while IntToHex(300,2) stays "12C".
            string strResult = IntToHex(hexint);
            string returnstr = "";
            if (strResult.Length < length)
            {
                for (int i = 0; i < length - strResult.Length; i++)
                {
                    returnstr = returnstr + "0";
                }
            }
            return (returnstr + strResult);

        }
        #endregion

        /// <summary>
        /// Reverses a string value.
        /// ex.
        /// "abcdef" becomes "fedcba"
        /// </summary>
        /// <param name="inStr">the string to reverse</param>
        /// <returns>the reversed string</returns>
        public static string ReverseString(string inStr)
        {
            // Reverses by UTF-16 code unit, so characters built from surrogate pairs end up with
            // their halves swapped.
            string outStr = "";
            for (int i = inStr.Length - 1; i >= 0; i--)
            {
                outStr += inStr[i];
            }
            return (outStr);
        }


        /// <summary>
        /// Copies HTML with the display stylesheet to the clipboard so it can be pasted into an email
        /// </summary>
        /// <param name="html"></param>
        public static void CopyHtmlToClipBoard(string html)
        {
            try
            {
                // The current stylesheet is inlined into a style element, so pasted HTML keeps the
                // display styling without the file link. A missing stylesheet leaves the style
                // element empty.
                string css = "";
                if (File.Exists(Config.CommonAppDataPath + @"\Settings\Style.css"))
                {
                    StreamReader sr = File.OpenText(Config.CommonAppDataPath + @"\Settings\Style.css");
                    css = sr.ReadToEnd();
                    sr.Close();
                }

                //  we want to embed a css format within the html
                Encoding enc = Encoding.UTF8;

                // Clipboard HTML needs a header of byte offsets. Each field is fixed at six
                // digits, so the header has the same byte count whatever numbers it holds, as long
                // as every offset stays below 1,000,000. That header is 89 bytes, so StartHTML is
                // 89.
                string _header = "Version:0.9\r\nStartHTML:{0:000000}\r\nEndHTML:{1:000000}\r\nStartFragment:{2:000000}\r\nEndFragment:{3:000000}\r\n";
                string HTMLStartString = "<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + enc.WebName + "\">" + "\r\n<style>" + css + "</style>\r\n<title>HTML clipboard</title>\r\n</head>\r\n<body>\r\n<!--StartFragment-->";
                string HTMLEndString = "<!--EndFragment-->\r\n</body>\r\n</html>\r\n";

                int headerBlockLength = enc.GetByteCount(String.Format(_header, 0, 0, 0, 0));
                int HTMLStartLength = enc.GetByteCount(HTMLStartString);
                int HTMLLength = enc.GetByteCount(html);
                int HTMLEndLength = enc.GetByteCount(HTMLEndString);

                // The offsets are UTF-8 byte counts from the start of the payload. StartFragment
                // comes after the header and the opening markup, EndFragment after the HTML as
                // well, and EndHTML at the very end.
                string Source = String.Format(_header,
                    headerBlockLength,
                    (headerBlockLength + HTMLStartLength + HTMLLength + HTMLEndLength),
                    (headerBlockLength + HTMLStartLength),
                    (headerBlockLength + HTMLStartLength + HTMLLength))
                    + HTMLStartString
                    + html
                    + HTMLEndString;

                DataObject data = new DataObject();
                data.SetData(DataFormats.Html, new MemoryStream(enc.GetBytes(Source)));
                // Passing true keeps the data on the clipboard after the program exits.
                Clipboard.SetDataObject(data, true);
            }
            catch
            {
            }

        }


        /// <summary>
        /// Counts the tools as installed when the InterFaith folder exists and has at least one
        /// subfolder. Otherwise the BibleProCode flavour offers a download and returns false. Other
        /// flavours look for the files on removable media, first at the detected drive, then at the
        /// root of a drive the user picks. Found files are copied over with overwrite. Cancelling
        /// the dialog returns false.
        /// </summary>
        internal static bool IsInterfaithInstalled()
        {
            FolderBrowserDialog myBrowser = new FolderBrowserDialog();
            myBrowser.Description = "InterFaith Explorer is not yet installed. Insert your Bible CD, then select that CD drive from below.";
            myBrowser.ShowNewFolderButton = false;

            string myInstalledPath = Path.Combine(Config.CommonAppDataPath, "InterFaith");
            if (Directory.Exists(myInstalledPath))
            {
                DirectoryInfo di = new DirectoryInfo(myInstalledPath);
                if (di.GetDirectories().Length > 0)
                {
                    return true;
                }
            }

            if (Preferences.Instance.AppFlavour == ApplicationFlavour.BibleProCode)
            {
                if (MessageBox.Show("Click ok to download the free InterFaith installer.", "Download Required", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    InternetRun("http://www.cdoffer.example/default.aspx?UC=INTERFAITH");
                }
                return false;
            }

            try
            {
                // The query asks for drives of type 5, and the first one returned preselects the
                // folder dialog. If the query throws, "d:" is used instead. If no drive is
                // returned, the selected path stays empty.
                ManagementObjectSearcher mySearcher = new ManagementObjectSearcher("SELECT * From Win32_LogicalDisk where DriveType=5");
                ManagementObjectCollection myDrives = mySearcher.Get();
                foreach (ManagementObject myDrive in myDrives)
                {
                    if (int.Parse(myDrive["DriveType"].ToString()) == 5)
                    {
                        myBrowser.SelectedPath = myDrive["Name"].ToString();
                        break;
                    }
                }
            }
            catch
            {
                myBrowser.SelectedPath = "d:";
            }

            // The folder is first looked for at the preselected drive without showing the dialog.
            string mySourcePath = Path.Combine(myBrowser.SelectedPath, "Interfaith");
            string myDestinationPath = Path.Combine(Config.CommonAppDataPath, "InterFaith");

            try
            {
                if (Directory.Exists(mySourcePath))
                {
                    CopyRecursiveFolders(new DirectoryInfo(mySourcePath), new DirectoryInfo(myDestinationPath), null, null, true);
                    return true;
                }

                if (myBrowser.ShowDialog() == DialogResult.OK)
                {
                    // Only the root of the chosen path is used, so picking any folder on the disc
                    // finds the InterFaith folder at its top level.
                    mySourcePath = Directory.GetDirectoryRoot(myBrowser.SelectedPath);
                    mySourcePath = Path.Combine(mySourcePath, "InterFaith");
                    if (Directory.Exists(mySourcePath))
                    {
                        CopyRecursiveFolders(new DirectoryInfo(mySourcePath), new DirectoryInfo(myDestinationPath), null, null, true);
                        return true;
                    }

                    MessageBox.Show("That Bible CD does not contain the Interfaith tools.", "Missing Files", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            catch
            {
                MessageBox.Show("Unable to copy InterFaith files from the CD.", "Missing Files", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return false;
        }


    }
}
