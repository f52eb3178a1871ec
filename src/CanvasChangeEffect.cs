/*
 * Publishes the GameObject it sits on as a static canvas reference in Awake, then deactivates it.
 */
using UnityEngine;

public class CanvasChangeEffect : MonoBehaviour
{
    private static GameObject _canvas;

    private void Awake()
    {
        _canvas = gameObject;
        // VisibleをOFFに
        this.gameObject.SetActive(false);
    }

    // Canvasへの参照
    public static GameObject canvas
    {
        get { return _canvas; }
    }
}
