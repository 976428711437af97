using System;
using System.Data;
using System.Data.OleDb;

namespace Core.Data
{
	/// <summary>
	/// Runs SQL text on a connection. A closed connection is opened for the call and closed
	/// again; one that is already open stays open.
	/// </summary>
	public class SqlHelper
	{
		/// <summary>
		/// The data adapter opens and closes the connection itself when it finds it closed.
		/// </summary>
		public static DataSet ExecuteDataset(OleDbConnection connection, CommandType commandType, string commandText)
		{
			DataSet ds = new DataSet();
			new OleDbDataAdapter(CreateCommand(connection, commandType, commandText)).Fill(ds);
			return ds;
		}

		public static int ExecuteNonQuery(OleDbConnection connection, CommandType commandType, string commandText)
		{
			bool mustClose = connection.State == ConnectionState.Closed;
			if (mustClose)
				connection.Open();
			try
			{
				return CreateCommand(connection, commandType, commandText).ExecuteNonQuery();
			}
			finally
			{
				if (mustClose)
					connection.Close();
			}
		}

		private static OleDbCommand CreateCommand(OleDbConnection connection, CommandType commandType, string commandText)
		{
			OleDbCommand command = new OleDbCommand(commandText, connection);
			command.CommandType = commandType;
			return command;
		}
	}
}
