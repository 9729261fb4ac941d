/*
 * A lazily created singleton that jumps a scroll view's content to its far end and then eases it
 * back toward its anchor over 1.5 s. During that time the screen is locked through UIManager.
 * ScrollToPage tweens grid content to a page offset.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectHelper : MonoBehaviour
{
	private static ScrollRectHelper _instance;

	private float totalScrollTime = 0.5f;

	private float countTime;

	private Vector3 tempPos = Vector3.zero;

	private RectTransform scrollRect;

	private RectTransform content;

	private bool beginScroll;

	public static ScrollRectHelper instance
	{
		get
		{
			if (_instance == null)
			{
				// The first access creates a new GameObject that carries the helper.
				_instance = new GameObject("[SrollRectHelper]").AddComponent<ScrollRectHelper>();
			}
			return _instance;
		}
	}

	public void ScrollToView(RectTransform rect, RectTransform content)
	{
		scrollRect = rect;
		Vector2 anchor = Vector2.zero;
		// Content is re-anchored to the left-middle, and x is set to the viewport width minus the
		// content width. A viewport of 800 and content of 2000 gives -1200, which shows the right
		// end.
		if (scrollRect.GetComponent<ScrollRect>().horizontal)
		{
			anchor.x = 0f;
			anchor.y = 0.5f;
			content.pivot = anchor;
			content.anchorMin = anchor;
			content.anchorMax = anchor;
			tempPos = content.anchoredPosition;
			tempPos.x = rect.rect.width - content.rect.width;
		}
		else if (scrollRect.GetComponent<ScrollRect>().vertical)
		{
			anchor.x = 0.5f;
			anchor.y = 1f;
			content.pivot = anchor;
			content.anchorMin = anchor;
			content.anchorMax = anchor;
			tempPos = content.anchoredPosition;
			// With top-center anchoring, y equals the content height minus the viewport height,
			// which shows the bottom.
			tempPos.y = content.rect.height - rect.rect.height;
		}
		content.anchoredPosition = tempPos;
		this.content = content;
		totalScrollTime = 1.5f;
		countTime = totalScrollTime;
		beginScroll = true;
		// The lock lasts 0.5 s less than the scroll, which is 1 s.
		UIManager.instance.LockScreen(totalScrollTime - 0.5f);
	}

	public void ScrollToPage(ScrollRect scrollRect, GridLayoutGroup gridLayoutGroup, int page)
	{
		Vector2 anchoredPosition = scrollRect.content.anchoredPosition;
		Vector2 cellSize = gridLayoutGroup.cellSize;
		Vector2 spacing = gridLayoutGroup.spacing;
		if (scrollRect.GetComponent<ScrollRect>().horizontal)
		{
			// For page 2 with cells 300 wide and spacing 20, x becomes -640, reached over 0.5 s.
			anchoredPosition = new Vector2(-(cellSize.x + spacing.x) * page, anchoredPosition.y);
		}
		else if (scrollRect.GetComponent<ScrollRect>().vertical)
		{
			anchoredPosition = new Vector2(anchoredPosition.x, (cellSize.y + spacing.y) * page);
		}
		scrollRect.content.DOAnchorPos(anchoredPosition, 0.5f);
	}

	private void Update()
	{
		if (!beginScroll)
		{
			return;
		}
		countTime -= Time.deltaTime;
		if (countTime > 0f)
		{
			if (scrollRect.GetComponent<ScrollRect>().horizontal)
			{
				// Each frame multiplies the remaining offset by the fraction of time left, so the
				// shrink compounds. The final frame with time left writes the last position, and
				// nothing snaps it to zero afterward.
				tempPos.x = tempPos.x * countTime / totalScrollTime;
			}
			else if (scrollRect.GetComponent<ScrollRect>().vertical)
			{
				tempPos.y = tempPos.y * countTime / totalScrollTime;
			}
			content.anchoredPosition = tempPos;
			return;
		}
		beginScroll = false;
	}
}
