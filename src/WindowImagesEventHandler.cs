/*
 * Starts configured TemplateEvents when the WindowImages on the same object moves to a listed
 * group and image. Each group struct links a group index to per-image event lists, and the handler
 * compares indices once per frame.
 */
using System;
using UnityEngine;

[Serializable]
public class WindowImageEventHandlerGroupStruct
{
	public int imageGroupIndex;

	public WindowImageEventHandlerEventStruct[] eventData;

	public WindowImageEventHandlerGroupStruct()
	{
		eventData = new WindowImageEventHandlerEventStruct[0];
	}
}

[Serializable]
public class WindowImageEventHandlerEventStruct
{
	public int imageIndex;

	public TemplateEvent[] events;

	public WindowImageEventHandlerEventStruct()
	{
		events = new TemplateEvent[0];
	}
}

[Serializable]
public class WindowImagesEventHandler : MonoBehaviour
{
	public WindowImageEventHandlerGroupStruct[] groups;

	private WindowImages windowImages;

	private int lastImageGroupIndex;

	private int lastImageIndex;

	public WindowImagesEventHandler()
	{
		groups = new WindowImageEventHandlerGroupStruct[0];
	}

	public virtual void Awake()
	{
		// Without a WindowImages component this stays null and Update does nothing.
		windowImages = GetComponent(typeof(WindowImages)) as WindowImages;
	}

	public virtual void Update()
	{
		// The remembered indices start at 0, so a window that opens on group 0, image 0 fires
		// nothing until the indices change and come back.
		if ((bool)windowImages && (lastImageGroupIndex != windowImages.imageGroupIndex || lastImageIndex != windowImages.imageIndex))
		{
			lastImageGroupIndex = windowImages.imageGroupIndex;
			lastImageIndex = windowImages.imageIndex;
			// Every matching group and every matching image entry fires, so duplicated entries all
			// start their events.
			for (int index = 0; index < groups.Length; index++)
			{
				if (groups[index].imageGroupIndex == lastImageGroupIndex)
				{
					for (int index2 = 0; index2 < groups[index].eventData.Length; index2++)
					{
						if (groups[index].eventData[index2].imageIndex == lastImageIndex)
						{
							for (int index3 = 0; index3 < groups[index].eventData[index2].events.Length; index3++)
							{
								groups[index].eventData[index2].events[index3].StartEvent();
							}
						}
					}
				}
			}
		}
	}
}
