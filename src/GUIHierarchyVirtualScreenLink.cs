/*
 * MonoBehaviour that holds a link type, set to CustomUI on construction; its Start and Update do
 * nothing.
 */
using UnityEngine;
using LitJson;
using System;

[Serializable()]
public class GUIHierarchyVirtualScreenLink : MonoBehaviour
{
    public GUIHierarchyVirtualScreenLinkType type;
    
    public GUIHierarchyVirtualScreenLink()
    {
        type = GUIHierarchyVirtualScreenLinkType.CustomUI;
    }
    
    public virtual void Start()
    {
    }
    
    public virtual void Update()
    {
    }
}
