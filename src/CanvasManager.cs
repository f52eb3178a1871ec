/*
 * Keeps a registry of canvas scripts keyed by CANVAS_TYPE and switches between them through a
 * transition effect object made by a factory. ChangeCanvas stores the current type as the previous
 * one, turns input off, and hands the effect three callbacks. changeCanvas hides all registered
 * canvases, finishes the current one and may dispose it, then fetches or creates the next one,
 * activates it and calls ChangedCanvas. onFinish turns input back on and calls StartCanvas, while
 * isNextCanvasExist reports whether the next type is registered. currentCanvas is the state that
 * the type queries read.
 */
using System.Collections.Generic;
using System.Linq;
using ElnoDex.Factory;
using Libs;
using UnityEngine;

namespace ElnoDex {
    public sealed class CanvasManager : MonoBehaviour {

        public enum CANVAS_TYPE
        {
            SPLASH_CY,
            SPLASH_BC,
            SPLASH_IKEMEN,
            TITLE,
            MAIN,
            PUZZLE,
            PUZZLE_JAM,
            PAUSE, 
            CLEAR,
            SAMPLE,

            MAX
        }

        private Dictionary<CANVAS_TYPE, BaseCanvasScript> dicCanvasScript;
        private CANVAS_TYPE prevCanvasType;

        private Option<BaseCanvasScript> currentCanvas = Option.empty<BaseCanvasScript>();

        private static CanvasManager _instance;

        public static CanvasManager GetInstance() {
            // Finds the object named by Consts.ScriptAttachmentObjectName on first use and caches
            // its CanvasManager; if that object is missing, the call throws
            // NullReferenceException.
            return _instance ?? (
                _instance = GameObject.Find (Consts.ScriptAttachmentObjectName).GetComponent<CanvasManager>()
           );
        }

        void Awake()
        {
            // Created in Awake, so Register calls from other scripts' Start methods find it ready.
            dicCanvasScript = new Dictionary<CANVAS_TYPE, BaseCanvasScript>();
        }

        public void Register(CANVAS_TYPE type, BaseCanvasScript canvasScript)
        {
            // Dictionary.Add throws ArgumentException if the type is already registered.
            dicCanvasScript.Add(type, canvasScript);
        }

        public void Unregister(BaseCanvasScript canvasScript)
        {
            dicCanvasScript.Remove(GetCanvasType(canvasScript));
        }

        /// <summary>
        /// 前回のキャンバスに戻る
        /// </summary>
        public void ChangeToPrevCanvas(ChangeCanvasData changeCanvasData = null)
        {
            ChangeCanvas(prevCanvasType, changeCanvasData);
        }

        /// <summary>
        /// 指定したキャンバスに切り替える
        /// </summary>
        public void ChangeCanvas(CANVAS_TYPE next, ChangeCanvasData changeCanvasData = null)
        {
            // This is MAX when no canvas is current yet.
            prevCanvasType = currentType;
            EventSystemManager.GetInstance().isEventSystemEnabled = false;
            CreateChangeCanvasEffect(next, changeCanvasData ?? new ChangeCanvasData());
        }

        private void CreateChangeCanvasEffect(CANVAS_TYPE next, ChangeCanvasData data)
        {
            var effect = ChangeCanvasEffectFactory.GetInstance().Create(data.effectType);
            SetChangeCanvasMethod(effect, next, data);
            SetEffectFinishedMethod(effect, next, data);
            effect.isNextCanvasExist = () => dicCanvasScript.ContainsKey(next);
        }

        private void SetChangeCanvasMethod(ChangeCanvasEffect effect, CANVAS_TYPE next, ChangeCanvasData data)
        {
            effect.changeCanvas = () =>
            {
                // Every registered canvas is deactivated before the next one is activated, so only
                // the new one stays on.
                dicCanvasScript.Values.ToList().ForEach(script => script.gameObject.SetActive(false));
                currentCanvas.forEach(c => c.FinishCanvas());
                DisposePuzzleCanvasIfNeeded(next);
                // Runs while currentCanvas still refers to the outgoing canvas.
                DisposeCurrentCanvasIfOtherThanPuzzleAndMain();

                BaseCanvasScript canvas = CreateCanvasIfNothing(next);
                canvas.gameObject.SetActive(true);
                canvas.ChangedCanvas(data.initData);
                currentCanvas = Option.some(canvas);

                Resources.UnloadUnusedAssets();
            };
        }

        private void SetEffectFinishedMethod(ChangeCanvasEffect effect, CANVAS_TYPE next, ChangeCanvasData data)
        {
            effect.onFinish = () =>
            {
                EventSystemManager.GetInstance().isEventSystemEnabled = true;
                // Indexes the registry directly, so next must be registered by the time the effect
                // finishes; if it is not, a KeyNotFoundException is thrown.
                dicCanvasScript[next].StartCanvas(data.initData);
            };
        }

        private void DisposePuzzleCanvasIfNeeded(CANVAS_TYPE next)
        {
            // Acts only when the target is a puzzle type, and then disposes a registered puzzle
            // canvas of the other kind. For example, going to PUZZLE_JAM while PUZZLE is
            // registered disposes PUZZLE, but a canvas of the same kind is kept.
            if (!IsPuzzleCanvas(next)) {
                return;
            }

            CurrentPuzzleCanvas().forEach(c =>
            {
                if (GetCanvasType(c) == next)
                { 
                    return;
                }
                c.DisposeCanvas();
            });
        }

        private void DisposeCurrentCanvasIfOtherThanPuzzleAndMain()
        {
            // Puzzle, main and pause canvases are finished but not disposed when left. Going from
            // PUZZLE to PAUSE, for example, keeps the puzzle for ChangeToPrevCanvas to return to.
            if (
                IsPuzzleCanvas(currentType) ||
                currentType == CANVAS_TYPE.MAIN ||
                currentType == CANVAS_TYPE.PAUSE
            ) {
                return;
            }
            currentCanvas.forEach(c => c.DisposeCanvas());
            currentCanvas = Option.empty<BaseCanvasScript>();
        }

        private bool IsPuzzleCanvas(CANVAS_TYPE type)
        {
            return type == CANVAS_TYPE.PUZZLE || type == CANVAS_TYPE.PUZZLE_JAM;
        }

        private bool IsSplashCanvas(CANVAS_TYPE type)
        {
            return type == CANVAS_TYPE.SPLASH_BC || type == CANVAS_TYPE.SPLASH_CY || type == CANVAS_TYPE.SPLASH_IKEMEN;
        }

        private Option<BaseCanvasScript> CurrentPuzzleCanvas() {
            // PUZZLE is checked before PUZZLE_JAM, so only PUZZLE is returned when both are
            // registered.
            if (dicCanvasScript.ContainsKey(CANVAS_TYPE.PUZZLE))
            {
                return Option.some(dicCanvasScript[CANVAS_TYPE.PUZZLE]);
            }
            if (dicCanvasScript.ContainsKey(CANVAS_TYPE.PUZZLE_JAM))
            {
                return Option.some(dicCanvasScript[CANVAS_TYPE.PUZZLE_JAM]);
            }
            return Option.empty<BaseCanvasScript>();
        }

        private BaseCanvasScript CreateCanvasIfNothing(CANVAS_TYPE type)
        {
            if (dicCanvasScript.ContainsKey(type))
            {
                return dicCanvasScript[type];
            }
            return CanvasFactory.GetInstance().Create(type);
        }

        public void QuitApplication()
        {
            currentCanvas.forEach(c => c.QuitApplication());
        }

        private CANVAS_TYPE GetCanvasType(BaseCanvasScript canvas)
        {
            // For a script that is not registered, FirstOrDefault yields a default pair whose key
            // is the first enum member, SPLASH_CY.
            return dicCanvasScript.FirstOrDefault((kvp) => kvp.Value == canvas).Key;
        }

        public CANVAS_TYPE currentType {
            get {
                // MAX stands for no current canvas.
                return currentCanvas.isEmpty ? CANVAS_TYPE.MAX : GetCanvasType(currentCanvas.get);
            }
        }

        public bool IsCurrent(BaseCanvasScript canvas)
        {
            return GetCanvasType(canvas) == currentType;
        }
    }

}
