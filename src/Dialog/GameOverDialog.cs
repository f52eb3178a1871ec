/*
 * Plays the game-over dialog's entrance: on Start the CanvasGroup fades from 0 to 1 over 0.3
 * seconds through iTween, while a coroutine raises the time-over image each frame until it reaches
 * y 330. Each callback starts empty and is set through its write-only property; the restart and
 * stage-select buttons stay hidden until outside code calls ButtonVisible.
 */
using UnityEngine;
using System;
using System.Collections;
using ElnoDex.Model;
using ElnoDex;
using Libs;

namespace ElnoDex.Dialog {
	[RequireComponent(typeof(CanvasGroup))]
	public sealed class GameOverDialog : MonoBehaviour {
		const float timeOverImageMaxY = 330f;
		const float moveScalar = 100f; //移動速度を決める定数

		// Private Field //
		ScoreDialogStatus _scoreDialogStatus;
		
		Transform _restartButton;
		Transform _selectStageButton;
		
		Transform _timeOverImage;
		Vector3 moveDirection = new Vector3(0f, 1f, 0f); //移動方向を決める

		// Callback Action //
		Option<Action> _onClickRestartButton = Option.empty<Action>();
		Option<Action> _onClickSelectStageButton = Option.empty<Action>();
		Option<Action> _fadeInFinishedEvent = Option.empty<Action>();

		Option<Action> _moveImageFinishedEvent = Option.empty<Action>();

		// UnityEngine Methods //
		void Awake() {
			// These child paths must exist under the dialog, or the SetActive calls fail on a
			// missing transform.
			_restartButton = gameObject.transform.FindChild("ButtonSet/ButtonRestart");
			_restartButton.gameObject.SetActive(false);

			_selectStageButton = gameObject.transform.FindChild("ButtonSet/ButtonSelectStage");
			_selectStageButton.gameObject.SetActive(false);

			_timeOverImage = gameObject.transform.FindChild("ImageTimeOver");
		}

		void Start() { //ゲームオーバーダイアログが現れるときに最初だけ呼ばれる関数
			StartCoroutine(RunEffect());
		}

		// Private Methods //
		System.Collections.IEnumerator RunEffect() {
			FadeIn();
			while (!MoveTimeOverImage()) {
				yield return null;
			}
		}

		bool MoveTimeOverImage() {
			// Translate works in the image's local axes here, moving it 100 units per second; from
			// y 130 it takes about two seconds to reach 330.
			_timeOverImage.transform.Translate(moveDirection * moveScalar * Time.deltaTime);
			
			Vector3 position = _timeOverImage.transform.localPosition;
			if (position.y < timeOverImageMaxY) { return false; }
			
			// Clamps the overshoot of the last step so the image rests exactly at 330.
			_timeOverImage.transform.localPosition = new Vector3(_timeOverImage.transform.localPosition.x, timeOverImageMaxY, _timeOverImage.transform.localPosition.z);
			_moveImageFinishedEvent.forEach(e => e());

			return true;
		}
		
		void FadeIn() {
			Hashtable ht = new Hashtable();
			
			ht.Add("from", 0f);
			ht.Add("to", 1f);
			ht.Add("time", 0.3f);
			
			ht.Add("oncompletetarget", this.gameObject);
			// iTween calls FadeInFinishedEvent and UpdateAlpha by name on this object, so renaming
			// either stops the fade or its callback.
			ht.Add("oncomplete", "FadeInFinishedEvent");
			ht.Add("onupdate", "UpdateAlpha");
	
			iTween.ValueTo(this.gameObject, ht);
		}

		public void ButtonVisible() {
			_restartButton.gameObject.SetActive(true);
			_selectStageButton.gameObject.SetActive(true);
		}
		
		void UpdateAlpha(float value) {
			gameObject.GetComponent<CanvasGroup>().alpha = value;
		}

		public void OnClickRestartButton() {
			_onClickRestartButton.forEach(a => a());
		}

		public void OnClickSelectStageButton() {
			_onClickSelectStageButton.forEach(a => a());
		}

		void FadeInFinishedEvent() {
			_fadeInFinishedEvent.forEach(a => a());
		}

		// Properties //
		public Action onClickRestartButton {
			set {
				_onClickRestartButton = Option.bind(value);
			}
		}

		public Action onClickSelectStageButton {
			set {
				_onClickSelectStageButton = Option.bind(value);
			}
		}

		public Action fadeInFinishedEvent {
			set {
				_fadeInFinishedEvent = Option.bind(value);
			}
		}

		public Action moveImageFinishedEvent {
			set {
				_moveImageFinishedEvent = Option.bind(value);
			}
		}
	}
}
