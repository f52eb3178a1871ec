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
		IEnumerator _smileEffect;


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
			// The running smile is stopped, so it cannot restore Normal during the new one.
			if (_smileEffect != null) {
				behaviour.StopCoroutine(_smileEffect);
			}
			_smileEffect = RunSmileEffect();
			behaviour.StartCoroutine(_smileEffect);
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
