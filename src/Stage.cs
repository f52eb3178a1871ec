using System.Collections.Generic;
using System.Linq;
using ElnoDex.Model;
using ElnoDex.Repository;
using ElnoDex.Repository.SaveData;
using ExtensionMethods;
using Libs;

namespace ElnoDex
{
    /// <summary>
    /// One stage: its spec, the statuses of its puzzles and its open state. Statuses read the save
    /// data on each call, so a new Stage is not needed to see a new record.
    /// </summary>
    public class Stage
    {
        private readonly StageSpec _spec;
        private readonly List<PuzzleStatus> _puzzleStatuses;

        public Stage(int stageId)
        {
            // .get assumes a spec exists for every stage id.
            _spec = StageSpecRepository.GetInstance().Find(stageId).get;
            _puzzleStatuses = _spec.puzzleSpecs.Select(spec => new PuzzleStatus(spec)).ToList();
        }

        public int Id
        {
            get { return _spec.id; }
        }

        public PictureSpec Picture
        {
            get { return _spec.pictureSpec; }
        }

        /// <summary>
        /// In the order of puzzle_spec_ids.
        /// </summary>
        public IEnumerable<PuzzleStatus> PuzzleStatuses
        {
            get { return _puzzleStatuses; }
        }

        public IEnumerable<PuzzleStatus> NormalPuzzleStatuses()
        {
            return _puzzleStatuses.Where(s => !s.IsJam());
        }

        public IEnumerable<PuzzleStatus> JamPuzzleStatuses()
        {
            return _puzzleStatuses.Where(s => s.IsJam());
        }

        public Option<PuzzleStatus> FindPuzzleStatus(int puzzleId)
        {
            return Option.bind(_puzzleStatuses.FirstOrDefault(s => s.Id == puzzleId));
        }

        // ジャムポイントが解禁ポイントに達しているか
        public bool IsPlayable()
        {
            return _spec.isPlayable;
        }

        public bool IsAlreadyOpened()
        {
            return StageOpenStatusRepository.GetInstance().IsOpened(_spec);
        }

        /// <summary>
        /// Playable but not yet opened in stage select, so the stage-open effect is still to play.
        /// </summary>
        public bool IsNewOpen()
        {
            return IsPlayable() && !IsAlreadyOpened();
        }

        public bool AnyNewPuzzle()
        {
            return _puzzleStatuses.Any(s => s.IsNew());
        }

        /// <summary>
        /// The gallery shows a stage once any one of its puzzles is cleared.
        /// </summary>
        public bool IsGalleryAvailable()
        {
            return _puzzleStatuses.Any(s => s.IsClear());
        }

        public int RequiredJamPoint()
        {
            return _spec.unlock_jam_point;
        }

        public string Description()
        {
            return _spec.pictureSpec.description;
        }

        public string GalleryLogoImageName()
        {
            return _spec.galleryLogoImageName;
        }

        public string PuzzleBackGroundImageName()
        {
            return _spec.puzzleBoardImageName;
        }

        /// <summary>
        /// The stage's bgm_ids entry at the track chosen in the options (GameSetting.CurrentBgm).
        /// </summary>
        public int DetermineBGMNo()
        {
            return _spec.bgm_ids[GameSettingRepository.GetInstance().Find().CurrentBgm];
        }

        public Character RandomCharacter()
        {
            return CharacterRepository.GetInstance().Find(_spec.character_ids.Sample());
        }
    }
}
