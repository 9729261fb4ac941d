using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Lets the pointer drag this object in world space. A drag starts only while canDrag is on and
/// every DragValidCheckEvent check passes; BackPosition returns the object to where it began.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public bool canDrag = true;

	/// <summary>
	/// Where the object goes on each drag step; an OnDragAction listener may change it first.
	/// </summary>
	public Vector3 dragTargetWorldPos;

	public event Func<PointerEventData, bool> DragValidCheckEvent;

	public event Action<UGUIDrag, PointerEventData> OnPrevBeginDragAction;

	public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;

	public event Action<UGUIDrag, PointerEventData> OnDragAction;

	public event Action<UGUIDrag, PointerEventData> OnEndDragAction;

	public event Action<UGUIDrag> OnTweenOverAction;

	public bool isDragging { get; private set; }

	protected Vector3 m_beginPos;

	bool m_goingBack;

	public void OnBeginDrag(PointerEventData eventData)
	{
		isDragging = false;
		if (!canDrag)
		{
			return;
		}
		if (DragValidCheckEvent != null)
		{
			foreach (Func<PointerEventData, bool> check in DragValidCheckEvent.GetInvocationList())
			{
				if (!check(eventData))
				{
					return;
				}
			}
		}
		if (OnPrevBeginDragAction != null)
			OnPrevBeginDragAction(this, eventData);
		// A card grabbed while BackPosition still runs keeps the start of its first drag.
		if (!m_goingBack)
			m_beginPos = transform.position;
		isDragging = true;
		if (OnBeginDragAction != null)
			OnBeginDragAction(this, eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Drag steps of a drag that never began here are ignored.
		if (!isDragging)
		{
			return;
		}
		dragTargetWorldPos = Camera.main.ScreenToWorldPoint(eventData.position);
		dragTargetWorldPos.z = transform.position.z;
		if (OnDragAction != null)
			OnDragAction(this, eventData);
		transform.position = dragTargetWorldPos;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!isDragging)
		{
			return;
		}
		isDragging = false;
		if (OnEndDragAction != null)
			OnEndDragAction(this, eventData);
	}

	/// <summary>
	/// Moves back to where the last drag began over 0.2 s, then raises OnTweenOverAction.
	/// </summary>
	public void BackPosition()
	{
		m_goingBack = true;
		transform.DOMove(m_beginPos, 0.2f).OnComplete(() =>
		{
			m_goingBack = false;
			if (OnTweenOverAction != null)
				OnTweenOverAction(this);
		});
	}
}
