/*
 * Image block that turns a texture into a sprite once it becomes available. Update retries every
 * frame until the sprite is set, and then sizes the image to the texture's pixel dimensions.
 * Destroy removes the padding and image objects before applying the base deactivation and flag.
 */
using System;
using UnityEngine;


[Serializable]
public class GUIHierarchyInfoPageContentHTMLImage : GUIHierarchyInfoPageContentBase
{
    public Texture2D image;
    public string src;
    public int width;
    public int height;
    public HTMLImage htmlBlock;
    public Sprite sprite;
    public GUIHierarchyElement imagePadding;
    public GUIHierarchyImage imageReference;

    public GUIHierarchyInfoPageContentHTMLImage ()
    {
        this.src = string.Empty;
    }

    public override void Awake ()
    {
    }

    public override void Start ()
    {
    }

    public override void Update ()
    {
        UpdateSprite ();
    }

    public override GUIHierarchyElement[] GetElements ()
    {
        // Exposes only the image element for registration as a hierarchy graphic.
        return new GUIHierarchyImage[]{ imageReference };
    }

    public virtual void UpdateSprite ()
    {
        // Check to see if the image assigned when the game started is cached (dynamic content)
        if (!image && htmlBlock != null && htmlBlock.image) {
            image = htmlBlock.image;
        }
        
        // Check to see if the image has been loaded
        if (image && !imageReference.image.sprite) {
            // Create sprite
            imageReference.image.sprite = manager.CreateSprite (image);
            imageReference.image.enabled = true;
            
            // Setup image size
            GUIHierarchyElementLayoutElementSettings imageLayoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
            // The preferred size is the texture size; for example, a 256×128 texture asks for
            // 256×128.
            imageLayoutElementSettings.preferredWidth = image.width;
            imageLayoutElementSettings.preferredHeight = image.height;
            imageReference.SetLayoutElement (imageLayoutElementSettings);
        }
    }

    public override void Destroy ()
    {
        if (imagePadding != null)
            Destroy (imagePadding.gameObject);

        if (imageReference != null)
            Destroy (imageReference.gameObject);

        base.Destroy ();
    }
}
