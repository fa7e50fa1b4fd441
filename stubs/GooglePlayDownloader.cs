/*
 * Stand-in for the expansion-file downloader: while external storage is there it answers the
 * expansion folder and the expansion files found in it, and "fetches" the main file by copying it
 * from a folder that stands in for the store (a host setting; without it nothing is fetched).
 */
using System.IO;

public static class GooglePlayDownloader
{
	/// <summary>The device's external storage, its expansion folder and the main file's name (set by the host).</summary>
	public static string StorageRoot, ExpansionFolder, MainFileName;
	/// <summary>The folder standing in for the store.</summary>
	public static string StoreFolder;

	/// <summary>The expansion folder whenever external storage is there (the download makes the folder), else null.</summary>
	public static string GetExpansionFilePath() { return Directory.Exists(StorageRoot) ? ExpansionFolder : null; }
	public static string GetMainOBBPath(string expansionFilePath) { return Existing(expansionFilePath, MainFileName); }
	public static string GetPatchOBBPath(string expansionFilePath) { return Existing(expansionFilePath, "patch" + MainFileName.Substring(MainFileName.IndexOf('.'))); }

	static string Existing(string folder, string file)
	{
		string path = folder == null ? null : Path.Combine(folder, file);
		return path != null && File.Exists(path) ? path : null;
	}

	public static void FetchOBB()
	{
		string source = string.IsNullOrEmpty(StoreFolder) ? null : Path.Combine(StoreFolder, MainFileName);
		if (source == null || !File.Exists(source)) return;
		Directory.CreateDirectory(ExpansionFolder);
		File.Copy(source, Path.Combine(ExpansionFolder, MainFileName), true);
	}
}
