// Stand-in for the skeletal animation runtime (Spine): skeleton data, skeletons, bones, slots, skins, animations, events and atlas pages.
// No skeleton files are read here, so data is a placeholder: a slot, skin or animation asked for by name exists (made on first use),
// and an animation lasts Animation.DefaultDuration seconds.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>A list whose backing array is open: Items holds the elements, Count how many are used.</summary>
    public class ExposedList<T> : IEnumerable<T>
    {
        public T[] Items;
        public int Count;

        public ExposedList() : this(4) { }
        public ExposedList(int capacity) { Items = new T[Math.Max(0, capacity)]; }
        public ExposedList(IEnumerable<T> collection) : this() { AddRange(collection); }

        public T this[int index]
        {
            get { Check(index); return Items[index]; }
            set { Check(index); Items[index] = value; }
        }
        void Check(int index) { if ((uint)index >= (uint)Count) throw new ArgumentOutOfRangeException("index"); }

        public void EnsureCapacity(int min)
        {
            if (Items.Length >= min) return;
            Array.Resize(ref Items, Math.Max(min, Math.Max(4, Items.Length * 2)));
        }
        /// <summary>Sets Count to newSize, growing the array as needed.</summary>
        public ExposedList<T> Resize(int newSize)
        {
            EnsureCapacity(newSize);
            if (newSize < Count) Array.Clear(Items, newSize, Count - newSize);
            Count = newSize;
            return this;
        }
        public void Add(T item)
        {
            EnsureCapacity(Count + 1);
            Items[Count++] = item;
        }
        public void AddRange(IEnumerable<T> collection) { foreach (T item in collection) Add(item); }
        public void Insert(int index, T item)
        {
            if ((uint)index > (uint)Count) throw new ArgumentOutOfRangeException("index");
            EnsureCapacity(Count + 1);
            Array.Copy(Items, index, Items, index + 1, Count - index);
            Items[index] = item;
            Count++;
        }
        public bool Remove(T item)
        {
            int i = IndexOf(item);
            if (i >= 0) RemoveAt(i);
            return i >= 0;
        }
        public void RemoveAt(int index)
        {
            Check(index);
            Count--;
            Array.Copy(Items, index + 1, Items, index, Count - index);
            Items[Count] = default(T);
        }
        public void Clear(bool clearArray = true)
        {
            if (clearArray) Array.Clear(Items, 0, Count);
            Count = 0;
        }
        public int IndexOf(T item) { return Array.IndexOf(Items, item, 0, Count); }
        public bool Contains(T item) { return IndexOf(item) >= 0; }
        public T[] ToArray()
        {
            var a = new T[Count];
            Array.Copy(Items, a, Count);
            return a;
        }
        public IEnumerator<T> GetEnumerator() { for (int i = 0; i < Count; i++) yield return Items[i]; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class BoneData
    {
        public BoneData(int index, string name, BoneData parent) { Index = index; Name = name; Parent = parent; }
        public int Index { get; private set; }
        public string Name { get; private set; }
        public BoneData Parent { get; private set; }
        public float X, Y, Rotation, ScaleX = 1, ScaleY = 1;
        public override string ToString() { return Name; }
    }

    public class SlotData
    {
        public SlotData(int index, string name, BoneData boneData) { Index = index; Name = name; BoneData = boneData; }
        public int Index { get; private set; }
        public string Name { get; private set; }
        public BoneData BoneData { get; private set; }
        public float R = 1, G = 1, B = 1, A = 1;
        public string AttachmentName;
        public BlendMode BlendMode;
        public override string ToString() { return Name; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; private set; }
        public int Int;
        public float Float;
        public string String;
        public override string ToString() { return Name; }
    }

    /// <summary>An event key fired by an animation's timelines.</summary>
    public class Event
    {
        public Event(float time, EventData data) { Time = time; Data = data; Int = data.Int; Float = data.Float; String = data.String; }
        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public int Int;
        public float Float;
        public string String;
        public override string ToString() { return Data.Name; }
    }

    public class Animation
    {
        /// <summary>How long a placeholder animation lasts, in seconds.</summary>
        public const float DefaultDuration = 1f;

        public Animation(string name, ExposedList<Timeline> timelines, float duration)
        {
            Name = name;
            Timelines = timelines ?? new ExposedList<Timeline>();
            Duration = duration;
        }
        public string Name { get; private set; }
        public ExposedList<Timeline> Timelines { get; private set; }
        public float Duration;

        /// <summary>Applies the timelines at time (wrapped when looping), collecting the events between lastTime and time.</summary>
        public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events) { Mix(skeleton, lastTime, time, loop, events, 1); }
        public void Mix(Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events, float alpha)
        {
            if (loop && Duration > 0)
            {
                time %= Duration;
                if (lastTime > 0) lastTime %= Duration;
            }
            for (int i = 0; i < Timelines.Count; i++) Timelines.Items[i].Apply(skeleton, lastTime, time, events, alpha);
        }
        public override string ToString() { return Name; }
    }

    public class SkeletonData
    {
        public string Name;
        public readonly ExposedList<BoneData> Bones = new ExposedList<BoneData>();
        public readonly ExposedList<SlotData> Slots = new ExposedList<SlotData>();
        public readonly ExposedList<Skin> Skins = new ExposedList<Skin>();
        public readonly ExposedList<EventData> Events = new ExposedList<EventData>();
        public readonly ExposedList<Animation> Animations = new ExposedList<Animation>();
        public Skin DefaultSkin;

        public SkeletonData()
        {
            // Unlike the runtime, where SkeletonData starts empty and a loader fills it, this stub
            // gives every new SkeletonData a root bone and a default skin.
            Bones.Add(new BoneData(0, "root", null));
            DefaultSkin = new Skin("default");
            Skins.Add(DefaultSkin);
        }

        public BoneData FindBone(string name) { return Find(Bones, name, b => b.Name); }
        public int FindBoneIndex(string name) { BoneData b = FindBone(name); return b == null ? -1 : b.Index; }

        // Placeholders: a name asked for is taken to be in the data.
        public SlotData FindSlot(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            SlotData s = Find(Slots, name, d => d.Name);
            // The runtime returns null for a slot name that is not in the data; this stub adds a
            // slot with the next index, on the root bone, so a lookup never gives null.
            if (s == null) Slots.Add(s = new SlotData(Slots.Count, name, Bones.Items[0]));
            return s;
        }
        public int FindSlotIndex(string name) { return FindSlot(name).Index; }
        public Skin FindSkin(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            Skin s = Find(Skins, name, k => k.Name);
            // The runtime returns null for a skin name that is not in the data; this stub adds an
            // empty skin under that name instead.
            if (s == null) Skins.Add(s = new Skin(name));
            return s;
        }
        public Animation FindAnimation(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            Animation a = Find(Animations, name, k => k.Name);
            // The runtime returns null for an animation name that is not in the data; this stub
            // adds an animation with no timelines, so Mix poses nothing and fires no events.
            if (a == null) Animations.Add(a = new Animation(name, null, Animation.DefaultDuration));
            return a;
        }

        static T Find<T>(ExposedList<T> list, string name, Func<T, string> nameOf) where T : class
        {
            for (int i = 0; i < list.Count; i++) if (nameOf(list.Items[i]) == name) return list.Items[i];
            return null;
        }
        public override string ToString() { return Name ?? base.ToString(); }
    }

    /// <summary>A bone: local pose and a world position and scale made from its parent's (no rotation math here).</summary>
    public class Bone : IUpdatable
    {
        public Bone(BoneData data, Skeleton skeleton, Bone parent)
        {
            Data = data;
            Skeleton = skeleton;
            Parent = parent;
            SetToSetupPose();
        }
        public BoneData Data { get; private set; }
        public Skeleton Skeleton { get; private set; }
        public Bone Parent { get; private set; }
        public float X, Y, Rotation, ScaleX, ScaleY;
        public float WorldX { get; private set; }
        public float WorldY { get; private set; }
        public float WorldScaleX { get; private set; }
        public float WorldScaleY { get; private set; }

        public void Update() { UpdateWorldTransform(); }
        public void UpdateWorldTransform()
        {
            float px = Parent == null ? Skeleton.X : Parent.WorldX, py = Parent == null ? Skeleton.Y : Parent.WorldY;
            float sx = Parent == null ? 1 : Parent.WorldScaleX, sy = Parent == null ? 1 : Parent.WorldScaleY;
            WorldX = px + X * sx * (Skeleton.FlipX ? -1 : 1);
            WorldY = py + Y * sy * (Skeleton.FlipY ? -1 : 1);
            WorldScaleX = sx * ScaleX;
            WorldScaleY = sy * ScaleY;
        }
        public void SetToSetupPose()
        {
            X = Data.X; Y = Data.Y; Rotation = Data.Rotation; ScaleX = Data.ScaleX; ScaleY = Data.ScaleY;
        }
        public override string ToString() { return Data.Name; }
    }

    public class Slot
    {
        public Slot(SlotData data, Bone bone)
        {
            Data = data;
            Bone = bone;
            SetToSetupPose();
        }
        public SlotData Data { get; private set; }
        public Bone Bone { get; private set; }
        public Skeleton Skeleton { get { return Bone.Skeleton; } }
        public float R, G, B, A;
        public string AttachmentName;

        public Color GetColor() { return new Color(R, G, B, A); }
        public void SetColor(Color c) { R = c.r; G = c.g; B = c.b; A = c.a; }
        public void SetToSetupPose()
        {
            R = Data.R; G = Data.G; B = Data.B; A = Data.A;
            AttachmentName = Data.AttachmentName;
        }
        public override string ToString() { return Data.Name; }
    }

    /// <summary>A posed instance of skeleton data: its tint (R, G, B, A), flip, position, skin and slots.</summary>
    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            Data = data;
            Bones = new ExposedList<Bone>(data.Bones.Count);
            for (int i = 0; i < data.Bones.Count; i++)
            {
                BoneData b = data.Bones.Items[i];
                Bones.Add(new Bone(b, this, b.Parent == null ? null : Bones.Items[b.Parent.Index]));
            }
            Slots = new ExposedList<Slot>(data.Slots.Count);
            DrawOrder = new ExposedList<Slot>(data.Slots.Count);
            for (int i = 0; i < data.Slots.Count; i++) AddSlot(data.Slots.Items[i]);
            R = G = B = A = 1;
            UpdateWorldTransform();
        }

        public SkeletonData Data { get; private set; }
        public ExposedList<Bone> Bones { get; private set; }
        public ExposedList<Slot> Slots { get; private set; }
        public ExposedList<Slot> DrawOrder { get; private set; }
        public Skin Skin { get; private set; }
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Time { get; set; }
        public bool FlipX { get; set; }
        public bool FlipY { get; set; }

        Slot AddSlot(SlotData d)
        {
            var s = new Slot(d, Bones.Items[d.BoneData.Index]);
            Slots.Add(s);
            DrawOrder.Add(s);
            return s;
        }

        public void Update(float delta) { Time += delta; }
        public void UpdateWorldTransform() { for (int i = 0; i < Bones.Count; i++) Bones.Items[i].Update(); }

        public void SetToSetupPose()
        {
            SetBonesToSetupPose();
            SetSlotsToSetupPose();
        }
        public void SetBonesToSetupPose() { for (int i = 0; i < Bones.Count; i++) Bones.Items[i].SetToSetupPose(); }
        public void SetSlotsToSetupPose()
        {
            DrawOrder.Clear();
            for (int i = 0; i < Slots.Count; i++)
            {
                Slots.Items[i].SetToSetupPose();
                DrawOrder.Add(Slots.Items[i]);
            }
        }

        public Bone FindBone(string boneName)
        {
            for (int i = 0; i < Bones.Count; i++) if (Bones.Items[i].Data.Name == boneName) return Bones.Items[i];
            return null;
        }
        public int FindBoneIndex(string boneName) { Bone b = FindBone(boneName); return b == null ? -1 : Bones.IndexOf(b); }

        /// <summary>The slot of that name; a name the placeholder data did not have yet is added to it.</summary>
        public Slot FindSlot(string slotName)
        {
            for (int i = 0; i < Slots.Count; i++) if (Slots.Items[i].Data.Name == slotName) return Slots.Items[i];
            // The runtime returns null for a slot name that is not found; this stub adds the slot
            // to the data and catches Slots up to it, so a lookup never gives null.
            SlotData d = Data.FindSlot(slotName);
            while (Slots.Count < Data.Slots.Count) AddSlot(Data.Slots.Items[Slots.Count]);
            return Slots.Items[d.Index];
        }
        public int FindSlotIndex(string slotName) { return Slots.IndexOf(FindSlot(slotName)); }

        public void SetSkin(string skinName) { SetSkin(Data.FindSkin(skinName)); }
        /// <summary>
        /// The runtime's SetSkin also attaches the new skin's attachments to the slots; this stub
        /// only stores the skin and leaves every slot's AttachmentName as it was.
        /// </summary>
        public void SetSkin(Skin newSkin) { Skin = newSkin; }


        public Color GetColor() { return new Color(R, G, B, A); }
        public void SetColor(Color c) { R = c.r; G = c.g; B = c.b; A = c.a; }

        public override string ToString() { return Data.Name ?? base.ToString(); }
    }

    /// <summary>One texture page of an atlas; a TextureLoader fills width and height.</summary>
    public class AtlasPage
    {
        public string name;
        public int width, height;
        public override string ToString() { return name; }
    }
}
