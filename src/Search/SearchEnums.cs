/*
 * Names the kinds of search query and the two ancient languages.
 */
using System;

namespace Core.Search
{
	public enum QueryType
	{
		AllWords,
		AnyWord,
		ExactPhrase
	}

	public enum AncientLanguage
	{
		Greek,
		Hebrew
	}
}
