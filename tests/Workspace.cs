using System;
using System.IO;

/// <summary>
/// A copy of the scripts' resources (with a streaming-assets folder) and a home folder with a
/// desktop and documents, for tests whose runs write there; all removed afterwards.
/// </summary>
public sealed class Workspace : IDisposable
{
	public readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
	readonly string home = Environment.GetEnvironmentVariable("HOME");

	public Workspace()
	{
		Directory.CreateDirectory(Path.Combine(Src, "Resources", "xml"));
		Directory.CreateDirectory(Path.Combine(Src, "StreamingAssets", "Videos"));
		foreach (string file in Directory.GetFiles(Path.Combine(new Settings().SrcDir, "Resources", "xml")))
			File.Copy(file, Path.Combine(Src, "Resources", "xml", Path.GetFileName(file)));
		Directory.CreateDirectory(Path.Combine(Root, "Desktop"));
		Directory.CreateDirectory(Path.Combine(Root, "Documents"));
		Environment.SetEnvironmentVariable("HOME", Root);
	}

	public string Src { get { return Path.Combine(Root, "src"); } }

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("HOME", home);
		Directory.Delete(Root, true);
	}
}
