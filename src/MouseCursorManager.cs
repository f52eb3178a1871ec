/*
 * Keeps one cursor type for the whole game, chosen from pointer events on UI elements and from
 * piece grabbing. UI elements under the pointer are tracked in a shared static list: an empty list
 * means free, otherwise onEnterButton, and a press switches to onPointerDown only over a tracked
 * element. Each change records the type in _currentType and hands it to ApplyCurrentState only
 * while the mouse is inside the screen; Update notices the mouse coming back and reapplies it. The
 * component survives scene loads, while the static state is shared regardless of instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElnoDex
{
    //全体共通でクリックされた際の反応を変更する管理クラス
    public class MouseCursorManager : MonoBehaviour
    {
        #region nested
        /// <summary>
        /// Cursor entry: the type it serves, a texture name and the hot spot.
        /// </summary>
        private class MouseCursor
        {
            public readonly MouseCursorType type;
            public readonly string textureName;
            public readonly Vector2 hotSpot;

            private MouseCursor()
            {
                //not used
            }

            public MouseCursor(MouseCursorType type, string textureName, Vector2 hotSpot)
            {
                this.type = type;
                this.textureName = textureName;
                this.hotSpot = hotSpot;
            }
        }

        /// <summary>
        /// Lazily created singleton mapping each cursor type to its entry; two textures are shared
        /// among the four types.
        /// </summary>
        private class MouseCursorRepository
        {
            private static MouseCursorRepository _instance;
            private Dictionary<MouseCursorType, MouseCursor> _mouseCursorDictionary;

            private MouseCursorRepository()
            {
                _mouseCursorDictionary = new Dictionary<MouseCursorType, MouseCursor>();

                //画像を複数使いまわすので、Hogeimageが名前ではなく、HogeCursor
                Register(new MouseCursor(MouseCursorType.free, "cur20", Vector2.one * 8));
                Register(new MouseCursor(MouseCursorType.grappingPiece, "cur21", Vector2.one * 8));
                Register(new MouseCursor(MouseCursorType.onPointerDown, "cur21", Vector2.one * 8));
                Register(new MouseCursor(MouseCursorType.onEnterButton, "cur20", Vector2.one * 8));
            }

            public static MouseCursorRepository GetInstance()
            {
                if (_instance == null)
                {
                    _instance = new MouseCursorRepository();
                }
                return _instance;
            }

            private void Register(MouseCursor mouseCursor)
            {
                //簡易な有効性チェック
                if (_mouseCursorDictionary.ContainsKey(mouseCursor.type))
                {
                    return;
                }
                _mouseCursorDictionary.Add(mouseCursor.type, mouseCursor);
            }

            public MouseCursor GetMouseCursor(MouseCursorType type)
            {
                // The indexer throws KeyNotFoundException for an unregistered type; the
                // constructor registers all four enum values.
                return _mouseCursorDictionary[type];
            }
        }
        #endregion

        public enum MouseCursorType
        {
            free,
            grappingPiece,
            onPointerDown,
            onEnterButton
        };

        /// <summary>
        /// Shared by all instances and the static API, and null until enterUiList first reads it.
        /// </summary>
        static List<UIBehaviour> _enterUiList = null;
        /// <summary>
        /// Last requested type, kept while the mouse is outside so it can be applied on return.
        /// </summary>
        static MouseCursorType _currentType;
        /// <summary>
        /// Whether the pointer was inside the screen at the last check.
        /// </summary>
        static bool _isMouseInScreen;
        const bool _useDefaultCursor = true;//ユーザーのOS設定のカーソル情報

        void Awake()
        {
            // Keeps the manager alive across scene loads.
            DontDestroyOnLoad(gameObject);

            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            // Takes the initial inside state so the first Update only reacts to a real change.
            _isMouseInScreen = isMouseInScreen();

            _currentType = MouseCursorType.free;
            if (_isMouseInScreen)
            {
                ApplyCurrentState();
            }
        }

        void Update()
        {
            var isMouseInScreen = MouseCursorManager.isMouseInScreen();
            // Acts only when the inside/outside state flips, so the current type is applied once
            // on re-entry rather than each frame.
            if (_isMouseInScreen == isMouseInScreen)
            {
                return;
            }
            _isMouseInScreen = isMouseInScreen;

            //エディタでの動作確認は明確にゲームビューをクリックする
            if (_isMouseInScreen)
            {
                ApplyCurrentState();
            }
        }

        static void RegisterUi(UIBehaviour ui)
        {
            // Add doesn't check for duplicates, so two enters for one element without an exit
            // leave it listed twice and a single exit keeps it listed.
            enterUiList.Add(ui);
        }

        static void UnRegisterUi(UIBehaviour ui)
        {
            // Remove drops only the first occurrence and does nothing when the element is absent.
            enterUiList.Remove(ui);
        }

        static void UnRegisterIfRegister(UIBehaviour ui)
        {
            // Used by disable and destroy, where the element may never have been entered.
            if (!enterUiList.Contains(ui))
            {
                //未登録なら無視
                return;
            }
            enterUiList.Remove(ui);
        }

        static List<UIBehaviour> enterUiList
        {
            get
            {
                // Created on first read, so callers never see null.
                return (_enterUiList != null) ? _enterUiList
                    : _enterUiList = new List<UIBehaviour>();
            }
        }

        static void UpdateMouseCursor()
        {
            // Zero tracked elements gives free; one or more gives onEnterButton.
            if (enterUiList.Count == 0)
            {
                SetMouseCursor(MouseCursorType.free);
            }
            else
            {
                SetMouseCursor(MouseCursorType.onEnterButton);
            }
        }

        /// <summary>
        /// Destroy and disable both untrack and recompute, so a removed button doesn't leave the
        /// button cursor in place.
        /// </summary>
        public static void OnDestroy(UIBehaviour ui)
        {
            UnRegisterIfRegister(ui);
            UpdateMouseCursor();
        }

        public static void OnDisable(UIBehaviour ui)
        {
            UnRegisterIfRegister(ui);
            UpdateMouseCursor();
        }

        public static void OnPointerEnter(UIBehaviour ui)
        {
            RegisterUi(ui);
            UpdateMouseCursor();
        }

        public static void OnPointerExit(UIBehaviour ui)
        {
            UnRegisterUi(ui);
            UpdateMouseCursor();
        }

        /// <summary>
        /// Releasing away from any tracked element leaves the current type unchanged.
        /// </summary>
        public static void OnPointerUp()
        {
            //ボタンの上で離したときのみonEnterButtonに戻す
            if (enterUiList.Count > 0)
            {
                SetMouseCursor(MouseCursorType.onEnterButton);
            }
        }

        /// <summary>
        /// A press away from tracked elements doesn't change the cursor.
        /// </summary>
        public static void OnPointerDown()
        {
            //押してるボタンの上なら処理
            if (enterUiList.Count > 0)
            {
                SetMouseCursor(MouseCursorType.onPointerDown);
            }
        }

        /// <summary>
        /// Grabbing ignores the UI list, and ReleasePiece always returns to free, even over a
        /// button.
        /// </summary>
        public static void GrabPiece()
        {
            SetMouseCursor(MouseCursorType.grappingPiece);
        }

        public static void ReleasePiece()
        {
            SetMouseCursor(MouseCursorType.free);
        }




        static void SetMouseCursor(MouseCursorType type)
        {
            _currentType = type;
            // Outside the screen the type is only recorded; Update applies it on re-entry.
            if (_isMouseInScreen == false)
            {
                return;
            }
            ApplyCurrentState();
        }

        static void ApplyCurrentState()
        {
        }
       
        static bool isMouseInScreen()
        {
            var pos = Input.mousePosition;
            // Strict bounds: a pointer at x or y 0, or at Screen.width or Screen.height, counts as
            // outside.
            return (0f < pos.x && pos.x < Screen.width
                && 0f < pos.y && pos.y < Screen.height);
        }
    }
}
