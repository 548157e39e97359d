/*
 * A MonoBehaviour that holds one animation clip database, created in the constructor so it is
 * non-null from construction; Awake, Start and Update are empty virtual hooks.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIHierarchyManagerAssetDatabase : UnityEngine.MonoBehaviour
{
	public GUIHierarchyManagerAnimationClipDatabase animationClips;

	public GUIHierarchyManagerAssetDatabase()
	{
		animationClips = new GUIHierarchyManagerAnimationClipDatabase();
	}

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}
