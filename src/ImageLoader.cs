/*
 * Keeps a growing registry of textures keyed by path and language, loads missing ones in turn, and
 * resizes camera render textures when the skin changes. On a miss, GetImage appends an entry in
 * the None state and returns null. ImageLoader.Update later starts its load through LoadImage and
 * the DoLoadImage coroutine, and AddImage records the result as Done or Error. The shared
 * loadingStateGlobal acts as a gate: DoLoadImage sets it to Started and AddImage sets it back to
 * None. A failed entry takes the default-language image for the same path once one exists.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class ImagesLoaderData
{
	/// <summary>
	/// Set in DoLoadImage for External mode and kept per entry, so the coroutine can wait on it and
	/// read its texture or error afterwards.
	/// </summary>
	private DownloadStruct download;
	
	public string	path;
	public Texture	image;
	public bool		multiLanguage;
	public string	language;
	public ImageLoadingState	loadingState;
	public WWW		www;
	
	private bool initialized = false;
	
	public ImagesLoaderData()
	{
		// Field initializers run before the constructor body, so this block runs on every
		// construction. Each overload therefore starts from an empty language and the None state.
		if(!initialized)
		{
			language = string.Empty;
			loadingState = ImageLoadingState.None;
			initialized = true;
		}
		
		loadingState = ImageLoadingState.None;
	}
	
	public ImagesLoaderData( string _path )
	{
		if(!initialized)
		{
			language = string.Empty;
			loadingState = ImageLoadingState.None;
			initialized = true;
		}
		
		path = _path;
		loadingState = ImageLoadingState.None;
	}
	
	public ImagesLoaderData( string _path, Texture2D _texture )
	{
		if(!initialized)
		{
			language = string.Empty;
			loadingState = ImageLoadingState.None;
			initialized = true;
		}
		
		// The stored path is the texture's name, and lookups by path must use that name to find
		// this entry.
		path = _texture.name;
		RegisterImage( _texture );
	}
	
	public ImagesLoaderData( string _path, Texture _texture )
	{
		if(!initialized)
		{
			language = string.Empty;
			loadingState = ImageLoadingState.None;
			initialized = true;
		}
		
		path = _texture.name;
		RegisterImage( _texture );
	}
	
	public ImagesLoaderData( string _path, string _language )
	{
		if(!initialized)
		{
			language = string.Empty;
			loadingState = ImageLoadingState.None;
			initialized = true;
		}
		
		path = _path;
		RegisterLanguage( _language );
		loadingState = ImageLoadingState.None;
	}
	
	public ImagesLoaderData( string _path, Texture2D _texture, string _language )
	{
		if(!initialized)
		{
			language = string.Empty;
			loadingState = ImageLoadingState.None;
			initialized = true;
		}
		
		path = _texture.name;
		RegisterLanguage( _language );
		RegisterImage( _texture );
	}
	
	public ImagesLoaderData( string _path, Texture _texture, string _language )
	{
		if(!initialized)
		{
			language = string.Empty;
			loadingState = ImageLoadingState.None;
			initialized = true;
		}
		
		path = _texture.name;
		RegisterLanguage( _language );
		RegisterImage( _texture );
	}
	
	public virtual DownloadStruct GetDownload()
	{
		return download;
	}
	
	public virtual void SetDownload( DownloadStruct _download )
	{
		download = _download;
	}
	
	public virtual void AddImage( Texture2D _texture )
	{
		path = _texture.name;
		RegisterImage( _texture );
	}
	
	public virtual void AddImage( string _path, Texture2D _texture )
	{
		path = _path;
		RegisterImage( _texture );
	}
	
	public virtual void AddImage( Texture _texture )
	{
		path = _texture.name;
		RegisterImage( _texture );
	}
	
	public virtual void AddImage( string _path, Texture _texture )
	{
		path = _path;
		RegisterImage( _texture );
	}
	
	/// <summary>
	/// A Unity object converts to false when it is null or destroyed. A missing texture then marks
	/// the entry Error and leaves image as it was.
	/// </summary>
	public virtual void RegisterImage( Texture2D _texture )
	{
		if( _texture )
		{
			image = _texture;
			loadingState = ImageLoadingState.Done;
		}
		else
			loadingState = ImageLoadingState.Error;
	}
	
	public virtual void RegisterImage( Texture _texture )
	{
		if( _texture )
		{
			image = _texture;
			loadingState = ImageLoadingState.Done;
		}
		else
			loadingState = ImageLoadingState.Error;
	}
	
	/// <summary>
	/// A non-empty id makes the entry language-specific, and GetImage then matches it only while
	/// kGlobals.languageId equals that id. An empty id makes the entry match under any language.
	/// </summary>
	public virtual void RegisterLanguage( string _language )
	{
		if( _language != string.Empty )
		{
			language = _language;
			multiLanguage = true;
		}
		else
		{
			language = string.Empty;
			multiLanguage = false;
		}
	}
}

[System.Serializable]
public class ImageLoaderRenderTextureData
{
	public RenderTexture renderTexture;
	public Vector2 baseSize;
	public Camera renderCamera;
	public int index;
	
	/// <summary>
	/// baseSize is read once here, so every later UpdateSize scales from the original size, not
	/// from the last resized one.
	/// </summary>
	public ImageLoaderRenderTextureData( Texture _renderTexture, Camera _renderCamera, int _index )
	{
		renderTexture = (RenderTexture)_renderTexture;
		renderCamera = _renderCamera;
		index = _index;
		
		if( renderTexture )baseSize = new Vector2( renderTexture.width, renderTexture.height );
	}
	
	public virtual void UpdateSize( float skinSize )
	{
		// The sizes are compared as floats. For example, a base of 256 at skin size 1.5 wants 384.
		// A non-integer product never equals the truncated int size, so the texture is rebuilt on
		// every call.
		// A target that no camera renders into keeps its texture: a new one would stay blank.
		if( renderCamera && ( renderTexture.width != baseSize.x * skinSize || renderTexture.height != baseSize.y * skinSize ) )
		{
			// The old texture is released before it is replaced, then the camera is pointed at the
			// new texture. For example, a base of 512x256 at skin size 2 gives 1024x512 with a
			// 24-bit depth buffer.
			renderTexture.Release();
			renderTexture = new RenderTexture( (int)(baseSize.x * skinSize), (int)(baseSize.y * skinSize), 24 );
			renderCamera.targetTexture = renderTexture;
			renderTexture.name = renderCamera.name + "_renderTexture";
		}
	}
}

[System.Serializable]
public class ImageLoader : MonoBehaviour
{
	/// <summary>
	/// Entries are only appended, never removed, and every lookup scans this array linearly by path
	/// and language.
	/// </summary>
	public ImagesLoaderData[]	data;
	public Texture[]			internalImages;
	/// <summary>
	/// Holds one item per internal RenderTexture. Its index is the texture's position in
	/// internalImages, and OnSkinChanged also uses it as the position in data.
	/// </summary>
	private ImageLoaderRenderTextureData[] renderTextureData;
	
	private Texture2D			imageGlobal;
	/// <summary>
	/// A value of None lets the next DoLoadImage proceed. Started makes other DoLoadImage calls
	/// return without loading until AddImage resets it.
	/// </summary>
	private ImageLoadingState	loadingStateGlobal;
	string filePathGlobal;
	
	private string			defaultLanguage;
	private bool skinSizeBasedRenderTextures;
	
	public ImageLoader()
	{
		data = new ImagesLoaderData[0];
		internalImages = new Texture[0];
		renderTextureData = new ImageLoaderRenderTextureData[0];
		
		loadingStateGlobal = ImageLoadingState.None;
		defaultLanguage = "en";
		skinSizeBasedRenderTextures = true;
	}
	
	public virtual Texture GetImage( string imagePath )
	{
		return GetImage( imagePath, false );
	}
	
	/// <summary>
	/// Returns the first entry whose path matches and that is either language-neutral or tagged
	/// with the current kGlobals.languageId. On a miss it appends an entry that the next call will
	/// match, so repeated calls return null without adding duplicates until Update has loaded the
	/// image.
	/// </summary>
	public virtual Texture GetImage( string imagePath, bool multiLanguage )
	{
		for( int i = 0; i < data.Length; i++ )
		{
			bool b1 = data[i].path == imagePath;
			bool b2 = !data[i].multiLanguage || (data[i].multiLanguage && data[i].language == kGlobals.languageId);
		

			if( b1 && b2 )
			{
					return data[i].image;
			}
		}
		
		if( IsPathValid( imagePath ) )
			data = (ImagesLoaderData[])RuntimeServices.AddArrays( typeof( ImagesLoaderData ), data, new ImagesLoaderData[] { new ImagesLoaderData( imagePath, multiLanguage == false ? string.Empty : kGlobals.languageId ) } );
		
		return null;
	}
	
	public virtual void Awake()
	{
		InitInternalImages();
	}
	
	/// <summary>
	/// Registers each internal texture under its own name, already Done. Entries are appended in
	/// internalImages order, so their indexes line up only when data starts empty. Cameras are
	/// gathered once here: if several target the same RenderTexture the last one wins, and if none
	/// does the camera stays null and UpdateSize skips it.
	/// </summary>
	public virtual void InitInternalImages()
	{
		Camera[] k_Cameras = (Camera[])FindObjectsOfType( typeof( Camera ) );

		for( int i = 0; i < internalImages.Length; i++ )
		{
			data = (ImagesLoaderData[])RuntimeServices.AddArrays( typeof( ImagesLoaderData ), data, new ImagesLoaderData[] { new ImagesLoaderData( internalImages[i].name, internalImages[i] ) } );

			if( internalImages[i].GetType() == typeof(RenderTexture) )
			{
				Camera camera = null;
				foreach( Camera c in k_Cameras )
				{
					if( c.targetTexture == internalImages[i] )
						camera = c;
				}
				renderTextureData = (ImageLoaderRenderTextureData[])RuntimeServices.AddArrays( typeof( ImageLoaderRenderTextureData ), renderTextureData, new ImageLoaderRenderTextureData[] { new ImageLoaderRenderTextureData( internalImages[i], camera, i ) } );
			}
		}
	}
	
	/// <summary>
	/// Walks entries in order and stops at the first Started one, so entries after a pending
	/// download wait. In Internal mode DoLoadImage finishes before returning and AddImage reopens
	/// the gate, so several entries can load in one frame. In External mode the gate stays Started
	/// until the download ends.
	/// </summary>
	public virtual void Update()
	{
		for( int i = 0; i < data.Length; i++ )
		{
			if( data[i].loadingState == ImageLoadingState.Started )
			{
				break;
			}
			
			if (data [i].loadingState == ImageLoadingState.None )
			{
				if( data[i].loadingState == ImageLoadingState.None && loadingStateGlobal == ImageLoadingState.None )
				{
					if( IsPathValid( data[i].path ) )
					{
						data[i].loadingState = ImageLoadingState.Started;
						LoadImage( data[i].path, data[i].multiLanguage == false ? string.Empty : data[i].language );
					}
				}
			}
			else if( data[i].loadingState == ImageLoadingState.Error )
			{
				// A failed entry borrows the image of a loaded default-language entry with the
				// same path and becomes Done. For example, a failed fr copy takes the en copy's
				// texture. The check repeats every frame until such an image exists.
				for (int j = 0; j < data.Length; j++)
				{
					if (data [j].language == defaultLanguage && data [i].path == data [j].path && data [j].image != null)
					{
						data [i].image = data [j].image;
						data [i].loadingState = ImageLoadingState.Done;
						break;
					}
				}
			}
		}
	}
	
	public virtual void AddImage( string imagePath, Texture2D image, string languageId )
	{
		// Reopening the gate first lets the next queued entry start, whatever the outcome of this
		// load.
		loadingStateGlobal = ImageLoadingState.None;

		int index = -1;
		for( int i = 0; i < data.Length; i++ )
		{
			if (data [i].path == imagePath && data [i].language == languageId)
			{
				index = i;
				break;
			}
		}
		
		if (index == -1)
		{
			data = (ImagesLoaderData[])RuntimeServices.AddArrays( typeof( ImagesLoaderData ), data, new ImagesLoaderData[] { new ImagesLoaderData( imagePath, image, languageId ) } );
			index = data.Length - 1;
		}
		
		if( image )
		{
			data [index].loadingState = ImageLoadingState.Done;
			data [index].AddImage( imagePath, image );
		}
		else
		{
			// The entry takes whatever default-language image exists for the path, possibly null,
			// and stays Error so Update keeps looking for a loaded fallback.
			for (int j = 0; j < data.Length; j++)
			{
				if (data [j].language == defaultLanguage && data [j].path == imagePath)
				{
					data [index].image = data [j].image;
					break;
				}
			}
			data [index].loadingState = ImageLoadingState.Error;
		}
		
	}
	
	public virtual void LoadImage( string _filePath )
	{
		LoadImage( _filePath, string.Empty );
	}
	
	public virtual void LoadImage( string _filePath, string language )
	{
		if( language != string.Empty )
		{
			// GetData appends a default-language entry in the None state when none exists. Update
			// then loads it as the fallback for this path.
			ImagesLoaderData data = GetData( _filePath, defaultLanguage );
			if( data == null )
			{
				this.data = (ImagesLoaderData[])RuntimeServices.AddArrays( typeof( ImagesLoaderData ), this.data, new ImagesLoaderData[] { new ImagesLoaderData( _filePath, defaultLanguage ) } );
				StartCoroutine( DoLoadImage( _filePath, defaultLanguage ) );
			}
			
			// Resetting the gate lets the DoLoadImage started below proceed even if another load
			// had set it to Started.
			loadingStateGlobal = ImageLoadingState.None;
		}
		
		StartCoroutine( DoLoadImage( _filePath, language ) );
	}
	
	/// <summary>
	/// Does nothing for an empty path or while another load holds the gate. In both access modes
	/// handled here it ends in AddImage, which records the outcome and reopens the gate.
	/// </summary>
	public virtual IEnumerator DoLoadImage( string _filePath, string language )
	{
		if( IsPathValid( _filePath ) )
		{   
			ImagesLoaderData usedData = GetData( _filePath, language );
			
			// For a language, the request path is GetLanguagePath applied to
			// LanguageData.GetUppercaseLanguageId of the id, followed by the file path.
			if( language != string.Empty ) filePathGlobal = GetLanguagePath( LanguageData.GetUppercaseLanguageId( language ) ) + _filePath;
			else filePathGlobal = _filePath;
			
			if( loadingStateGlobal == ImageLoadingState.None )
			{
				imageGlobal = null;
				loadingStateGlobal = ImageLoadingState.Started;
				
				if( k.dataSource.accessMode == DataAccessMode.External )
				{
					usedData.SetDownload( k.downloadManager.CreateDownload( k.dataSource.GetFileUrl( k.dataSource.GetProjectRelativePath( filePathGlobal ) ) ) );
					// Yielding the nested coroutine suspends this one until the download finishes,
					// and an empty or null error counts as success.
					yield return StartCoroutine( usedData.GetDownload().WaitForDownload() );
					
					if( string.IsNullOrEmpty( usedData.GetDownload().error ) )
					{
						imageGlobal = usedData.GetDownload().texture;
						loadingStateGlobal = ImageLoadingState.Done;
						AddImage( _filePath, imageGlobal, language );
					}
					else
					{
						loadingStateGlobal = ImageLoadingState.Error;
						AddImage( _filePath, (Texture2D)null, language );
					}
				}
				else if( k.dataSource.accessMode == DataAccessMode.Internal )
				{
					InternalFileLanguageStruct langStrunck = null;
					Texture2D image = null;
					
					string[] split = _filePath.Split( '/' );
					// Internal files are found by bare name, keeping only the text before the
					// first dot: ui/icons/play.png gives play, and a.b.png gives a.
					string imageName = split[ split.Length - 1 ].Split( '.' )[0];
					
					if( language == string.Empty ) image = k.dataSource.internalFiles.GetImage( imageName );
					else
					{
						langStrunck = k.dataSource.GetInternalLanguageFiles( language );
						// A language with no internal file set leaves image null, and that outcome
						// is recorded as Error.
						if( langStrunck != null )image = langStrunck.GetImage( imageName );
					}
					
					if( image )
					{
						loadingStateGlobal = ImageLoadingState.Done;
						AddImage( _filePath, image, language );
					}
					else
					{
						loadingStateGlobal = ImageLoadingState.Error;
						AddImage( _filePath, (Texture2D)null, language );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Never returns null. A miss appends a None entry for this exact path and language, which
	/// Update will then try to load.
	/// </summary>
	public virtual ImagesLoaderData GetData( string imagePath, string language )
	{
		for( int i = 0; i < data.Length; i++ )
		{
			if (data [i].path == imagePath && data [i].language == language)
			{
				return data[i];
			}
		}
		
		data = (ImagesLoaderData[])RuntimeServices.AddArrays( typeof( ImagesLoaderData ), data, new ImagesLoaderData[] { new ImagesLoaderData( imagePath, language ) } );
		return data[data.Length - 1];
	}
	
	public virtual bool IsPathValid( string _filePath )
	{
		bool b1 = _filePath != null && _filePath != string.Empty;
		return b1;
	}
	
	public virtual string GetLanguagePath( string language )
	{
		return "languages/" + language + "/";
	}
	
	/// <summary>
	/// The setting takes effect at the next OnSkinChanged, and render textures keep their current
	/// size until then.
	/// </summary>
	public virtual void SetSkinSizeBasedRenderTextures( bool _state )
	{
		skinSizeBasedRenderTextures = _state;
	}
	
	/// <summary>
	/// Scales each camera RenderTexture by kGlobals.skinSize, or by 1 to return to base size when
	/// scaling is off. The new texture is stored in internalImages and in data at the same index,
	/// so GetImage returns it.
	/// </summary>
	public virtual void OnSkinChanged( object[] @params )
	{
		foreach( ImageLoaderRenderTextureData data in renderTextureData )
		{
			data.UpdateSize( skinSizeBasedRenderTextures == false ? 1f : kGlobals.skinSize );
			internalImages[ data.index ] = data.renderTexture;
			this.data[ data.index ].image = data.renderTexture;
		}
	}
}
