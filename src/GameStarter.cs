using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// Sits on the object named "Script" and opens the title screen when the game starts.
    /// </summary>
    public class GameStarter : MonoBehaviour
    {
        void Start()
        {
            CanvasManager.GetInstance().ChangeCanvas(CanvasManager.CANVAS_TYPE.TITLE);
        }
    }
}
