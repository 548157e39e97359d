using System.Diagnostics;
using System.IO;

// Runs the start program as a user does: the commands go to its standard input, and what it prints comes back.
static class PlayerRun {
	public static string Run(string commands, string options = "") {
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(System.AppContext.BaseDirectory, "Player.dll") + "\" " + options) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = System.AppContext.BaseDirectory
		};
		using var process = Process.Start(start);
		var error = process.StandardError.ReadToEndAsync();
		process.StandardInput.Write(commands);
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit(120000);
		return output + error.Result;
	}
}
