namespace ElnoDex
{
    /// <summary>
    /// Base of the main menu's subcanvases (stage select, gallery, option, quit). CanvasMainScript
    /// calls finishCanvas when it leaves their tab.
    /// </summary>
    public abstract class SubelementCanvas : BaseCanvasScript
    {
        public virtual void finishCanvas()
        {
        }

        public override void onClick(string name)
        {
        }
    }
}
