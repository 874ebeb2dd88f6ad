// Stand-in for the Spine runtime's Spine.Unity.SkeletonAnimation: there is no renderer; the skeleton
// keeps the skin and the slot attachments that the game sets (a null attachment empties its slot).
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        public string Name { get; private set; }
        public Skin(string name) { Name = name; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }
        public readonly Dictionary<string, string> Attachments = new Dictionary<string, string>();

        public void SetSkin(string skinName) { Skin = new Skin(skinName); }
        public void SetAttachment(string slotName, string attachmentName)
        {
            if (attachmentName == null) Attachments.Remove(slotName);
            else Attachments[slotName] = attachmentName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        readonly Skeleton m_pSkeleton = new Skeleton();
        public Skeleton skeleton { get { return m_pSkeleton; } }
    }
}
