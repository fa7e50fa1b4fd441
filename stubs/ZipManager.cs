/*
 * Stand-in for the zip helper: extracts an archive into a folder.
 */
using System.IO.Compression;

public static class ZipManager
{
	public static void Unzip(string zipFilePath, string location)
	{
		ZipFile.ExtractToDirectory(zipFilePath, location, true);
	}
}
