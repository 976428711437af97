using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Core.Common;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// Installs the sample data with data/install.sh into a fresh data folder, once, before
	/// any test touches the library's singletons. After the tests, each folder and file of the
	/// data folder must exist under one spelling only.
	/// </summary>
	public class SampleData : IDisposable
	{
		public SampleData()
		{
			if (Directory.Exists(Config.CommonAppDataPath))
				Directory.Delete(Config.CommonAppDataPath, true);
			string script = Path.Combine(Path.GetDirectoryName(typeof(SampleData).Assembly.Location), "data", "install.sh");
			Process install = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\" \"" + Config.CommonAppDataPath + "\"") { UseShellExecute = false });
			install.WaitForExit();
			Assert.Equal(0, install.ExitCode);
		}

		public void Dispose()
		{
			string[] names = Directory.GetFileSystemEntries(Config.CommonAppDataPath).Select(Path.GetFileName).ToArray();
			Assert.Equal(names.Length, names.Select(n => n.ToUpperInvariant()).Distinct().Count());
		}
	}

	[CollectionDefinition("Core")]
	public class CoreCollection : ICollectionFixture<SampleData>
	{
	}
}
