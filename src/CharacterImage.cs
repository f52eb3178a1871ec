using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using ElnoDex.Model;
using ElnoDex.Repository;

namespace ElnoDex {
	public class CharacterImage {
		public enum Type {
			Normal,
			Smile
		}

		// Member Variables //
		Character _character;
		RawImage _image;


		// Private Constructor //
		CharacterImage() { }

		// Public Constructor //
		public CharacterImage(Character character, RawImage image) {
			_character = character;
			_image = image;

			ChangeImage(Type.Normal);
		}

		// Public Methods //
		public void SmileEffect(MonoBehaviour behaviour) {
			// StopCoroutine with a new enumerator instance does not stop the running one, so
			// overlapping calls can restore Normal early.
			behaviour.StopCoroutine(RunSmileEffect());
			behaviour.StartCoroutine(RunSmileEffect());
		}

		// Private Methods //
		IEnumerator RunSmileEffect() {
			ChangeImage(Type.Smile);
			// Smile face shows for one second.
			yield return new WaitForSeconds(1000.0f / 1000.0f);
			ChangeImage(Type.Normal);
		}

		void ChangeImage(Type type) {
			switch (type) {
				case Type.Normal:
					// Texture names are the character's TextureName with _0 for normal and _1 for
					// smile.
					_image.texture = TextureRepository.GetInstance().GetTexture(_character.TextureName + "_0");
					break;
				case Type.Smile:
					_image.texture = TextureRepository.GetInstance().GetTexture(_character.TextureName + "_1");
					break;
			}
		}
	} // CharacterImage
} // ElnoDex
