using System;
using Core.Common;
using Core.Objects;
using Xunit;

namespace Core.Tests
{
	[Collection("Core")]
	public class SmokeTests
	{
		[Fact]
		public void Reads()
		{
			Assert.Equal(2, BibleCollection.Instance.Count);
			string html = BibleCollection.Instance[0].Books[0].Chapters[0].GetChapterHTML();
			Console.WriteLine(html);
			System.IO.File.WriteAllText("/tmp/out.html", html); Assert.Contains("In the beginning", html);
		}
	}
}
