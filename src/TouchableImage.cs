/*
 * A UI Image that turns pointer events into sound effects and cursor updates, then forwards each
 * event to one optional ITouchableImageEvent handler. Click, down and up react only to the left
 * button. Enter does nothing while the custom input module is inactive, but exit has no such
 * check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Libs;

namespace ElnoDex
{
    public class TouchableImage : Image,
        IPointerEnterHandler,
        IPointerExitHandler,
        IPointerUpHandler,
        IPointerDownHandler,
        IPointerClickHandler
    {
        /// <summary>
        /// Holds at most one handler, so events are forwarded only after SetEventHandler stores
        /// one.
        /// </summary>
        private Option<ITouchableImageEvent> _eventHandler = Option.empty<ITouchableImageEvent>();

        public void OnPointerEnter(PointerEventData eventData)
        {
            // With the custom input module inactive, hovering gives no sound, no cursor change and
            // no handler call.
            if (!EventSystemManager.GetInstance().isCustomInputModuleActive) {
                return;
            }

            EventSePlayer.currentSePlayer.MouseIn();
            MouseCursorManager.OnPointerEnter(this);

            _eventHandler.forEach(handler => handler.OnPointerEnter(this ,eventData));
        }

        public void OnPointerExit( PointerEventData eventData )
        {
            // No module check here, so an exit is still passed on after an enter that was ignored.
            MouseCursorManager.OnPointerExit( this );

            _eventHandler.forEach( handler => handler.OnPointerExit( this, eventData ) );
        }

        public void OnPointerClick( PointerEventData eventData )
        {
            // Right and middle clicks stop here, before the decision sound and the handler call.
            if( eventData.button != PointerEventData.InputButton.Left ) return;

            EventSePlayer.currentSePlayer.Decision();

            _eventHandler.forEach( handler => handler.OnPointerClick( this, eventData ) );
        }

        public void OnPointerDown( PointerEventData eventData )
        {
            // Only left-button presses reach the cursor manager and the handler.
            if( eventData.button != PointerEventData.InputButton.Left ) return;

            MouseCursorManager.OnPointerDown();

            _eventHandler.forEach( handler => handler.OnPointerDown( this, eventData ) );
        }

        public void OnPointerUp( PointerEventData eventData )
        {
            if( eventData.button != PointerEventData.InputButton.Left ) return;

            MouseCursorManager.OnPointerUp();

            _eventHandler.forEach( handler => handler.OnPointerUp( this, eventData ) );
        }

        public void SetEventHandler(ITouchableImageEvent handler)
        {
            // Replaces any earlier handler instead of adding a second one.
            _eventHandler = Option.some(handler);
        }
    }

    /// <summary>
    /// Receiver for forwarded pointer events, where each call also passes the image that raised the
    /// event.
    /// </summary>
    public interface ITouchableImageEvent
    {
        void OnPointerEnter(TouchableImage touchableImage, PointerEventData eventData);

        void OnPointerExit(TouchableImage touchableImage, PointerEventData eventData);

        void OnPointerDown(TouchableImage touchableImage, PointerEventData eventData);

        void OnPointerUp(TouchableImage touchableImage, PointerEventData eventData);

        void OnPointerClick(TouchableImage touchableImage, PointerEventData eventData);
    }
}
