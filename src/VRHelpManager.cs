/*
 * Shows or hides a help panel by following its canvas group's alpha each frame, and forwards
 * button handlers to the shared VR object.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.

[System.Serializable]
public class VRHelpManager : kAsset
{
    public RectTransform root;              // The parent panel
    public CanvasGroup   canvasGroup;       // Used for fading GUI alpha

    public Button vrHelpShowWarningButton;
    
    public virtual void Update()
    {
        if( root != null && canvasGroup != null )
        {
            // A fade to zero deactivates the root; any positive alpha, as during fade-in,
            // reactivates it.
            if( root.gameObject.activeSelf == true && canvasGroup.alpha <= 0 )
                root.gameObject.SetActive( false );
            if( root.gameObject.activeSelf == false && canvasGroup.alpha > 0 )
                root.gameObject.SetActive( true );
        }
    }

    public virtual void ShowWarning()
    {
        k.vr.ShowWarning();
    }

    public virtual void HideHelp()
    {
       k.vr.HideHelp();
    }
}
