// Replacement for NGUI's widgets and tweens: written from the game's calls, not NGUI's code.
// Art is blank: a sprite is its name. Tweens advance on scaled time (Time.deltaTime).
using UnityEngine;

/// <summary>Base of the drawn widgets: colour (alpha is its a), size in pixels.</summary>
public class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }

    /// <summary>NGUI redraws the widget; nothing is drawn or cached here, so there is nothing to do.</summary>
    public void Invalidate(bool includeChildren) { }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName;
    [SerializeField] float mFill = 1f;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    /// <summary>Filled part, kept within 0..1.</summary>
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UI2DSprite : UIWidget
{
    /// <summary>The sprite shown: its name.</summary>
    public string sprite2D;
}

/// <summary>
/// Shows frames one after another at framesPerSecond (at most one step a frame), looping; each
/// time it is enabled it starts again at frame 0.
/// </summary>
public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 20;
    public string[] frames = new string[0];
    public int frameIndex;
    float mTime;

    void OnEnable()
    {
        frameIndex = 0;
        mTime = 0f;
        Show();
    }

    void Update()
    {
        if (frames == null || frames.Length == 0 || framesPerSecond <= 0)
            return;
        float step = 1f / framesPerSecond;
        mTime += Time.deltaTime;
        if (mTime < step)
            return;
        mTime = Mathf.Min(mTime - step, step);
        frameIndex = (frameIndex + 1) % frames.Length;
        Show();
    }

    void Show()
    {
        UI2DSprite sprite = GetComponent<UI2DSprite>();
        if (sprite != null && frames != null && frameIndex >= 0 && frameIndex < frames.Length)
            sprite.sprite2D = frames[frameIndex];
    }
}

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;

    /// <summary>Kept within 0..1.</summary>
    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    /// <summary>Kept within 0..1.</summary>
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/// <summary>
/// Enabled, a tween waits delay seconds, then goes from → to over duration and switches itself
/// off. It keeps its progress: re-enabled without ResetToBeginning, a finished tween stays at to.
/// ResetToBeginning rewinds it to from at once.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    float mFactor;
    float mWaited;

    public void ResetToBeginning()
    {
        mFactor = 0f;
        mWaited = 0f;
        Sample(0f);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (mWaited < delay)
        {
            mWaited += dt;
            if (mWaited < delay)
                return;
            dt = mWaited - delay;
        }
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + dt / duration) : 1f;
        Sample(mFactor);
        if (mFactor >= 1f)
            enabled = false;
    }

    /// <summary>Applies the value at factor f (0 = from, 1 = to).</summary>
    protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

/// <summary>Fades the UIPanel or UIWidget on its object (else the first widget below it).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float f)
    {
        float a = Mathf.Lerp(from, to, f);
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = a;
            return;
        }
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null)
            widget = GetComponentInChildren<UIWidget>();
        if (widget != null)
            widget.alpha = a;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Sample(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.color = Color.Lerp(from, to, f);
    }
}
