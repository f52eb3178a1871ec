/*
 * Clones a target UI image and gives the clone its own material with the release shader. Each
 * frame it enlarges and fades the clone until alpha reaches zero. Then it runs the optional
 * finishedMethod callback and destroys the clone, whose material copy is destroyed along with it.
 */
using System;
using UnityEngine;
using ElnoDex.Repository;
using UnityEngine.UI;
using ElnoDex.Model;

namespace ElnoDex
{
	public class PuzzleReleaseEffect : MonoBehaviour {
		RectTransform _rectTransform;
		Image _image;

		float _frame = 0f;
		Action _finishedMethod;

		void OnDestroy() {
			Destroy(_image.material);
			_image.material = null;
		}

		public static PuzzleReleaseEffect Create(GameObject target) {
			var go = GameObject.Instantiate(target);
			// The clone is attached to the target's grandparent, not placed beside the target.
			go.transform.SetParent(target.transform.parent.parent);

			var effect = go.AddComponent<PuzzleReleaseEffect>();
			effect.Init(target);
			return effect;
		}

		void Init(GameObject target) {
			_rectTransform = GetComponent<RectTransform>();
			_rectTransform.position  = target.GetComponent<RectTransform>().position;
			_rectTransform.localScale = Vector3.one;
			_frame = 0;
			SetupImage(target);
		}

		void SetupImage(GameObject target) {
			_image = GetComponent<Image>();
			var material = target.GetComponent<Image>().material;
			// The material is copied so that replacing its shader leaves the target's material
			// unchanged.
			_image.material = GameObject.Instantiate(material);
			_image.material.shader = ShaderRepository.GetInstance().GetShader(PuzzleShader.StageReleaseEffect);
			_image.material.mainTexture = material.mainTexture;
		}

		void Update () {
			_frame += Time.deltaTime;
			// Scale grows by 0.25 per second, reaching 1.175 at 0.7 seconds.
			_rectTransform.localScale = Vector3.one + (new Vector3(0.5f, 0.5f, 0.5f) * (_frame / 2f));
			// Alpha falls from 0.7 by one per second, so the effect ends after about 0.7 seconds.
			float alpha = Mathf.Max(0f, 0.7f - _frame);
			_image.material.SetFloat("_Alpha", alpha);
			_image.material.SetColor("_FadeColor", new Color(0.5f, 0.5f, 0.5f, 0f));

			if (alpha <= 0) {
				if(_finishedMethod != null){
					_finishedMethod();
				}
				Destroy (gameObject);
			}
		}

		public Action finishedMethod { set{ _finishedMethod = value;  } }
	}
}
