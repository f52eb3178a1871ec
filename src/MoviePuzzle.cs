/*
 * Puzzle whose picture may be a movie. Init runs the base setup, then sets a movie texture to loop
 * and starts it. Play and Stop then drive that texture directly.
 */
using UnityEngine;
using System.Collections.Generic;
using Libs;
using ElnoDex.Factory;
using ElnoDex.Service;
using ElnoDex.Repository;
using ElnoDex.Repository.SaveData;
using ElnoDex.Model;
using ElnoDex.Model.SaveData;

namespace ElnoDex {
	public class MoviePuzzle : Puzzle {
		public MoviePuzzle(Texture texture, Dictionary<int, string> pieceLocationMap) 
			:base(texture, pieceLocationMap) {
		}

		public override void Init() {
			base.Init();

			// A texture that is not a movie skips playback setup; the base shuffle above has
			// already run either way.
			if(_texture is MovieTexture) {
				var movieTexture = _texture as MovieTexture;
				movieTexture.loop = true;

				if(!movieTexture.isPlaying) {
					movieTexture.Play();
				}
			}
		}

		// パズル再生
		public override void Play() {
			(_texture as MovieTexture).Play();
		}

		// パズル停止
		public override void Stop() {
			(_texture as MovieTexture).Stop();
		}
	}
}
