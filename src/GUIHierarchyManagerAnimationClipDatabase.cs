/*
 * Groups seventeen serializable AnimationClip references so they can be assigned together as one
 * field of another component. They form open/close pairs for pages, control bars, windows, tool
 * bars, thumbnails and hints, fade-out/fade-in pairs for window and page content, and one button
 * click clip.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIHierarchyManagerAnimationClipDatabase
{
	public UnityEngine.AnimationClip pageOpen;
	public UnityEngine.AnimationClip pageClose;
	public UnityEngine.AnimationClip controlBarOpen;
	public UnityEngine.AnimationClip controlBarClose;
	public UnityEngine.AnimationClip windowOpen;
	public UnityEngine.AnimationClip windowClose;
	public UnityEngine.AnimationClip windowContentFadeOut;
	public UnityEngine.AnimationClip windowContentFadeIn;
	public UnityEngine.AnimationClip pageContentFadeOut;
	public UnityEngine.AnimationClip pageContentFadeIn;
	public UnityEngine.AnimationClip toolBarOpen;
	public UnityEngine.AnimationClip toolBarClose;
	public UnityEngine.AnimationClip thumbnailOpen;
	public UnityEngine.AnimationClip thumbnailClose;
	public UnityEngine.AnimationClip hintOpen;
	public UnityEngine.AnimationClip hintClose;
	public UnityEngine.AnimationClip buttonClick;

	/// <summary>
	/// The empty constructor leaves every clip null until it is assigned in the inspector or in
	/// code.
	/// </summary>
	public GUIHierarchyManagerAnimationClipDatabase()
	{
	}
}
