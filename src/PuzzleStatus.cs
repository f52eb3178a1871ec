/*
 * Answers questions about one puzzle spec by querying singleton repositories: whether it is
 * playable, cleared or new, plus its saved record and in-progress condition. UpdateRecord adds the
 * score to the total jam point and merges the result into the stored record. SaveCondition and
 * ClearCondition write or remove the saved condition under the same id.
 */
using UnityEngine;
using Libs;
using System.Linq;
using System.Collections.Generic;
using ElnoDex.Model.SaveData;
using ElnoDex.Repository;
using ElnoDex.Repository.SaveData;
using ElnoDex.Service;
using ElnoDex.Model;

namespace ElnoDex {
	public class PuzzleStatus {
		PuzzleSpec _spec;

		public PuzzleStatus(PuzzleSpec spec) {
			_spec = spec;
		}

		public int Id {
			get {
				return _spec.id;
			}
		}

		public PuzzleSpec Spec {
			get {
				return _spec;
			}
		}

		// 解禁状態か
		public bool IsPlayable() {
			PuzzleRecordRepository repo = RecordRepository();
			// A puzzle with no unlock keys is always playable; otherwise each listed puzzle must
			// already have a record.
			return _spec.unlock_key_stage_ids.All(puzzleSpecId => repo.Exists(puzzleSpecId));
		}

		// クリア済みか
		public bool IsClear() {
			return RecordRepository().Exists(_spec.id);
		}

		// New表示の場合における表示状態を返す
		public bool IsNew() {
			var repo = PuzzleOpenStatusRepository.GetInstance();
			// Returns true only when a status is stored and its new_open flag is set; a missing
			// status counts as not new.
			return repo.Find(_spec.id).exists(s => s.new_open == true);
		}

		// New表示の場合におけるジャム画像状態を返す
		public bool IsJam() {
			return _spec.is_jam;
		}

		// 表示状態を解除する
		public void UnsetNewMark() {
			var repo = PuzzleOpenStatusRepository.GetInstance();
			// Stores a status with new_open set to false, so IsNew returns false afterwards.
			var status = PuzzleOpenStatus.Create(_spec.id, false);
			repo.Store(status);
		}

		// 記録を更新する
		public void UpdateRecord(int clearSeconds, int score = 0) {
			// The score is added to the total before the record check, so it counts even when the
			// stored record stays unchanged.
			IncreaseTotalJamPoint(score);

			PuzzleRecordRepository repo = RecordRepository();
			Option<PuzzleRecord> recordOpt = repo.Find(_spec.id);
			// Storing is skipped only when the stored record is strictly better on both counts,
			// with a faster time and a higher score.
			if(recordOpt.exists(r => r.clear_seconds < clearSeconds && score < r.score)) {
				return;
			}

			// Otherwise the best of each is kept: a stored 30 s with 500 points plus a new 40 s
			// with 600 points saves 30 s and 600.
			recordOpt.forEach(r => {
				clearSeconds = Mathf.Min(clearSeconds, r.clear_seconds);
				score = Mathf.Max(score, r.score);
				}
			);

			repo.Store(UpdatePuzzleRecord(recordOpt, clearSeconds, score));
		}

		PuzzleRecord UpdatePuzzleRecord(Option<PuzzleRecord> recordOpt, int seconds, int score) {
			// When no record exists yet, a new one is created for this id and filled with the
			// given values.
			PuzzleRecord record = recordOpt.getOrElse(PuzzleRecord.Create(_spec.id, 0, 0));
			record.clear_seconds = seconds;
			record.score = score;
			return record;
		}

		void IncreaseTotalJamPoint(int jamPoint) {
			var gameSetting = GameSettingRepository.GetInstance().Find();
			gameSetting.JamPoint = gameSetting.JamPoint + jamPoint;
		}


		// 保存されているクリアタイムを返す
		public Option<float> ClearSeconds() {
			return RecordRepository().Find(_spec.id).map<float>(record => record.clear_seconds);
		}

		public Option<int> Score() {
			return RecordRepository().Find(_spec.id).map(record => record.score);
		}

		PuzzleRecordRepository RecordRepository() {
			return PuzzleRecordRepository.GetInstance();
		}

		public Option<PuzzleCondition> Condition() {
			return ConditionRepository().Find(_spec.id);
		}

		PuzzleConditionRepository ConditionRepository() {
			return PuzzleConditionRepository.GetInstance();
		}

		public void SaveCondition(int time, int chain, int score, int ikemenId, bool spread, IInputStateManager inputStateManager) {
			new SavePuzzleConditionService().Save(_spec.id, time, chain, score, ikemenId, spread, PieceManager.GetInstance(), inputStateManager);
		}

		public void SaveCondition(int time, int ikemenId, bool spread, IInputStateManager inputStateManager) {
			// Saves the condition without chain or score by passing zero for both.
			new SavePuzzleConditionService().Save(_spec.id, time, 0, 0, ikemenId, spread, PieceManager.GetInstance(), inputStateManager);
		}

		public void ClearCondition() {
			ConditionRepository().Remove(_spec.id);
		}

		public int PiecesCount() {
			return _spec.maskSpec.pieceNum;
		}
	}
}
