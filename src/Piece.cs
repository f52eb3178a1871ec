/*
 * Puzzle piece game object: Init takes the piece's mask data, stores it with its PieceId, names
 * the object "piece" plus the id, centers it on the piece's image rectangle and adds its mask. On
 * destruction the object destroys its renderer's material instances.
 */
using UnityEngine;
using ElnoDex.Model;
using ElnoDex.Repository;
using ElnoDex;
using ElnoDex.Model.Mask;

namespace ElnoDex
{
    public class Piece : MonoBehaviour
    {
        protected Model.Mask.Piece _spec;
        bool _initFlg;
        PieceId _pieceId;
        PieceMask _mask;

        void OnDestroy()
        {
            var renderer = GetComponent<Renderer>();
            // Renderer.materials gives this object's own material instances, which have to be
            // destroyed by hand, so each one is destroyed here.
            if (renderer == null || renderer.materials == null)
            {
                return;
            }

            foreach (var material in renderer.materials)
            {
                Destroy(material);
            }
        }

        public void Init(Model.Mask.Piece spec)
        {
            _initFlg = true;

            _spec = spec;
            _pieceId = new PieceId(spec.id);

            // The mask must exist before AddMask runs at the end of Init.
            _mask = new PieceMask(gameObject);
            SetMyName(spec);
            SetTransform(spec);
            AddMask(_pieceId);
        }

        void SetMyName(Model.Mask.Piece spec)
        {
            this.gameObject.name = "piece" + spec.id;
        }

        void SetTransform(Model.Mask.Piece spec)
        {
            var rectTransform = this.GetComponent<RectTransform>();
            var uv = spec.uv.Center();
            // Y is negated because image coordinates grow downward: a center at (50, 30) is placed
            // at (50, -30).
            rectTransform.position = new Vector2(uv.x, -uv.y);
        }

        public int Id
        {
            // Id and spec read the data stored by Init, so both need Init to have run first.
            get { return _spec.id; }
        }

        public void AddMask(PieceId pieceId)
        {
            _mask.Add(pieceId);
        }

        public void Fix()
        {
            PieceFixEffect.Create(this);
        }

        public Model.Mask.Piece spec
        {
            get { return _spec; }
        }

        public bool IsEdge()
        {
            // True when the piece has fewer than four links, for example 2 or 3.
            return _spec.links.Length < 4;
        }
    }
}
