using System;
using System.Data.OleDb;

namespace Core.Data
{
	/// <summary>
	/// Makes the connection to one data file (.BIX).
	/// </summary>
	public class ConnectionHelper
	{
		/// <summary>
		/// The connection is returned closed; the caller or SqlHelper opens it.
		/// </summary>
		public static OleDbConnection GetConnection(string path)
		{
			return new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + ";");
		}
	}
}
