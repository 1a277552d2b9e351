using System.IO;
using System.IO.Compression;

namespace WelraRo
{
	public class CQFileHandling
	{
		// Deletes every file and folder inside the directory, leaving the directory itself.
		public static void EmptyDirectory(string directory)
		{
			// A missing directory is treated as already empty, not as an error.
			if (!Directory.Exists(directory)) return;

			foreach (string file in Directory.GetFiles(directory))
			{
				File.Delete(file);
			}
			foreach (string dir in Directory.GetDirectories(directory))
			{
				// Recursive delete removes each subfolder together with its contents.
				Directory.Delete(dir, true);
			}
		}

		// Unzips the archive into the directory, replacing files already there.
		public static void UnzipFile(string zipFile, string directory)
		{
			// CreateDirectory does nothing if the directory already exists.
			Directory.CreateDirectory(directory);
			// The true argument lets extraction overwrite files of the same name.
			ZipFile.ExtractToDirectory(zipFile, directory, true);
		}
	}
}
