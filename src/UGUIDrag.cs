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
		OnPrevBeginDragAction?.Invoke(this, eventData);
		m_beginPos = transform.position;
		isDragging = true;
		OnBeginDragAction?.Invoke(this, eventData);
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
		OnDragAction?.Invoke(this, eventData);
		transform.position = dragTargetWorldPos;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!isDragging)
		{
			return;
		}
		isDragging = false;
		OnEndDragAction?.Invoke(this, eventData);
	}

	/// <summary>
	/// A drag cut short by disabling gets no end event, so it ends here.
	/// </summary>
	void OnDisable()
	{
		isDragging = false;
	}

	/// <summary>
	/// Moves back to where the last drag began over 0.2 s, then raises OnTweenOverAction.
	/// </summary>
	public void BackPosition()
	{
		transform.DOMove(m_beginPos, 0.2f).OnComplete(() =>
		{
			OnTweenOverAction?.Invoke(this);
		});
	}
}
