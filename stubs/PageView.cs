// Stands in for a paged bench view (a third-party paged scroll UI, UnityEngine.UI.PageView): the
// pages are the children of content, one page per child; currentPage runs from 1 to totalPage; a
// page change moves content by the view's width and raises OnPageChanged; a horizontal swipe of
// more than 50 px turns the page.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class PageView : UIBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        public class PageChangedEvent : Events.UnityEvent<PageView> { }

        const float SwipeDistance = 50;
        public RectTransform content;
        public int currentPage = 1;
        [SerializeField] int m_totalPage = 1;
        public PageChangedEvent OnPageChanged = new PageChangedEvent();

        /// <summary>The number of content's children when content is set, otherwise the value set here.</summary>
        public int totalPage
        {
            get => content != null ? content.childCount : m_totalPage;
            set => m_totalPage = value;
        }

        float pageWidth => transform is RectTransform rt ? rt.sizeDelta.x : 0;

        /// <summary>Goes to a page (clamped to 1..totalPage) and raises OnPageChanged if it changed.</summary>
        public void ChangePage(int page)
        {
            if (page > totalPage) page = totalPage;
            if (page < 1) page = 1;
            bool changed = page != currentPage;
            currentPage = page;
            if (content != null) content.anchoredPosition = new Vector2(-(page - 1) * pageWidth, content.anchoredPosition.y);
            if (changed) OnPageChanged.Invoke(this);
        }

        public void NextPage() => ChangePage(currentPage + 1);
        public void PrevPage() => ChangePage(currentPage - 1);

        public void OnBeginDrag(PointerEventData eventData) { }
        public void OnDrag(PointerEventData eventData) { }

        /// <summary>A swipe left turns to the next page, a swipe right to the previous one.</summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            float dx = eventData.position.x - eventData.pressPosition.x;
            if (dx < -SwipeDistance) NextPage();
            else if (dx > SwipeDistance) PrevPage();
        }
    }
}
