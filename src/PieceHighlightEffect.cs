/*
 * Fades a highlight value on the material of every piece from 1 to 0 over half a second, then runs
 * the finish callback and removes its own GameObject. The piece images are gathered once, when the
 * effect is created.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex
{
    public class PieceHighlightEffect : MonoBehaviour
    {
        public delegate void DidFinishEvent();

        private DidFinishEvent _didFinish;
        private float _frame;
        private RectTransform _rectTransform;
        private List<RawImage> _images;

        public static PieceHighlightEffect Create(DidFinishEvent didFinish)
        {
            var go = new GameObject("pieceHighlightEffect");
            var self = go.AddComponent<PieceHighlightEffect>();
            self.Init(didFinish);
            return self;
        }

        private void Init(DidFinishEvent didFinish)
        {
            _frame = 0.0f;
            _images = PieceManager.GetInstance().AllPieces()
                .Select(p => p.GetComponent<RawImage>())
                .ToList();
            _didFinish = didFinish;
        }

        /// <summary>
        /// highlight = 1 - 2t; for example, it is 0.5 at t = 0.25 and reaches 0 at t = 0.5. The
        /// callback runs in that frame, just before the object is destroyed.
        /// </summary>
        private void Update()
        {
            _frame += Time.deltaTime;
            float highlight = Mathf.Max(0.0f, 1.0f - _frame * 2.0f);
            _images.ForEach(image => {
                image.material.SetFloat("_WillHighlight", highlight);
            });
            if (highlight > 0.0f) {
                return;
            }
            _didFinish();
            Destroy(gameObject);
        }
    }
}
