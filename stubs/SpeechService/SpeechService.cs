// Stand-in for the outside text-to-speech web service that kTextToSpeech calls (its "/api/convert" requests): a small local HTTP server that speaks with Debian's espeak-ng and encodes Ogg Vorbis with oggenc (vorbis-tools).
// The request reaches it as an HTTP proxy (the http_proxy variable of the player's process points at it), so the fixed URL's host is never called.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace SpeechServiceStandIn {
	public class SpeechService : IDisposable {
		readonly TcpListener listener;
		/// <summary>What was asked, one "LANG COUNT INDEX TEXT" line a request, in order.</summary>
		public readonly System.Collections.Concurrent.ConcurrentQueue<string> requests = new System.Collections.Concurrent.ConcurrentQueue<string>();

		public int port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
		/// <summary>The proxy address for the player: "http://127.0.0.1:PORT".</summary>
		public string proxy { get { return "http://127.0.0.1:" + port; } }

		/// <summary>Listens on 127.0.0.1, on a free port when port is 0.</summary>
		public SpeechService(int port = 0) {
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Task.Run(Accept);
		}

		public void Dispose() { listener.Stop(); }

		async Task Accept() {
			while (true) {
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); } catch { return; }
				_ = Task.Run(() => Serve(client));
			}
		}

		// One request a connection: "GET http://host/api/convert/LANG/COUNT/INDEX/LENGTH/BASE64 HTTP/1.1".
		void Serve(TcpClient client) {
			using (client) {
				NetworkStream stream = client.GetStream();
				var reader = new StreamReader(stream, Encoding.ASCII);
				string line = reader.ReadLine();
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				string[] parts = line == null ? new string[0] : line.Split(' ');
				byte[] body = null;
				string status = "404 Not Found";
				if (parts.Length >= 2) {
					string path = parts[1];
					if (path.StartsWith("http://")) path = path.Substring(path.IndexOf('/', 7));
					const string prefix = "/api/convert/";
					if (path.StartsWith(prefix)) {
						// The Base64 text may itself hold "/": it is everything after the fourth field.
						string[] fields = path.Substring(prefix.Length).Split('/', 5);
						if (fields.Length == 5) {
							try {
								requests.Enqueue(fields[0] + " " + fields[1] + " " + fields[2] + " " + Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(fields[4]))));
								body = Speak(fields[0], Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(fields[4]))));
								status = body != null ? "200 OK" : "500 Internal Server Error";
							} catch (FormatException) { status = "400 Bad Request"; }
						}
					}
				}
				body = body ?? new byte[0];
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: audio/ogg\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(body, 0, body.Length);
			}
		}

		// espeak-ng writes the WAV file, oggenc encodes it to its standard output.
		static byte[] Speak(string language, string text) {
			string wav = Path.GetTempFileName();
			try {
				if (Run("espeak-ng", new[] { "-v", language, "-w", wav, "--", text }, null) == null) return null;
				return Run("oggenc", new[] { "-Q", "-o", "-", wav }, null);
			} finally { File.Delete(wav); }
		}

		static byte[] Run(string program, string[] arguments, byte[] input) {
			var start = new ProcessStartInfo(program) { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			foreach (string argument in arguments) start.ArgumentList.Add(argument);
			using (Process process = Process.Start(start)) {
				var output = new MemoryStream();
				Task copy = process.StandardOutput.BaseStream.CopyToAsync(output);
				process.StandardError.ReadToEnd();
				copy.Wait();
				process.WaitForExit();
				return process.ExitCode == 0 ? output.ToArray() : null;
			}
		}
	}
}
