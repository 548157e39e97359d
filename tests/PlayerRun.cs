using System;
using System.Diagnostics;
using System.IO;

// Runs the start program as a user does: the commands go to its standard input, and what it prints comes back.
static class PlayerRun {
	public static string Run(string commands, string options = "") { return Run(commands, null, options); }

	// Then the user reads what the commands printed and goes on with the commands that then makes of it.
	public static string Run(string commands, Func<string, string> then, string options = "") {
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(System.AppContext.BaseDirectory, "Player.dll") + "\" " + options) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = System.AppContext.BaseDirectory
		};
		using var process = Process.Start(start);
		var error = process.StandardError.ReadToEndAsync();
		string output = "";
		if (then != null) {
			// "read" is no command: the program says so once the commands before it have run.
			process.StandardInput.Write(commands + "read\n");
			process.StandardInput.Flush();
			for (string line; (line = process.StandardOutput.ReadLine()) != null && line != "unknown command: read";) output += line + "\n";
			commands = then(output);
		}
		process.StandardInput.Write(commands);
		process.StandardInput.Close();
		output += process.StandardOutput.ReadToEnd();
		process.WaitForExit(120000);
		return output + error.Result;
	}

	// Runs the program with its HTTP proxy setting pointed at this machine: the speech service's fixed URL
	// then reaches the local stand-in (or nothing, for a closed port; without the setting, the stand-in that the program starts).
	public static string RunWithProxy(string proxy, string commands, string options = "") {
		string old = Environment.GetEnvironmentVariable("http_proxy");
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		try { return Run(commands, options); }
		finally { Environment.SetEnvironmentVariable("http_proxy", old); }
	}

	// A copy of the sample data, a folder "Data" of its own (the program saves its screenshots beside it), for the runs
	// that change it.
	public static string CopyOfTheSampleData() {
		string data = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Data");
		foreach (string file in Directory.GetFiles(StartScene.dataFolder, "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine(data, Path.GetRelativePath(StartScene.dataFolder, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		return data;
	}

	// A copy of the sample data whose only language is Hebrew, so the program starts right-to-left.
	public static string CopyOfTheSampleDataInHebrewOnly() {
		string data = CopyOfTheSampleData(), dbinit = Path.Combine(data, "dbinit.json");
		File.WriteAllText(dbinit, File.ReadAllText(dbinit).Replace("\"allowedLanguages\": [\"en\", \"he\"]", "\"allowedLanguages\": [\"he\"]"));
		return data;
	}
}
