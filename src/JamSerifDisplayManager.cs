/*
 * Shows one speech bubble at a time at a fixed spot. The current bubble is kept in _top, and
 * earlier ones still animating are kept in _old. Each new Display moves the current bubble into
 * _old, and once the current bubble raises its finished flag, Update destroys everything in _old.
 * A bubble's own callback destroys it while it is still current or still in _old. The log helpers
 * keep at most two entries, placed at positions from _logsPosTable.
 */
using System.Collections.Generic;
using UnityEngine;
using Libs;
using System;
using System.Linq;


namespace ElnoDex
{
	public class JamSerifDisplayManager : MonoBehaviour, ISerifDisplayManager
	{
		// -- フィールド宣言
		Queue<ISerifDisplay> _logs;
		List<ISerifDisplay> _old;
		Option<ISerifDisplay> _top = Option.empty<ISerifDisplay>();
		/// <summary>
		/// Index i positions the i-th oldest log entry, and the table length caps the log queue.
		/// </summary>
		Vector2 [] _logsPosTable = new Vector2[]{
			new Vector2(110, -400),
			new Vector2(100, -452)
		};


		// -- 生成処理系

		void Awake()
		{
			_logs = new Queue<ISerifDisplay>();
			_old = new List<ISerifDisplay>();
		}


		// --

		void Update()
		{
			_top.forEach (d => {
				if (! d.doesDisplayFinished) {
					return;
				}

				// Destroyed bubbles lose their coroutines, so their finished callbacks never fire.
				DisposeOld();
			});
		}


		// -- 外部からの表示指令
		public void Display(ElnoDex.Model.Serif serif)
		{
			ISerifDisplay display = JamSerifDisplay.Create(serif);
			display.SetParent(transform);
			display.SetPosition(new Vector2(545, -368));
			// The closure captures this display, so the callback only removes its own bubble from
			// whichever holder has it.
			display.finishedMethod = delegate()
			{
				_top.forEach (t => {
					if (t.Equals(display)) {
						t.Dispose();
						_top = Option.empty<ISerifDisplay>();
					}
				});

				if (_old.Remove(display)) {
					display.Dispose();
				}
			};
			display.Display();

			// Must run before _top is replaced, or the previous bubble would be dropped without
			// being tracked.
			TopToOld();
			_top = Option.some(display);
		}

		void ToLogTopDisplayIfNeeded()
		{
		}

		void TopToOld()
		{
			_top.forEach (d => {
				_old.Add(d);
			});
		}

		void DisposeOld()
		{
			_old.ForEach (d => d.Dispose());
			_old.Clear();
		}

		void DisplayToLog(ISerifDisplay display)
		{
			// ログへ追加
			AddLog(display);

			// 位置の更新
			UpdateLogsPos();

			// 最新発言の表示情報を空にする
			_top = Option.empty<ISerifDisplay>();
		}

		void AddLog(ISerifDisplay log)
		{
			log.ToLog();
			_logs.Enqueue(log);

			// With a two-entry table, the third AddLog destroys and dequeues the oldest entry.
			if (_logs.Count <= _logsPosTable.Length) {
				return;
			}

			_logs.Peek()
				 .Dispose();

			_logs.Dequeue();
		}

		void UpdateLogsPos()
		{
			// 要素の数だけコールバック。
			var helper = _logs.Select((l, i) => new {log = l, index = i});
			foreach (var h in helper) {
				h.log.SetPosition(_logsPosTable[h.index]);
			}
		}

		public void Clear()
		{
			_top.forEach (d => d.Dispose());
			_top = Option.empty<ISerifDisplay>();

			foreach (var log in _logs) {
				log.Dispose();
			}
			_logs = new Queue<ISerifDisplay>();

			DisposeOld();
		}
	}
}
