/*
 * Overlays a copy of a puzzle piece on the piece and fades it in, then out, before the copy
 * destroys itself. Create clones the piece, adds this component and calls Init, which places the
 * clone, builds its own material for the piece-effect shader and starts the Run coroutine.
 * IncreaseAlpha and DecreaseAlpha share the _frame timer, and each resets it to zero when its
 * phase ends. OnDestroy frees the material copy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex
{
    public class PieceConnectEffect : MonoBehaviour
    {
        private float                           _frame;
        private RawImage                        _image;
        
        private void OnDestroy()
        {
            // SetupImage created this material with Instantiate, so this component owns it and
            // must destroy it to avoid leaking it.
            Destroy(_image.material);
            _image.material = null;
        }

        public static PieceConnectEffect Create(Piece target)
        {
            // Instantiate clones the piece's whole GameObject, so the clone already has the
            // RawImage and RectTransform that Init and SetupImage read.
            var effect = Instantiate(target).gameObject.AddComponent<PieceConnectEffect>();
            effect.Init(target);

            return effect;
        }

        private void Init(Piece target)
        {
            var rectTransform = GetComponent<RectTransform>();
            // Giving the clone the same parent and position as the piece places it exactly over
            // the piece.
            rectTransform.SetParent(target.transform.parent);
            rectTransform.position   = target.GetComponent<RectTransform>().position;
            rectTransform.localScale = Vector3.one;
            
            _frame = 0.0f;
            
            SetupImage(target);
            StartCoroutine(Run());
        }

        private void SetupImage(Piece target)
        {
            _image                          = GetComponent<RawImage>();
            var material                    = target.GetComponent<RawImage>().material;
            // The clone gets its own material copy, so changing its shader and alpha leaves the
            // original piece's material untouched.
            _image.material                 = Instantiate(material);
            _image.material.shader          = Repository.ShaderRepository.GetInstance().GetShader(Model.PuzzleShader.PieceEffect);
            _image.material.mainTexture     = material.mainTexture;
            _image.material.SetTexture("_MaskTex", material.GetTexture("_MaskTex"));
            _image.material.SetInt("_Piece1", material.GetInt("_Piece1"));
            _image.material.SetColor("_FadeColor", new Color(0.4f, 0.4f, 0.4f, 0.0f));
            // The clone starts fully transparent so it appears only as IncreaseAlpha raises the
            // alpha.
            _image.material.SetFloat("_Alpha", 0.0f);
        }

        private System.Collections.IEnumerator Run()
        {
            // Each loop waits one frame per step, and alpha changes by 4 per second, so each phase
            // takes about 0.25 seconds.
            while (!IncreaseAlpha())
            {
                yield return null;
            }
            while (!DecreaseAlpha())
            {
                yield return null;
            }
            
            Destroy(gameObject);
        }

        private bool IncreaseAlpha()
        {
            _frame += Time.deltaTime;
            // With deltaTime 0.1, the third call gives _frame 0.3 and a = min(1, 1.2) = 1, so the
            // fade-in ends.
            var a   = Mathf.Min(1.0f, _frame * 4.0f);
            _image.material.SetFloat("_Alpha", a);
            if (a < 1.0f)
            {
                return false;
            }
            // The timer is reset so DecreaseAlpha measures its own phase from zero.
            _frame = 0.0f;
            return true;
        }
        
        private bool DecreaseAlpha()
        {
            _frame += Time.deltaTime;
            var a   = Mathf.Max(0.0f, 1.0f - _frame * 4.0f);
            _image.material.SetFloat("_Alpha", a);
            if (a > 0.0f)
            {
                return false;
            }
            _frame = 0.0f;
            return true;
        }
    }
}
