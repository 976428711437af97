// Stand-in for the Jet 4.0 database engine behind System.Data.OleDb, which does not exist on
// Linux (Mono's OleDb throws "not implemented"). These sources are compiled into Core and
// replace the framework's System.Data.OleDb types. They hold only the members that Core calls
// and hand the real work to SQLite through Debian's Mono.Data.Sqlite: the .BIX data files on
// this machine are SQLite files (see data/).
// The data files declare their compared text columns COLLATE NOCASE, so = ignores case as in Jet.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// A connection to the file named by the Jet connection string's Data Source.
	/// </summary>
	public sealed class OleDbConnection
	{
		internal readonly SqliteConnection Inner = new SqliteConnection();

		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public string ConnectionString { get; set; }

		public string DataSource
		{
			get
			{
				Match m = Regex.Match(ConnectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase);
				return m.Groups[1].Value.Trim();
			}
		}

		public ConnectionState State
		{
			get { return Inner.State; }
		}

		/// <summary>
		/// Fails, as Jet does, when the file is missing, instead of letting SQLite create it.
		/// Jet takes Windows paths, so backslashes become this system's separator.
		/// </summary>
		public void Open()
		{
			string file = DataSource.Replace('\\', Path.DirectorySeparatorChar);
			if (!File.Exists(file))
				throw new OleDbException("Could not find file '" + DataSource + "'.", null);
			Inner.ConnectionString = "Data Source=" + file + ";FailIfMissing=True";
			Inner.Open();
		}

		public void Close()
		{
			Inner.Close();
		}
	}

	/// <summary>
	/// SQL text for a connection. Jet's "SELECT TOP n ..." runs as SQLite's "... LIMIT n", and
	/// "?" markers bind to the parameters in the order they were added.
	/// </summary>
	public sealed class OleDbCommand : IDisposable
	{
		private static readonly Regex top = new Regex(@"^(\s*select\s+)top\s+(\d+)\s+(.*?)[\s;]*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		internal readonly OleDbConnection Connection;
		internal readonly SqliteCommand Inner;

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			Connection = connection;
			Inner = new SqliteCommand(top.Replace(commandText, "$1$3 LIMIT $2"));
		}

		public CommandType CommandType { get; set; }

		public SqliteParameterCollection Parameters
		{
			get { return Inner.Parameters; }
		}

		/// <summary>
		/// The connection must be open, as with Jet.
		/// </summary>
		public int ExecuteNonQuery()
		{
			return Run(delegate { return Inner.ExecuteNonQuery(); });
		}

		internal int Run(Func<int> action)
		{
			try
			{
				Inner.Connection = Connection.Inner;
				return action();
			}
			catch (SqliteException ex)
			{
				throw new OleDbException(ex.Message, ex);
			}
		}

		public void Dispose()
		{
			Inner.Dispose();
		}
	}

	public sealed class OleDbDataAdapter
	{
		private readonly OleDbCommand command;

		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			command = selectCommand;
		}

		/// <summary>
		/// Opens a closed connection for the call and closes it again, as a data adapter does.
		/// </summary>
		public int Fill(DataSet dataSet)
		{
			bool mustClose = command.Connection.State == ConnectionState.Closed;
			if (mustClose)
				command.Connection.Open();
			try
			{
				return command.Run(delegate { return new SqliteDataAdapter(command.Inner).Fill(dataSet); });
			}
			finally
			{
				if (mustClose)
					command.Connection.Close();
			}
		}
	}

	/// <summary>
	/// Every error of the engine reaches the caller as this type, as with Jet.
	/// </summary>
	public sealed class OleDbException : DbException
	{
		public OleDbException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
