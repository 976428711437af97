using System;
using System.Data;

namespace Core.Objects
{
	/// <summary>
	/// The personal notes as a typed DataSet: one NoteTable of book, chapter and body.
	/// </summary>
	public class Notes : DataSet
	{
		private NoteTableDataTable noteTable = new NoteTableDataTable();

		public Notes()
		{
			Tables.Add(noteTable);
		}

		public NoteTableDataTable NoteTable
		{
			get { return noteTable; }
		}

		public class NoteTableDataTable : DataTable
		{
			public NoteTableDataTable() : base("NoteTable")
			{
				Columns.Add("book", typeof(int));
				Columns.Add("chapter", typeof(int));
				Columns.Add("body", typeof(string));
			}

			public void AddNoteTableRow(int book, int chapter, string body)
			{
				Rows.Add(new object[] { book, chapter, body });
			}
		}
	}
}
