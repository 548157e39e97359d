/*
 * Tracks which page is currently shown and switches between the built-in pages and any extra pages
 * set in the inspector. Initialization is spread over Update calls: each frame advances one stage,
 * starting up one built-in page. An extra frame is spent in the WaitForOnGUI stage, and then the
 * external pages are started and the manager is marked initialized. Every Update also publishes
 * the current page's id to kGlobals.pageId, or an empty string when no page is current. ShowPage,
 * HidePage and the hide-event handler OnPageHide together keep currentPage in step with what is on
 * screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript;
using UnityScript.Lang;

[AddComponentMenu("Teltatix Assets NG/Service/GUI/PageManager")]
[System.Serializable]
public class kPageManager : kAsset
{
	public kPage[] externalPages;
	/// <summary>
	/// Set only by ShowPage and cleared only by OnPageHide, so hiding a page leaves it current
	/// until the hide notification reaches OnPageHide.
	/// </summary>
	private kPage currentPage;
	
	private PageManagerInitializeStage initializeStage;

	public kPageManager()
	{
		this.externalPages = new kPage[0];
	}

	public override void Initialize()
	{
		base.Initialize();
		if (!base.initialized)
		{
			// Starts the staged sequence only when the base did not finish initialization; Update
			// then walks the stages.
			this.initializeStage = PageManagerInitializeStage.HelpPage;
		}
	}

	public virtual void Update()
	{
		// Stage timeline: Update 1 starts help, 2 info, 3 related, 4 settings, 5 export. Update 6
		// moves from WaitForOnGUI to End, and Update 7 starts the external pages and sets
		// initialized.
		if (base.InitializingInProgress())
		{
			if (this.initializeStage == PageManagerInitializeStage.HelpPage)
			{
				k.helpPage.Initialize();
				this.initializeStage = PageManagerInitializeStage.InfoPage;
			}
			else if (this.initializeStage == PageManagerInitializeStage.InfoPage)
			{
				k.infoPage.Initialize();
				this.initializeStage = PageManagerInitializeStage.RelatedPage;
			}
			else if (this.initializeStage == PageManagerInitializeStage.RelatedPage)
			{
				k.relatedPage.Initialize();
				this.initializeStage = PageManagerInitializeStage.SettingsPage;
			}
			else if (this.initializeStage == PageManagerInitializeStage.SettingsPage)
			{
				k.settingsPage.Initialize();
				this.initializeStage = PageManagerInitializeStage.ExportPage;
			}
			else if (this.initializeStage == PageManagerInitializeStage.ExportPage)
			{
				k.exportPage.Initialize();
				this.initializeStage = PageManagerInitializeStage.WaitForOnGUI;
			}
			else if (this.initializeStage == PageManagerInitializeStage.WaitForOnGUI)
			{
				this.initializeStage = PageManagerInitializeStage.End;
			}
			else if (this.initializeStage == PageManagerInitializeStage.End)
			{
				this.InitializeExternalPages();
				base.initialized = true;
			}
		}
		// Runs every frame, whether or not initialization is in progress.
		if (this.currentPage != null)
		{
			kGlobals.pageId = this.currentPage.GetId();
		}
		else
		{
			kGlobals.pageId = string.Empty;
		}
	}

	public virtual void InitializeExternalPages()
	{
		int i = default(int);
		i = 0;
		while (i < this.externalPages.Length)
		{
			// The truthiness test skips empty or missing slots in the inspector array.
			if (this.externalPages[i])
			{
				this.externalPages[i].Initialize();
			}
			i++;
		}
	}

	public virtual kPage GetCurrentPage()
	{
		return this.currentPage;
	}

	public virtual void ShowPage(kPage page)
	{
		if (page)
		{
			// Switching to a different page swaps them immediately and raises the hide event for
			// the outgoing page. With no current page, or when re-showing the current one, the
			// page is shown through the OnGUI coroutine or through the control's SetPage.
			if (currentPage && page != currentPage)
			{
				currentPage.HideImmediate();
				page.ShowImmediate();
				kService.events.DoPageHide(currentPage);
			}
			else
			{
				if (k.service.UsingOnGUI())
				{
					StartCoroutine_Auto(page.Show());
				}
				else
				{
					k.control.SetPage(page.GetId(), true, SenderType.Value);
				}
			}
			// Raised in both branches, before currentPage is updated, so show handlers still see
			// the previous page as current.
			kService.events.DoPageShow(page);
			currentPage = page;
		}
	}

	public virtual void ShowPage(PageType pageType)
	{
		kPage page = GetPage(pageType);
		if (page)
		{
			ShowPage(page);
		}
	}

	public virtual void ShowPage(string pageId)
	{
		kPage page = GetPage(pageId);
		if (page)
		{
			ShowPage(page);
		}
	}

	public virtual kPage GetPage(PageType pageType)
	{
		// Values other than the five built-in types, including Unknown, return null.
		kPage result = default(kPage);
		PageType selected = pageType;
		if (selected == PageType.Help)
		{
			result = k.helpPage;
		}
		else if (selected == PageType.Info)
		{
			result = k.infoPage;
		}
		else if (selected == PageType.Related)
		{
			result = k.relatedPage;
		}
		else if (selected == PageType.Settings)
		{
			result = k.settingsPage;
		}
		else if (selected == PageType.Export)
		{
			result = k.exportPage;
		}
		return result;
	}

	/// <summary>
	/// The external pages are scanned after the built-in lookup, so an external page with the same
	/// id wins, and if ids repeat the last match wins. Like InitializeExternalPages, this loop
	/// skips null entries.
	/// </summary>
	public virtual kPage GetPage(string id)
	{
		int i = 0;
		kPage result = default(kPage);
		PageType pageType = k.pageManager.PageIdToEnum(id);
		if (pageType != PageType.Unknown)
		{
			result = GetPage(pageType);
		}
		i = 0;
		while (i < externalPages.Length)
		{
			if (externalPages[i] && externalPages[i].GetId() == id)
			{
				result = (kPage)externalPages[i];
			}
			i++;
		}
		return result;
	}

	public virtual bool PageExists(string id)
	{
		return GetPage(id) != null ? true : false;
	}

	public virtual PageType PageIdToEnum(string id)
	{
		PageType result = default(PageType);
		result = PageType.Unknown;
		string pageId = id;
		// An exact, case-sensitive comparison; any other id yields Unknown, which GetPage(string)
		// treats as not built in.
		if (pageId == kConstants.PAGE_ID_HELP)
		{
			result = PageType.Help;
		}
		else if (pageId == kConstants.PAGE_ID_INFO)
		{
			result = PageType.Info;
		}
		else if (pageId == kConstants.PAGE_ID_RELATED)
		{
			result = PageType.Related;
		}
		else if (pageId == kConstants.PAGE_ID_SETTINGS)
		{
			result = PageType.Settings;
		}
		else if (pageId == kConstants.PAGE_ID_EXPORT)
		{
			result = PageType.Export;
		}
		return result;
	}

	/// <summary>
	/// Starts the animated hide and raises the hide event. currentPage itself is cleared later by
	/// OnPageHide.
	/// </summary>
	public virtual void HidePage()
	{
		if (this.currentPage)
		{
			currentPage.Hide();
			kService.events.DoPageHide(currentPage);
		}
	}

	public virtual void HidePage(kPage page)
	{
		// Does nothing unless the given page is the current one.
		if (currentPage == page)
		{
			currentPage.Hide();
			kService.events.DoPageHide(currentPage);
		}
	}

	public virtual void HidePageImmediate()
	{
		// Unlike the other hide methods, this raises no hide event.
		if (currentPage)
		{
			currentPage.HideImmediate();
		}
	}

	public virtual void HideAllPage()
	{
		if (currentPage)
		{
			currentPage.Hide();
			kService.events.DoPageHide(currentPage);
		}
	}

	public virtual bool IsMouseOverAnyPage()
	{
		// Returns false when no page is current; otherwise the page decides.
		bool result = currentPage != null;
		if (result)
		{
			result = currentPage.IsMouseOverPage();
		}
		return result;
	}

	public virtual bool IsTouchOverAnyPage()
	{
		bool result = currentPage != null;
		if (result)
		{
			result = currentPage.IsTouchOverPage();
		}
		return result;
	}

	public virtual void OnPageHide(object[] @params)
	{
		// The hidden page comes in as the first element and is coerced to kPage when it has
		// another runtime type.
		object obj = @params[0];
		if (!(obj is kPage))
		{
			obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(kPage));
		}
		kPage hiddenPage = (kPage)obj;
		if (hiddenPage == currentPage)
		{
			currentPage = null;
		}
	}

	public virtual void Main()
	{
	}
}
