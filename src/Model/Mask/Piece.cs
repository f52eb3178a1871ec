/*
 * Serializable data for one puzzle piece: its id, image rectangle, point g, linked piece ids and a
 * separate body rectangle with size and center helpers.
 */
using UnityEngine;
using System;

namespace ElnoDex.Model.Mask
{
    //パズルのひとかけはここに定義される
    [Serializable]
    public class Piece
    {
        public int id;
        public UV uv;
        public Point g;
        public int[] links;
        public PieceBody body;

        public Piece(int id, UV uv, Point g, int[] links)
        {
            this.id = id;
            this.uv = uv;
            this.g = g;
            this.links = links;
        }
    }

    [Serializable]
    public class PieceBody
    {
        public int top;
        public int left;
        public int width;
        public int height;

        public PieceBody(int top, int left, int width, int height)
        {
            this.top = top;
            this.left = left;
            this.width = width;
            this.height = height;
        }

        public Vector2 Size()
        {
            return new Vector2(width, height);
        }

        public Vector2 Center()
        {
            // Dividing by 2f keeps the half pixel, so left 10 and width 5 give a center x of 12.5.
            return new Vector2(left + (width / 2f), top + (height / 2f));
        }
    }
}
