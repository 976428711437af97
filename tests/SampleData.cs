using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Core.Common;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// Installs the sample data with data/install.sh into a fresh data folder, once, before
	/// any test touches the library's singletons.
	/// </summary>
	public class SampleData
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
	}

	[CollectionDefinition("Core")]
	public class CoreCollection : ICollectionFixture<SampleData>
	{
	}
}
