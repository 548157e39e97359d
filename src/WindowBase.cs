using Boo.Lang.Runtime;
using kTools.TextToSpeech;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine; 


/// <summary>
/// Base window that owns a label table keyed by id and rebuilds it whenever the language, root node
/// or readiness changes.
/// </summary>
[System.Serializable]
public class WindowBase : kWindow
{
	public int xmlChildIndex;

	/// <summary>
	/// Lookup by id. AddTextData uses Dictionary.Add, so adding the same id twice without clearing
	/// throws.
	/// </summary>
	protected Dictionary<string, TextRenderData> texts = new Dictionary<string, TextRenderData>();

	/// <summary>
	/// Parallel array in insertion order, exposed for UI; it must be rebuilt together with texts.
	/// </summary>
	protected TextRenderData[] textsDataList = new TextRenderData[0];

	/// <summary>
	/// Ids that subclasses list here are loaded again on every LoadTexts.
	/// </summary>
	protected string[] textIds = new string[0];

    protected XMLNode rootNode;
	protected XMLNode dataNode;
	protected XMLNode contentNode;

	/// <summary>
	/// Joins attribute name and indexes into one id, for example "title" with indexes 2 and 0 gives
	/// "title-&gt;-2-&gt;-0".
	/// </summary>
	protected string dictionaryIdDelimiter = "->-";

    /*!
     * @brief	Awakes this window.
     */
	public override void Awake()
	{
        base.Awake();
	}

    /*!
     * @brief	Starts this window.
     */
	public virtual void Start()
	{
		// Nothing to do
	}

    /*!
     * @brief	Updates this window.
     */
	public override void Update()
	{
		base.Update();
	}

    /*!
     * @brief	Loads the texts from XML.
     */
	protected virtual void LoadTextsFromXML()
	{
		if (rootNode != null)
		{
            // xmlChildIndex is used unchecked; an index past children's length throws rather than
            // reaching the null branch.
            dataNode = rootNode.children[xmlChildIndex];
			if (dataNode != null)
			{
				for (int i = 0; i < dataNode.children.Length; i++)
				{
				}
			}
			else
			{
				DebugLog("LoadTextsFromXML - no data Node @" + xmlChildIndex);
			}
		}
		else
		{
			DebugLog("LoadTextsFromXML - no XML");
		}
	}

    /*!
     * @brief	Headers.
     * 
     * @param 	rect   	The rectangle.
     * @param 	isRTL  	true if this  is right to left.
     * @param 	event  	The event.
     */
	protected override void Header(Rect rect, bool isRTL, Event @event)
	{
        base.Header(rect, isRTL, @event);
	}

    /*!
     * @brief	Contents.
     * 
     * @param 	rect   	The rectangle.
     * @param 	isRTL  	true if this  is right to left.
     * @param 	event  	The event.
     */
    protected override void Content(Rect rect, bool isRTL, Event @event)
	{

	}
    
    /*!
     * @brief	Footers.
     * 
     * @param 	rect   	The rectangle.
     * @param 	isRTL  	true if this  is right to left.
     * @param 	event  	The event.
     */
    protected override void Footer(Rect rect, bool isRTL, Event @event)
	{
        base.Footer(rect, isRTL, @event);
	}

    /*!
     * @brief	Query if 'textSize' is size valid.
     * 
     * @param 	textSize	Size of the text.
     * 
     * @return	true if size valid, false if not.
     */
    protected virtual bool IsSizeValid(Vector2 textSize)
	{
		// Zero and one-by-one are treated as unmeasured sizes, matching TextRenderData.
		return !(textSize == Vector2.zero || textSize == Vector2.one);
	}
	
    /*!
     * @brief	Debug log.
     * 
     * @param 	debugLog	The debug log.
     */
    protected virtual void DebugLog(string debugLog)
    {
		Debug.Log("WindowBase: " + debugLog);
	}

    /*!
     * @brief	Executes the 'ready' action.
     */
    public virtual void OnReady()
    {
        // Ready and language change both reload everything, so cached right-to-left text from the
        // old language is dropped.
        LoadTexts();
    }

    /*!
     * @brief	Executes the 'language changed' action.
     * 
     * @param 	params	Options for controlling the operation.
     */
    public override void OnLanguageChanged(object[] @params)
    {
        LoadTexts();
    }

    /*!
     * @brief	Executes the 'disable' action.
     */
    public override void OnDisable()
    {
        // Stops only audio tagged with this window's type, leaving other windows' speech playing.
        if (k.textToSpeech)
            k.textToSpeech.StopAudio(GetTextToSpeechType());
        base.OnDisable();
    }

    /*!
     * @brief	Executes the 'skin changed' action.
     * 
     * @param 	params	Options for controlling the operation.
     */
    public virtual void OnSkinChanged(object[] @params)
    {
        
    }

    /*!
     * @brief	Gets the size.
     * 
     * @param 	id	The identifier.
     * 
     * @return	The size.
     */
    protected virtual Vector2 GetSize(string id)
    {
        // An unknown id reports zero size, which callers' size checks treat as not yet measured.
        if (!texts.ContainsKey(id))
            return Vector2.zero;
        return texts[id].textSize;
    }

    /*!
     * @brief	Sets a size.
     * 
     * @param 	id      	The identifier.
     * @param 	textSize	Size of the text.
     */
    protected virtual void SetSize(string id, Vector2 textSize)
    {
        if (texts.ContainsKey(id))
            texts[id].textSize = textSize;
    }

    /*!
     * @brief	Gets a text.
     * 
     * @param 	id	The identifier.
     * 
     * @return	The text.
     */
    protected virtual string GetText(string id)
    {
        return GetText(id, 0, null);
    }

    /*!
     * @brief	Gets a text.
     * 
     * @param 	id   	The identifier.
     * @param 	width	The width.
     * @param 	style	The style.
     * 
     * @return	The text.
     */
    protected virtual string GetText(string id, int width, GUIStyle style)
    {
        // An unknown id shows the ellipsis placeholder instead of failing.
        if (!texts.ContainsKey(id))
            return kConstants.STRING_TRIPLE_DOTS;
        return texts[id].GetText(width, style);
    }

    /*!
     * @brief	Loads the texts.
     */
    protected virtual void LoadTexts()
    {
		LoadTexts(kData.language.dataXML);
    }
    
    /*!
     * @brief	Loads the texts.
     * 
     * @param 	_rootNode	The root node.
     */
    protected virtual void LoadTexts(XMLNode _rootNode)
    {
        this.rootNode = _rootNode;
        // Both the dictionary and the list are cleared before AddText runs again, otherwise Add
        // would throw on the repeated ids.
        texts.Clear();
        textsDataList = new TextRenderData[0];
        // Add keys
        for (int i = 0; i < textIds.Length; i++)
            AddText(textIds[i]);
        // Load from XML
        LoadTextsFromXML();
    }
    
    /*!
     * @brief	Gets the dictionary identifier.
     * 
     * @param 		  	attrName 	Name of the attribute.
     * @param [in,out]	indexList	List of indexes.
     * 
     * @return	The dictionary identifier.
     */
    protected virtual string GetDictionaryId(string attrName, int[] indexList)
    {
        string id = attrName;
		foreach (int index in indexList)
            id += dictionaryIdDelimiter + index;
        return id;
    }

    /*!
     * @brief	Adds a text.
     * 
     * @param 	id	The identifier.
     * 
     * @return	The text render data.
     */
    public virtual TextRenderData AddText(string id)
	{
		return AddText(id, new int[0], string.Empty, true);
	}
    
    /*!
     * @brief	Adds a text.
     * 
     * @param 	id        	The identifier.
     * @param 	multiLanguage	true to multi language.
     * 
     * @return	The text render data.
     */
    public virtual TextRenderData AddText(string id, bool multiLanguage)
    {
        return AddText(id, new int[0], string.Empty, multiLanguage);
    }

    /*!
     * @brief	Adds a text.
     * 
     * @param 	attrName 	Name of the attribute.
     * @param 	indexList	List of indexes.
     * 
     * @return	The text render data.
     */
    public virtual TextRenderData AddText(string attrName, int[] indexList)
    {
        return AddText(attrName, indexList, true);
    }
	
    /*!
     * @brief	Adds a text.
     * 
     * @param 	attrName 	Name of the attribute.
     * @param 	indexList	List of indexes.
     * @param 	multiLanguage	true to multi language.
     * 
     * @return	The text render data.
     */
    public virtual TextRenderData AddText(string attrName, int[] indexList, bool multiLanguage)
    {
        return AddText(attrName, indexList, multiLanguage, null);
    }

    /*!
     * @brief	Adds a text.
     * 
     * @param 	attrName 	Name of the attribute.
     * @param 	indexList	List of indexes.
     * @param 	multiLanguage	true to multi language.
     * @param 	returnData	Information describing the return.
     * 
     * @return	The text render data.
     */
    public virtual TextRenderData AddText(string attrName, int[] indexList, bool multiLanguage, TextRenderData returnData)
    {
        string id = GetDictionaryId(attrName, indexList);
        return AddText(id, indexList, attrName, multiLanguage, returnData);
    }
    
    /*!
     * @brief	Adds a text.
     * 
     * @param 	id        	The identifier.
     * @param 	indexList 	List of indexes.
     * @param 	attrName  	Name of the attribute.
     * @param 	multiLanguage	true to multi language.
     * 
     * @return	The text render data.
     */
    public virtual TextRenderData AddText(string id, int[] indexList, string attrName, bool multiLanguage)
    {
        return AddText(id, indexList, attrName, multiLanguage, null);
    }

    /*!
     * @brief	Adds a text.
     * 
     * @param 	id        	The identifier.
     * @param 	indexList 	List of indexes.
     * @param 	attrName  	Name of the attribute.
     * @param 	multiLanguage	true to multi language.
     * @param 	returnData	Information describing the return.
     * 
     * @return	The text render data.
     */
    public virtual TextRenderData AddText(string id, int[] indexList, string attrName, bool multiLanguage, TextRenderData returnData)
	{
		// Passing an existing instance lets a caller keep its reference; it is set up again in
		// place and registered under the new id.
		if (returnData == null)
			returnData = new TextRenderData();
		// Indexed ids resolve against the XML tree; plain ids are treated as slash-separated JSON
		// paths.
		if (indexList.Length > 0)
		{
			if (rootNode != null )
			{
				XMLNode node = rootNode;
                for (int i = 0; i < indexList.Length; i++)
				{
                    // Any out-of-range index along the path drops the lookup to the placeholder
                    // instead of throwing.
                    if (node.children.Length > indexList[i])
                    {
                        node = node.children[indexList[i]];
                    }
                    else
                    {
                        node = null;
                        break;
                    }
                }
                // Missing node or attribute stores the ellipsis with right-to-left handling off,
                // so it is never mirrored.
                if (node != null && node.HasAttribute(attrName + string.Empty))
				{
                    returnData.Setup(node.attributes[attrName], multiLanguage);
                    AddTextData(id, returnData);
					return returnData;
				}
                else
                {
                    returnData.Setup(kConstants.STRING_TRIPLE_DOTS, false);
                    AddTextData(id, returnData);
                    return returnData;
                }
            }
		}
		else if (!kUtils.StringEmpty(id))
		{
			// Everything up to the last slash is the path, keeping its trailing slash; the final
			// segment is the key. "menu/title" gives path "menu/" and key "title".
			string[] data = id.Split("/"[0]);
			string path = string.Empty; 
			string key = string.Empty;
			for ( int i = 0; i < data.Length; i++ )
			{
				if ( i < data.Length - 1 )
					path += data[i] + "/";
				else key = data[i];
			}

            if ( kJson.JsonContainsKey(kData.language.service, id))
            {
              try
              {
                JsonData languageData = kJson.JsonGetData(kData.language.service, path);
                string languageText = kJson.JsonToString(languageData[key]);
                // Convert to RTL
                if (kService.data.IsRightToLeft())
                    languageText = kConverter.TextToRTL(languageText);
                returnData.Setup(languageText, multiLanguage);
                AddTextData(id, returnData);
                return returnData;
              }
              catch (System.Exception)
              {
                returnData.Setup(kConstants.STRING_TRIPLE_DOTS, false);
                AddTextData(id, returnData);
                return returnData;
              } 
			} 

            else
            {
                returnData.Setup(kConstants.STRING_TRIPLE_DOTS, false);
                AddTextData(id, returnData);
                return returnData;
            }
		}
		// Reached only for indexed ids with no root node or an empty id; nothing is registered.
		return null;
	}
	
    /*!
     * @brief	Adds a text data.
     * 
     * @param 	id  	The identifier.
     * @param 	data	Information describing the data.
     */
    public virtual void AddTextData(string id, TextRenderData data)
	{
		// Throws on a duplicate id before the array is extended, so the two collections stay in
		// step.
		texts.Add(id, data);

        // update list for UI
		textsDataList = (TextRenderData[])RuntimeServices.AddArrays(typeof(TextRenderData), textsDataList, new TextRenderData[]{ data });
	}

    /*!
     * @brief	Sets a root node.
     * 
     * @param 	params	Options for controlling the operation.
     */
    public virtual void SetRootNode(object[] @params)
    {
        // Anything other than an XMLNode in the first slot is ignored; an empty array throws.
        XMLNode node = @params[0] as XMLNode;
        if (node != null)
            LoadTexts(node);
    }
    
    /*!
     * @brief	Gets a text to speech type.
     * 
     * @return	The text to speech type.
     */
    public virtual string GetTextToSpeechType()
    {
        // Object name plus type distinguishes two windows of the same class when stopping audio.
        return gameObject.name + "(" + GetType().Name + ")";
    }

    /*!
     * @brief	Gets the speech.
     */
    public virtual void GetSpeech()
    {
        GetSpeech(null);
    }

    /*!
     * @brief	Gets the speech.
     * 
     * @param 	textData	Information describing the text.
     */
    public virtual void GetSpeech(TextRenderData textData)
    {
    }

    
}
