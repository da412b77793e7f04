// Stand-in for NGUI's widgets: UIWidget, UILabel, UIBasicSprite, UI2DSprite, UISlider and
// EventDelegate. Nothing is drawn; the host's "show" prints what they hold.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);

    // No renderer holds a cached mesh, so there is nothing to rebuild.
    public void MarkAsChanged()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UIBasicSprite : UIWidget
{
    public enum AdvancedType
    {
        Invisible,
        Sliced,
        Tiled
    }

    public AdvancedType centerType = AdvancedType.Sliced;
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float sliderValue = 1f;

    // Setting a new value runs the onChange list.
    public float value
    {
        get { return sliderValue; }
        set
        {
            if (sliderValue != value)
            {
                sliderValue = value;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d.callback();
        }
    }
}
