/*
 * Makes a sprite with a 2D collider act as a clickable button, driven by EventSystem pointer
 * events. Pointer down and up set a pressed flag and refresh the sprite. A click invokes onClick.
 * Each handler drops input from any button other than left, and drops all input while the button
 * is not interactable. Setting interactable swaps the sprite at once, choosing disabled, pressed
 * or normal in that order.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace fenlevio
{
    [RequireComponent(typeof(Collider2D))]
    public class Collider2DButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
        /// <summary>
        /// Renderer whose sprite UpdateVisuals replaces; it must be assigned, because UpdateVisuals
        /// uses it without a check.
        /// </summary>
        public SpriteRenderer targetGraphic;
        public Collider2D     attachedCollider;

        [Header("Provide at least a Normal Sprite")]
        public Sprite normalSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;

        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent {}

        /// <summary>
        /// Set by pointer down and cleared by pointer up; it is read only to choose the pressed
        /// sprite.
        /// </summary>
        private bool                _isPointerDown;
        private bool                _interactable = true;
        [SerializeField]
        private ButtonClickedEvent  _onClick = new ButtonClickedEvent();

        public bool interactable {
            get {
                return _interactable;
            }
            set {
                _interactable = value;
                UpdateVisuals();
            }
        }

        public ButtonClickedEvent onClick {
            get { 
                return _onClick; 
            }
            set { 
                _onClick = value; 
            }
        }

        private void Awake()
        {
            // Overwrites any inspector assignment with the collider that RequireComponent
            // guarantees on this object.
            attachedCollider = GetComponent<Collider2D>();
        }

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (ShouldIgnoreInput(eventData))
            {
                return;
            }

            if (_interactable)
            {
                Press();
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData) {
            if (ShouldIgnoreInput(eventData))
            {
                return;
            }

            _isPointerDown = true;
            UpdateVisuals();
        }

        public virtual void OnPointerUp(PointerEventData eventData) {
            if (ShouldIgnoreInput(eventData))
            {
                return;
            }

            _isPointerDown = false;
            UpdateVisuals();
        }

        private void UpdateVisuals()
        {
            // Missing optional sprites fall back to normalSprite, so normalSprite is the only
            // sprite required.
            if (!_interactable)
            {
                targetGraphic.sprite = disabledSprite ?? normalSprite;
            }
            else if (_isPointerDown)
            {
                targetGraphic.sprite = pressedSprite ?? normalSprite;
            }
            else
            {
                targetGraphic.sprite = normalSprite;
            }
        }
            
        private bool ShouldIgnoreInput(PointerEventData eventData)
        {
            if (!_interactable || eventData.button != PointerEventData.InputButton.Left)
            {
                return true;
            }

            return false;
        }
            
        private void Press()
        {
            // Repeats the interactable check, so Press does nothing while disabled even if it is
            // reached by another path.
            if (!_interactable)
            {
                return;
            }

            _onClick.Invoke();
        }
    }
}
