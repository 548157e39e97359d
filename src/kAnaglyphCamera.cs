using UnityEngine;
using UnityEngine.UI;

/// <summary>This component renders a anaglyph background texture to the attached GameObject camera.</summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Dynamic/AnaglyphCamera")]
public class kAnaglyphCamera : kAsset
{	
    private Texture2D texture;

	/// <summary>
	/// Stores the picture that is copied into the camera target before every render.
	/// </summary>
	public virtual void SetBackgroundTexture( Texture2D _texture )
	{
		this.texture = _texture;
	}

    /// <summary>A unity function called before the camera renders the scene.</summary>
	public virtual void OnPreRender()
	{
        // With no background texture set, nothing is drawn and the camera renders normally.
        if((bool)this.texture)
		    Graphics.Blit( this.texture, this.GetComponent<Camera>().targetTexture );
	}

	public virtual void Main(){
	}
}
