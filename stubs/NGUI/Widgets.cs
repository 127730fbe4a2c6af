// Stand-in for the NGUI UI kit's widgets, buttons, panel, event listener and helpers. Nothing is drawn:
// a label prints its text when it changes ("ObjectName: text"), which is how this host shows the screen.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    private string shown;

    public string text
    {
        get { return shown; }
        set
        {
            if (value != shown)
            {
                shown = value;
                if (!destroyed)
                {
                    Debug.Log(name + ": " + value);
                }
            }
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
    private bool enabledState = true;

    // A disabled button takes no click; enabling it gives its widget the normal colour back.
    public bool isEnabled
    {
        get { return enabledState; }
        set
        {
            enabledState = value;
            UIWidget widget = value ? (UIWidget)gameObject.GetComponent(typeof(UIWidget)) : null;
            if (widget != null)
            {
                widget.alpha = 1;
            }
        }
    }
    public string normalSprite;
}

public class UIPanel : MonoBehaviour
{
    // The screen the game was laid out for: 640 wide.
    public float width = 640;
    public float height = 1136;

    public Vector2 GetViewSize()
    {
        return new Vector2(width, height);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    // The UI kit sends OnClick to the object that was clicked.
    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private Callback callback;

    // A callback already in the list is not added again.
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate existing in list)
        {
            if (existing.callback == callback)
            {
                return;
            }
        }
        list.Add(new EventDelegate { callback = callback });
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate item in new List<EventDelegate>(list))
        {
            item.callback();
        }
    }
}
