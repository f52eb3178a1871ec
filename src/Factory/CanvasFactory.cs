/*
 * Turns a canvas type into a fresh copy of the matching prefab, fetched by name from
 * PrefabRepository, and hands back that copy's BaseCanvasScript component. The factory holds no
 * state of its own, so the shared instance from GetInstance and any instance made through the
 * public constructor behave alike.
 */
using ElnoDex.Repository;
using UnityEngine;

namespace ElnoDex.Factory
{
    public class CanvasFactory
    {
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

        private static CanvasFactory _instance;

        public CanvasFactory()
        {
            
        }

        public static CanvasFactory GetInstance()
        {
            // Creates the shared instance on first use and returns the same one afterwards;
            // nothing here locks, so the first calls are expected to come from one thread.
            return _instance ?? (_instance = new CanvasFactory());
        }

        /// <summary>
        /// Takes CanvasManager's canvas type. Every call instantiates a new object in the scene,
        /// and the caller owns it and must destroy it.
        /// </summary>
        public BaseCanvasScript Create(CanvasManager.CANVAS_TYPE type)
        {
            switch (type)
            {
	            // For example, PUZZLE loads the prefab named "CanvasPuzzle" and returns its
	            // BaseCanvasScript; if the prefab's root lacks that component, GetComponent yields
	            // null.
	            case CanvasManager.CANVAS_TYPE.PUZZLE:
                    return Object.Instantiate(
	                    PrefabRepository.GetInstance().GetPrefab("CanvasPuzzle")).GetComponent<BaseCanvasScript>();
	            case CanvasManager.CANVAS_TYPE.PUZZLE_JAM:
	                return Object.Instantiate(
	                    PrefabRepository.GetInstance().GetPrefab("CanvasPuzzleJam")).GetComponent<BaseCanvasScript>();
                case CanvasManager.CANVAS_TYPE.SPLASH_BC:
                    return Object.Instantiate(
                        PrefabRepository.GetInstance().GetPrefab("CanvasSplashBC")).GetComponent<BaseCanvasScript>();
                case CanvasManager.CANVAS_TYPE.SPLASH_CY:
                    return Object.Instantiate(
                        PrefabRepository.GetInstance().GetPrefab("CanvasSplashCY"))
                        .GetComponent<BaseCanvasScript>();
                case CanvasManager.CANVAS_TYPE.SPLASH_IKEMEN:
                    return Object.Instantiate(
                        PrefabRepository.GetInstance().GetPrefab("CanvasSplashIkemen"))
                        .GetComponent<BaseCanvasScript>();
                case CanvasManager.CANVAS_TYPE.TITLE:
                    return Object.Instantiate(
                        PrefabRepository.GetInstance().GetPrefab("CanvasTitle")).GetComponent<BaseCanvasScript>();
                case CanvasManager.CANVAS_TYPE.PAUSE:
                    return Object.Instantiate(
                        PrefabRepository.GetInstance().GetPrefab("CanvasPause")).GetComponent<BaseCanvasScript>();
                case CanvasManager.CANVAS_TYPE.CLEAR:
                    return Object.Instantiate(
                        PrefabRepository.GetInstance().GetPrefab("CanvasClear")).GetComponent<BaseCanvasScript>();
                case CanvasManager.CANVAS_TYPE.SAMPLE:
	                return Object.Instantiate(
	                    PrefabRepository.GetInstance().GetPrefab("CanvasSample")).GetComponent<BaseCanvasScript>();
                // Any type without a case here returns null without creating anything, so callers
                // must check the result before use.
                default:
                    return null;
            }
        }
    }
}
