/*
 * Clones a puzzle piece and, every frame, grows the clone and fades it out until it is invisible,
 * then destroys it. Update drives the whole effect from the _frame timer, with no coroutine.
 * OnDestroy frees the material copy made in SetupImage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex
{
    public class PieceFixEffect : MonoBehaviour
    {
        private float                           _frame;
        private RectTransform                   _rectTransform;
        private RawImage                        _image;
        
        private void OnDestroy()
        {
            Destroy(_image.material);
            _image.material = null;
        }

        public static PieceFixEffect Create(Piece target)
        {
            var copy = Instantiate(target);
            // The clone moves up to the piece's grandparent before Init runs, and Init then sets
            // its world position to match the piece.
            copy.transform.SetParent(target.transform.parent.parent);
            var effect = copy.gameObject.AddComponent<PieceFixEffect>();
            effect.Init(target);
            
            return effect;
        }

        private void Init(Piece target)
        {
            _rectTransform = GetComponent<RectTransform>();
            _rectTransform.position   = target.GetComponent<RectTransform>().position;
            _rectTransform.localScale = Vector3.one;
            
            _frame = 0.0f;
            
            SetupImage(target);
        }

        private void SetupImage(Piece target)
        {
            _image                          = GetComponent<RawImage>();
            var material                    = target.GetComponent<RawImage>().material;
            // This copy belongs to the effect, so the piece's own material keeps its settings.
            _image.material                 = Instantiate(material);
            _image.material.shader          = Repository.ShaderRepository.GetInstance().GetShader(Model.PuzzleShader.PieceEffect);
            _image.material.mainTexture     = material.mainTexture;
            _image.material.SetTexture("_MaskTex", material.GetTexture("_MaskTex"));
            _image.material.SetInt("_Piece1", material.GetInt("_Piece1"));
        }

        private void Update()
        {
            _frame += Time.deltaTime;
            // Scale grows by 0.5 per second and alpha falls by 2 per second. At _frame 0.25 the
            // scale is 1.125 and alpha is 0.5. At 0.5 the scale is 1.25 and alpha reaches 0, so
            // the object is destroyed.
            _rectTransform.localScale = Vector3.one + new Vector3(0.5f, 0.5f, 0.5f) * _frame;
            var alpha = Mathf.Max(0.0f, 1.0f - _frame * 2.0f);
            _image.material.SetFloat("_Alpha", alpha);
            _image.material.SetColor("_FadeColor", new Color(0.5f, 0.5f, 0.5f, 0.0f));

            if (alpha <= 0.0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
