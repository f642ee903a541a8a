using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Desktop.JALRITIXScreensaver.Tests
{
	/// <summary>
	/// Writes Screensaver.xml into the data folder beside the running program (here the test runner)
	/// and removes that folder again; the registry is a folder of the tests' own.
	/// </summary>
	public class DataFolder : IDisposable
	{
		public static readonly string Root = Path.Combine(Application.StartupPath, "JALRITIX");
		public static readonly string Data = Path.Combine(Root, "ScreensaverData");

		static DataFolder()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Directory.CreateDirectory(Path.GetTempFileName() + ".registry").FullName);
		}

		public DataFolder(string translations)
		{
			Directory.CreateDirectory(Data);
			File.WriteAllText(Path.Combine(Data, "Screensaver.xml"), "<Screensaver><Translations>" + translations + "</Translations></Screensaver>");
		}

		public void Dispose()
		{
			Directory.Delete(Root, true);
		}

		public static T Field<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}
	}
}
