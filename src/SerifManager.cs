/*
 * Chooses and shows dialogue lines for puzzle events through an injected display manager. SetUp
 * must run first; until it stores the lines, Update does nothing and every lookup comes back
 * empty. Each frame on a puzzle canvas it adds mouse movement and elapsed time, then shows an idle
 * line after 30 seconds or a hint or hesitation line once movement piles up. Public event methods
 * such as Correct, InCorrect and GameStart reset the relevant counters and pick a line by
 * condition type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ElnoDex.Model;
using System.Linq;
using Libs;
using ElnoDex.Repository;
using ExtensionMethods;


#pragma warning disable CS0108

namespace ElnoDex
{

	public class SerifManager : MonoBehaviour
	{
		// -- 定数宣言
		const float mouseMoveThreshold = 10000.0f;
		const float idlingSecondThreshold = 30.0f;
		const int incorrectCountThreshold = 3;
		const int hintPercent = 100;


		// -- フィールド宣言
		static SerifManager _instance;
		Option<IEnumerable<Serif>> _serifs;
		IInputStateManager _inputStateManager;
		float _mouseMove;
		float _idlingSecond;
		int _incorrectCount;
		ISerifDisplayManager _display;
		ISerifSelectLogic _selectLogic;
		CharacterImage _characterImage;


		// -- 生成処理系

		private SerifManager(){_serifs = Option.empty<IEnumerable<Serif>>();}
		
		public static SerifManager GetInstance()
		{
			// Cached after the first call, which finds the GameObject by name and takes its
			// component.
			return _instance ?? (_instance = GameObject.Find(Consts.ScriptAttachmentObjectName).GetComponent<SerifManager>());
		}

		public void SetUp(IInputStateManager inputStateManager, ISerifDisplayManager display, ISerifSelectLogic selectLogic, CharacterImage characterImage, IEnumerable<Serif> serifs)
		{
			// Reset clears the old display manager's bubbles before the new collaborators replace
			// it.
			Reset();

			_inputStateManager = inputStateManager;
			_display           = display;
			_selectLogic       = selectLogic;
			_characterImage    = characterImage;
			_serifs            = Option.some(serifs);

			_mouseMove         = 0.0f;
			_idlingSecond      = 0.0f;
			_incorrectCount    = 0;
		}

		public void Update()
		{
            // Runs only after SetUp and while the puzzle or jam puzzle canvas is current; on other
            // canvases both counters stay frozen.
            if(_serifs.isEmpty || (CanvasManager.GetInstance().currentType != CanvasManager.CANVAS_TYPE.PUZZLE && CanvasManager.GetInstance().currentType != CanvasManager.CANVAS_TYPE.PUZZLE_JAM))
				return;

			_mouseMove += _inputStateManager.mouseDelta.magnitude;
			_idlingSecond += Time.deltaTime;

			ObserveCondition();
		}

		void ObserveCondition()
		{
			// Idle takes priority. A hesitation clears only the movement total and leaves the idle
			// timer running.
			if (IsIdle()) {
				Idle ();
			}
			else if (IsHesitating()) {
				HintOrHesitating();
				_mouseMove = 0;
			}
		}

        public void Correct()
		{
			_mouseMove = 0;
			_incorrectCount = 0;
			ResetIdlingSecond();

			_characterImage.SmileEffect (this);

			// Checked before game clear: exactly one free piece group shows the last-piece line,
			// zero groups show the clear line, and any other count shows a correct line chosen by
			// the select logic.
			if(RunLastPieceIfMeetCondition())
				return;

			if(RunGameClearIfMeetCondition())
				return;

			GetSerif(_selectLogic.Correct())
				.forEach(s => _display.Display(s));
		}

		void HintOrHesitating()
		{
			// Integer Random.Range excludes the upper bound and returns 0 to 99, so with
			// hintPercent at 100 the hesitation branch is taken only when no group is being
			// operated.
			if (Random.Range (0, hintPercent) >= hintPercent || _inputStateManager.operatingGroup.isEmpty) {
				Hesitating();
				return;
			}

			// The location name comes from the first piece of the operated group.
			string locationName = PuzzleManager.GetInstance()
													.GetPuzzle()
													.GetLocationName(_inputStateManager.operatingGroup.get.pieces[0]);

			Hint(locationName);
		}

		void Hesitating()
		{
			GetSerif (Serif.ConditionType.hesitating)
				.forEach(s => _display.Display(s));
		}

		public void Idle()
		{
			GetSerif (Serif.ConditionType.idle)
				.forEach(s => _display.Display(s));

			ResetIdlingSecond();
		}

		public void InCorrect()
		{
			ResetIdlingSecond ();
			_incorrectCount++;

			// The first two misses show incorrect lines, the third shows the enigmatic line, and
			// later misses stay silent until Correct zeroes the count.
			if (_incorrectCount < incorrectCountThreshold)
			{
				GetSerif(Serif.ConditionType.incorrect)
					.forEach(s => _display.Display(s));
			}
			else if(_incorrectCount == incorrectCountThreshold ){
				EnigmaticAction ();
			}
		}

		public void GameStart()
		{
			// Clears leftover bubbles and logs before the opening line appears.
			_display.Clear();

			GetSerif (Serif.ConditionType.gameStart)
				.forEach(s => _display.Display(s));
		}

		public void SortButton()
		{
			GetSerif (Serif.ConditionType.sortButton)
				.forEach(s => _display.Display(s));
		}

		void EnigmaticAction()
		{
			GetSerif (Serif.ConditionType.enigmaticAction)
				.forEach(s => _display.Display(s));
		}

		void Hint(string locationName)
		{
			GetSerif (Serif.ConditionType.hint)
				.forEach(s => {
					// Replace substitutes every "#" in the chosen sentence with the location name.
					Serif newSerif = new Serif(s, s.sentence.Replace("#", locationName));
					_display.Display(newSerif);
				});
		}

		public bool RunLastPieceIfMeetCondition()
		{
			if (PieceManager.GetInstance().freePieceGroups.Count != 1) {
				return false;
			}

			LastPiece ();
			return true;
		}

		public void ResetIdlingSecond()
		{
			_idlingSecond = 0;
		}

		void LastPiece()
		{
			GetSerif (Serif.ConditionType.lastPiece)
				.forEach(s => _display.Display(s));
		}

		bool RunGameClearIfMeetCondition()
		{
			if (PieceManager.GetInstance().freePieceGroups.Count != 0) {
				return false;
			}

			GameClear ();
			return true;
		}

		void GameClear()
		{
			GetSerif (Serif.ConditionType.gameClear)
				.forEach(s => _display.Display(s));
		}

		void Reset()
		{
			// Emptying the lines makes Update and GetSerif do nothing until SetUp stores new ones.
			_serifs            = Option.empty<IEnumerable<Serif>>();

			if(_display != null)
				_display.Clear();

			_display           = null;

			_inputStateManager = null;
			ResetIdlingSecond();
			_mouseMove         = 0.0f;
		}

		bool IsIdle()
		{
			return _idlingSecond >= idlingSecondThreshold;
		}

		bool IsHesitating()
		{
			return _mouseMove >= mouseMoveThreshold;
		}


		Option<Serif> GetSerif(Serif.ConditionType conditionType)
		{
			if (_serifs.isEmpty) {
				return Option.empty<Serif>();
			}

			List<Serif> serifsByConditionType = _serifs
													.get
													.Where(s => s.conditionType == conditionType)
													.ToList();

			// The filtered list is handed to Sample. Callers use forEach, so an empty result shows
			// nothing.
			return serifsByConditionType.Sample().bind();
		}
	}

}

#pragma warning restore CS0108
