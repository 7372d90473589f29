// Stand-in for the Spine runtime's data types (namespace Spine): skeleton, bones, slots, skins, animations, events
// and ExposedList, as plain data. No mesh is built; animations are names with durations.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public class ExposedList<T> : IEnumerable<T>
    {
        public T[] Items = new T[4];
        public int Count;

        public ExposedList() { }

        public ExposedList(IEnumerable<T> items)
        {
            foreach (var item in items) Add(item);
        }

        public T this[int index]
        {
            get { return Items[index]; }
            set { Items[index] = value; }
        }

        public void Add(T item)
        {
            if (Count == Items.Length) Array.Resize(ref Items, Items.Length * 2);
            Items[Count++] = item;
        }

        public void Clear()
        {
            Array.Clear(Items, 0, Count);
            Count = 0;
        }

        public bool Remove(T item)
        {
            int i = IndexOf(item);
            if (i < 0) return false;
            RemoveAt(i);
            return true;
        }

        public void RemoveAt(int index)
        {
            Count--;
            Array.Copy(Items, index + 1, Items, index, Count - index);
            Items[Count] = default(T);
        }

        public int IndexOf(T item)
        {
            return Array.IndexOf(Items, item, 0, Count);
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public bool Exists(Predicate<T> match)
        {
            return Find(match) != null;
        }

        public T Find(Predicate<T> match)
        {
            for (int i = 0; i < Count; i++)
            {
                if (match(Items[i])) return Items[i];
            }
            return default(T);
        }

        public T[] ToArray()
        {
            var a = new T[Count];
            Array.Copy(Items, a, Count);
            return a;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return Items[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
            if (data != null)
            {
                Int = data.Int;
                Float = data.Float;
                String = data.String;
            }
        }

        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }

        public override string ToString()
        {
            return Data != null ? Data.Name : "<none>";
        }
    }

    public class BoneData
    {
        public BoneData(int index, string name, BoneData parent)
        {
            Index = index;
            Name = name;
            Parent = parent;
            ScaleX = 1f;
            ScaleY = 1f;
        }

        public int Index { get; private set; }
        public string Name { get; private set; }
        public BoneData Parent { get; private set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
    }

    public class Bone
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
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        /// <summary>
        /// Sums local X up the parent chain to the skeleton position on each read and ignores
        /// rotation and scale. The runtime stores world values computed by UpdateWorldTransform.
        /// </summary>
        public float WorldX { get { return (Parent != null ? Parent.WorldX : Skeleton.X) + X; } }
        public float WorldY { get { return (Parent != null ? Parent.WorldY : Skeleton.Y) + Y; } }

        public void SetToSetupPose()
        {
            X = Data.X;
            Y = Data.Y;
            Rotation = Data.Rotation;
            ScaleX = Data.ScaleX;
            ScaleY = Data.ScaleY;
        }

        public override string ToString()
        {
            return Data.Name;
        }
    }

    public class SlotData
    {
        public SlotData(int index, string name, BoneData boneData)
        {
            Index = index;
            Name = name;
            BoneData = boneData;
            R = G = B = A = 1f;
        }

        public int Index { get; private set; }
        public string Name { get; private set; }
        public BoneData BoneData { get; private set; }
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }
        public string AttachmentName { get; set; }
    }

    public class Attachment
    {
        public Attachment(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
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
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }
        public Attachment Attachment { get; set; }

        public void SetToSetupPose()
        {
            R = Data.R;
            G = Data.G;
            B = Data.B;
            A = Data.A;
            // Makes a new Attachment named after the setup name instead of taking it from a skin.
            // The runtime looks the attachment up in the skeleton's skins.
            Attachment = Data.AttachmentName != null ? new Attachment(Data.AttachmentName) : null;
        }

        public override string ToString()
        {
            return Data.Name;
        }
    }

    public class Skin
    {
        readonly Dictionary<string, Attachment> _attachments = new Dictionary<string, Attachment>();

        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void SetAttachment(int slotIndex, string name, Attachment attachment)
        {
            _attachments[slotIndex + "/" + name] = attachment;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment a;
            return _attachments.TryGetValue(slotIndex + "/" + name, out a) ? a : null;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class SkeletonData
    {
        public SkeletonData()
        {
            Bones = new ExposedList<BoneData>();
            Slots = new ExposedList<SlotData>();
            Skins = new ExposedList<Skin>();
            Events = new ExposedList<EventData>();
            Animations = new ExposedList<Animation>();
            // A new SkeletonData here already holds a default skin and a root bone. The runtime's
            // new SkeletonData has neither.
            DefaultSkin = new Skin("default");
            Skins.Add(DefaultSkin);
            Bones.Add(new BoneData(0, "root", null));
        }

        public string Name { get; set; }
        public ExposedList<BoneData> Bones { get; private set; }
        public ExposedList<SlotData> Slots { get; private set; }
        public ExposedList<Skin> Skins { get; private set; }
        public Skin DefaultSkin { get; set; }
        public ExposedList<EventData> Events { get; private set; }
        public ExposedList<Animation> Animations { get; private set; }

        public Animation FindAnimation(string animationName)
        {
            return Animations.Find(a => a.Name == animationName);
        }

        public BoneData FindBone(string boneName)
        {
            return Bones.Find(b => b.Name == boneName);
        }

        public SlotData FindSlot(string slotName)
        {
            return Slots.Find(s => s.Name == slotName);
        }

        public Skin FindSkin(string skinName)
        {
            return Skins.Find(s => s.Name == skinName);
        }

        public EventData FindEvent(string eventDataName)
        {
            return Events.Find(e => e.Name == eventDataName);
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
            Bones = new ExposedList<Bone>();
            foreach (var bd in data.Bones)
            {
                Bones.Add(new Bone(bd, this, bd.Parent == null ? null : Bones[bd.Parent.Index]));
            }
            Slots = new ExposedList<Slot>();
            foreach (var sd in data.Slots) Slots.Add(new Slot(sd, Bones[sd.BoneData.Index]));
            R = G = B = A = 1f;
            ScaleX = ScaleY = 1f;
        }

        public SkeletonData Data { get; private set; }
        public ExposedList<Bone> Bones { get; private set; }
        public ExposedList<Slot> Slots { get; private set; }
        public Skin Skin { get; set; }
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Time { get; set; }
        public Bone RootBone { get { return Bones.Count == 0 ? null : Bones[0]; } }

        public bool FlipX { get { return ScaleX < 0f; } set { ScaleX = Math.Abs(ScaleX) * (value ? -1f : 1f); } }
        public bool FlipY { get { return ScaleY < 0f; } set { ScaleY = Math.Abs(ScaleY) * (value ? -1f : 1f); } }

        public void SetSkin(string skinName)
        {
            Skin skin = Data.FindSkin(skinName);
            if (skin == null) throw new ArgumentException("Skin not found: " + skinName, "skinName");
            SetSkin(skin);
        }

        public void SetSkin(Skin newSkin)
        {
            // Only stores the skin. The runtime also updates slot attachments from the new skin.
            Skin = newSkin;
        }

        public void SetToSetupPose()
        {
            SetBonesToSetupPose();
            SetSlotsToSetupPose();
        }

        public void SetBonesToSetupPose()
        {
            foreach (var b in Bones) b.SetToSetupPose();
        }

        public void SetSlotsToSetupPose()
        {
            foreach (var s in Slots) s.SetToSetupPose();
        }

        /// <summary>
        /// Has an empty body here. The runtime computes each bone's world transform in this call.
        /// </summary>
        public void UpdateWorldTransform() { }

        public void Update(float delta)
        {
            Time += delta;
        }

        public Bone FindBone(string boneName)
        {
            return Bones.Find(b => b.Data.Name == boneName);
        }

        public Slot FindSlot(string slotName)
        {
            return Slots.Find(s => s.Data.Name == slotName);
        }

        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            SlotData sd = Data.FindSlot(slotName);
            if (sd == null) return null;
            Attachment a = Skin != null ? Skin.GetAttachment(sd.Index, attachmentName) : null;
            if (a == null && Data.DefaultSkin != null) a = Data.DefaultSkin.GetAttachment(sd.Index, attachmentName);
            return a;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            if (slot == null) throw new ArgumentException("Slot not found: " + slotName, "slotName");
            // A name found in no skin still gets a new Attachment of that name here. The runtime
            // throws instead.
            slot.Attachment = attachmentName == null ? null : (GetAttachment(slotName, attachmentName) ?? new Attachment(attachmentName));
        }
    }

    public static class MathUtils
    {
        public const float PI = 3.1415927f;
        public const float PI2 = PI * 2f;
        public const float RadDeg = 180f / PI;
        public const float DegRad = PI / 180f;

        /// <summary>
        /// Gives exact Math results. The runtime's Sin and Cos read a lookup table, so their values
        /// can differ slightly.
        /// </summary>
        public static float Sin(float radians)
        {
            return (float)Math.Sin(radians);
        }

        public static float Cos(float radians)
        {
            return (float)Math.Cos(radians);
        }

        public static float SinDeg(float degrees)
        {
            return (float)Math.Sin(degrees * DegRad);
        }

        public static float CosDeg(float degrees)
        {
            return (float)Math.Cos(degrees * DegRad);
        }

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
