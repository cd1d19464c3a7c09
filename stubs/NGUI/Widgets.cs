// Stand-in for the UI kit (NGUI): widgets (labels, sprites, textures), their anchors, and panels.
// No renderer here: a widget keeps what it would draw (text, sprite name, color, size) and is laid out
// in its parent's local units, centred on its position.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    /// <summary>One edge's anchor: that edge follows the target's edge (relative 0 = left/bottom, 1 = right/top) plus absolute units.</summary>
    public class AnchorPoint
    {
        readonly UIWidget owner;
        readonly int side;
        internal AnchorPoint(UIWidget owner, int side) { this.owner = owner; this.side = side; owner.CheckAnchors(); }
        public Transform target { get { return owner.mAnchorTargets[side]; } set { owner.mAnchorTargets[side] = value; } }
        public float relative { get { return owner.mAnchorRelative[side]; } set { owner.mAnchorRelative[side] = value; } }
        public int absolute { get { return owner.mAnchorAbsolute[side]; } set { owner.mAnchorAbsolute[side] = value; } }
        public void Set(Transform t, float rel, float abs) { target = t; relative = rel; absolute = Mathf.RoundToInt(abs); }
    }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] int mDepth;
    // Anchors by side: left, bottom, right, top.
    [SerializeField] Transform[] mAnchorTargets = new Transform[4];
    [SerializeField] float[] mAnchorRelative = { 0f, 0f, 1f, 1f };
    [SerializeField] int[] mAnchorAbsolute = new int[4];

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
    public int width { get { return mWidth; } set { mWidth = Math.Max(0, value); } }
    public int height { get { return mHeight; } set { mHeight = Math.Max(0, value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public AnchorPoint leftAnchor { get { return new AnchorPoint(this, 0); } }
    public AnchorPoint bottomAnchor { get { return new AnchorPoint(this, 1); } }
    public AnchorPoint rightAnchor { get { return new AnchorPoint(this, 2); } }
    public AnchorPoint topAnchor { get { return new AnchorPoint(this, 3); } }
    bool isAnchored { get { CheckAnchors(); return Array.Exists(mAnchorTargets, t => t != null); } }

    void CheckAnchors()
    {
        if (mAnchorTargets == null || mAnchorTargets.Length < 4) Array.Resize(ref mAnchorTargets, 4);
        if (mAnchorRelative == null || mAnchorRelative.Length < 4) mAnchorRelative = new[] { 0f, 0f, 1f, 1f };
        if (mAnchorAbsolute == null || mAnchorAbsolute.Length < 4) Array.Resize(ref mAnchorAbsolute, 4);
    }

    /// <summary>The four corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            float x = mWidth / 2f, y = mHeight / 2f;
            return new[] { transform.TransformPoint(new Vector3(-x, -y)), transform.TransformPoint(new Vector3(-x, y)),
                transform.TransformPoint(new Vector3(x, y)), transform.TransformPoint(new Vector3(x, -y)) };
        }
    }

    /// <summary>Anchors all four edges to the object: its left/bottom edges plus left/bottom, its right/top edges plus right/top.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go == null ? null : go.transform;
        leftAnchor.Set(t, 0, left);
        bottomAnchor.Set(t, 0, bottom);
        rightAnchor.Set(t, 1, right);
        topAnchor.Set(t, 1, top);
    }
    public void ResetAndUpdateAnchors() { UpdateAnchors(); }

    /// <summary>Moves each anchored edge onto its target; the edges without a target stay where they are.</summary>
    public void UpdateAnchors()
    {
        if (!isAnchored) return;
        Vector3 pos = transform.localPosition;
        float[] edges = { pos.x - mWidth / 2f, pos.y - mHeight / 2f, pos.x + mWidth / 2f, pos.y + mHeight / 2f };
        for (int side = 0; side < 4; side++)
        {
            Transform target = mAnchorTargets[side];
            if (target == null) continue;
            Vector3 min, max;
            TargetRect(target, out min, out max);
            bool horizontal = side == 0 || side == 2;
            float lo = horizontal ? min.x : min.y, hi = horizontal ? max.x : max.y;
            edges[side] = lo + (hi - lo) * mAnchorRelative[side] + mAnchorAbsolute[side];
        }
        mWidth = Math.Max(0, Mathf.RoundToInt(edges[2] - edges[0]));
        mHeight = Math.Max(0, Mathf.RoundToInt(edges[3] - edges[1]));
        transform.localPosition = new Vector3((edges[0] + edges[2]) / 2f, (edges[1] + edges[3]) / 2f, pos.z);
    }

    /// <summary>The target's rectangle (a widget's corners, else its position) in this widget's parent space.</summary>
    void TargetRect(Transform target, out Vector3 min, out Vector3 max)
    {
        UIWidget w = target.GetComponent<UIWidget>();
        Vector3 a, b;
        if (w != null)
        {
            Vector3[] c = w.worldCorners;
            a = c[0];
            b = c[2];
        }
        else a = b = target.position;
        Transform parent = transform.parent;
        if (parent != null) { a = parent.InverseTransformPoint(a); b = parent.InverseTransformPoint(b); }
        min = new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y));
        max = new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y));
    }

    /// <summary>Snaps the position to whole units.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    protected virtual void Start() { UpdateAnchors(); }
    protected virtual void Update() { UpdateAnchors(); }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    /// <summary>The text shown; null reads back as empty.</summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public override string ToString() { return name + " (UILabel \"" + mText + "\")"; }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = "";
    /// <summary>The name of the atlas sprite shown.</summary>
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    /// <summary>Takes the texture's own size.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture != null && mTexture.width > 0 && mTexture.height > 0)
        {
            width = mTexture.width;
            height = mTexture.height;
        }
    }
}

public class UIPanel : UIRect
{
    [SerializeField] int mDepth;
    [SerializeField] float mAlpha = 1f;
    /// <summary>Draw order between panels: a higher depth is drawn on top.</summary>
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
