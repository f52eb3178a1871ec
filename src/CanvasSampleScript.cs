using System.Collections.Generic;
using ElnoDex.Model;
using ElnoDex.Repository;
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex
{
    /// <summary>
    /// Sample view: the finished picture of the stage being played. Back returns to the puzzle,
    /// which resumes because no KEY_IS_NEW_GAME is passed.
    /// </summary>
    internal class CanvasSampleScript : BaseCanvasScript
    {
        private PuzzleTexture _puzzleTexture;

        void Start()
        {
            CanvasManager.GetInstance().Register(CanvasManager.CANVAS_TYPE.SAMPLE, this);
        }

        public override void ChangedCanvas(Dictionary<string, object> initData = null)
        {
            // The base BGM change is skipped, so the puzzle's music keeps playing.
            PictureSpec picture = new Stage((int)initData[Consts.KEY_STAGE_ID]).Picture;
            Texture texture = picture.movie
                ? MovieTextureRepository.GetInstance().GetTexture(picture.name)
                : TextureRepository.GetInstance().GetTexture(picture.name);
            transform.FindChild("ImagePicture").GetComponent<RawImage>().texture = texture;
            _puzzleTexture = new PuzzleTexture(texture);
            _puzzleTexture.Play();
        }

        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
        }

        public override void FinishCanvas()
        {
            _puzzleTexture.Stop();
        }

        public override void onClick(string name)
        {
            switch (name)
            {
                case "ButtonBack":
                    CanvasManager.GetInstance().ChangeToPrevCanvas(new ChangeCanvasData(
                        ChangeCanvasEffect.Type.WhiteInWhiteOut
                    ));
                    break;
            }
        }
    }
}
