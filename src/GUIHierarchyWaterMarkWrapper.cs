/*
 * Forwards nearly every lifecycle and layout call to GUIHierarchyGraphicFrame unchanged and gives
 * its own bodies only to ReadyToInitialize and the one-argument SetManager.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;

[Serializable]
public class GUIHierarchyWaterMarkWrapper : GUIHierarchyGraphicFrame
{

public GUIHierarchyWaterMarkWrapper()
{
}

public override void Awake()
{
    base.Awake();
}

public override void Start()
{
    base.Start();
}

public override void Update()
{
    base.Update();
}

public override bool ReadyToInitialize()
{
    // The frame is ready exactly while it is not yet initialized; no other requirement is checked.
    return !this.initialized;
}

public override void Initialize()
{
    base.Initialize();
}

public override void InitializeHierarchy()
{
    base.InitializeHierarchy();
}

public override void UpdateSprite()
{
    base.UpdateSprite();
}

public override void SetManager(GUIHierarchyManager _manager)
{
    // The manager is stored before the parameterless SetManager runs, so the base setup it
    // triggers sees the new manager.
    this.manager = _manager;
    this.SetManager();
}

public override void SetManager()
{
    base.SetManager();
}

public override void SetupAutoLayout()
{
    base.SetupAutoLayout();
}

public override void UpdateAutoLayout()
{
    base.UpdateAutoLayout();
}

public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
{
    base.ForceUpdateAutoLayout(changeType);
}

public override void UpdateLayoutOrientation()
{
    base.UpdateLayoutOrientation();
}
}
