/*
 * Holds the modal scene roots currently shown, in push order with the newest last, and answers
 * questions about them based on their ModalSceneType. The dialog command pushes and removes roots,
 * and uses these answers to decide on suspension, background darkening, and freezing or hiding the
 * city.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace fenlevio.foundation
{
    public class ModalSceneRootStack
    {
        private readonly List<IModalSceneRoot> _stack = new List<IModalSceneRoot>();

        public void Push(IModalSceneRoot root)
        {
            _stack.Add(root);
        }

        /// <summary>
        /// A root that is not the top entry is still removed, after a warning is logged; a root
        /// that is not in the list throws.
        /// </summary>
        public void Remove(IModalSceneRoot root)
        {
            var index = _stack.IndexOf(root);
            if (index != _stack.Count - 1)
                SBDebug.LogWarning("Trying to remove root from the stack that is not topmost", root.ToString());
            if (index < 0)
                throw new UnityEngine.UnityException("Can't pop from empty screen root stack.");
            _stack.RemoveAt(index);
        }

        public int Count()
        {
            return _stack.Count;
        }

        /// <summary>
        /// True for an empty stack; otherwise true only if every root allows it.
        /// </summary>
        public bool CanSuspendFromAsyncPopup()
        {
            return _stack.Count == 0 ? true : _stack.TrueForAll(CanSceneRootSuspendFromAsyncPopup);
        }

        /// <summary>
        /// Returns the second-from-top root when there are at least two roots and the top one is
        /// not an Overlay; otherwise returns null. Example: with three roots and a Simple root on
        /// top, the root at index 1 is returned; with an Overlay on top, null is returned, so
        /// nothing is suspended.
        /// </summary>
        public IModalSceneRoot GetRootToSuspend()
        {
            IModalSceneRoot rootToSuspend = null;
            var count = _stack.Count;
            if (count > 1 && _stack[count - 1].ModalSceneType != ModalSceneType.Overlay)
            {
                rootToSuspend = _stack[count - 2];
            }
            return rootToSuspend;
        }

        /// <summary>
        /// Simple and FullScreen roots freeze the city, only FullScreen roots hide it, and only
        /// Simple roots darken the background. Each check is true if any root in the stack
        /// qualifies.
        /// </summary>
        public bool CanFreezeCity()
        {
            return _stack.Exists(CanSceneRootFreezeCity);
        }

        public bool CanHideCity()
        {
            return _stack.Exists(CanSceneRootHideCity);
        }

        public bool CanDarkenBackground()
        {
            return _stack.Exists(CanSceneRootDarkenBackground);
        }

        private static bool CanSceneRootFreezeCity(IModalSceneRoot root)
        {
            return root.ModalSceneType == ModalSceneType.Simple || root.ModalSceneType == ModalSceneType.FullScreen;
        }

        private static bool CanSceneRootHideCity(IModalSceneRoot root)
        {
            return root.ModalSceneType == ModalSceneType.FullScreen;
        }

        private static bool CanSceneRootDarkenBackground(IModalSceneRoot root)
        {
            return root.ModalSceneType == ModalSceneType.Simple;
        }

        private static bool CanSceneRootSuspendFromAsyncPopup(IModalSceneRoot root)
        {
            return root.CanSuspendFromAsyncPopup;
        }

        /// <summary>
        /// Calls to this method are compiled only when SPIRIT_BUBBLES_CI is defined; otherwise they
        /// are removed.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_DismissAll()
        {
            foreach (var root in _stack)
                root.CI_Dismiss();
        }
    }
}
