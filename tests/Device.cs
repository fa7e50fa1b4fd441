using System;
using System.IO;

/// <summary>Device folders (the fixed paths under /sdcard) that a test makes, removed again afterwards.</summary>
public sealed class Device : IDisposable
{
	readonly string made;

	Device(string made) { this.made = made; }

	/// <summary>Makes the folder and any missing parents; disposing removes the highest one it made.</summary>
	public static Device Folder(string path)
	{
		string top = null;
		for (string dir = Path.GetFullPath(path).TrimEnd('/'); !Directory.Exists(dir); dir = Path.GetDirectoryName(dir)) top = dir;
		Directory.CreateDirectory(path);
		return new Device(top);
	}

	public void Dispose() { if (made != null && Directory.Exists(made)) Directory.Delete(made, true); }
}
