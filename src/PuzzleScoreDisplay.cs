/*
 * Creates a text object that shows a score zero-padded to six digits. Adding this behaviour also
 * adds Text and BitmapFontScaling through RequireComponent, so SetupText can fetch Text
 * immediately after Create adds it.
 */
using UnityEngine;
using UnityEngine.UI;
using ElnoDex.Repository;
using ExtensionMethods;

namespace ElnoDex {
	[RequireComponent(typeof(Text))]
	[RequireComponent(typeof(BitmapFontScaling))]
	public class PuzzleScoreDisplay:MonoBehaviour {
		private Text _text;

		public static PuzzleScoreDisplay Create(Transform parent, Vector3 localPos) {
			var go = new GameObject("PuzzleScoreDisplay");
			var t = go.AddComponent<PuzzleScoreDisplay>();
			t.SetupText();
			t.SetupTransform(parent, localPos);
			return t;
		}

		void SetupText() {
			_text = GetComponent<Text>();
			_text.fontSize = 100;
			_text.font = FontRepository.GetInstance().GetFont("ikmn_font");
			_text.color = Color.white;
			_text.alignment = TextAnchor.MiddleCenter;
			_text.horizontalOverflow = HorizontalWrapMode.Overflow;
		}

		void SetupTransform(Transform parent, Vector3 localPos) {
			this.gameObject.transform.SetParent(parent);
			this.gameObject.transform.localScale = Vector3.one;
			this.gameObject.transform.localPosition = localPos;
		}

		const int maxDigit = 6;

		public void UpdateDisplay(int score) {
			var digit = GetDigit(score);
			// For example, a score of 42 has 2 digits, so 4 zeros are written first and the text
			// becomes "000042".
			var zeroCount = maxDigit - digit;
			_text.text = string.Empty;

			zeroCount.Times(n =>	// 足りない桁数分の0を表示する
			{
				_text.text += "0";
			});

			_text.text += score.ToString();
		}

		int GetDigit(int num) {
			int column = 1;
			// Counts decimal digits by dividing by ten: 0 gives 1, 9 gives 1, and 12345 gives 5.
			for (; num >= 10; num /= 10) {
				column++;
			}
			return column;
		}
	}
}
