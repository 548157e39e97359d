// Stand-in for UnityEngine.TextAsset (engine): a file's bytes and its text.
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes ?? new byte[0]; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}
}
