/*
 * A tab page that a holder parents into its container and then slides in and out horizontally. It
 * can itself act as holder for one nested sub-page. Configure(holder, isStartupTab) must run
 * first: it stores the holder, reparents and localizes the page, then calls the subclass's
 * Configure. Sub-pages are loaded from an additive scene while input is locked, then configured
 * with this object as their holder; their scene root is destroyed and the scene unloaded. Back and
 * background-highlight presses go to the open sub-page first, and most holder queries are
 * forwarded to the parent holder.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    public abstract class BaseMapUITabContent : MonoBehaviour, IMapUITabContent, IMapUITabContentHolder
    {
        public RectTransform subContentContainer;

        /// <summary>
        /// Set only by the public Configure. Every forwarding method dereferences it, so calling
        /// them before Configure throws.
        /// </summary>
        protected IMapUITabContentHolder _contentHolder;
        private IMapUITabContent _currentSubContent;
        private Tween _showAnimation;
        /// <summary>
        /// Non-null only while a sub-page scene is loading. Destroy releases it, so input is not
        /// left locked if this page goes away mid-load.
        /// </summary>
        private BlockInputToken _loadContentBlockToken;

        [Inject]
        protected CommandFactory _commandFactory;

        /// <summary>
        /// Horizontal offset in local units, shared by the show and hide tweens.
        /// </summary>
        private const float SUB_CONTENT_MOVE_DISTANCE = 770f;

        /// <summary>
        /// Passed on unchanged to each loaded sub-page.
        /// </summary>
        protected bool IsStartupTab
        {
            get;
            private set;
        }

        protected abstract void Configure();

        public void Configure(IMapUITabContentHolder contentHolder, bool isStartupTab)
        {
            IsStartupTab = isStartupTab;

            _contentHolder = contentHolder;

            // With worldPositionStays false, the page keeps its local position, rotation and scale
            // under the new parent.
            transform.SetParent(_contentHolder.GetContainer(), false);
            LabelFontsLocalizer.LocalizeChildren(this);

            Configure();
        }

        public void HandleBackButton()
        {
            if (_currentSubContent != null)
            {
                // With a sub-page open, back is handled by that sub-page; otherwise this page asks
                // its holder to close it.
                _currentSubContent.HandleBackButton();
            }
            else
            {
                _contentHolder.CloseContent();
            }
        }

        public void PlayShowAnimation()
        {
            // From(true) makes the start value relative: the tween starts 770 units right of the
            // current x and returns to it over 0.3 s. High framerate is requested only for the
            // duration of the slide.
            _showAnimation = TweenFactory.UISequence()
                .AppendCallback(RequestHighFramerate)
                .Append(transform.DOLocalMoveX(SUB_CONTENT_MOVE_DISTANCE, 0.3f).From(true))
                .AppendCallback(RequestLowFramerate);
        }

        public void Destroy()
        {
            // Releases a pending load lock before the object is removed.
            GetBlockInputEngine().UnlockInput(_loadContentBlockToken);
            Destroy(gameObject);
        }

        public RectTransform GetContainer()
        {
            return subContentContainer;
        }

        public void CloseContent()
        {
            if (_currentSubContent != null)
            {
                // The subclass hook runs before the sub-page animates out. Clearing the reference
                // afterwards makes GetContent return null.
                HandleCloseSubContent(_currentSubContent);
                _currentSubContent.PlayHideAnimationAndDestroy();
                _currentSubContent = null;
            }
        }

        public NotificationCountProviders GetNotificationCountProviders()
        {
            return _contentHolder.GetNotificationCountProviders();
        }

        public virtual IHighlightPanel GetHightlightPanel()
        {
            return _contentHolder.GetHightlightPanel();
        }

        public HighlightHandPanel GetHighlightHandPanel()
        {
            return _contentHolder.GetHighlightHandPanel();
        }

        public IBlockInputEngine GetBlockInputEngine()
        {
            return _contentHolder.GetBlockInputEngine();
        }

        public TContent GetContent<TContent>() where TContent : class, IMapUITabContent
        {
            // Returns null when no sub-page is open or the open one is of another type.
            return _currentSubContent as TContent;
        }

        public void RequestHighFramerate()
        {
            _contentHolder.RequestHighFramerate();
        }

        public void RequestLowFramerate()
        {
            _contentHolder.RequestLowFramerate();
        }

        public void PlayHideAnimationAndDestroy()
        {
            // SetRelative moves the page 770 units further right, the reverse of the show slide;
            // the object is destroyed when the sequence completes.
            TweenFactory.UISequence()
                .AppendCallback(RequestHighFramerate)
                .Append(transform.DOLocalMoveX(SUB_CONTENT_MOVE_DISTANCE, 0.3f).SetRelative(true))
                .AppendCallback(RequestLowFramerate)
                .OnComplete(Destroy);
        }

        public virtual void HandleBackgroundHighlightButton()
        {
            if (_currentSubContent != null)
            {
                _currentSubContent.HandleBackgroundHighlightButton();
            }
        }

        public bool IsShowAnimationPlaying()
        {
            return _showAnimation != null && _showAnimation.IsPlaying();
        }

        protected void LoadAndShowSubPage<TRoot>() where TRoot : BaseMapUITabRoot
        {
            StartCoroutine(LoadAndShowSubPageRoutine<TRoot>());
        }

        virtual protected void HandleCloseSubContent(IMapUITabContent subContent)
        {
        }

        private System.Collections.IEnumerator LoadAndShowSubPageRoutine<TRoot>() where TRoot : BaseMapUITabRoot
        {
            // Polls once per frame until SceneRoot reports no TRoot instance, so a new load does
            // not start while an earlier root of that type still exists.
            while (SceneRoot.GetInstance<TRoot>() != null)
            {
                yield return null;
            }

            // A lock left by an earlier load is released before a new one is taken, so only one
            // token is held.
            if (_loadContentBlockToken != null)
            {
                GetBlockInputEngine().UnlockInput(_loadContentBlockToken);
            }

            _loadContentBlockToken = GetBlockInputEngine().LockInput("MapUI: load tab sub content");
            LoadSceneAdditiveCommand<TRoot> command = _commandFactory.Get<LoadSceneAdditiveCommand<TRoot>>();
            yield return command.ExecuteAsync();

            GetBlockInputEngine().UnlockInput(_loadContentBlockToken);
            _loadContentBlockToken = null;

            // The loaded root's Content becomes the current sub-page, with this object as its
            // holder and the same startup flag.
            _currentSubContent = command.LoadedSceneRoot.Content;
            _currentSubContent.Configure(this, IsStartupTab);
            _currentSubContent.PlayShowAnimation();

            // When the content is a BaseMapUITabContent, its Configure has already moved it under
            // subContentContainer, out of the scene that is unloaded next.
            Destroy(command.LoadedSceneRoot.gameObject);
            yield return SceneManager.UnloadSceneAsync(command.LoadedScene);
        }
    }
}
