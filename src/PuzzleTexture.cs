/*
 * Wraps one texture for puzzle display. Play and Stop act only when the texture is a MovieTexture;
 * otherwise they return at once. CreateMaterial builds a new material on the default puzzle shader
 * on every call.
 */
using UnityEngine;

namespace ElnoDex
{
	public class PuzzleTexture
	{
		private readonly bool _isMovie;
		private readonly Texture _texture;

		private PuzzleTexture()
		{
		}

		public PuzzleTexture(Texture texture)
		{
			_texture = texture;
			_isMovie = _texture is MovieTexture;
		}

		public void Play()
		{
			if (!_isMovie) return;
			(_texture as MovieTexture).Play();
		}

		public void Stop()
		{
			if (!_isMovie) return;
			(_texture as MovieTexture).Stop();
		}

		public Material CreateMaterial()
		{
			var shader = Repository.ShaderRepository.GetInstance().GetShader(ElnoDex.Model.PuzzleShader.Default);
			var mat = new Material(shader);

			mat.mainTexture = _texture;
			// A white tint leaves the texture's colours unchanged.
			mat.color = UnityEngine.Color.white;

			return mat;
		}
	}
}
