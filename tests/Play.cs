using System;
using System.IO;
using System.Linq;

/// <summary>
/// Starts the example host as a new player would: scene 1 (or the one given), a fresh save folder,
/// a fixed seed. Tests then drive it with the host's own commands.
/// </summary>
static class Play
{
	public static string NewSave ()
	{
		string dir = Path.Combine (Path.GetTempPath (), "match3-test-" + Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (dir);
		return dir;
	}

	public static Host Start (string save = null, int scene = 1, params string[] more)
	{
		string[] args = new[] { "--scene", scene.ToString (), "--seed", "7", "--save", save ?? NewSave () };
		return new Host (args.Concat (more).ToArray ());
	}

	/// <summary>The value after "key " in the host's `show` output, e.g. Value(show, "view").</summary>
	public static string Value (string show, string key)
	{
		string line = show.Split ('\n').First (l => l.StartsWith (key + " "));
		return line.Substring (key.Length + 1).Trim ();
	}
}
