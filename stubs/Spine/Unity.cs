// Stand-in for the skeletal animation runtime's engine side (Spine.Unity): the skeleton data asset and the skeleton components.
// Nothing is drawn here: the components keep a skeleton and an animation state and move them each frame.
using System;
using Spine.Unity.MeshGeneration;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>The skeleton data of one exported skeleton; here the data is a placeholder named after the asset.</summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public float scale = 0.01f;
        public float defaultMix;
        public string[] fromAnimation = new string[0];
        public string[] toAnimation = new string[0];
        public float[] duration = new float[0];

        SkeletonData skeletonData;
        AnimationStateData stateData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null) skeletonData = new SkeletonData { Name = name };
            return skeletonData;
        }

        /// <summary>The mix times: defaultMix, and duration[i] from fromAnimation[i] to toAnimation[i].</summary>
        public AnimationStateData GetAnimationStateData()
        {
            if (stateData != null) return stateData;
            stateData = new AnimationStateData(GetSkeletonData(true)) { DefaultMix = defaultMix };
            int n = Math.Min(fromAnimation.Length, Math.Min(toAnimation.Length, duration.Length));
            for (int i = 0; i < n; i++) stateData.SetMix(fromAnimation[i], toAnimation[i], duration[i]);
            return stateData;
        }

        public void Clear()
        {
            skeletonData = null;
            stateData = null;
        }
        public void Reset() { Clear(); }
    }

    /// <summary>
    /// Holds the skeleton made from skeletonDataAsset; Awake initializes it. The field starts with a
    /// blank asset, standing for the one the editor assigns; with none at all a blank skeleton is made,
    /// so skeleton is never null.
    /// </summary>
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
        public string initialSkinName = "default";

        Skeleton skeletonRef;
        bool isValid;
        SkeletonDataAsset builtFrom;

        public bool valid { get { return isValid; } }
        // Read before Awake (an object not yet active), the skeleton is made on first use.
        public Skeleton skeleton { get { Initialize(false); return skeletonRef; } }
        public Skeleton Skeleton { get { return skeleton; } }

        public virtual void Awake() { Initialize(false); }

        /// <summary>Builds the skeleton from the data asset; with overwrite it is rebuilt even when it exists.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (isValid && !overwrite) return;
            builtFrom = skeletonDataAsset;
            SkeletonData data = builtFrom != null ? builtFrom.GetSkeletonData(false) : new SkeletonData { Name = name };
            skeletonRef = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeletonRef.SetSkin(initialSkinName);
            isValid = true;
        }

        internal AnimationStateData StateData()
        {
            return builtFrom != null ? builtFrom.GetAnimationStateData() : new AnimationStateData(skeletonRef.Data);
        }

        /// <summary>Puts the skeleton back in its setup pose.</summary>
        public virtual void ClearState()
        {
            if (skeletonRef != null) skeletonRef.SetToSetupPose();
        }
    }

    /// <summary>
    /// Plays animations through its AnimationState: setting AnimationName plays that animation on track
    /// 0 (looping if loop is set). Update moves the skeleton and the state by Time.deltaTime * timeScale.
    /// </summary>
    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;
        public bool loop;
        [SerializeField] string _animationName;

        AnimationState stateRef;

        public AnimationState state { get { Initialize(false); return stateRef; } }
        public AnimationState AnimationState { get { return state; } }

        /// <summary>The animation on track 0; setting it to what already plays there does nothing, to null or "" clears the track.</summary>
        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                TrackEntry e = stateRef.GetCurrent(0);
                return e == null ? null : e.Animation.Name;
            }
            set
            {
                if (valid)
                {
                    TrackEntry e = stateRef.GetCurrent(0);
                    if (e != null && e.Animation.Name == value) { _animationName = value; return; }
                }
                _animationName = value;
                if (!valid) return;
                if (string.IsNullOrEmpty(value)) stateRef.ClearTrack(0);
                else stateRef.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(true);
            stateRef = new AnimationState(StateData());
            if (!string.IsNullOrEmpty(_animationName))
            {
                stateRef.SetAnimation(0, _animationName, loop);
                Advance(0);
            }
        }

        public override void ClearState()
        {
            base.ClearState();
            if (stateRef != null) stateRef.ClearTracks();
        }

        void Update() { Advance(Time.deltaTime); }

        void Advance(float deltaTime)
        {
            if (!valid) return;
            deltaTime *= timeScale;
            skeleton.Update(deltaTime);
            stateRef.Update(deltaTime);
            stateRef.Apply(skeleton);
            skeleton.UpdateWorldTransform();
        }
    }

    /// <summary>A skeleton posed by the engine's Animator on the same object; here it only keeps its skeleton time moving.</summary>
    public class SkeletonAnimator : SkeletonRenderer
    {
        void Update()
        {
            if (!valid) return;
            skeleton.Update(Time.deltaTime);
            skeleton.UpdateWorldTransform();
        }
    }
}

namespace Spine.Unity.MeshGeneration
{
    /// <summary>Slots drawn with one material.</summary>
    public class SubmeshInstruction
    {
        public Skeleton skeleton;
        public Material material;
        public int triangleCount, vertexCount;
    }

    /// <summary>The submeshes of a whole skeleton mesh.</summary>
    public class SubmeshedMeshInstruction
    {
        public readonly ExposedList<SubmeshInstruction> submeshInstructions = new ExposedList<SubmeshInstruction>();
        public readonly ExposedList<Slot> slots = new ExposedList<Slot>();
        public int vertexCount;

        public void Clear()
        {
            submeshInstructions.Clear();
            slots.Clear();
            vertexCount = 0;
        }
    }

    public class MeshAndMaterials
    {
        public readonly Mesh mesh;
        public readonly Material[] materials;
        public MeshAndMaterials(Mesh mesh, Material[] materials)
        {
            this.mesh = mesh;
            this.materials = materials;
        }
    }
}
