/*
 * Turns an exception and its chain of inner exceptions into a report and shows it to the user.
 * Publish builds an HTML report with formatException and a plain-text one with
 * formatExceptionText, shows the HTML in an error form, then offers an update download. Both
 * formatters walk the InnerException chain from the outermost exception and list each exception's
 * public properties by reflection. HTML rows go through writeAlternatingRow, whose colour state
 * lives in static fields shared by every call.
 */
using System;
using System.Reflection;
using System.Collections.Specialized;
using System.Data.OleDb;
using System.Security.Principal;
using System.Windows.Forms;

namespace Core.Common
{
	public class ExceptionPublisher
	{
		/// <summary>
		/// Starts true; the first call to writeAlternatingRow clears it and nothing sets it back,
		/// so only the first row ever written starts the colour cycle.
		/// </summary>
		private static bool newTable = true;
        /// <summary>
        /// Colour of the last row written; each call flips it, carrying on across tables and across
        /// reports.
        /// </summary>
        private static string currentRowColor;

		/// <summary>
		/// The location text is copied verbatim into both reports.
		/// </summary>
		public static void Publish(Exception exception, string location)
		{
			string results = formatException(exception, location);

			formatExceptionText(exception, location);

			// The finally block shows the update prompt even if creating or showing the error form
			// throws; that exception still propagates after the prompt.
			try
			{
				frmError fErr = new frmError();
				fErr.ErrorHTML = results;
				fErr.ShowDialog();
				// A modal form is not disposed when it closes, so it is released here.
				fErr.Dispose();
            }
            finally
            {
                DialogResult result = MessageBox.Show("Click OK to download the newest Patch which may fix the problem.", "Download Update",MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if(result == DialogResult.OK)
                {
                    GeneralTools.InternetRun("http://download.example?UC=DOWNLOAD");
                }
            }
		}

	
		/// <summary>
		/// Follows InnerException links until none remain and returns the innermost message; for an
		/// outer A wrapping B it returns B's message. ex1 must not be null, as Message is read
		/// before any check.
		/// </summary>
		public static string GetLowestErrorMessage(Exception ex1)
		{
			string ret = "";

			do
			{
				ret = ex1.Message;
				ex1 = ex1.InnerException;
			} while(ex1 != null);
			return ret;
		}

		public static string formatException(Exception exception, string location)
		{
			string output = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\" >";
			output += "<HTML>";
			output += "<BODY>";
			output += @"<style>
					BODY { color: #000000; font-family: Verdana; font-size: 10px; background-color: #ffffff; }
					TABLE.Container {background:#BEBEBE;
					color: #000000; 
					font-family: Verdana; 
					font-size: 10px;    
					border-collapse: collapse;}
				       
					TABLE.Contained {background:#FFFFFF;
					width: 100%;
					color: #000000; 
					font-family: Verdana; 
					font-size: 10px;}
					TR {color: #000000; font-family: Verdana; font-size: 10px; }
					TD {color: #000000; font-family: Verdana; font-size: 10px; }
					TR.Header { background: #BEBEBE; color: #000000; font-family: Verdana; font-size: 10px; font-weight: bold;}
					P.HEAD { font-family: Verdana, Helvetica, sans-serif; font-size: 12px; color: darkred; }
					

					TR.Dark { background:#0057C1; }
					TR.Medium { background:whitesmoke; }
					TR.Light { background:white; }

				</style>";
			output += "Type: " + Enum.GetName(typeof(ApplicationFlavour), Preferences.Instance.AppFlavour) + "<br>";

			output += "Location: " + location + "<br>";

			Assembly oAssembly = Assembly.GetExecutingAssembly();

			string version = string.Format("{0}.{1}.{2}", oAssembly.GetName().Version.Major, oAssembly.GetName().Version.Minor, oAssembly.GetName().Version.Build);

			output += "App Version: " + version + "<br>";

			Exception nextException = exception;
			// Numbers the exceptions from 1 for the outermost, one higher per level of nesting.
			int i = 1;

			do
			{
				output += string.Format("<P class=head>{0})  Exception Information for Exception # {0}</p>", i.ToString());

				output += setupBeginTable();

				PropertyInfo[] myPropertyInfo;

				// Get the properties of the Type object.

				myPropertyInfo = nextException.GetType().GetProperties();

				output += writeAlternatingRow("ExceptionType",  nextException.GetType().FullName);

				for (int x = 0; x < myPropertyInfo.Length; x++)
				{
					// InnerException is skipped because the next pass of the loop reports it in
					// its own section, and StackTrace is written after the table.
					if (myPropertyInfo[x].Name != "InnerException" && myPropertyInfo[x].Name != "StackTrace")
					{
						if (myPropertyInfo[x].GetValue(nextException, null) == null)
						{
							output += writeAlternatingRow(myPropertyInfo[x].Name, "NULL");
						}
						else
						{
						
							if (myPropertyInfo[x].Name == "AdditionalInformation")
							{
								if (myPropertyInfo[x].GetValue(nextException, null) != null)
								{
									NameValueCollection nvc = (NameValueCollection) myPropertyInfo[x].GetValue(nextException, null);
									if (nvc.Count > 0)
									{
										for (int j = 0; j < nvc.Count; j++)
										{
											// Each pair becomes a bold row with a starred key.
											output += writeAlternatingRow("<B>" + nvc.GetKey(j) + "<SUP>*</SUP></B>", "<B>" + nvc[j] + "</B>");
										}
									}
								}
							}
							else
							{
								// Every other non-null value goes through ToString, so nested
								// objects show only what their ToString returns.
								output += writeAlternatingRow(myPropertyInfo[x].Name, myPropertyInfo[x].GetValue(nextException, null).ToString());
							}
						}
					}
				}

				output += writeAlternatingRow("Has JET40", GeneralTools.HasJET40().ToString());
                
			
			
				output += "</table></table>";
				output += "<BR>";
				if (nextException.StackTrace != null)
				{

					output += "<tr><td>";
					output += string.Format("StackTrace Information for exception #{0}", i.ToString());
					output += "<BR>";
					// Each line break becomes an HTML break plus five non-breaking spaces,
					// indenting every frame after the first.
					output += nextException.StackTrace.Replace("\n", "<BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
					output += "</td></tr>";
				}
				output += "</table><br>";
				nextException = nextException.InnerException;
				i++;
			} while (nextException != null);

			output += "</body></html>";

			return output;

		
		}
		/// <summary>
		/// Builds the same report as plain text, separating lines mostly with carriage returns; the
		/// version comes from Config.VersionNumber rather than the assembly, and a null property
		/// prints just its name.
		/// </summary>
		public static string formatExceptionText(Exception exception, string location)
		{

			string output = "";

			output += "Type: " + Enum.GetName(typeof(ApplicationFlavour), Preferences.Instance.AppFlavour) + "\r";

			output += "Location: " + location + "\r";

			string version = Config.VersionNumber;

			output += "App Version: " + version + "\n";

			Exception nextException = exception;
			int i = 1;

			do
			{
				output += string.Format("{0})  Exception Information for Exception # {0}\r", i.ToString());

				PropertyInfo[] myPropertyInfo;

				// Get the properties of the Type object.

				myPropertyInfo = nextException.GetType().GetProperties();

				output += "ExceptionType: " + nextException.GetType().FullName + "\r";

				for (int x = 0; x < myPropertyInfo.Length; x++)
				{
					if (myPropertyInfo[x].Name != "InnerException" && myPropertyInfo[x].Name != "StackTrace")
					{
						if (myPropertyInfo[x].GetValue(nextException, null) == null)
						{

							output += myPropertyInfo[x].Name + "\r";

						}
						else
						{
						
							if (myPropertyInfo[x].Name == "AdditionalInformation")
							{
								
								if (myPropertyInfo[x].GetValue(nextException, null) != null)
								{
									NameValueCollection nvc = (NameValueCollection) myPropertyInfo[x].GetValue(nextException, null);
									if (nvc.Count > 0)
									{
										for (int j = 0; j < nvc.Count; j++)
										{
											output += "   " + nvc.GetKey(j) + " * " +  nvc[j] + "\r";
										}
									}
								}
							}
							else
							{
								output += "   " + myPropertyInfo[x].Name + ": " + myPropertyInfo[x].GetValue(nextException, null).ToString() + "\r";
							}
						}
					}
				}

				output += "\r";
				if (nextException.StackTrace != null)
				{
					output += "\n";
					output += string.Format("StackTrace Information for exception #{0}", i.ToString());
					output += "\r";
					// Turns each Environment.NewLine into a single carriage return to match the
					// rest of the text.
					output += nextException.StackTrace.Replace(Environment.NewLine, "\r");
					output += "\r";

				}
				output += "\n";
				nextException = nextException.InnerException;
				i++;
			} while (nextException != null);

			return output;

		}
		/// <summary>
		/// Opens a container table, one cell, and an inner table with a Key/Value header row;
		/// formatException adds the rows and closing tags.
		/// </summary>
		public static string setupBeginTable()
		{

			string results = "<Table width=100% cellspacing=1 class=container>";
			results += "<TR><TD>";
			results += "<table cellpadding=1 cellspacing=1 border=0 class=contained style='border-width:0px;width:100%;'>"; 
			results += "<TR><TD><B>Key</B></TD>";
			results += "<TD><B>Value</B></TD></TR>";

			return results;
		}
		
		/// <summary>
		/// Key and value go in without HTML encoding, so markup such as the AdditionalInformation
		/// bold tags renders. The first call ever writes whitesmoke, the next white, then
		/// whitesmoke again, whichever table the row lands in.
		/// </summary>
		private static string writeAlternatingRow(string key, string keyValue)
		{
			string results = "";

			
			if(newTable)
			{
				currentRowColor = "whitesmoke";
				newTable = false;
			}
			else
			{
				if(currentRowColor == "whitesmoke")
				{
					currentRowColor = "white";
				}
				else
				{
					currentRowColor = "whitesmoke";
				}
			}

			results = results + "<TR bgcolor=" + currentRowColor + "><td>" + key + "</td><td>" + keyValue + "</td></tr>";
			
			return results;

		}

	}
}
