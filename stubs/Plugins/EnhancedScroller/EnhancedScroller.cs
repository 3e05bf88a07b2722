// Stand-in for EnhancedScroller: a recycling list over a ScrollRect whose cells come from a delegate, with this app's additions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI
{
    // A list in an array that grows as needed.
    public class SmallList<T>
    {
        public T[] data = new T[0];
        public int Count;

        public T this[int i]
        {
            get { Check(i); return data[i]; }
            set { Check(i); data[i] = value; }
        }
        void Check(int i) { if (i < 0 || i >= Count) throw new ArgumentOutOfRangeException("index"); }
        void Grow() { if (Count == data.Length) Array.Resize(ref data, Math.Max(4, Count * 2)); }

        public void Add(T item) { Grow(); data[Count++] = item; }
        // The item comes first, the index second.
        public void Insert(T item, int index)
        {
            if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index");
            Grow();
            Array.Copy(data, index, data, index + 1, Count - index);
            data[index] = item;
            Count++;
        }
        public bool Remove(T item)
        {
            int i = Array.IndexOf(data, item, 0, Count);
            if (i < 0) return false;
            Array.Copy(data, i + 1, data, i, Count - i - 1);
            data[--Count] = default(T);
            return true;
        }
        public void Clear() { Array.Clear(data, 0, Count); Count = 0; }
    }
}

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        // Recycled views are handed out again by prefab, and with an id by this or product_id.
        public string cellIdentifier = "";
        public string product_id = "";
        [NonSerialized] public int cellIndex, dataIndex;
        [NonSerialized] public bool active;
        internal EnhancedScrollerCellView m_Prefab;

        // Called for each visible view by RefreshActiveCellViews.
        public virtual void RefreshCellView() { }
        // Called for each visible view by RefreshAllDataActiveViews.
        public virtual void RefreshAllDataCellView() { }
    }

    // Lays the delegate's cells out one after another along the scroll direction inside the ScrollRect's
    // content and keeps a view only for those inside its own rect; views that leave are deactivated and
    // handed out again by GetCellView, and are activated after the delegate has set their data.
    [RequireComponent(typeof(RectTransform), typeof(ScrollRect))]
    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum { Vertical, Horizontal }
        public enum TweenType { immediate, linear }

        public ScrollDirectionEnum scrollDirection;
        public float spacing;
        public RectOffset padding = new RectOffset();
        public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
        public ScrollerScrolledDelegate scrollerScrolled;
        public ScrollerScrollingChangedDelegate scrollerScrollingChanged;
        public ScrollerTweeningChangedDelegate scrollerTweeningChanged;

        IEnhancedScrollerDelegate m_Delegate;
        ScrollRect m_ScrollRect;
        RectTransform m_Content;
        readonly List<float> m_Offsets = new List<float>(), m_Sizes = new List<float>();
        readonly List<EnhancedScrollerCellView> m_Active = new List<EnhancedScrollerCellView>(), m_Recycled = new List<EnhancedScrollerCellView>();
        float m_Position, m_LastPosition, m_Length;
        bool m_Reload;
        float m_TweenFrom, m_TweenTo, m_TweenTime, m_TweenElapsed;
        Action m_TweenDone;

        // Setting the delegate reloads the data at the next frame.
        public IEnhancedScrollerDelegate Delegate { get { return m_Delegate; } set { m_Delegate = value; m_Reload = true; } }
        public bool IsScrolling { get; private set; }
        public bool IsTweening { get; private set; }
        public Vector2 Velocity { get { Init(); return m_ScrollRect.velocity; } set { Init(); m_ScrollRect.velocity = value; } }
        bool Vertical { get { return scrollDirection == ScrollDirectionEnum.Vertical; } }
        Rect ViewRect { get { return ((RectTransform)(m_ScrollRect.viewport != null ? m_ScrollRect.viewport : transform)).rect; } }
        float ViewLength { get { return Vertical ? ViewRect.height : ViewRect.width; } }
        public float ScrollSize { get { Init(); return Mathf.Max(0, m_Length - ViewLength); } }
        public int StartDataIndex { get { int first, last; Visible(out first, out last); return first; } }
        public int EndDataIndex { get { int first, last; Visible(out first, out last); return last; } }

        void Init()
        {
            if (m_ScrollRect != null) return;
            m_ScrollRect = GetComponent<ScrollRect>() ?? gameObject.AddComponent<ScrollRect>();
            if (m_ScrollRect.content == null)
            {
                var go = new GameObject("Container", typeof(RectTransform));
                go.transform.SetParent(transform, false);
                m_ScrollRect.content = (RectTransform)go.transform;
            }
            m_Content = m_ScrollRect.content;
            m_Content.pivot = m_Content.anchorMin = m_Content.anchorMax = new Vector2(0, 1);
            m_ScrollRect.onValueChanged.AddListener(_ScrollRect_OnValueChanged);
        }

        void Awake() { Init(); }

        void Update()
        {
            if (m_Reload) ReloadData();
            if (IsTweening)
            {
                m_TweenElapsed += Time.deltaTime;
                float k = m_TweenTime > 0 ? Mathf.Clamp01(m_TweenElapsed / m_TweenTime) : 1;
                Move(Mathf.Lerp(m_TweenFrom, m_TweenTo, k));
                if (k >= 1) EndTween();
            }
            bool moving = m_Position != m_LastPosition;
            m_LastPosition = m_Position;
            if (moving != IsScrolling)
            {
                IsScrolling = moving;
                if (scrollerScrollingChanged != null) scrollerScrollingChanged(this, moving);
            }
        }

        // Asks the delegate again for the number and sizes of the cells and rebuilds every view,
        // at scrollPositionFactor (0 start .. 1 end) of the room to scroll.
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            Init();
            m_Reload = false;
            foreach (EnhancedScrollerCellView v in m_Active.ToArray()) Recycle(v);
            Measure();
            Move(scrollPositionFactor * ScrollSize);
        }

        // Cells were added at the end: the content grows, the position and the views shown stay.
        public void AddData()
        {
            Init();
            Measure();
            Move(m_Position);
        }

        // Cells were inserted or removed (changedData holds the items concerned): every view is rebuilt
        // with its new data at the current position, then callback runs at the end of the frame, after
        // the caller has finished with changedData (the favourites clear their selection after the call).
        public void refreshActiveCellViewsAfterChangeData(Action callback, IList changedData)
        {
            Init();
            foreach (EnhancedScrollerCellView v in m_Active.ToArray()) Recycle(v);
            Measure();
            Move(m_Position);
            if (callback != null && isActiveAndEnabled) StartCoroutine(AfterRefresh(callback));
            else if (callback != null) callback();
        }

        IEnumerator AfterRefresh(Action callback)
        {
            yield return new WaitForEndOfFrame();
            callback();
        }

        public void RefreshActiveCellViews()
        {
            foreach (EnhancedScrollerCellView v in ActiveViews()) v.RefreshCellView();
        }

        public void RefreshAllDataActiveViews()
        {
            foreach (EnhancedScrollerCellView v in ActiveViews()) v.RefreshAllDataCellView();
        }

        EnhancedScrollerCellView[] ActiveViews()
        {
            m_Active.RemoveAll(v => v == null);
            return m_Active.OrderBy(v => v.dataIndex).ToArray();
        }

        // A recycled view made from cellPrefab, or a new copy of it.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab) { return Take(cellPrefab, null); }

        // A recycled view made from cellPrefab that last showed id, or a new copy of it.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab, string id) { return Take(cellPrefab, id); }

        EnhancedScrollerCellView Take(EnhancedScrollerCellView prefab, string id)
        {
            m_Recycled.RemoveAll(v => v == null);
            EnhancedScrollerCellView view = m_Recycled.Find(v => v.m_Prefab == prefab && (id == null || v.cellIdentifier == id || v.product_id == id));
            if (view != null) { m_Recycled.Remove(view); return view; }
            view = Instantiate(prefab);
            view.m_Prefab = prefab;
            if (id != null) view.cellIdentifier = id;
            return view;
        }

        // Scrolls so that the point cellOffset (0..1) of the cell lies at the point scrollerOffset (0..1) of
        // the scroller; useSpacing counts the spacing before the cell as part of it.
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true,
            TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            Init();
            if (dataIndex < 0 || dataIndex >= m_Offsets.Count) return;
            float start = m_Offsets[dataIndex], size = m_Sizes[dataIndex];
            if (useSpacing && dataIndex > 0) { start -= spacing; size += spacing; }
            float target = Mathf.Clamp(start + cellOffset * size - scrollerOffset * ViewLength, 0, ScrollSize);
            if (IsTweening) EndTween();
            if (tweenType == TweenType.immediate || tweenTime <= 0)
            {
                Move(target);
                if (jumpComplete != null) jumpComplete();
                return;
            }
            m_TweenFrom = m_Position; m_TweenTo = target; m_TweenTime = tweenTime; m_TweenElapsed = 0; m_TweenDone = jumpComplete;
            SetTweening(true);
        }

        void EndTween()
        {
            Action done = m_TweenDone;
            m_TweenDone = null;
            SetTweening(false);
            if (done != null) done();
        }

        void SetTweening(bool on)
        {
            if (IsTweening == on) return;
            IsTweening = on;
            if (scrollerTweeningChanged != null) scrollerTweeningChanged(this, on);
        }

        // The index of the cell at position (in scroll units from the start of the content).
        public int GetCellViewIndexAtPosition(float position)
        {
            int i = 0;
            while (i < m_Offsets.Count - 1 && m_Offsets[i + 1] <= position) i++;
            return i;
        }

        // The ScrollRect moved the content (a drag): take the new position and update the views.
        public void _ScrollRect_OnValueChanged(Vector2 val)
        {
            Init();
            m_Position = Vertical ? m_Content.anchoredPosition.y : 0f - m_Content.anchoredPosition.x;
            if (scrollerScrolled != null) scrollerScrolled(this, val, m_Position);
            _RefreshActive();
        }

        // Recycles the views that left the visible range and asks the delegate for those that came in.
        public void _RefreshActive()
        {
            Init();
            int first, last;
            Visible(out first, out last);
            foreach (EnhancedScrollerCellView v in m_Active.ToArray())
                if (v == null) m_Active.Remove(v);
                else if (v.dataIndex < first || v.dataIndex > last) Recycle(v);
            for (int i = first; i <= last && m_Delegate != null; i++)
                if (!m_Active.Exists(v => v.dataIndex == i)) Show(i);
            foreach (EnhancedScrollerCellView v in ActiveViews()) v.transform.SetAsLastSibling();
        }

        void Show(int dataIndex)
        {
            EnhancedScrollerCellView view = m_Delegate.GetCellView(this, dataIndex, dataIndex);
            if (view == null) return;
            m_Recycled.Remove(view);
            view.dataIndex = view.cellIndex = dataIndex;
            view.active = true;
            m_Active.Add(view);
            view.transform.SetParent(m_Content, false);
            var rt = view.transform as RectTransform;
            if (rt != null)
            {
                float size = m_Sizes[dataIndex], start = m_Offsets[dataIndex];
                Vector2 s = rt.sizeDelta, p = rt.pivot;
                if (Vertical) { s.y = size; rt.anchoredPosition = new Vector2(padding.left + p.x * s.x, -start - (1 - p.y) * size); }
                else { s.x = size; rt.anchoredPosition = new Vector2(start + p.x * size, -padding.top - (1 - p.y) * s.y); }
                rt.sizeDelta = s;
            }
            view.gameObject.SetActive(true);
            if (cellViewVisibilityChanged != null) cellViewVisibilityChanged(view);
        }

        void Recycle(EnhancedScrollerCellView view)
        {
            m_Active.Remove(view);
            if (view == null) return;
            view.active = false;
            view.gameObject.SetActive(false);
            m_Recycled.Add(view);
            if (cellViewVisibilityChanged != null) cellViewVisibilityChanged(view);
        }

        // Offsets and sizes of the cells, and the content's length with the padding.
        void Measure()
        {
            m_Offsets.Clear();
            m_Sizes.Clear();
            m_ScrollRect.vertical = Vertical;
            m_ScrollRect.horizontal = !Vertical;
            int n = m_Delegate != null ? m_Delegate.GetNumberOfCells(this) : 0;
            float pos = Vertical ? padding.top : padding.left;
            for (int i = 0; i < n; i++)
            {
                if (i > 0) pos += spacing;
                m_Offsets.Add(pos);
                float size = m_Delegate.GetCellViewSize(this, i);
                m_Sizes.Add(size);
                pos += size;
            }
            m_Length = pos + (Vertical ? padding.bottom : padding.right);
            Rect view = ViewRect;
            m_Content.sizeDelta = Vertical ? new Vector2(view.width, m_Length) : new Vector2(m_Length, view.height);
        }

        // Puts the content at position (clamped to the room to scroll) and updates the views.
        void Move(float position)
        {
            position = Mathf.Clamp(position, 0, ScrollSize);
            Vector2 a = m_Content.anchoredPosition;
            if (Vertical) a.y = position; else a.x = -position;
            m_Content.anchoredPosition = a;
            _ScrollRect_OnValueChanged(m_ScrollRect.normalizedPosition);
        }

        // The first and last data index inside the scroller's rect; -1 as last when there is none.
        void Visible(out int first, out int last)
        {
            first = 0;
            last = -1;
            float from = m_Position, to = m_Position + (m_ScrollRect != null ? ViewLength : 0);
            for (int i = 0; i < m_Offsets.Count; i++)
            {
                if (m_Offsets[i] + m_Sizes[i] <= from || m_Offsets[i] >= to) continue;
                if (last < 0) first = i;
                last = i;
            }
        }
    }
}
