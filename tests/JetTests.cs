/*
 * Checks the OleDb query layer against the installed KJV Bible file. TOP works as a row limit, and
 * ExecuteDataset leaves a closed connection closed while ExecuteNonQuery leaves an open one open.
 * A missing file or bad SQL comes out as OleDbException, and the missing file is not created.
 */
extern alias CoreLib;
using System;
using System.Data;
using System.IO;
using CoreLib::System.Data.OleDb;
using Core.Common;
using Core.Data;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// The rules of the Jet stand-in that the object model's queries rest on.
	/// </summary>
	[Collection("Core")]
	public class JetTests
	{
		/// <summary>
		/// Returns an unopened connection to the sample KJV Bible file.
		/// </summary>
		private static OleDbConnection Kjv()
		{
			return ConnectionHelper.GetConnection(Config.CommonAppDataPath + @"\Bibles\kjv.BIX");
		}

		[Fact]
		public void TopRunsAsLimitAndTheConnectionIsLeftAsFound()
		{
			OleDbConnection cn = Kjv();
			DataSet ds = SqlHelper.ExecuteDataset(cn, CommandType.Text, "select TOP 2 verse from tblMain where book=1 order by verse desc;");
			// Verses come back 3 then 2: descending order, cut to two rows.
			Assert.Equal(new object[] { 3, 2 }, new[] { ds.Tables[0].Rows[0][0], ds.Tables[0].Rows[1][0] });
			Assert.Equal(2, ds.Tables[0].Rows.Count);
			Assert.Equal(ConnectionState.Closed, cn.State);

			cn.Open();
			// The connection was opened before the call and is still open after it.
			SqlHelper.ExecuteNonQuery(cn, CommandType.Text, "update tblMain set LengthRed=null where id=1");
			Assert.Equal(ConnectionState.Open, cn.State);
			cn.Close();
		}

		[Fact]
		public void AMissingFileFailsAndIsNotCreated()
		{
			string missing = Path.Combine(Path.GetTempPath(), "missing.BIX");
			OleDbException error = Assert.Throws<OleDbException>(() => SqlHelper.ExecuteDataset(ConnectionHelper.GetConnection(missing), CommandType.Text, "select 1"));
			Assert.Contains("missing.BIX", error.Message);
			// The failed open does not create the file.
			Assert.False(File.Exists(missing));
		}

		[Fact]
		public void AQueryErrorIsAnOleDbException()
		{
			Assert.Throws<OleDbException>(() => SqlHelper.ExecuteDataset(Kjv(), CommandType.Text, "select nosuchcolumn from tblMain"));
			// Adding two columns in a single ALTER statement is rejected.
			Assert.Throws<OleDbException>(() => SqlHelper.ExecuteNonQuery(Kjv(), CommandType.Text, "alter table tblmain add column a number, b number"));
		}
	}
}
