// Stand-in for the UI kit (NGUI): buttons, toggles, text inputs, progress bars, event listeners and the
// input camera. A click is the OnClick message sent to the object (the host sends it); drags are the
// OnDragStart / OnDrag(Vector2) / OnDragEnd messages.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick list is running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color disabledColor = Color.grey;

    [SerializeField] bool mIsEnabled = true;
    [SerializeField] bool mHasDefaultColor;
    [SerializeField] Color mDefaultColor = Color.white;
    [SerializeField] string mNormalSprite = "";
    [SerializeField] string mDisabledSprite = "";

    /// <summary>The widget the button tints and whose sprite it swaps: on this object, else the first below it.</summary>
    UIWidget Target { get { return GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>(true); } }

    /// <summary>
    /// A disabled button ignores clicks and shows disabledColor and disabledSprite; enabled again, it
    /// gets back the color and sprite it had before.
    /// </summary>
    public bool isEnabled
    {
        get { return mIsEnabled && enabled; }
        set
        {
            if (mIsEnabled == value) return;
            UIWidget w = Target;
            if (!value && w != null)
            {
                mHasDefaultColor = true;
                mDefaultColor = w.color;
                var s = w as UISprite;
                if (s != null && s.spriteName != mDisabledSprite) mNormalSprite = s.spriteName;
            }
            mIsEnabled = value;
            if (w == null) return;
            w.color = value ? defaultColor : disabledColor;
            var sprite = w as UISprite;
            string name = value ? mNormalSprite : mDisabledSprite;
            if (sprite != null && !string.IsNullOrEmpty(name)) sprite.spriteName = name;
        }
    }

    /// <summary>The widget's color while the button is enabled (the widget's own color until set).</summary>
    public Color defaultColor
    {
        get
        {
            UIWidget w = Target;
            if (!mHasDefaultColor && w != null) { mHasDefaultColor = true; mDefaultColor = w.color; }
            return mDefaultColor;
        }
        set
        {
            mHasDefaultColor = true;
            mDefaultColor = value;
            UIWidget w = Target;
            if (mIsEnabled && w != null) w.color = value;
        }
    }

    /// <summary>The sprite shown while enabled; setting it shows it at once on an enabled button.</summary>
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value ?? "";
            var s = Target as UISprite;
            if (mIsEnabled && s != null && mNormalSprite != "") s.spriteName = mNormalSprite;
        }
    }

    /// <summary>The sprite shown while disabled.</summary>
    public string disabledSprite
    {
        get { return mDisabledSprite; }
        set
        {
            mDisabledSprite = value ?? "";
            var s = Target as UISprite;
            if (!mIsEnabled && s != null && mDisabledSprite != "") s.spriteName = mDisabledSprite;
        }
    }

    void OnClick()
    {
        if (!isEnabled) return;
        UIButton before = current;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = before; }
    }
}

public class UIToggle : MonoBehaviour
{
    public delegate bool Validate(bool choice);

    /// <summary>The toggle whose onChange list is running.</summary>
    public static UIToggle current;
    static readonly List<UIToggle> all = new List<UIToggle>();

    /// <summary>Toggles of the same non-zero group are exclusive: switching one on switches the others off.</summary>
    public int group;
    /// <summary>Whether the active toggle of a group may be switched off, leaving none on.</summary>
    public bool optionCanBeNone;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    /// <summary>Asked before each change; false refuses it.</summary>
    public Validate validator;

    [SerializeField] bool mIsActive;
    [SerializeField] bool mInitialized;
    [NonSerialized] bool mStarted;

    /// <summary>The on toggle of the group, preferring one on an active object.</summary>
    public static UIToggle GetActiveToggle(int group)
    {
        all.RemoveAll(t => t == null);
        UIToggle fallback = null;
        foreach (UIToggle t in all)
        {
            if (t.group != group || !t.mIsActive) continue;
            if (t.isActiveAndEnabled) return t;
            if (fallback == null) fallback = t;
        }
        return fallback;
    }

    /// <summary>
    /// Setting it runs onChange. Once started, a grouped toggle that is on cannot be switched off this
    /// way (unless optionCanBeNone): another one of its group is switched on instead.
    /// </summary>
    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (value || group == 0 || optionCanBeNone || !mStarted) Set(value);
        }
    }

    public void Set(bool state) { Set(state, true); }
    public void Set(bool state, bool notify)
    {
        if (validator != null && !validator(state)) return;
        mInitialized = true;
        Register();
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (UIToggle other in all.ToArray())
                if (other != this && other != null && other.group == group && other.mIsActive) other.Set(false, notify);
        mIsActive = state;
        if (!notify) return;
        UIToggle before = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = before; }
    }

    void Register() { if (!all.Contains(this)) all.Add(this); }

    void Awake()
    {
        if (!mInitialized) { mInitialized = true; mIsActive = startsActive; }
        Register();
    }
    void OnEnable() { Register(); }
    void Start() { mStarted = true; }
    void OnDestroy() { all.Remove(this); }

    void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    /// <summary>The input whose onChange or onSubmit list is running.</summary>
    public static UIInput current;
    /// <summary>The input that has the keyboard focus.</summary>
    public static UIInput selection;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    /// <summary>Shown in the label while the value is empty.</summary>
    public string defaultText = "";

    [SerializeField] string mValue = "";

    /// <summary>The label that shows the text: on this object, else the first below it.</summary>
    public UILabel label { get { return GetComponent<UILabel>() ?? GetComponentInChildren<UILabel>(true); } }

    /// <summary>The text typed; setting it shows it in the label and runs onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            Run(onChange);
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) selection = this;
            else if (selection == this) selection = null;
        }
    }

    /// <summary>Ends the typing: runs onSubmit.</summary>
    public void Submit() { Run(onSubmit); }

    void Run(List<EventDelegate> list)
    {
        UIInput before = current;
        current = this;
        try { EventDelegate.Execute(list); }
        finally { current = before; }
    }

    void UpdateLabel()
    {
        UILabel l = label;
        if (l != null) l.text = mValue == "" ? defaultText : mValue;
    }

    void Awake()
    {
        UILabel l = label;
        if (l != null && defaultText == "" && mValue == "") defaultText = l.text;
    }

    void OnClick() { if (enabled) isSelected = true; }
    void OnDestroy() { if (selection == this) selection = null; }
}

public class UIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose onChange list is running.</summary>
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] float mValue = 1f;

    /// <summary>0 to 1; a change runs onChange.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            UIProgressBar before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }
}

public class UISlider : UIProgressBar { }

/// <summary>Relays the click and drag messages of its object to delegates.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

    /// <summary>The object's listener, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

/// <summary>The UI input camera: what the touch being handled has done so far.</summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos, lastPos, delta, totalDelta;
        public GameObject current;
    }

    /// <summary>The touch of the event being handled; whoever sends drag messages fills it in.</summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    /// <summary>
    /// The camera of the first UICamera. A scene here has none, so one is made on first use: an
    /// orthographic camera of size 1 at the origin, as a UI root has.
    /// </summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera ui = FindObjectOfType<UICamera>();
            if (ui == null)
            {
                ui = new GameObject("UI Root Camera").AddComponent<UICamera>();
                ui.gameObject.AddComponent<Camera>().orthographicSize = 1f;
            }
            Camera cam = ui.GetComponent<Camera>();
            return cam != null ? cam : ui.gameObject.AddComponent<Camera>();
        }
    }
}
