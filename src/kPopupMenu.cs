/*
 * Runs a context menu drawn with Unity's immediate-mode GUI, built from the "popupMenu" section of
 * kData.service. Initialize collects that section's keys. Each Update before initialization turns
 * one key into an item and its submenu, then sorts the items by order, loads their localized texts
 * and calls EndInitialization. Show and Hide only set a fade state. Update advances the fade, the
 * idle auto-hide timer and drag scrolling. OnGUI draws the rows inside a scroll view and turns a
 * press and release on the same row into click events raised through kService.events.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Runtime = Boo.Lang.Runtime;

/// <summary>
/// The item list is static, so every instance of this component reads and rebuilds the same array.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/PopupMenu")]
public class kPopupMenu : kGUIBase
{
	/// <summary>
	/// In OnGUI mode, Update compares this with lastPopupMenuEnabled and applies any change: it
	/// reports the change to kService.control and, when switched off, closes the menu at once. Show
	/// also returns early while this is false.
	/// </summary>
	public bool popupMenuEnabled = true;

	/// <summary>
	/// Checked by OnRightClicked; OnLongClicked checks popupOnLongClick in the same way.
	/// </summary>
	public bool popupOnRightClick = true;

	public bool popupOnLongClick = true;

	/// <summary>
	/// Margins kept from each screen edge, used both by KeepOnScreen and by the row count fitted to
	/// the screen.
	/// </summary>
	public RectSideOffset alignOffset = new RectSideOffset(0, 0, 0, 0);

	/// <summary>
	/// Caps the number of visible rows; the rest are reached by scrolling. A change is picked up in
	/// Update, which re-lays out the menu. With screen fitting on, 0 means no cap.
	/// </summary>
	public int maxItemCount = 10;

	/// <summary>
	/// When true, the row count comes from the screen height (CalcMaxItemCount) rather than
	/// straight from maxItemCount.
	/// </summary>
	public bool maxItemCountFitsToScreen = true;

	/// <summary>
	/// Scale the menu starts from when fading in and shrinks to when fading out.
	/// </summary>
	public float popupScale = 0.8f;

	/// <summary>
	/// Lerp factor per second for the fade. At 60 fps, 20 × 0.0167 ≈ 0.33, so each frame closes
	/// about a third of the remaining gap.
	/// </summary>
	public float popupSpeed = 20f;

	/// <summary>
	/// A drag counts as finished once the smoothed scroll offset is within this many pixels of its
	/// target; until then hover and clicks on rows are ignored.
	/// </summary>
	public float scrollThreshold = 5f;

	/// <summary>
	/// Lerp factor for the smoothed scroll offset; 0 or less makes the offset jump straight to its
	/// target.
	/// </summary>
	public float scrollDamping = 5f;

	public float scrollSpeed = 1f;

	/// <summary>
	/// Seconds without interaction before Update starts a fade-out; 0 turns auto-hide off.
	/// </summary>
	public float uptime = 25f;

	[NonSerialized]
	public static PopupMenuItemStruct[] items = new PopupMenuItemStruct[0];

	/// <summary>
	/// Fade animation values applied in OnGUI as GUI alpha and as a scale around the menu centre.
	/// </summary>
	private float currentAlpha = 1f;

	private float currentScale = 1f;

	/// <summary>
	/// Row cap returned by CalcMaxItemCount and used by UpdateMenuRects.
	/// </summary>
	private int currentItemCount;

	private GUIFadingState fadingState = GUIFadingState.None;

	/// <summary>
	/// Set when a left press starts over the menu with no wheel movement. Cleared in GUIDrawItems
	/// when the content cannot scroll or a control has used the event.
	/// </summary>
	private bool canScroll;

	/// <summary>
	/// True while a drag is still moving the content; GUIDrawItem skips hover and click handling
	/// during that time.
	/// </summary>
	private bool isScrolling;

	/// <summary>
	/// Recomputed on every draw from itemsRect and scrollRect. scrollSize is the largest allowed
	/// scroll offset.
	/// </summary>
	private bool scrollable;

	private float scrollSize;

	private Vector2 scrollPosition = Vector2.zero;

	/// <summary>
	/// currentY is the smoothed offset shown; desiredY is the drag target it eases towards.
	/// </summary>
	private float currentY;

	private float desiredY;

	/// <summary>
	/// menuRect is in screen GUI coordinates. scrollRect is the viewport inside the group, offset
	/// by the style padding. itemsRect is the full height of all visible rows.
	/// </summary>
	private Rect menuRect = kConstants.NULLRECT;

	private Rect scrollRect = kConstants.NULLRECT;

	private Rect itemsRect = kConstants.NULLRECT;

	private Vector2 position = Vector2.zero;

	/// <summary>
	/// ResetUptimeTimer sets both values to 0, so the elapsed idle time equals currentTime.
	/// </summary>
	private float currentTime;

	private float startTime;

	/// <summary>
	/// Set by Show when the menu is already open: the menu fades out and then reopens at
	/// switchToPosition.
	/// </summary>
	private bool isSwitching;

	private Vector2 switchToPosition = Vector2.zero;

	/// <summary>
	/// Last applied values, so Update reacts only when the public fields change.
	/// </summary>
	private int lastMaxItemCount = 5;

	/// <summary>
	/// Row under the last left press. A click fires only if the release lands on this same row.
	/// </summary>
	private PopupMenuItemStruct clickedItem;

	/// <summary>
	/// Last row the pointer was over. It is not cleared when the pointer leaves and is reset only
	/// by ResetPopupMenu.
	/// </summary>
	private PopupMenuItemStruct itemUnder;

	/// <summary>
	/// Lets only one slider change be reported per OnGUI pass, because GUI.changed stays true for
	/// the rest of the pass.
	/// </summary>
	private bool guiChangeHandled;

	private bool lastPopupMenuEnabled = true;

	/// <summary>
	/// Item that holds the language entries. It is created on demand by AddPopupMenuLanguageItem
	/// and later replaced by the real languages item in CreateSubmenuArray.
	/// </summary>
	private PopupMenuItemStruct languagesMenu;

	private bool menuItemsInitInProgress;

	/// <summary>
	/// Keys of the "popupMenu" JSON object and the index of the next one to build. One key is
	/// consumed per frame.
	/// </summary>
	private string[] menuItemJsonDataKeys;

	private int menuItemJsonDataKeyIndex;

	/// <summary>
	/// Widest row in pixels found by UpdateTexts; UpdateMenuRects widens the menu to fit it.
	/// </summary>
	private int maxItemWidth;

	private string tempText;

	/// <summary>
	/// Ascending comparison by order: returns -1, 0 or 1. Used with kUtils.SelectionSort on the
	/// items; the next comparer does the same for submenu entries.
	/// </summary>
	private CompilerGenerated.ItemComparer CompareItemOrders = new CompilerGenerated.ItemComparer((object item1, object item2) => (item1 as PopupMenuItemStruct).order >= (item2 as PopupMenuItemStruct).order ? ((item1 as PopupMenuItemStruct).order <= (item2 as PopupMenuItemStruct).order ? 0 : 1) : (-1));

	private CompilerGenerated.ItemComparer CompareSubmenuItemOrders = new CompilerGenerated.ItemComparer((object item1, object item2) => (item1 as SubmenuItemStruct).order >= (item2 as SubmenuItemStruct).order ? ((item1 as SubmenuItemStruct).order <= (item2 as SubmenuItemStruct).order ? 0 : 1) : (-1));

	public virtual void Awake()
	{
		lastMaxItemCount = maxItemCount;
		lastPopupMenuEnabled = popupMenuEnabled;
		if (!k.service.UsingOnGUI())
		{
			// Outside OnGUI mode the auto-hide timer is off.
			uptime = 0f;
		}
	}

	public virtual void Update()
	{
		if (!initialized)
		{
			// Until initialization ends, each frame only builds the next menu item and does
			// nothing else.
			UpdateMenuItemsArrayInit();
			return;
		}
		foreach (PopupMenuItemStruct popupMenuItemStruct in items)
		{
			popupMenuItemStruct.Update();
		}
		// GetInputAxisY, used for drag scrolling, is read between StoreOldAxes and StoreNewAxes.
		StoreOldAxes();
		if (maxItemCount != lastMaxItemCount)
		{
			lastMaxItemCount = maxItemCount;
			UpdateRects();
		}
		if (k.service.UsingOnGUI())
		{
			if (popupMenuEnabled != lastPopupMenuEnabled)
			{
				lastPopupMenuEnabled = popupMenuEnabled;
				kService.control.SetPopupMenuVisible(popupMenuEnabled, SenderType.Value);
				if (!popupMenuEnabled)
				{
					HideImmediate();
				}
			}
			// The timer runs only while the menu is fully shown and not fading. Example: with
			// uptime 25 and no interaction, Hide is called once currentTime reaches 25.
			if (uptime > 0f && fadingState == GUIFadingState.None)
			{
				currentTime += Time.deltaTime;
				float num2 = currentTime - startTime;
				if (num2 >= uptime)
				{
					Hide();
				}
			}
			if (fadingState != GUIFadingState.None)
			{
				GUIFadingState gUIFadingState = fadingState;
				if (gUIFadingState == GUIFadingState.FadingIn)
				{
					// Both values approach 1 exponentially. They are snapped to exactly 1 once
					// within 0.02, because a lerp on its own never quite reaches the target.
					currentAlpha = Mathf.Lerp(currentAlpha, 1f, Time.deltaTime * popupSpeed);
					currentScale = Mathf.Lerp(currentScale, 1f, Time.deltaTime * popupSpeed);
					if (currentAlpha > 0.98f && Mathf.Abs(1f - currentScale) < 0.02f)
					{
						fadingState = GUIFadingState.None;
						currentAlpha = 1f;
						currentScale = 1f;
					}
				}
				else if (gUIFadingState == GUIFadingState.FadingOut)
				{
					currentAlpha = Mathf.Lerp(currentAlpha, 0f, Time.deltaTime * popupSpeed);
					currentScale = Mathf.Lerp(currentScale, popupScale, Time.deltaTime * popupSpeed);
					if (currentAlpha < 0.02f && Mathf.Abs(popupScale - currentScale) < 0.02f)
					{
						// Copied before HideImmediate because ResetPopupMenu, run from OnDisable,
						// clears both. Show then finds the menu disabled and opens it fresh at the
						// saved position.
						bool flag = isSwitching;
						Vector2 vector = switchToPosition;
						HideImmediate();
						if (flag)
						{
							Show(vector);
						}
					}
				}
			}
		}
		// Content that fits needs no offset, so a stale offset from an earlier, longer list is
		// dropped.
		if (!scrollable)
		{
			desiredY = 0f;
			currentY = 0f;
		}
		// Drag scrolling starts only on a left press over the menu in a frame with no wheel
		// movement. Wheel scrolling is handled by the scroll view itself.
		if (!canScroll && Input.GetAxis("Mouse ScrollWheel") == 0f && Input.GetButtonDown("Fire1") && IsPositionOverMenu(Input.mousePosition))
		{
			canScroll = true;
		}
		if (canScroll)
		{
			float num3 = 0f;
			// Pointer motion times scrollSpeed moves the target offset. Any real motion hides an
			// open submenu, and holding the button over the menu keeps resetting the idle timer.
			if (Input.GetButton("Fire1") && scrollable && IsPositionOverMenu(Input.mousePosition))
			{
				num3 = GetInputAxisY();
				desiredY += num3 * scrollSpeed;
				if (num3 != 0f)
				{
					isScrolling = true;
					if (kService.submenu.enabled)
					{
						kService.submenu.Hide();
					}
				}
				ResetUptimeTimer();
			}
			// Within 1 px the offset snaps to the rounded-up target. Otherwise the target is
			// clamped to 0..scrollSize first. Example: scrollSize 100 and desiredY 130 gives a
			// target of 100, which currentY then eases towards.
			if (Mathf.Abs(currentY - desiredY) < 1f)
			{
				currentY = Mathf.Ceil(desiredY);
			}
			else
			{
				desiredY = Mathf.Clamp(desiredY, 0f, scrollSize);
				currentY = ((scrollDamping <= 0f) ? desiredY : Mathf.Lerp(currentY, desiredY, Time.deltaTime * scrollDamping));
			}
			scrollPosition.y = currentY;
			// Hover and click handling resume once the offset is within scrollThreshold of its
			// target.
			if (isScrolling && Mathf.Abs(currentY - desiredY) < scrollThreshold)
			{
				isScrolling = false;
			}
		}
		StoreNewAxes();
	}

	public override void Initialize()
	{
		// Only the key list is prepared here. The items themselves are built one per frame by
		// UpdateMenuItemsArrayInit.
		base.Initialize();
		if (!initialized)
		{
			CreateItemsArray();
		}
	}

	public virtual void Show(Vector2 _position)
	{
		// Nothing opens while kGlobals.screenshot is set. Icons are refreshed even when the menu
		// is disabled.
		if (kGlobals.screenshot)
		{
			return;
		}
		UpdateIcons();
		if (!popupMenuEnabled)
		{
			return;
		}
		if (enabled)
		{
			// Already open: fade out first; Update reopens the menu at this position once the
			// fade-out ends.
			switchToPosition = _position;
			isSwitching = true;
			Hide();
		}
		else
		{
			position = _position;
			// Starts transparent and at popupScale so Update can fade it in. UpdateRects may move
			// position to keep the menu on screen.
			currentAlpha = 0f;
			currentScale = popupScale;
			fadingState = GUIFadingState.FadingIn;
			ResetUptimeTimer();
			UpdateRects();
			SetEnabled(enable: true);
			k.events.DoPopupMenuShow();
		}
	}

	public virtual void Hide()
	{
		// Only starts the fade-out, and hides an open submenu. The component is disabled later by
		// HideImmediate, which Update calls when the fade completes.
		if (enabled)
		{
			fadingState = GUIFadingState.FadingOut;
			if (k.submenu.enabled)
			{
				k.submenu.Hide();
			}
		}
	}

	public virtual void HideImmediate()
	{
		// Runs even if the menu is already closed, so the hide event can be raised more than once.
		kService.submenu.HideImmediate();
		SetEnabled(enable: false);
		kService.events.DoPopupMenuHide();
	}

	/// <summary>
	/// Linear, case-sensitive search by id. Returns the first match, or null if no item has that
	/// id.
	/// </summary>
	public virtual PopupMenuItemStruct GetItem(string id)
	{
		PopupMenuItemStruct result = null;
		int i = 0;
		for (PopupMenuItemStruct[] array = items; i < array.Length; i++)
		{
			PopupMenuItemStruct popupMenuItemStruct = array[i];
			if (kUtils.StringsEqual(id, popupMenuItemStruct.id, caseSensitive: true)
			)
			{
				result = popupMenuItemStruct;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the "popupMenu" entry whose key exactly matches id. Returns null when the section or
	/// key is missing, and also when enumeration throws, since the exception is swallowed.
	/// </summary>
	public virtual JsonData GetItemData(JsonData jsonData, string id)
	{
		JsonData result = null;
		if (kJson.JsonContainsKey(jsonData, "popupMenu"))
		{
			try
			{
				JsonData jsonData2 = jsonData["popupMenu"];
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(jsonData2);
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, JsonData> keyValuePair = (KeyValuePair<string, JsonData>)enumerator.Current;
					JsonData value = keyValuePair.Value;
					UnityRuntimeServices.Update(enumerator, keyValuePair);
					string key = keyValuePair.Key;
					UnityRuntimeServices.Update(enumerator, keyValuePair);
					if (kUtils.StringsEqual(id, key, caseSensitive: true)
					)
					{
						result = value;
						break;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		return result;
	}

	/// <summary>
	/// The Set/Get pairs below do nothing when the id is unknown. The getters then return "",
	/// false, 0 or null.
	/// </summary>
	public virtual void SetItemText(string id, string text)
	{
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			item.SetText(text);
		}
	}

	public virtual string GetItemText(string id)
	{
		string result = string.Empty;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			result = item.label.GetText();
		}
		return result;
	}

	public virtual void SetItemAltText(string id, string altText)
	{
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			item.SetAltText(altText);
		}
	}

	public virtual string GetItemAltText(string id)
	{
		string result = string.Empty;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			result = item.altLabel.GetText();
		}
		return result;
	}

	public virtual void SetItemVisible(string id, bool visible)
	{
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			// A change in visibility changes the visible row count and the widest label, so the
			// layout and widths are recomputed.
			item.SetVisible(visible);
			UpdateRects();
			UpdateTexts();
		}
	}

	public virtual bool GetItemVisible(string id)
	{
		bool result = false;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			result = item.visible;
		}
		return result;
	}

	public virtual void SetItemState(string id, bool state)
	{
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			item.SetState(state);
		}
	}

	public virtual bool GetItemState(string id)
	{
		bool result = false;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			result = item.GetState();
		}
		return result;
	}

	public virtual void SetItemSliderValue(string id, float value)
	{
		PopupMenuItemStruct item = GetItem(id);
		// Slider values are read and written only for Slider items; other types are ignored and
		// read as 0.
		if (item != null && item.type == PopupMenuItemType.Slider)
		{
			item.SetSliderValue(value);
		}
	}

	public virtual float GetItemSliderValue(string id)
	{
		float result = 0f;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null && item.type == PopupMenuItemType.Slider)
		{
			result = item.sliderValue;
		}
		return result;
	}

	public virtual void SetItemIcon(string id, Texture2D texture, bool _state)
	{
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			item.SetIcon(texture, _state);
		}
	}

	public virtual Texture2D GetItemIcon(string id, bool _state)
	{
		Texture2D result = null;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null)
		{
			// _state picks the texture for the on state (true) or the off state (false).
			result = (_state ? item.iconEnabled : item.iconDisabled);
		}
		return result;
	}

	public virtual int GetVisibleItemsCount()
	{
		int num = 0;
		int i = 0;
		for (PopupMenuItemStruct[] array = items; i < array.Length; i++)
		{
			if (array[i].visible)
			{
				num++;
			}
		}
		return num;
	}

	public virtual Vector2 GetPosition()
	{
		return position;
	}

	public virtual Vector2 GetScrollPosition()
	{
		return scrollPosition;
	}

	public virtual Rect GetRect()
	{
		return menuRect;
	}

	public virtual PopupMenuItemStruct GetItemUnder()
	{
		return itemUnder;
	}

	public virtual bool IsMouseOverMenu()
	{
		bool result = enabled;
		if (result)
		{
			// The mouse position goes through kUtils.ReverseY before the test because menuRect is
			// in GUI coordinates.
			result = menuRect.Contains(kUtils.ReverseY(Input.mousePosition));
		}
		return result;
	}

	public virtual bool IsTouchOverMenu()
	{
		bool result = enabled;
		if (result)
		{
			// Uses the most recent touch and returns false when there are no touches.
			result = Input.touchCount > 0;
		}
		if (result)
		{
			result = menuRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
		}
		return result;
	}

	public virtual void ResetUptimeTimer()
	{
		startTime = 0f;
		currentTime = 0f;
	}

	public virtual void UpdateTexts()
	{
		// Nothing happens until a skin is available. For each item, loads the localized text for
		// the current language, or "..." if none exists, and records the widest visible row.
		GUISkin gUISkin = k.skinManager.GetCurrentGUISkin();
		if (gUISkin != null)
		{
			maxItemWidth = 0;
			GUIStyle style = gUISkin.GetStyle("Popup Menu Item Label");
			GUIStyle style2 = gUISkin.GetStyle("Popup Menu Item Icon");
			GUIStyle style3 = gUISkin.GetStyle("Popup Menu Item Submenu Icon");
			int i = 0;
			for (PopupMenuItemStruct[] array = items; i < array.Length; i++)
			{
				PopupMenuItemStruct popupMenuItemStruct = array[i];
				JsonData itemData = GetItemData(kData.language.service, popupMenuItemStruct.id);
				if (itemData != null)
				{
					popupMenuItemStruct.SetText(kJson.JsonToString(itemData["text"]));
					if (style != null && popupMenuItemStruct.visible)
					{
						// Row width = label width + icon width + both icon margins + submenu arrow
						// width. Example: label 120, icon 24, margins 4 and 4, arrow 16 gives 168.
						// Items without language data leave the width unchanged.
						maxItemWidth = (int)Mathf.Max((float)maxItemWidth, style.CalcSize(new GUIContent(kJson.JsonToString(itemData["text"]))).x + style2.fixedWidth + style2.margin.right + style2.margin.left + (popupMenuItemStruct.hasSubmenu ? style3.fixedWidth : 0f));
					}
					if (kJson.JsonContainsKey(itemData, "altText"))
					{
						popupMenuItemStruct.SetAltText(kJson.JsonToString(itemData["altText"]));
					}
				}
				else
				{
					popupMenuItemStruct.SetText(kConstants.STRING_TRIPLE_DOTS);
					popupMenuItemStruct.SetAltText(kConstants.STRING_TRIPLE_DOTS);
				}
				// The languages submenu keeps its captions from LanguageStruct, so it is skipped.
				// The texts submenu is rebuilt from the font-size list, and every other submenu is
				// localized entry by entry.
				if (popupMenuItemStruct.hasSubmenu && !kUtils.StringsEqual(popupMenuItemStruct.id, kConstants.SMI_ID_LANGUAGES, caseSensitive: true)
				)
				{
					if (!kUtils.StringsEqual(popupMenuItemStruct.id, kConstants.SMI_ID_TEXTS, caseSensitive: true)
					)
					{
						int j = 0;
						for (SubmenuItemStruct[] array2 = popupMenuItemStruct.submenu; j < array2.Length; j++)
						{
							SubmenuItemStruct submenuItemStruct = array2[j];
							JsonData itemData2 = kService.submenu.GetItemData(kData.language.service, popupMenuItemStruct.id, submenuItemStruct.id);
							if (itemData2 != null)
							{
								submenuItemStruct.SetText(kJson.JsonToString(itemData2["text"]));
								if (kJson.JsonContainsKey(itemData2, "altText"))
								{
									submenuItemStruct.SetAltText(kJson.JsonToString(itemData2["altText"]));
								}
							}
							else
							{
								submenuItemStruct.SetText(kConstants.STRING_TRIPLE_DOTS);
								submenuItemStruct.SetAltText(kConstants.STRING_TRIPLE_DOTS);
							}
						}
					}
					else
					{
						// Emptied before rebuilding, so the submenu ends up with exactly one entry
						// per font size in settings/fontSizes, in list order.
						popupMenuItemStruct.submenu = new SubmenuItemStruct[0];
						if (kJson.JsonContainsKey(kData.service, "settings/fontSizes"))
						{
							JsonData jsonData = kData.service["settings"]["fontSizes"];
							while (popupMenuItemStruct.submenu.Length < jsonData.Count)
							{
								popupMenuItemStruct.submenu = (SubmenuItemStruct[])Runtime.RuntimeServices.AddArrays(typeof(SubmenuItemStruct), popupMenuItemStruct.submenu, new SubmenuItemStruct[1]
								{
									new SubmenuItemStruct()
								});
							}
							for (int j = 0; j < jsonData.Count; j++)
							{
								int num = kJson.JsonToInt(jsonData[j]);
								popupMenuItemStruct.submenu[j].id = Runtime.RuntimeServices.op_Addition(kConstants.SMI_PREFIX_TEXTS, (object)num);
								// When k.data exists the number is converted with
								// kConverter.TextToRTL before the measure string is appended;
								// otherwise the raw number is used.
								tempText = Runtime.RuntimeServices.op_Addition(((object)k.data == null) ? ((object)num) : kConverter.TextToRTL(Runtime.RuntimeServices.op_Addition(string.Empty, (object)num)), kConstants.SMI_TEXTS_MEASURE);
								popupMenuItemStruct.submenu[j].SetText(tempText);
								// The number is converted above; SetText's conversion would move the measure in front of it.
								popupMenuItemStruct.submenu[j].label.SetText(tempText);
								popupMenuItemStruct.submenu[j].data = num;
								popupMenuItemStruct.submenu[j].type = SubmenuItemType.Common;
								popupMenuItemStruct.submenu[j].order = j;
								popupMenuItemStruct.submenu[j].visible = true;
								popupMenuItemStruct.submenu[j].parent = popupMenuItemStruct;
								popupMenuItemStruct.submenu[j].SetDefaultIcons();
							}
						}
					}
				}
			}
		}
	}

	public virtual void UpdateRects()
	{
		// Order matters here. The row count comes first, since it may move position.y. The menu
		// rects use that count. Item rects are cleared so the next draw records them again.
		// KeepOnScreen clamps the menu and writes back position. Finally the submenu is laid out
		// against the new menu.
		currentItemCount = CalcMaxItemCount();
		UpdateMenuRects();
		UpdateItemsRects();
		KeepOnScreen();
		k.submenu.UpdateRects();
	}

	public virtual void UpdateIcons()
	{
		int i = 0;
		for (PopupMenuItemStruct[] array = items; i < array.Length; i++)
		{
			PopupMenuItemStruct popupMenuItemStruct = array[i];
			// Texts entries get default icons. Language entries get the language flag on both
			// sides. All other entries reload their own icons.
			popupMenuItemStruct.ReloadIcons();
			if (popupMenuItemStruct.hasSubmenu)
			{
				int j = 0;
				for (SubmenuItemStruct[] array2 = popupMenuItemStruct.submenu; j < array2.Length; j++)
				{
					SubmenuItemStruct submenuItemStruct = array2[j];
					if (kUtils.StringsEqual(popupMenuItemStruct.id, kConstants.SMI_ID_TEXTS, caseSensitive: true)
					)
					{
						submenuItemStruct.SetDefaultIcons();
						continue;
					}
					if (kUtils.StringsEqual(popupMenuItemStruct.id, kConstants.SMI_ID_LANGUAGES, caseSensitive: true)
					)
					{
						LanguageStruct languageStruct = submenuItemStruct.data as LanguageStruct;
						submenuItemStruct.SetDefaultIcons();
						submenuItemStruct.SetIconLeft(languageStruct.flags.icon, true);
						submenuItemStruct.SetIconRight(languageStruct.flags.icon, true);
						continue;
					}
					submenuItemStruct.ReloadIcons();
				}
			}
			// The text-mode item's state is synced with kGlobals.textMode.
			if (kUtils.StringsEqual(popupMenuItemStruct.id, kConstants.PMI_ID_TEXTMODE, caseSensitive: true)
			)
			{
				k.control.UpdatePopupMenuTextMode(kGlobals.textMode);
			}
		}
	}

	public virtual void ResetLanguages()
	{
		int i = 0;
		for (PopupMenuItemStruct[] array = items; i < array.Length; i++)
		{
			PopupMenuItemStruct popupMenuItemStruct = array[i];
			if (kUtils.StringsEqual(popupMenuItemStruct.id, kConstants.SMI_ID_LANGUAGES, caseSensitive: true)
			)
			{
				int j = 0;
				for (SubmenuItemStruct[] submenu = popupMenuItemStruct.submenu; j < submenu.Length; j++)
				{
					SubmenuItemStruct submenuItemStruct = submenu[j];
					// Language entries show two icons only while the secondary language is
					// visible.
					submenuItemStruct.type = ((!kGlobals.secondaryLanguageVisible) ? SubmenuItemType.Common : SubmenuItemType.DoubleIcon);
				}
			}
		}
	}

	private void UpdateMenuItemsArrayInit()
	{
		// Builds the item for one key per frame. Items whose id matches the languages id are not
		// registered with guiTextDataManager.
		if (menuItemsInitInProgress)
		{
			JsonData jsonData = kData.service["popupMenu"];
			if (jsonData != null && menuItemJsonDataKeyIndex < menuItemJsonDataKeys.Length)
			{
				PopupMenuItemStruct popupMenuItemStruct = new PopupMenuItemStruct();
				popupMenuItemStruct.JsonToObject(menuItemJsonDataKeys[menuItemJsonDataKeyIndex], jsonData[menuItemJsonDataKeys[menuItemJsonDataKeyIndex]]);
				if (!kUtils.StringsEqual(popupMenuItemStruct.id, kConstants.SMI_ID_LANGUAGES, caseSensitive: true)
				)
				{
					k.guiTextDataManager.popupMenu.AddItem(popupMenuItemStruct);
				}
				items = (PopupMenuItemStruct[])Runtime.RuntimeServices.AddArrays(typeof(PopupMenuItemStruct), items, new PopupMenuItemStruct[1]
				{
					popupMenuItemStruct
				});
				CreateSubmenuArray(popupMenuItemStruct, jsonData[menuItemJsonDataKeys[menuItemJsonDataKeyIndex]]);
				menuItemJsonDataKeyIndex++;
			}
			else
			{
				// Runs once all keys are used, or if the "popupMenu" data is missing at this
				// point. The menu starts hidden, items are sorted by order, and texts and widths
				// are loaded before initialization ends.
				SetEnabled(enable: false);
				if (items.Length > 0)
				{
					kUtils.SelectionSort(items, CompareItemOrders);
				}
				UpdateTexts();
				menuItemsInitInProgress = false;
				EndInitialization();
			}
		}
	}

	private void CreateItemsArray()
	{
		// With no "popupMenu" key the item list stays empty and the build flag is never set.
		items = new PopupMenuItemStruct[0];
		if (!kJson.JsonContainsKey(kData.service, "popupMenu"))
		{
			return;
		}
		JsonData jsonData = kData.service["popupMenu"];
		if (jsonData != null)
		{
			menuItemJsonDataKeys = new string[0];
			menuItemJsonDataKeyIndex = 0;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(jsonData);
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, JsonData> keyValuePair = (KeyValuePair<string, JsonData>)enumerator.Current;
				// Keys are collected in the JSON object's enumeration order; the final order comes
				// from sorting by each item's order value.
				menuItemJsonDataKeys = (string[])Runtime.RuntimeServices.AddArrays(typeof(string), menuItemJsonDataKeys, new string[1]
				{
					keyValuePair.Key
				});
				UnityRuntimeServices.Update(enumerator, keyValuePair);
			}
			menuItemsInitInProgress = true;
		}
	}

	private void CreateSubmenuArray(PopupMenuItemStruct item, JsonData itemJsonData)
	{
		int num = 0;
		item.submenu = new SubmenuItemStruct[0];
		// The submenu is filled from one of three sources: the font-size list for the texts item,
		// the entries already collected in languagesMenu for the languages item, or the item's
		// "submenu" JSON for the text-mode item when it is not a slider. Any other item gets no
		// submenu.
		if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_TEXTS, caseSensitive: true)
		)
		{
			if (kJson.JsonContainsKey(kData.service, "settings/fontSizes"))
			{
				JsonData jsonData = kData.service["settings"]["fontSizes"];
				// The order of each font-size entry is its list index, so the later sort keeps the
				// list order.
				for (num = 0; num < jsonData.Count; num++)
				{
					int num2 = kJson.JsonToInt(jsonData[num]);
					SubmenuItemStruct submenuItemStruct = new SubmenuItemStruct();
					submenuItemStruct.id = Runtime.RuntimeServices.op_Addition(kConstants.SMI_PREFIX_TEXTS, (object)num2);
					tempText = Runtime.RuntimeServices.op_Addition(((object)k.data == null) ? ((object)num2) : kConverter.TextToRTL(Runtime.RuntimeServices.op_Addition(string.Empty, (object)num2)), kConstants.SMI_TEXTS_MEASURE);
					submenuItemStruct.SetText(tempText);
					submenuItemStruct.label.SetText(tempText);
					submenuItemStruct.data = num2;
					submenuItemStruct.type = SubmenuItemType.Common;
					submenuItemStruct.order = num;
					submenuItemStruct.visible = true;
					submenuItemStruct.parent = item;
					submenuItemStruct.SetDefaultIcons();
					k.guiTextDataManager.popupMenu.AddSubMenuItem(item, submenuItemStruct);
					item.submenu = (SubmenuItemStruct[])Runtime.RuntimeServices.AddArrays(typeof(SubmenuItemStruct), item.submenu, new SubmenuItemStruct[1]
					{
						submenuItemStruct
					});
				}
			}
		}
		else
		{
			if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_LANGUAGES, caseSensitive: true)
			)
			{
				// Entries added earlier by AddPopupMenuLanguageItem are moved across. Then this
				// item becomes languagesMenu, so later additions land here. If no languages were
				// added beforehand, this item keeps an empty submenu.
				if (languagesMenu != null)
				{
					int i = 0;
					for (SubmenuItemStruct[] submenu = languagesMenu.submenu; i < submenu.Length; i++)
					{
						SubmenuItemStruct submenuItemStruct2 = submenu[i];
						k.guiTextDataManager.popupMenu.AddSubMenuItem(item, submenuItemStruct2);
						item.submenu = (SubmenuItemStruct[])Runtime.RuntimeServices.AddArrays(typeof(SubmenuItemStruct), item.submenu, new SubmenuItemStruct[1]
						{
							submenuItemStruct2
						});
					}
					languagesMenu = item;
				}
			}
			else if (kUtils.StringsEqual(item.id, kConstants.PMI_ID_TEXTMODE, caseSensitive: true)
				&& kJson.JsonContainsKey(itemJsonData, "submenu")
				&& item.type != PopupMenuItemType.Slider
			)
			{
				JsonData jsonData2 = itemJsonData["submenu"];
				if (jsonData2 != null)
				{
					IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(jsonData2);
					while (enumerator.MoveNext())
					{
						KeyValuePair<string, JsonData> keyValuePair = (KeyValuePair<string, JsonData>)enumerator.Current;
						SubmenuItemStruct submenuItemStruct3 = new SubmenuItemStruct();
						submenuItemStruct3.JsonToObject(keyValuePair.Key, keyValuePair.Value);
						UnityRuntimeServices.Update(enumerator, keyValuePair);
						submenuItemStruct3.parent = item;
						k.guiTextDataManager.popupMenu.AddSubMenuItem(item, submenuItemStruct3);
						item.submenu = (SubmenuItemStruct[])Runtime.RuntimeServices.AddArrays(typeof(SubmenuItemStruct), item.submenu, new SubmenuItemStruct[1]
						{
							submenuItemStruct3
						});
					}
				}
			}
		}
		// hasSubmenu is set only when at least one entry exists; the entries are then sorted by
		// order.
		if (item.submenu.Length > 0)
		{
			item.hasSubmenu = true;
			kUtils.SelectionSort(item.submenu, CompareSubmenuItemOrders);
		}
	}

	public virtual PopupMenuItemStruct GetLanguagesMenu()
	{
		return languagesMenu;
	}

	protected virtual void CreateLanguagesMenu()
	{
		languagesMenu = new PopupMenuItemStruct();
		languagesMenu.id = kConstants.SMI_ID_LANGUAGES;
	}

	/// <summary>
	/// Finds the first language in kData.languages with this id and adds it. Unknown ids are
	/// ignored.
	/// </summary>
	public virtual void AddPopupMenuLanguageItem(string languageId)
	{
		int num = 0;
		while (true)
		{
			if (num < kData.languages.Length)
			{
				if (kData.languages[num].id == languageId)
				{
					AddPopupMenuLanguageItem(kData.languages[num]);
					break;
				}
				num++;
				continue;
			}
			break;
		}
	}

	public virtual void AddPopupMenuLanguageItem(LanguageStruct language)
	{
		// Creates the holder item if no languages item exists yet. An entry whose id (language
		// prefix plus language id) already exists is not added again.
		if (languagesMenu == null)
		{
			CreateLanguagesMenu();
		}
		bool flag = false;
		int i = 0;
		while (true)
		{
			if (i < languagesMenu.submenu.Length)
			{
				if (languagesMenu.submenu[i].id == Runtime.RuntimeServices.op_Addition(kConstants.SMI_PREFIX_LANGUAGES, language.id))
				{
					flag = true;
					break;
				}
				i++;
				continue;
			}
			break;
		}
		if (!flag)
		{
			// The language icon and the submenu layout are refreshed before the new entry is
			// appended, which is done unsorted at the end.
			k.skinManager.UpdateLanguageIcon(language.id);
			UpdateIcons();
			k.submenu.UpdateRects();
			SubmenuItemStruct submenuItemStruct = new SubmenuItemStruct();
			submenuItemStruct.id = Runtime.RuntimeServices.op_Addition(kConstants.SMI_PREFIX_LANGUAGES, language.id);
			submenuItemStruct.label.SetText(language.caption);
			submenuItemStruct.label.SetRawText(string.Empty);
			submenuItemStruct.data = language;
			submenuItemStruct.type = SubmenuItemType.DoubleIcon;
			submenuItemStruct.order = language.order;
			// The default language is always visible, even when its own visible flag is false.
			submenuItemStruct.visible = language.visible || kUtils.StringsEqual(language.id, kData.defaultLanguage);
			submenuItemStruct.parent = languagesMenu;
			submenuItemStruct.SetDefaultIcons();
			submenuItemStruct.SetIconLeft(language.flags.icon, true);
			submenuItemStruct.SetIconRight(language.flags.icon, true);
			languagesMenu.submenu = (SubmenuItemStruct[])Runtime.RuntimeServices.AddArrays(typeof(SubmenuItemStruct), languagesMenu.submenu, new SubmenuItemStruct[1]
			{
				submenuItemStruct
			});
		}
	}

	private void KeepOnScreen()
	{
		// Each axis is clamped separately, with the left and top edges checked first. Example:
		// screen right 800, no offsets, width 200, x 700 gives x = 600. The result is written back
		// to position.
		if (menuRect.x < kScreen.rect.left + (float)alignOffset.left)
		{
			menuRect.x = kScreen.rect.left + (float)alignOffset.left;
		}
		else if (menuRect.x + menuRect.width > kScreen.rect.right - (float)alignOffset.right)
		{
			menuRect.x = kScreen.rect.right - (float)alignOffset.right - menuRect.width;
		}
		if (menuRect.y < kScreen.rect.top + (float)alignOffset.top)
		{
			menuRect.y = kScreen.rect.top + (float)alignOffset.top;
		}
		else if (menuRect.y + menuRect.height > kScreen.rect.bottom - (float)alignOffset.bottom)
		{
			menuRect.y = kScreen.rect.bottom - (float)alignOffset.bottom - menuRect.height;
		}
		position = new Vector2(menuRect.x, menuRect.y);
	}

	private void UpdateMenuRects()
	{
		GUISkin gUISkin = kService.skinManager.GetCurrentGUISkin();
		// Needs the current skin. Rows shown = min(visible items, row cap). Height = rows × item
		// height + (rows − 1) × separator height + vertical padding. Example: 3 rows of 30,
		// separators of 2, padding 5 and 5 gives 90 + 4 + 10 = 104.
		if (gUISkin)
		{
			GUIStyle style = gUISkin.GetStyle("Popup Menu");
			GUIStyle style2 = gUISkin.GetStyle("Popup Menu Item");
			GUIStyle style3 = gUISkin.GetStyle("Popup Menu Separator");
			int num = style.padding.left + style.padding.right;
			int num2 = style.padding.top + style.padding.bottom;
			int visibleItemsCount = GetVisibleItemsCount();
			int num3 = (visibleItemsCount >= currentItemCount) ? currentItemCount : visibleItemsCount;
			menuRect = new Rect(position.x, position.y, Mathf.Max(style2.fixedWidth, (float)maxItemWidth) + (float)num, style2.fixedHeight * (float)num3 + style3.fixedHeight * (float)(num3 - 1) + (float)num2);
			scrollRect = new Rect(style.padding.left, style.padding.top, menuRect.width - (float)num, menuRect.height - (float)num2);
			// itemsRect covers all visible rows, not only the capped ones; the difference from
			// scrollRect decides whether the content scrolls.
			itemsRect = new Rect(0f, 0f, Mathf.Max(style2.fixedWidth, menuRect.width), style2.fixedHeight * (float)visibleItemsCount + style3.fixedHeight * (float)(visibleItemsCount - 1));
		}
	}

	private void UpdateItemsRects()
	{
		int i = 0;
		for (PopupMenuItemStruct[] array = items; i < array.Length; i++)
		{
			PopupMenuItemStruct popupMenuItemStruct = array[i];
			// Clears each cached rect; GUIDrawItem stores the new rect the first time it draws the
			// row.
			popupMenuItemStruct.ResetRect();
		}
	}

	private int CalcMaxItemCount()
	{
		int num = maxItemCount;
		if (maxItemCountFitsToScreen)
		{
			GUISkin gUISkin = kService.skinManager.GetCurrentGUISkin();
			if (gUISkin)
			{
				GUIStyle style = gUISkin.GetStyle("Popup Menu");
				GUIStyle style2 = gUISkin.GetStyle("Popup Menu Item");
				GUIStyle style3 = gUISkin.GetStyle("Popup Menu Separator");
				// Rows that fit = available height ÷ (item height + separator height), using
				// integer division. Example: 720 − 10 padding − 0 offsets = 710, and 710 ÷ 32 = 22
				// rows. A positive maxItemCount caps the result.
				int num2 = kScreen.rect.height - (style.padding.top + style.padding.bottom) - (alignOffset.top + alignOffset.bottom);
				int num3 = (int)(style2.fixedHeight + style3.fixedHeight);
				num = (int)Mathf.Floor(num2 / num3);
				if (maxItemCount > 0 && num > maxItemCount)
				{
					num = maxItemCount;
				}
				// With no cap and too many rows, the menu is moved to the screen bottom;
				// KeepOnScreen then pulls it up so it sits against the bottom edge.
				if (maxItemCount == 0 && num < GetVisibleItemsCount())
				{
					position.y = kScreen.rect.bottom;
				}
			}
		}
		return num;
	}

	private bool IsPositionOverMenu(Vector2 _position)
	{
		return menuRect.Contains(kUtils.ReverseY(_position));
	}

	public virtual void OnGUI()
	{
		// Nothing is drawn before initialization ends or outside OnGUI mode.
		if (!initialized)
		{
			return;
		}
		if (k.service.UsingOnGUI())
		{
			guiChangeHandled = false;
			bool isRTL = kService.data.IsRightToLeft();
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_POPUPMENU;
			Color color = GUI.color;
			color.a = currentAlpha;
			GUI.color = color;
			// The fade values become GUI alpha and a scale around the menu centre, which gives the
			// grow and shrink effect.
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, new Vector2(menuRect.x + menuRect.width / 2f, menuRect.y + menuRect.height / 2f));
			GUI.BeginGroup(menuRect, string.Empty, "Popup Menu");
			GUIDrawItems(isRTL, Event.current);
			GUI.EndGroup();
			// Shadows are drawn after the group ends because they use screen coordinates from
			// menuRect.
			if (scrollable)
			{
				GUIDrawScrollShadows(isRTL, Event.current);
			}
			// Input events inside the menu are consumed so controls beneath it do not react.
			// Layout and repaint events are left alone.
			if (Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && menuRect.Contains(Event.current.mousePosition))
			{
				Event.current.Use();
			}
			// GUI alpha is set back to 1 so later GUI drawing is not faded.
			Color color3 = GUI.color;
			color3.a = 1f;
			GUI.color = color3;
		}
	}

	private void GUIDrawItems(bool isRTL, Event _event)
	{
		GUIStyle style = GUI.skin.GetStyle("Popup Menu Item");
		GUIStyle style2 = GUI.skin.GetStyle("Popup Menu Separator");
		// The scroll view has no scrollbars; wheel input moves it and drag input moves it through
		// scrollPosition. Hidden items take no row, so visible rows pack together, each followed
		// by a separator.
		scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, itemsRect, GUIStyle.none, GUIStyle.none);
		int num = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].visible)
			{
				Rect rect = new Rect(0f, (style.fixedHeight + style2.fixedHeight) * (float)num, scrollRect.width, style.fixedHeight);
				GUIDrawItem(items[i], rect, isRTL, _event);
				GUI.Box(new Rect(0f, rect.y + rect.height, rect.width, style2.fixedHeight), string.Empty, style2);
				num++;
			}
		}
		GUI.EndScrollView();
		// These values feed Update's clamping on the next frame.
		scrollable = (itemsRect.height > scrollRect.height);
		scrollSize = itemsRect.height - scrollRect.height;
		if (scrollSize < 0f)
		{
			scrollSize = 0f;
		}
		if (canScroll)
		{
			// A control that used the event, such as a slider, takes the press, so drag scrolling
			// stops.
			canScroll = scrollable && _event.type != EventType.Used;
		}
		if (scrollable && _event.type == EventType.Used)
		{
			if (kService.submenu.enabled)
			{
				kService.submenu.Hide();
			}
			ResetUptimeTimer();
		}
		if (_event.type == EventType.Used)
		{
			ResetUptimeTimer();
		}
		// When not dragging, the drag values follow the scroll view, so the next drag starts from
		// the current offset.
		if (!canScroll)
		{
			desiredY = scrollPosition.y;
			currentY = scrollPosition.y;
		}
	}

	private void GUIDrawItem(PopupMenuItemStruct item, Rect rect, bool isRTL, Event _event)
	{
		GUIStyle style = GUI.skin.GetStyle("Popup Menu Item Icon");
		GUIStyle style2 = GUI.skin.GetStyle("Popup Menu Item Submenu Icon");
		// Width of the icon slot: icon width plus both margins. The label and slider start after
		// it in left-to-right layout.
		int num = (int)(style.fixedWidth + style.margin.left + style.margin.right);
		// An icon is drawn only when a full on/off texture pair exists. In right-to-left layout
		// the RTL textures are used when present.
		if ((item.iconEnabled && item.iconDisabled) || (item.iconEnabledRTL && item.iconDisabledRTL))
		{
			float x = (float)((!isRTL) ? style.margin.left : (rect.width - style.margin.right - style.fixedWidth));
			Rect position = new Rect(x, rect.y + (rect.height - 2f) / (style.fixedHeight / 2f) + (style.margin.top - style.margin.bottom), style.fixedWidth, style.fixedHeight);
			Texture2D texture2D = ((!isRTL || !(item.iconEnabledRTL != null)) ? item.iconEnabled : item.iconEnabledRTL);
			Texture2D image = (!isRTL || !(item.iconDisabledRTL != null)) ? item.iconDisabled : item.iconDisabledRTL;
			GUI.Box(position, item.GetState() ? texture2D : image, style);
		}
		if (item.rect == kConstants.NULLRECT)
		{
			item.SetRect(rect);
		}
		switch (item.type)
		{
		case PopupMenuItemType.Common:
		{
			GUIStyle style4 = GUI.skin.GetStyle("Popup Menu Item Label");
			Rect position4 = new Rect((float)((!isRTL) ? num : 0), rect.y, rect.width - (float)num, rect.height);
			if (item.hasSubmenu)
			{
				position4.width -= style2.fixedWidth;
			}
			// The shared label style is changed for this row only: active colour when the item is
			// on, and a larger font for Japanese, Chinese or Korean. Both are restored right after
			// the label is drawn.
			Color textColor2 = style4.normal.textColor;
			if (item.GetState())
			{
				style4.normal.textColor = style4.active.textColor;
			}
			int fontSize = style4.fontSize;
			if (kData.language.id == kConstants.LANGUAGE_JA || kData.language.id == kConstants.LANGUAGE_ZH || kData.language.id == kConstants.LANGUAGE_KO)
			{
				style4.fontSize = (int)Mathf.Round(kUtils.IncreaseByPercent(style4.fontSize, kConstants.PM_FONT_PERCENT_JAPAN));
			}
			GUI.Label(position4, item.GetText(), style4);
			style4.normal.textColor = textColor2;
			style4.fontSize = fontSize;
			if (item.hasSubmenu)
			{
				int num2 = (int)(rect.y + rect.height / 2f - style2.fixedHeight / 2f);
				Rect position5 = new Rect(isRTL ? 0f : (rect.width - style2.fixedWidth), num2, style2.fixedWidth, style2.fixedHeight);
				GUI.Box(position5, string.Empty, style2);
			}
			break;
		}
		case PopupMenuItemType.Slider:
		{
			GUIStyle style3 = GUI.skin.GetStyle("Popup Menu Item Slider");
			GUIStyle style5 = GUI.skin.GetStyle("Popup Menu Item Slider Thumb");
			int left;
			if (isRTL)
			{
				left = 0 + style3.margin.left;
			}
			else
			{
				left = num + style3.margin.left;
			}
			int x2 = left;
			float y = rect.y + (rect.height / 2f - style3.fixedHeight / 2f);
			Rect position6 = new Rect(x2, y, rect.width - (float)num - (style3.margin.left + style3.margin.right), style3.fixedHeight);
			// Min and max are swapped in right-to-left layout so the slider fills from the right.
			item.sliderValue = GUI.HorizontalSlider(position6, item.sliderValue, (float)((!isRTL) ? item.sliderMin : item.sliderMax), (float)((!isRTL) ? item.sliderMax : item.sliderMin), style3, style5);
			if (!guiChangeHandled && GUI.changed)
			{
				DoMenuItemChange(item, item.sliderValue);
				guiChangeHandled = true;
			}
			break;
		}
		}
		// During drag scrolling no hover or click is tracked, and any pending press is dropped. A
		// click needs a left press after the scene has started and a release on the same row.
		if (item.rect != kConstants.NULLRECT && !isScrolling)
		{
			if (item.rect.Contains(_event.mousePosition))
			{
				itemUnder = item;
				if (_event.type == EventType.MouseDown && _event.button == 0 && kGlobals.sceneStarted)
				{
					clickedItem = item;
				}
				else if (_event.type == EventType.MouseUp && _event.button == 0 && clickedItem == item)
				{
					DoMenuItemClick(item, _event.mousePosition);
					clickedItem = null;
				}
			}
		}
		else
		{
			clickedItem = null;
		}
	}

	private void GUIDrawScrollShadows(bool isRTL, Event _event)
	{
		GUIStyle style = GUI.skin.GetStyle("Popup Menu Shadow Bottom");
		GUIStyle style2 = GUI.skin.GetStyle("Popup Menu Shadow Top");
		GUIStyle style3 = GUI.skin.GetStyle("Popup Menu Item");
		float a = GUI.color.a;
		Color color = GUI.color;
		// The top shadow's alpha comes from kUtils.NormalizeMinMax of the scroll offset over the
		// first item height; the bottom shadow uses the last item height before the end. Both are
		// multiplied by the fade alpha, and the original alpha is restored afterwards.
		color.a = currentAlpha * kUtils.NormalizeMinMax(scrollPosition.y, 0f, style3.fixedHeight);
		GUI.color = color;
		GUI.Box(new Rect(menuRect.x, menuRect.y, menuRect.width, style2.fixedHeight), string.Empty, style2);
		Color color3 = GUI.color;
		color3.a = currentAlpha * (1f - kUtils.NormalizeMinMax(scrollPosition.y, itemsRect.height - menuRect.height - style3.fixedHeight, itemsRect.height - menuRect.height));
		GUI.color = color3;
		GUI.Box(new Rect(menuRect.x, menuRect.y + menuRect.height - style.fixedHeight, menuRect.width, style.fixedHeight), string.Empty, style);
		Color color5 = GUI.color;
		color5.a = a;
		GUI.color = color5;
	}

	private void DoMenuItemClick(PopupMenuItemStruct item, Vector2 _position)
	{
		// A submenu that belongs to a different item is hidden.
		if (kService.submenu.enabled && !Runtime.RuntimeServices.EqualityOperator(kService.submenu.GetParent(), item))
		{
			kService.submenu.Hide();
		}
		ResetUptimeTimer();
		PopupMenuItemRegion popupMenuItemRegion = PopupMenuItemRegion.None;
		bool isRTL = kService.data.IsRightToLeft();
		GUIStyle style = GUI.skin.GetStyle("Popup Menu Item");
		GUIStyle style2 = GUI.skin.GetStyle("Popup Menu Item Icon");
		int num = (int)(style2.fixedWidth + style2.margin.left + style2.margin.right);
		float x = isRTL ? (item.rect.width - style2.margin.right - style2.fixedHeight) : style2.margin.left;
		float y = item.rect.y;
		float width = style2.fixedWidth;
		Rect rect = new Rect(x, y, width + (float)(isRTL ? style2.margin.left : style2.margin.right), item.rect.height);
		float x2 = (!isRTL) ? num : 0f;
		float y2 = item.rect.y;
		float width2 = item.rect.width - (float)num;
		Rect rect2 = new Rect(x2, y2, width2 + (float)(isRTL ? style2.margin.left : 0), item.rect.height);
		Rect rect3 = new Rect((!isRTL) ? (item.rect.width - kConstants.PM_SUBMENU_CLICK_WIDTH) : 0f, item.rect.y, (float)kConstants.PM_SUBMENU_CLICK_WIDTH, item.rect.height);
		// Regions are tested in this order: icon first, then the submenu strip at the trailing
		// edge, then the label. The icon wins where areas overlap, and the strip wins over the
		// label. A click outside every region raises no event.
		if (rect.Contains(_position))
		{
			popupMenuItemRegion = PopupMenuItemRegion.Icon;
		}
		else if (item.hasSubmenu && item.type == PopupMenuItemType.Common && rect3.Contains(_position))
		{
			popupMenuItemRegion = PopupMenuItemRegion.SubmenuIcon;
		}
		else if (item.type == PopupMenuItemType.Common && rect2.Contains(_position))
		{
			popupMenuItemRegion = PopupMenuItemRegion.Label;
		}
		if (popupMenuItemRegion != PopupMenuItemRegion.None)
		{
			kService.events.DoPopupMenuItemClick(item, popupMenuItemRegion);
		}
	}

	private void DoMenuItemChange(PopupMenuItemStruct item, float value)
	{
		if (kService.submenu.enabled && !Runtime.RuntimeServices.EqualityOperator(kService.submenu.GetParent(), item))
		{
			kService.submenu.Hide();
		}
		ResetUptimeTimer();
		// Only slider items raise a change event.
		if (item.type == PopupMenuItemType.Slider)
		{
			kService.events.DoPopupMenuItemChange(item, value);
		}
	}

	public virtual void OnDisable()
	{
		// Disabling always clears the transient state. The menu button bar is shown again only
		// when the scene is running, the button is enabled, VR is off and no draw mode is queued.
		ResetPopupMenu();
		if (initialized && kGlobals.sceneStarted && kGlobals.menuButtonVisible && !kGlobals.vr && !k.drawTool.GetQueuedDrawMode())
		{
			k.menuButtonBar.Show();
		}
	}

	/// <summary>
	/// Clears animation, scroll, layout and interaction state. The items, their texts and the
	/// public settings are left unchanged.
	/// </summary>
	public virtual void ResetPopupMenu()
	{
		ResetUptimeTimer();
		canScroll = false;
		isScrolling = false;
		scrollable = false;
		desiredY = 0f;
		currentY = 0f;
		scrollPosition = Vector2.zero;
		currentAlpha = 1f;
		currentScale = 1f;
		position = Vector2.zero;
		currentItemCount = 0;
		menuRect = kConstants.NULLRECT;
		scrollRect = kConstants.NULLRECT;
		itemsRect = kConstants.NULLRECT;
		fadingState = GUIFadingState.None;
		isSwitching = false;
		switchToPosition = Vector2.zero;
		clickedItem = null;
		itemUnder = null;
	}

	public virtual void OnScreenResize(object[] _params)
	{
		// Layout is recomputed only while the menu is open.
		if (initialized && enabled)
		{
			UpdateRects();
			kService.submenu.UpdateRects();
		}
	}

	public virtual void OnScreenOrientationChanged(object[] _params)
	{
		if (initialized && enabled)
		{
			UpdateRects();
			kService.submenu.UpdateRects();
		}
	}

	public virtual void OnBeforeCameraChange(object[] _params)
	{
		// The menu closes without a fade when the camera is about to change.
		if (initialized && enabled)
		{
			HideImmediate();
		}
	}

	public virtual void OnClickedAnywhere(object[] _params)
	{
		// Clicks during a fade are ignored. _params[1] holds the button. Right clicks are left to
		// OnRightClicked, which moves the menu through Show.
		if (initialized && fadingState == GUIFadingState.None)
		{
			ClickedButton clickedButton = (ClickedButton)_params[1];
			if (enabled && !IsMouseOverMenu() && !kService.submenu.IsMouseOverMenu() && clickedButton != ClickedButton.Right)
			{
				Hide();
			}
		}
	}

	public virtual void OnPointerMoved(object[] _params)
	{
		// Leaving both the menu and its submenu closes the menu, unless a fade is in progress.
		if (initialized && fadingState == GUIFadingState.None && enabled && !IsMouseOverMenu() && !kService.submenu.IsMouseOverMenu())
		{
			Hide();
		}
	}

	public virtual void OnRightClicked(object[] _params)
	{
		// Opens only in OnGUI mode and only when the pointer is not over a bar, page, menu, text
		// or player. _params[0] holds the click position, whose y is reversed for GUI coordinates.
		// If the menu is already open, Show moves it.
		if (initialized && kGlobals.sceneStarted && popupOnRightClick && k.service.UsingOnGUI())
		{
			ClickPosition clickPosition = _params[0] as ClickPosition;
			if (!k.controlBar.IsMouseOverBar() && !k.toolBar.IsMouseOverBar() && (k.pageManager.GetCurrentPage() == null || (k.pageManager.GetCurrentPage() != null && !k.pageManager.GetCurrentPage().IsMouseOverPage())) && !IsMouseOverMenu() && !k.submenu.IsMouseOverMenu() && !k.input.IsMouseOverText2D() && !k.input.IsMouseOverText3D() && !k.windowManager.IsMouseOverAnyPlayer())
			{
				Show(new Vector2(clickPosition.x, kUtils.ReverseY(clickPosition.y)));
			}
		}
	}

	public virtual void OnLongClicked(object[] _params)
	{
		// Same checks as the right-click handler, except that OnGUI mode is not required.
		if (initialized && kGlobals.sceneStarted && popupOnLongClick)
		{
			ClickPosition clickPosition = _params[0] as ClickPosition;
			if (!k.controlBar.IsMouseOverBar() && !k.toolBar.IsMouseOverBar() && (k.pageManager.GetCurrentPage() == null || (k.pageManager.GetCurrentPage() != null && !k.pageManager.GetCurrentPage().IsMouseOverPage())) && !IsMouseOverMenu() && !k.submenu.IsMouseOverMenu() && !k.input.IsMouseOverText2D() && !k.input.IsMouseOverText3D() && !k.windowManager.IsMouseOverAnyPlayer())
			{
				Show(new Vector2(clickPosition.x, kUtils.ReverseY(clickPosition.y)));
			}
		}
	}

	public virtual void OnLanguageChanged(object[] _params)
	{
		// Reloads the localized texts and row widths; the rects are recomputed the next time the
		// layout is updated.
		UpdateTexts();
	}

	public virtual void OnSkinChanged(object[] _params)
	{
		UpdateTexts();
	}

	public virtual void OnNarrationLanguagesChecked(object[] _params)
	{
		UpdateIcons();
	}

	public virtual void OnReady()
	{
		UpdateIcons();
	}

	public override void Main()
	{
	}
}
