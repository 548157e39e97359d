/*
 * Runs the VR warning panel: it initializes once the text manager is ready, fills the warning and
 * accept labels from language service data, converts them for right-to-left languages, and shows
 * or hides the panel from its fade alpha. Accepting forwards to the shared VR object, and a
 * language change reloads the texts.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.


[System.Serializable]
public class VRWarningManager : kAsset
{
    public RectTransform root;              // The parent panel
    public CanvasGroup   canvasGroup;       // Used for fading GUI alpha

    public Text   vrWarningText;
    public Text   vrWarningAcceptLabel;
    public Button vrWarningAcceptButton;
    

    public override void Initialize()
    {
        base.Initialize();
        LoadTexts();
        EndInitialization();
    }

    public virtual void Update()
    {
        // Initialization waits for the text manager, and the in-progress check stops a second
        // start while one runs.
        if( !IsInitialized() && !InitializingInProgress() && k.textManager.IsInitialized() ) Initialize();

        if( root != null && canvasGroup != null )
        {
            if( root.gameObject.activeSelf == true && canvasGroup.alpha <= 0 )
                root.gameObject.SetActive( false );
            if( root.gameObject.activeSelf == false && canvasGroup.alpha > 0 )
                root.gameObject.SetActive( true );
        }
    }

    public virtual void AcceptWarning()
    {
       k.vr.AcceptWarning();   
    }
    
    private void LoadTexts()
    {

        // A label is only replaced when its key exists, so a missing key keeps the text already in
        // the field.
        if( kJson.JsonContainsKey( kData.language.service, "vr/warningText"         ) )
            vrWarningText.text          = kJson.JsonToString(   kJson.JsonGetData( kData.language.service,   "vr/warningText" )           );	
        if( kJson.JsonContainsKey( kData.language.service, "vr/warningButtonAccept"    ) )
            vrWarningAcceptLabel.text          = kJson.JsonToString(   kJson.JsonGetData( kData.language.service,   "vr/warningButtonAccept" )           );	
        
                
        if(k.data.IsRightToLeft()) 
        {
            vrWarningText.text          = kConverter.TextToRTL(vrWarningText.text);     
            vrWarningAcceptLabel.text   = kConverter.TextToRTL(vrWarningAcceptLabel.text);  
        }
    }

    public virtual void OnLanguageChanged()
    {
        LoadTexts();
    }
}
