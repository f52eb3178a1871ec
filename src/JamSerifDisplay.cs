/*
 * Animates one speech bubble built from a prefab. Create instantiates it, and Init fills in the
 * text while leaving the box zero-width and transparent. Display runs a coroutine that widens the
 * box at a constant rate to 674 by 128, shows the text, waits three seconds, raises the finished
 * flag, waits three more seconds and then invokes the assigned callback. MoveToAndScaleDown starts
 * a separate easing coroutine. ToLog stops the most recently started coroutine and snaps the box
 * to a one-line log size.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using ElnoDex.Repository;
using ElnoDex.Model;
using Libs;


namespace ElnoDex
{

	public class JamSerifDisplay : MonoBehaviour, ISerifDisplay
	{
		// -- 定数宣言
		private const float waitSecond = 3f;			// 表示完了後、元の大きさに戻るまでの時間
		private const float baseWidth = 50f;
		private const float maxWidth = 674f;
		private const float maxHeight = 128f;
		private const float logHeight = 50f;
		private const float oneCharWidth = 40f;


		// -- フィールド宣言
		ElnoDex.Model.Serif _master;
		/// <summary>
		/// Set only after expansion and the first three-second wait; doesDisplayFinished exposes it
		/// for polling by the owner.
		/// </summary>
		bool _doesDisplayFinished;
		/// <summary>
		/// Set by the first Display call, so OnEnable restarts the animation only for bubbles that
		/// have already been shown.
		/// </summary>
		bool _started;
		float _second;
		Vector2 _targetPos;
		Vector2 _targetScale;
		float _scaleScalarContrast;
		/// <summary>
		/// Per-second step floor shared by Expand and the move animation; PrepareExpand and
		/// MoveToAndScaleDown each overwrite it.
		/// </summary>
		float _minScalarDelta;
		Vector2 _moveDirection;
		Vector2 _scaleDirection;
		Text _text;
		RectTransform _rectTransform;
		CanvasGroup _canvasGroup;
		Action _finishedMethod;
		/// <summary>
		/// Holds only the latest coroutine, because Display and MoveToAndScaleDown both replace it.
		/// </summary>
		Option<IEnumerator> _coroutine = Option.empty<IEnumerator>();


		// 外部参照用
		public bool doesDisplayFinished { get{ return _doesDisplayFinished; } }
		public Action finishedMethod { set{ _finishedMethod = value; } }


		// --

		// 生成処理系

		public static JamSerifDisplay Create(ElnoDex.Model.Serif serif)
		{
			// Init runs before returning, so callers receive a hidden bubble that is ready to
			// parent and position.
			JamSerifDisplay me = Instantiate(PrefabRepository.GetInstance().GetPrefab("JamSerifDisplay")).GetComponent<JamSerifDisplay>();

			me.Init(serif);

			return me;
		}

		void Init(ElnoDex.Model.Serif serif)
		{
			_master = serif;
			// The first child must carry both the Text and the CanvasGroup components.
			Transform child = transform.GetChild(0);

			_text = child.GetComponent<Text>();
			_text.text = _master.sentence;
			_canvasGroup = child.GetComponent<CanvasGroup>();
			_canvasGroup.alpha = 0;

			_rectTransform = GetComponent<RectTransform>();
			// Starts at zero width and full height, so Expand grows only the width, for example
			// from (0,128) toward (674,128).
			_rectTransform.sizeDelta = new Vector2(0, maxHeight);
		}

		void OnEnable()
		{
			// Unity stops coroutines when the object is deactivated, so re-enabling restarts the
			// display sequence from the current size.
			if (_started) {
				Display ();
			}
		}

		// -- 外部からの表示指令
		public void Display()
		{
			_started = true;

			_coroutine = Option.bind(StartDisplay ());
			_coroutine.forEach (c => StartCoroutine (c));
		}


		// --

		IEnumerator StartDisplay()
		{
			// 全展開までの間
			_doesDisplayFinished = false;
			PrepareExpand();
			while (!Expand()) {yield return null;}

			// 初回処理
			ExpandFinished();

			// あとその規定時間が経つまで待つ
			while (!Wait()) {yield return null;}

			// ここでフラグを立てておいて、呼び先がその都度判定するようにする
			_doesDisplayFinished = true;

			// ちょっと待ってからボックスを元に戻す
			yield return new WaitForSeconds(waitSecond);

			// finishedMethod must be assigned before this point, which comes roughly one second of
			// expansion plus six seconds of waiting after Display.
			_finishedMethod ();
			yield break;
		}


		void PrepareExpand()
		{

			_targetScale = new Vector2(maxWidth, maxHeight);

			// スケールベクトルの生成
			Vector2 v = new Vector2(_targetScale.x - _rectTransform.sizeDelta.x, _targetScale.y - _rectTransform.sizeDelta.y);
			// When the current size already equals the target, this is the zero vector, and Expand
			// returns true on its first call.
			_scaleDirection = v.normalized;

			// 最低スケーリング速度の指定（ベクトルの長さで指定しておく）
			_minScalarDelta = v.magnitude;
		}

		/// <summary>
		/// Returns true once the target size is reached. The size snaps to the target when at
		/// most one frame's step remains, so it never overshoots.
		/// </summary>
		bool Expand()
		{
			// 大きさの差分計算
			float distance = (_targetScale - new Vector2(_rectTransform.sizeDelta.x, _rectTransform.sizeDelta.y)).magnitude;

			// あと微かで到達する場合、即座に到達
			if (distance <= _minScalarDelta * Time.deltaTime)
			{
				_rectTransform.sizeDelta = _targetScale;
				return true;
			}

			// Within one run the distance never exceeds its starting value, so Max picks
			// _minScalarDelta and the width grows at a constant rate. From 0 to 674 that is 674
			// units per second, about 11.2 per frame at 60 fps, so expansion finishes in roughly
			// one second.
			float deltaScalar = (Mathf.Max(distance * 0.9999f, _minScalarDelta)) * Time.deltaTime;	// 0.9999f は、距離が減るたびに速度が線形に減少するように、減衰係数を掛けている
			Vector2 deltaVec = _scaleDirection  * deltaScalar;

			// ここで移動させる
			_rectTransform.sizeDelta += deltaVec;

			return false;
		}

		void ExpandFinished()
		{
			_second = 0;
			TextVisible();
		}

		public void MoveToAndScaleDown(Vector2 targetPos, Vector2 targetScale)
		{
			// scalar keeps the full move distance. The floor speed becomes one two-hundredth of
			// it, and the ratio of size gap to move gap ties the resizing to the movement.
			float scalar;
			// 動きプロパティ初期化
			{
				_targetPos = targetPos;

				// 距離の差分
				Vector2 v = new Vector2(_targetPos.x - transform.localPosition.x, _targetPos.y - transform.localPosition.y);
				_moveDirection = v.normalized;

				// 最低移動速度の指定（ベクトルの長さで指定しておく）
				scalar = v.magnitude;

				// ちょっと長めのサイズにする
				_minScalarDelta = scalar / 200f;
			}

			// 大きさプロパティ初期化
			{
				_targetScale = targetScale;

				// スケールベクトルの生成
				Vector2 v = new Vector2(_targetScale.x - _rectTransform.sizeDelta.x, _targetScale.y - _rectTransform.sizeDelta.y);
				_scaleDirection = v.normalized;

				// 他の変数間で比例定数を求める。
				_scaleScalarContrast = v.magnitude / scalar;
			}

			// Replaces the stored handle, so a later ToLog stops this coroutine rather than the
			// display one.
			_coroutine = Option.bind(RunMoveToAndScaleDown());
			_coroutine.forEach (c => StartCoroutine (c));
		}

		IEnumerator RunMoveToAndScaleDown()
		{
			while (!MoveToAndScaleDown()) {yield return null;}
			yield break;
		}

		void TextVisible()
		{
			_canvasGroup.alpha = 1;
		}

		bool MoveToAndScaleDown()
		{
			// 距離の差分
			float distance = (_targetPos - new Vector2(transform.localPosition.x, transform.localPosition.y)).magnitude;

			// あと微かで到達する場合、即座に到達
			if (distance <= _minScalarDelta * Time.deltaTime)
			{
				// A zero-length move sets the floor to zero, so the first call lands here and
				// snaps both position and size.
				transform.localPosition = _targetPos;
				_rectTransform.sizeDelta = _targetScale;
				return true;
			}

			// The speed starts near the remaining distance per second, so each frame cuts the gap
			// by about 0.9999 * deltaTime of itself until the floor takes over. For a 400-unit
			// move the floor is 2 units per second.
			float deltaScalar = (Mathf.Max(distance * 0.9999f, _minScalarDelta)) * Time.deltaTime;	// 0.9999f は、距離が減るたびに速度が線形に減少するように、減衰係数を掛けている

			// 位置ベクトルの生成
			Vector2 moveDeltaVec = _moveDirection 	  * deltaScalar;
			transform.localPosition += new Vector3(moveDeltaVec.x, moveDeltaVec.y, 0);

			// スケーリングベクトルの生成
			Vector2 scaleDeltaVec = _scaleDirection 	  * deltaScalar * _scaleScalarContrast;	// 移動の速さ倍した後、比例定数をかけて調整
			// Multiplying the same step by _scaleScalarContrast makes the size close its gap in
			// proportion to the position, so both arrive at the same time.
			_rectTransform.sizeDelta += scaleDeltaVec;

			return false;
		}


		// 規定の秒数が経ったらtrue
		bool Wait()
		{
			_second += Time.deltaTime;
			// _second is zeroed in ExpandFinished, so this returns true three seconds after the
			// text appears.
			return _second >= waitSecond;
		}

		public void ToLog()
		{
			_coroutine.forEach (c => StopCoroutine (c));

			{ // 文字列の長さの数だけ大きさを返す必要がある
				// Width is 40 units per character, so a 10-character sentence gives a 400 by 50
				// box.
				_rectTransform.sizeDelta = new Vector2(_master.sentence.Length * oneCharWidth, logHeight);

				TextVisible();
			}
		}

		public void Dispose()
		{
			Destroy(gameObject);
		}

		public void SetPosition(Vector2 localPos)
		{
			transform.localPosition = localPos;
		}

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent);
			// Reparenting can change the local scale to preserve world scale, so it is reset to
			// one in the parent's space.
			transform.localScale = Vector3.one;
		}
	}

}
