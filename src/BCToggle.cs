/*
 * Toggle used as a one-way selector: turning on runs an optional callback, makes the toggle
 * non-interactable and notifies an optional BCToggleGroup, which it registers with on Awake. Awake
 * also rebuilds its graphic and state sprites from TextureRepository textures of the same names.
 * IsAvailable swaps the disabled sprite between texture variants. SetNormalState and
 * UpdateToggleState set the on state directly and do nothing while unavailable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Libs;
using ElnoDex.Repository;

namespace ElnoDex
{
    public class BCToggle : Toggle
    {
        [SerializeField]
        private BCToggleGroup _parentGroup;

        /// <summary>
        /// The last character of a texture name picks its variant; the disabled slot is switched
        /// between the SELECTED and DISABLED suffixes.
        /// </summary>
        private const string NORMAL_IMAGE_NUMBER = "0";
        private const string SELECTED_IMAGE_NUMBER = "1";
        private const string DISABLED_IMAGE_NUMBER = "3";

        private Option<Action> _onValueChangedTrue = Option.empty<Action>();

        /// <summary>
        /// Availability last applied to the sprites; it starts true, so a first IsAvailable = true
        /// changes no sprite.
        /// </summary>
        private bool _isAvailable = true;

        private bool _isOnValueChangedEnabled;

        public bool IsAvailable
        {
            // Reads interactable, which also goes false whenever the toggle turns on, so this can
            // differ from the last value set.
            get { return this.interactable; }
            set
            {
                interactable = value;

                // interactable is always written, but sprites change only when the value differs
                // from _isAvailable.
                if (interactable == _isAvailable)
                    return;

                _isAvailable = interactable;

                if (!interactable)
                {
                    SetNotAvailableSpriteIfPossible();
                }
                else
                {
                    SetAvailableSpriteIfPossible();
                }
            }
        }

        private void SetNotAvailableSpriteIfPossible()
        {
            // Replaces the last character, so a texture named tab_1 becomes tab_3; if the
            // repository has no such texture, the sprite is left as it is.
            var textureName =
                            CreateNotAvailableDisabledSpriteTextureName(this.spriteState.disabledSprite.texture.name);

            var sprite = CreateSprite(textureName, textureName);
            if (sprite == null)
                return;

            SetDisabledSprite(sprite);
        }

        private void SetAvailableSpriteIfPossible()
        {
            var textureName =
                            CreateAvailableDisabledSpriteTextureName(this.spriteState.disabledSprite.texture.name);

            var sprite = CreateSprite(textureName, textureName);
            if (sprite == null)
                return;

            SetDisabledSprite(sprite);
        }

        private void SetDisabledSprite(Sprite disabledSprite)
        {
            // The highlighted and pressed sprites are cloned again because the struct is rebuilt
            // whole.
            var spriteState = new SpriteState
            {
                highlightedSprite =
                    CreateCloneSprite(this.spriteState.highlightedSprite),

                pressedSprite =
                    CreateCloneSprite(this.spriteState.pressedSprite),

                disabledSprite = 
                    disabledSprite
            };

            this.spriteState = spriteState;

        }

        protected override void Awake()
        {
            base.Awake();
            LocalizeToggleImage();

            if (_parentGroup != null)
            {
                _parentGroup.Register(this);
            }
        }
        private void LocalizeToggleImage()
        {
            // GetComponentInChildren also matches an Image on the target graphic's own object.
            var sprite = this.targetGraphic.GetComponentInChildren<Image>().sprite;
            this.targetGraphic.GetComponentInChildren<Image>().sprite = 
                CreateCloneSprite(sprite);

            var spriteState = new SpriteState
            {
                highlightedSprite =
                    CreateCloneSprite(this.spriteState.highlightedSprite),

                pressedSprite =
                    CreateCloneSprite(this.spriteState.pressedSprite),

                disabledSprite =
                    CreateCloneSprite(this.spriteState.disabledSprite)
            };

            this.spriteState = spriteState;
        }

        private Sprite CreateCloneSprite(Sprite origin)
        {
            return CreateSprite(origin.texture.name, origin.name);
        }

        private Sprite CreateSprite(string textureName, string spriteName)
        {
            var texture =
                TextureRepository.GetInstance().GetTexture(textureName)
                as Texture2D;

            // A missing or non-Texture2D texture yields null; the availability setters skip on
            // null, while clone callers assign it as it is.
            if (texture == null)
                return null;

            var sprite =
                Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                    new Vector2(0.5f, 0.5f));

            sprite.name = spriteName;

            return sprite;
        }

        private string CreateNotAvailableDisabledSpriteTextureName(string textureName)
        {
            return textureName.Remove(textureName.Length - 1, 1) + DISABLED_IMAGE_NUMBER;
        }

        private string CreateAvailableDisabledSpriteTextureName(string textureName)
        {
            return textureName.Remove(textureName.Length - 1, 1) + SELECTED_IMAGE_NUMBER;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            MouseCursorManager.OnDestroy(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            MouseCursorManager.OnDisable(this);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            // Unlike the sound, the cursor is notified even when the toggle is not interactable.
            MouseCursorManager.OnPointerEnter(this);

            if (!interactable)
                return;

            EventSePlayer.currentSePlayer.MouseIn();
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            MouseCursorManager.OnPointerExit(this);

            // An off toggle left highlighted after the pointer leaves is reset by flipping
            // interactable.
            if(!isOn && currentSelectionState == SelectionState.Highlighted)
            {
                FixSelectionState();
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // Read before base runs: turning on clears interactable through the value listener, so
            // a later check would skip the sound on every click that selects the toggle.
            bool originInteractable = interactable;

            base.OnPointerClick(eventData);

            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            if (!originInteractable)
                return;

            EventSePlayer.currentSePlayer.Decision();
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            MouseCursorManager.OnPointerDown();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            MouseCursorManager.OnPointerUp();
        }

        private void FixSelectionState()
        {
            // The two flips leave interactable unchanged, but each setter call makes Selectable
            // re-evaluate its selection state.
            interactable = !interactable;
            interactable = !interactable;
        }

        public void ForceOnExit(PointerEventData eventData)
        {
            // Enter is sent first so the exit handler runs its full path; it also notifies the
            // cursor and may play the mouse-in sound.
            OnPointerEnter(eventData);
            OnPointerExit(eventData);
        }

        public Action onValueChangedTrue
        {
            set
            {
                // The listener is added once; later assignments only replace the stored callback.
                SetOnValueChangedIfNeeded();
                _onValueChangedTrue = Option.some(value);
            }
        }

        private void SetOnValueChangedIfNeeded()
        {
            if (_isOnValueChangedEnabled)
                return;

            _isOnValueChangedEnabled = true;

            onValueChanged.AddListener(
                (value) =>
                {
                    if (!value)
                        return;

                    _onValueChangedTrue.forEach(
                        m => m());

                    // Keeps an on toggle from being clicked off, then lets the group react.
                    interactable = false;

                    if (_parentGroup == null)
                        return;

                    _parentGroup.NotifyPressed(this);
                }
                );
        }

        public void SetNormalState()
        {
            if (!_isAvailable)
                return;

            // Turning off reaches the listener with false, which returns at once; the Normal
            // transition is applied instantly.
            isOn = false;
            interactable = true;
            DoStateTransition(SelectionState.Normal, true);
        }

        public void UpdateToggleState(bool isOn)
        {
            if(!_isAvailable)
                return;

            // Only the callback is suppressed: turning on still reaches the listener, which clears
            // interactable and notifies the group.
            var origin = _onValueChangedTrue;
            _onValueChangedTrue = Option.empty<Action>();
            this.isOn = isOn;
            this.interactable = !isOn;
            _onValueChangedTrue = origin;
        }
    }
}
