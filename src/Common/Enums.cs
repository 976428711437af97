using System;

namespace Core.Common
{
	/// <summary>
	/// Where the program is in its life; AppState.State holds the current value.
	/// </summary>
	public enum ApplicationState
	{
		Loading
	}

	/// <summary>
	/// The language of a Bible, as BibleInfo gives it for each file.
	/// </summary>
	public enum LanguageType
	{
		English,
		Afrikaans,
		Arabic,
		Bulgarian,
		Cebuano,
		Chinese,
		Danish,
		Dutch,
		Finnish,
		French,
		German,
		Haitian_Creole,
		HebrewGreek,
		Hungarian,
		Indonesian,
		Italian,
		Korean,
		Latin,
		Maori,
		Norwegian,
		Portuguese,
		Russian,
		Spanish,
		Swedish,
		Thai
	}

	/// <summary>
	/// The optional parts that GeneralTools.IsInstalled checks for.
	/// </summary>
	public enum IsInstalledType
	{
		MornEve,
		Strongs,
		InterFaith
	}

	/// <summary>
	/// The edition that is running. NotSet means Preferences has not worked it out yet;
	/// BibleProCode is the free, ad-supported download.
	/// </summary>
	public enum ApplicationFlavour
	{
		NotSet,
		GardeNoCD,
		BibleProCode,
		BibleProCD
	}

	public enum ChapterDisplayType
	{
		EachLineHasFullReference,
		OnlyVerseReferenceInOneBlock
	}

	public enum BookNameSizeType
	{
		Long,
		Short
	}

	public enum ReferenceLinkDisplayType
	{
		Below = 0,
		Right = 1
	}

	public enum SortDirection
	{
		Asc,
		Desc
	}

	/// <summary>
	/// A tool that TypedCollection.IsInstalled can find by its short name.
	/// </summary>
	public interface IToolName
	{
		string ToolName();
	}

	public delegate void MessageEventHandler(object source, MessageEventArgs e);
}
