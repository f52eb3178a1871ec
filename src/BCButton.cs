/*
 * On Awake, this Button swaps its image and state sprites for new sprites built from
 * TextureRepository textures of the same texture names, and keeps copies of the normal and
 * highlighted sprites. Pointer handlers switch the highlighted slot between those copies. They
 * forward enter, exit, left press, release and click to MouseCursorManager and EventSePlayer when
 * the button is interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ElnoDex.Repository;

namespace ElnoDex
{
    public class BCButton : Button
    {
        private Sprite _originNormal;

        private Sprite _originHighlighted; 

        protected override void Awake()
        {
            base.Awake();
            LocalizeButtonImage();
            // Runs after LocalizeButtonImage, so the saved copies come from the repository
            // textures.
            CaptureOriginSprite();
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

        private void LocalizeButtonImage()
        {
            image = gameObject.GetComponent<Image>();

            image.sprite = 
                CreateSprite(image.sprite);

            var spriteState = new SpriteState
            {
                highlightedSprite =
                    CreateSprite(this.spriteState.highlightedSprite),

                pressedSprite = 
                    CreateSprite(this.spriteState.pressedSprite),

                disabledSprite = 
                    CreateSprite(this.spriteState.disabledSprite)
            };

            this.spriteState = spriteState;
        }

        public void CaptureOriginSprite()
        {

            _originNormal = CreateSprite(GetComponent<Image>().sprite);
            _originHighlighted = CreateSprite(spriteState.highlightedSprite);

        }

        /// <summary>
        /// Builds a full-texture, centre-pivoted sprite under the origin's sprite name; origin and
        /// the texture found for its name must both be non-null.
        /// </summary>
        private Sprite CreateSprite(Sprite origin)
        {
            var texture =
                    TextureRepository.GetInstance().GetTexture(
                        origin.texture.name) as Texture2D;

            var sprite =
                Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                    new Vector2(0.5f, 0.5f));

            sprite.name = origin.name;

            return sprite;
        }

        private void ApplyHighlightedSprite(Sprite highlighted)
        {
            // SpriteState is a struct, so the whole value is rebuilt and reassigned for the change
            // to take effect.
            var spriteState = new SpriteState();
            spriteState.disabledSprite = this.spriteState.disabledSprite;
            spriteState.pressedSprite = this.spriteState.pressedSprite;
            spriteState.highlightedSprite = highlighted;


            this.spriteState = spriteState;
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            // While the custom input module is inactive nothing happens, not even the base
            // highlight.
            if (!EventSystemManager.GetInstance().isCustomInputModuleActive)
                return;

            // The highlighted sprite is restored before base runs, so the highlight transition
            // uses it.
            ApplyHighlightedSprite(_originHighlighted);
            base.OnPointerEnter(eventData);

            if (!interactable)
                return;

            MouseCursorManager.OnPointerEnter(this);
            EventSePlayer.currentSePlayer.MouseIn();
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            // Exit is also skipped while the event system is disabled.
            if (!EventSystemManager.GetInstance().isCustomInputModuleActive ||
                !EventSystemManager.GetInstance().isEventSystemEnabled)
                return;
            
            // The highlighted slot gets the normal image, so a button left in the highlighted
            // state after the pointer leaves looks normal.
            ApplyHighlightedSprite(_originNormal);
            base.OnPointerExit(eventData);

            if (!interactable)
                return;

            MouseCursorManager.OnPointerExit(this);
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);

            // The sound plays only for a left click on an interactable button.
            if (!interactable || eventData.button != PointerEventData.InputButton.Left)
                return;

                EventSePlayer.currentSePlayer.Decision();
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            
            if (!interactable || eventData.button != PointerEventData.InputButton.Left)
                return;

            MouseCursorManager.OnPointerDown();

        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            
            if (!interactable || eventData.button != PointerEventData.InputButton.Left)
                return;

            MouseCursorManager.OnPointerUp();
        }
    }
}
