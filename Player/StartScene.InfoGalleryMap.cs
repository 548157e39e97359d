using UnityEngine;

// The start scene's dialog link, info window, image gallery and map window with their data.
public static partial class StartScene {
	static void AddInfoGalleryAndMap() {
		// The dialog manager shows its dialogs in the scene's dialog window (an inspector value).
		GameObject.Find("Service").GetComponent<kWindowDialogManager>().windowDialog = GameObject.Find("Dialog").GetComponent<kWindowDialog>();

		// The info window: data.xml's fourth child (page "Water facts", items with fold-out headers), at the top centre.
		var info = new GameObject("Info");
		info.AddComponent<ImageLoader>();
		var infoWindow = info.AddComponent<WindowInfo>();
		infoWindow.xmlChildIndex = 3;
		infoWindow.horizontalAlign = HorizontalAlign.Center;

		// The image gallery: data.xml's fifth child (two pictures under images/), at the left, above the map window.
		var gallery = new GameObject("Gallery");
		gallery.AddComponent<ImageLoader>();
		var galleryWindow = gallery.AddComponent<WindowImages>();
		galleryWindow.xmlChildIndex = 4;
		galleryWindow.horizontalOffset = 181;
		galleryWindow.verticalAlign = VerticalAlign.Center;

		// The map window: its maps are textures of the scene, its title data.xml's sixth child; at the bottom left, clear of the joystick's corner.
		var map = new GameObject("Map").AddComponent<Map>();
		map.xmlChildNum = 5;
		map.horizontalOffset = 181;
		map.verticalAlign = VerticalAlign.Bottom;
		map.maps = new Texture2D[] { MapTexture("valley", new Color(0.3f, 0.6f, 0.3f)), MapTexture("river", new Color(0.2f, 0.4f, 0.8f)) };
	}

	static Texture2D MapTexture(string name, Color color) {
		var texture = new Texture2D(64, 64) { name = name };
		var pixels = new Color[64 * 64];
		for (int i = 0; i < pixels.Length; i++) pixels[i] = color;
		texture.SetPixels(pixels);
		texture.Apply();
		return texture;
	}
}
