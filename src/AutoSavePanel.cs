/*
 * Forwards a click to ClickAutoSave on the parent's CanvasTitleScript.
 */
using UnityEngine;

namespace ElnoDex
{
    public class AutoSavePanel : MonoBehaviour
    {
        public void OnClick()
        {
            transform.parent.GetComponent<CanvasTitleScript>().ClickAutoSave();
        }
    }
}
