// Stand-in for the QR code plugin of the triangle scene (third party, scene components, global namespace): the generator encodes a text into a picture, the reader decodes what the camera sees (ZXing.Net does both); the camera is a device: here a picture file.
using System.IO;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

// On the object that sends DoGenerateQR(text): the code's picture goes to `code`, and to the file `codeFile` when one is named.
public class QRCodeGenerator : MonoBehaviour {
	public int size = 256;
	public Texture2D code;
	public string codeFile = string.Empty;

	public void DoGenerateQR(string text) {
		BitMatrix matrix = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, size, size);
		code = new Texture2D(matrix.Width, matrix.Height);
		for (int y = 0; y < matrix.Height; y++)
			for (int x = 0; x < matrix.Width; x++) code.SetPixel(x, matrix.Height - 1 - y, matrix[x, y] ? Color.black : Color.white);
		code.Apply();
		if (codeFile != string.Empty) File.WriteAllBytes(codeFile, code.EncodeToPNG());
	}
}

// On the reader's panel: while the panel shows, each frame it looks for a code in the camera's picture and sends
// SetResult(text) to the receiver when it finds one. The camera's picture: the file `cameraPictureFile` (the device stand-in).
public class QRCodeReader : MonoBehaviour {
	public GameObject receiver;
	public string cameraPictureFile = string.Empty;

	public void Update() {
		if (receiver == null || cameraPictureFile == string.Empty || !File.Exists(cameraPictureFile)) return;
		var picture = new Texture2D(2, 2);
		if (!picture.LoadImage(File.ReadAllBytes(cameraPictureFile))) return;
		byte[] gray = new byte[picture.width * picture.height];
		Color[] pixels = picture.GetPixels();
		for (int y = 0; y < picture.height; y++)
			for (int x = 0; x < picture.width; x++) gray[(picture.height - 1 - y) * picture.width + x] = (byte)(pixels[y * picture.width + x].grayscale * 255f);
		var source = new RGBLuminanceSource(gray, picture.width, picture.height, RGBLuminanceSource.BitmapFormat.Gray8);
		Result result = new ZXing.QrCode.QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source)));
		if (result != null) receiver.SendMessage("SetResult", result.Text);
	}
}
