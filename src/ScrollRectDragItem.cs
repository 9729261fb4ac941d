/*
 * Connects a tool icon inside a scroll view to a UGUIDrag component on the same object, and
 * decides whether each swipe scrolls the list or drags the tool out. Start caches the icon's
 * default pose and sprite, then subscribes to the drag component's begin, drag, end and tween-over
 * callbacks. Pointer events pass through this class, which forwards them to the parent ScrollRect
 * unless the swipe is aimed away from the list. While a tool is dragged, m_isDragTool makes the
 * item ignore raycasts. The item also plays bounce, swing and reset tweens, and it reports
 * completion once through Messenger.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectDragItem : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IBeginDragHandler, ICanvasRaycastFilter
{
	public const string EVENT_TOOL_DONE = "event_tool_done";

	public static ScrollRectDragItem currentTool;

	public bool keepStatus;

	[Header("Images")]
	public Image tool_default_Image;

	public Image tool_bottom_img;

	public Sprite tool_used_sprite;

	public Transform toolSkeleton;

	public string animName;

	public Vector3 offset_of_use = Vector3.zero;

	[Header("Anim")]
	public float jumpHeight = 25f;

	public float rotateAngle = 15f;

	public float edgeDistance = 20f;

	[Header("Edge Flip")]
	public bool canEdgeFlip;

	[Header("Drag Zone Restrict")]
	public bool restrict;

	public Rect dragZone = new Rect(-3.84f, -3f, 7.68f, 8f);

	protected Sprite m_tool_default_sprite;

	protected UGUIDrag m_drag;

	protected ScrollRect m_pageView;

	protected Vector3 m_cacheToolScale;

	protected Vector3 m_cacheDefaultPos;

	protected Vector3 m_cacheDefaultRotate;

	[Header("Call Functions")]
	[SerializeField]
	protected UnityEvent m_OnToolStart = new UnityEvent();

	[SerializeField]
	protected UnityEvent m_OnToolEnd = new UnityEvent();

	[SerializeField]
	protected UnityEvent m_OnToolClick = new UnityEvent();

	protected string m_dragingToolSoundId;

	protected string m_toolAnimSoundId = "";

	protected string m_toolName;

	private bool m_isToolLocked;

	private bool m_isDragLocked;

	private bool m_toolFinished;

	protected bool m_isDragTool;

	protected bool m_isDown;

	public UnityEvent onToolStart => m_OnToolStart;

	public UnityEvent onToolEnd => m_OnToolEnd;

	public UnityEvent onToolClick => m_OnToolClick;

	public string toolName => m_toolName;

	public bool toolFinished
	{
		get
		{
			return m_toolFinished;
		}
		set
		{
			m_toolFinished = value;
		}
	}

	protected virtual void Start()
	{
		// The game object's name becomes the tool name that finishTool sends with EVENT_TOOL_DONE.
		// The cached position, scale, rotation and sprite are the rest pose that the jump, reset,
		// flip and tween-over code return to.
		m_toolName = gameObject.name;
		if (tool_default_Image)
		{
			m_cacheDefaultPos = tool_default_Image.rectTransform.anchoredPosition;
			m_cacheToolScale = tool_default_Image.transform.localScale;
			m_cacheDefaultRotate = tool_default_Image.transform.localEulerAngles;
			m_tool_default_sprite = tool_default_Image.sprite;
		}
		m_pageView = GetComponentInParent<ScrollRect>();
		m_drag = GetComponent<UGUIDrag>();
		if (m_drag)
		{
			// DragValidCheckV becomes the drag component's test for whether a swipe should pull
			// the tool out instead of scrolling the list.
			m_drag.DragValidCheckEvent += DragValidCheckV;
			m_drag.OnBeginDragAction += OnDragToolBegin;
			m_drag.OnEndDragAction += OnDragToolEnd;
			m_drag.OnDragAction += OnDragTool;
			m_drag.OnTweenOverAction += OnDragToolTweenOver;
		}
		if (Islocked())
		{
			SetLocked();
		}
	}

	public virtual bool Islocked()
	{
		return m_isToolLocked;
	}

	public void SetLocked()
	{
		// m_isDragLocked is separate from Islocked() and controls whether PlayJumpAnim turns
		// dragging back on when its bounce finishes.
		m_isDragLocked = true;
		if (m_drag)
		{
			m_drag.enabled = false;
		}
	}

	public void SetUnlocked()
	{
		m_isDragLocked = false;
		if (m_drag)
		{
			m_drag.enabled = true;
		}
	}

	protected bool DragValidCheckH(PointerEventData eventData)
	{
		// Swipe angle in degrees with y flipped, measured from the press point. A straight upward
		// swipe gives 90.
		float angle = -Mathf.Atan2(eventData.pressPosition.y - eventData.position.y, eventData.pressPosition.x - eventData.position.x) * Mathf.Rad2Deg;
		if (eventData.delta.y > 0f && angle > 30f && angle < 150f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A tool drag is valid only for a swipe across the scroll axis that is still moving that way.
	/// For a horizontal list, a press at (100,100) moved to (100,150) gives atan2(-50,0) = -90°,
	/// negated to 90°, which is inside 30–150 with delta.y &gt; 0, so the result is true. For a
	/// vertical list, a move to (150,100) gives -180°, which is below -120° with delta.x &gt; 0, so
	/// the result is also true.
	/// </summary>
	protected bool DragValidCheckV(PointerEventData eventData)
	{
		float angle = -Mathf.Atan2(eventData.pressPosition.y - eventData.position.y, eventData.pressPosition.x - eventData.position.x) * Mathf.Rad2Deg;
		if (m_pageView.horizontal)
		{
			if (eventData.delta.y > 0f && angle > 30f && angle < 150f)
			{
				return true;
			}
		}
		else if (m_pageView.vertical && eventData.delta.x > 0f && (angle > 120f || angle < -120f))
		{
			return true;
		}
		return false;
	}

	public virtual void ResetStatus()
	{
	}

	public virtual void InitStatus()
	{
	}

	public virtual void OnLevelDone()
	{
	}

	protected virtual void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
	{
		if (tool_used_sprite)
		{
			tool_default_Image.sprite = tool_used_sprite;
			tool_default_Image.SetNativeSize();
			// offset_of_use is added here and taken away again in OnDragToolTweenOver, so the icon
			// ends up back in the same place.
			tool_default_Image.transform.localPosition += offset_of_use;
		}
		if (tool_bottom_img)
		{
			tool_bottom_img.DOFade(0f, 0.5f);
		}
		m_isDragTool = true;
	}

	protected virtual void OnDragTool(UGUIDrag drag, PointerEventData eventData)
	{
		DragZoneRestrict();
		FlipTool();
	}

	protected virtual void DragZoneRestrict()
	{
		if (restrict && m_drag)
		{
			// Clamps the drag target into dragZone in world units. With the default zone, x runs
			// from -3.84 to 3.84 and y from -3 to 5, so a target at x = 5 is held at 3.84.
			Vector3 dragTargetWorldPos = m_drag.dragTargetWorldPos;
			if (dragTargetWorldPos.x < dragZone.xMin)
			{
				dragTargetWorldPos.x = dragZone.xMin;
			}
			else if (dragTargetWorldPos.x > dragZone.xMax)
			{
				dragTargetWorldPos.x = dragZone.xMax;
			}
			if (dragTargetWorldPos.y < dragZone.yMin)
			{
				dragTargetWorldPos.y = dragZone.yMin;
			}
			else if (dragTargetWorldPos.y > dragZone.yMax)
			{
				dragTargetWorldPos.y = dragZone.yMax;
			}
			m_drag.dragTargetWorldPos = dragTargetWorldPos;
		}
	}

	protected virtual void FlipTool()
	{
		if (canEdgeFlip)
		{
			// The icon is mirrored when the pointer is within edgeDistance pixels of the left
			// screen edge and restored near the right edge. If edgeDistance is 20 and the width is
			// 1080, x < 20 mirrors it and x > 1060 restores it. Between those two edges the
			// current facing is kept.
			if (Input.mousePosition.x < edgeDistance)
			{
				tool_default_Image.transform.localScale = new Vector3(-m_cacheToolScale.x, m_cacheToolScale.y, m_cacheToolScale.z);
			}
			else if (Input.mousePosition.x > Screen.width - edgeDistance)
			{
				tool_default_Image.transform.localScale = m_cacheToolScale;
			}
		}
	}

	protected virtual void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
	{
		// The flag stays true after release, so raycasts keep missing this item until the drag's
		// return tween ends and OnDragToolTweenOver clears it.
		m_isDragTool = true;
	}

	protected virtual void OnDragToolTweenOver(UGUIDrag drag)
	{
		if (tool_used_sprite)
		{
			tool_default_Image.sprite = m_tool_default_sprite;
			tool_default_Image.SetNativeSize();
			tool_default_Image.transform.localPosition -= offset_of_use;
		}
		if (tool_bottom_img)
		{
			tool_bottom_img.DOFade(1f, 0.5f);
		}
		m_isDragTool = false;
	}

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if (Islocked())
		{
			Debug.Log("tool is locked------->");
		}
		else
		{
			// A click counts as a tap when no drag was in progress, or when the pointer barely
			// moved: a last delta under 1.1 and under 12 px from the press point. The bounce plays
			// only while dragging is enabled.
			if (!eventData.dragging || (eventData.delta.magnitude < 1.1f && Vector2.Distance(eventData.pressPosition, eventData.position) < 12f))
			{
				if (m_drag && m_drag.enabled)
				{
					PlayJumpAnim();
				}
				OnClickTool();
			}
			if (m_pageView)
			{
				// The scroll view's drag is ended for every click on an unlocked tool, including
				// clicks that were not taps.
				m_pageView.OnEndDrag(eventData);
			}
		}
	}

	public virtual void OnDrag(PointerEventData eventData)
	{
		// m_isDown is set in OnBeginDrag and cleared in OnEndDrag and SetDragEnable(false), so
		// drag events outside a begun gesture are ignored.
		if (!m_isDown)
		{
			return;
		}
		m_isDragTool = false;
		if (!m_drag)
		{
			if (m_pageView)
			{
				m_pageView.OnDrag(eventData);
			}
		}
		else if (!DragValidCheckV(eventData))
		{
			// For a swipe along the list, the list scrolls only if the tool has not started
			// dragging. m_isDragTool then mirrors the drag state for the raycast filter and
			// OnEndDrag.
			if (!m_drag.isDragging && m_pageView)
			{
				m_pageView.OnDrag(eventData);
			}
			m_isDragTool = m_drag.isDragging;
		}
	}

	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		if (!m_isDown)
		{
			m_isDown = true;
			if (m_pageView)
			{
				m_pageView.OnBeginDrag(eventData);
			}
		}
	}

	public virtual void OnEndDrag(PointerEventData eventData)
	{
		// A scroll view that handed the gesture to the tool is not sent an end-drag.
		if (m_pageView && !m_isDragTool)
		{
			m_pageView.OnEndDrag(eventData);
		}
		m_isDown = false;
	}

	protected virtual void OnClickTool()
	{
		m_OnToolClick.Invoke();
	}

	public virtual void PlayJumpAnim()
	{
		// Drag and this component stay off for the four 0.1 s steps, so a second tap or a drag
		// cannot stack on the bounce; drag comes back only if the tool was not locked meanwhile.
		// The rise is jumpHeight, then half of it.
		m_drag.enabled = false;
		enabled = false;
		Sequence seq = DOTween.Sequence().Append(tool_default_Image.rectTransform.DOAnchorPosY(m_cacheDefaultPos.y + jumpHeight, 0.1f)).Append(tool_default_Image.rectTransform.DOAnchorPosY(m_cacheDefaultPos.y, 0.1f))
			.Append(tool_default_Image.rectTransform.DOAnchorPosY(m_cacheDefaultPos.y + jumpHeight / 2f, 0.1f))
			.Append(tool_default_Image.rectTransform.DOAnchorPosY(m_cacheDefaultPos.y, 0.1f));
		seq.OnComplete(delegate
		{
			m_drag.enabled = !m_isDragLocked;
			enabled = true;
		});
		seq.Play();
		if (tool_bottom_img)
		{
			// The base image moves down while the icon jumps up, each by jumpHeight and then half
			// of it. Its current position at call time is the base of each step.
			DOTween.Sequence().Append(tool_bottom_img.rectTransform.DOAnchorPosY(tool_bottom_img.rectTransform.anchoredPosition.y - jumpHeight, 0.1f)).Append(tool_bottom_img.rectTransform.DOAnchorPosY(tool_bottom_img.rectTransform.anchoredPosition.y, 0.1f))
				.Append(tool_bottom_img.rectTransform.DOAnchorPosY(tool_bottom_img.rectTransform.anchoredPosition.y - jumpHeight / 2f, 0.1f))
				.Append(tool_bottom_img.rectTransform.DOAnchorPosY(tool_bottom_img.rectTransform.anchoredPosition.y, 0.1f))
				.Play();
		}
	}

	public virtual void PlayRotateAnim()
	{
		tool_default_Image.rectTransform.DOKill();
		tool_default_Image.rectTransform.DOAnchorPosY(m_cacheDefaultPos.y + jumpHeight, 0.25f);
		// After tilting to rotateAngle in 0.25 s, the icon swings to -rotateAngle and back forever
		// (yoyo, 0.5 s each way) until a DOKill, such as the one in ResetAnim.
		tool_default_Image.rectTransform.DOLocalRotate(new Vector3(0f, 0f, rotateAngle), 0.25f).OnComplete(delegate
		{
			tool_default_Image.rectTransform.DOLocalRotate(new Vector3(0f, 0f, -rotateAngle), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		});
		if (tool_bottom_img)
		{
			tool_bottom_img.DOKill();
			tool_bottom_img.DOFade(0f, 0.5f);
		}
	}

	public virtual void ResetAnim()
	{
		// Killing the running tweens first stops the endless swing and the jump from fighting the
		// return to the cached pose.
		tool_default_Image.rectTransform.DOKill();
		tool_default_Image.rectTransform.DOAnchorPos(m_cacheDefaultPos, 0.5f);
		tool_default_Image.rectTransform.DOLocalRotate(m_cacheDefaultRotate, 0.25f);
		tool_default_Image.rectTransform.DOScale(m_cacheToolScale, 0.5f);
		if (tool_bottom_img)
		{
			tool_bottom_img.DOKill();
			tool_bottom_img.DOFade(1f, 0.5f);
		}
	}

	public virtual void SetTouchEnable(bool value)
	{
		GetComponent<Graphic>().raycastTarget = value;
	}

	public bool GetTouchEnable()
	{
		return GetComponent<Graphic>().raycastTarget;
	}

	public virtual void SetDragEnable(bool value)
	{
		if (!value)
		{
			if (m_drag)
			{
				m_drag.canDrag = false;
			}
			// Clearing m_isDown also ignores the rest of any gesture already under way.
			m_isDown = false;
		}
		else if (m_drag)
		{
			m_drag.canDrag = true;
		}
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		// Returning false while a tool is dragged lets pointer hits pass through this item to
		// whatever lies beneath.
		return !m_isDragTool;
	}

	public virtual void finishTool()
	{
		// The event is sent at most once until toolFinished is set back to false.
		if (!m_toolFinished)
		{
			m_toolFinished = true;
			Messenger.DispatchEvent(EVENT_TOOL_DONE, toolName);
		}
	}
}
