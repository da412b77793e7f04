// Stand-in for NGUI's UIScrollView and UICenterOnChild. The view keeps its horizontal drag amount
// (0 at its first child, 1 at its last); releasing it makes its UICenterOnChild recentre.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public UICenterOnChild centerOnChild;
    public float dragAmount;

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        dragAmount = x;
    }

    public void Press(bool pressed)
    {
        if (!pressed && centerOnChild)
        {
            centerOnChild.Recenter();
        }
    }

    // Nothing is clipped without a renderer, so there is no content offset to reset.
    public void ResetPosition()
    {
    }
}

// Sits beside the UIScrollView; the view's children are the items it centres.
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    void Start()
    {
        Recenter();
    }

    // Centres the child nearest the view's drag amount and snaps the view to it.
    public void Recenter()
    {
        UIScrollView scrollView = GetComponent<UIScrollView>();
        int last = transform.childCount - 1;
        int index = (int)Math.Round(scrollView.dragAmount * last);
        scrollView.dragAmount = last > 0 ? (float)index / last : 0f;
        if (onCenter != null)
        {
            onCenter(transform.GetChild(index).gameObject);
        }
    }
}
