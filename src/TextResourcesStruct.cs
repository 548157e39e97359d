/*
 * Loads and holds the textures used to draw a text element: colored and grey backgrounds, normal
 * and wrong selection backgrounds, a hint image and a link image. Load2DTextures and
 * Load3DTextures fill the same fields from different folder and name constants, so whichever runs
 * last decides the result. Each one chooses between two sources. A development skin is loaded from
 * Resources under a fixed folder plus the development prefix. Otherwise the active skin is loaded
 * through the skin manager, using the skin's own prefix.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using String = System.String;

[System.Serializable]
public class TextResourcesStruct{
	public Texture2D backgroundColored;
	public Texture2D backgroundGrey;
	public Texture2D backgroundSelectedNormal;
	public Texture2D backgroundSelectedWrong;
	public Texture2D hintTexture;
	/// <summary>
	/// Kept private and read only through GetLinkTexture, unlike the other textures.
	/// </summary>
	private Texture2D linkTexture;
	public virtual Texture2D GetLinkTexture (){
		return this.linkTexture;
	}
	/// <summary>
	/// Each path is a base plus a name constant. With development prefix P, for example, the
	/// colored background comes from SKIN_TEXTURES_TEXT2D + "/" + P + TEXT2D_BG_COLORED.
	/// </summary>
	public virtual void Load2DTextures (){
		// Any exception aborts the remaining loads without logging, so fields after the failing
		// one keep whatever they held before.
		try {
			SkinStruct @struct = kSkinManager.skin;
			// Right-to-left languages get " RTL" appended to the hint texture name only;
			// left-to-right languages get no suffix.
			string msgPostfix = !k.data.IsRightToLeft() ? String.Empty : " RTL";
			// The development branch reads from Resources and does not use the skin's own prefix.
			if (kService.skinManager.developmentSkin) {
				string resPath = RuntimeServices.op_Addition (RuntimeServices.op_Addition (kConstants.SKIN_TEXTURES_TEXT2D, "/"), kService.skinManager.developmentSkinPrefix);
				// A missing asset yields null; an asset that is not a Texture2D makes the direct
				// cast throw, which the outer catch absorbs.
				backgroundColored = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT2D_BG_COLORED), typeof(Texture2D));
				backgroundGrey = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT2D_BG_GREY), typeof(Texture2D));
				backgroundSelectedNormal = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT2D_BG_SELECTED_NORMAL), typeof(Texture2D));
				backgroundSelectedWrong = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT2D_BG_SELECTED_WRONG), typeof(Texture2D));
				// The name is base, then the hint constant, then the suffix, so a right-to-left
				// layout loads a separate hint asset.
				hintTexture = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (RuntimeServices.op_Addition (resPath, kConstants.TEXT2D_HINT), msgPostfix), typeof(Texture2D));
				linkTexture = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT2D_LINK), typeof(Texture2D));
			} else {
				// The as cast gives null instead of throwing when the loaded asset is not a
				// Texture2D.
				backgroundColored = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT2D_BG_COLORED), typeof(Texture2D)) as Texture2D;
				backgroundGrey = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT2D_BG_GREY), typeof(Texture2D)) as Texture2D;
				backgroundSelectedNormal = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT2D_BG_SELECTED_NORMAL), typeof(Texture2D)) as Texture2D;
				backgroundSelectedWrong = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT2D_BG_SELECTED_WRONG), typeof(Texture2D)) as Texture2D;
				hintTexture = k.skinManager.LoadAsset (RuntimeServices.op_Addition (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT2D_HINT), msgPostfix), typeof(Texture2D)) as Texture2D;
				linkTexture = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT2D_LINK), typeof(Texture2D)) as Texture2D;
			}
		} catch (Exception){
		}
	}
	/// <summary>
	/// Follows the same scheme as Load2DTextures but uses the 3D folder and name constants, and has
	/// no right-to-left variant of the hint texture.
	/// </summary>
	public virtual void Load3DTextures (){
		try {
			SkinStruct @struct = kSkinManager.skin;
			if (kService.skinManager.developmentSkin) {
				string resPath = RuntimeServices.op_Addition (RuntimeServices.op_Addition (kConstants.SKIN_TEXTURES_TEXT3D, "/"), kService.skinManager.developmentSkinPrefix);
				backgroundColored = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT3D_BG_COLORED), typeof(Texture2D));
				backgroundGrey = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT3D_BG_GREY), typeof(Texture2D));
				backgroundSelectedNormal = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT3D_BG_SELECTED_NORMAL), typeof(Texture2D));
				backgroundSelectedWrong = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT3D_BG_SELECTED_WRONG), typeof(Texture2D));
				// The hint name takes no suffix here, so the 3D hint is the same in both reading
				// directions.
				hintTexture = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT3D_HINT), typeof(Texture2D));
				linkTexture = (Texture2D) UnityEngine.Resources.Load (RuntimeServices.op_Addition (resPath, kConstants.TEXT3D_LINK), typeof(Texture2D));
			} else {
				backgroundColored = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT3D_BG_COLORED), typeof(Texture2D)) as Texture2D;
				backgroundGrey = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT3D_BG_GREY), typeof(Texture2D)) as Texture2D;
				backgroundSelectedNormal = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT3D_BG_SELECTED_NORMAL), typeof(Texture2D)) as Texture2D;
				backgroundSelectedWrong = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT3D_BG_SELECTED_WRONG), typeof(Texture2D)) as Texture2D;
				hintTexture = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT3D_HINT), typeof(Texture2D)) as Texture2D;
				linkTexture = k.skinManager.LoadAsset (RuntimeServices.op_Addition (@struct.prefix, kConstants.TEXT3D_LINK), typeof(Texture2D)) as Texture2D;
			}
		} catch (Exception){
		}
	}

}
