/*
 * Wraps a RelatedStruct for a related-project entry, sharing its label and description GUITextData
 * objects and building a Sprite from its texture on demand.
 */
using UnityEngine;
using System;
using Boo;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript;
using LitJson;
using RTLService;
using NVorbis;
using NVorbis.Contracts;
using UnityScript.Lang;

[System.Serializable]
public class GUIRelatedPageProjectData
{
    public GUITextData label = null;
    public GUITextData descriptionLabel = null;
    public Sprite image = null;
    public RelatedStruct relatedStruct = null;

    public GUIRelatedPageProjectData(RelatedStruct relatedStruct)
    {
        this.relatedStruct = relatedStruct;

        // Ends up referencing relatedStruct's own objects, so edits through either side are seen
        // by both.
        label = new GUITextData();
        label = relatedStruct.label;

        descriptionLabel = new GUITextData();
        descriptionLabel = relatedStruct.descriptionLabel;
    }

    public virtual void UpdateSprite()
    {
        // Builds the sprite once, from the whole texture, and only when none exists yet and
        // relatedStruct has a texture.
        if (!image && relatedStruct.image)
        {
            image = new Sprite();
            image = Sprite.Create(relatedStruct.image, new Rect(0, 0, relatedStruct.image.width, relatedStruct.image.height), new Vector2(relatedStruct.image.width * 0.5f, relatedStruct.image.height * 0.5f));
        }
    }
}
