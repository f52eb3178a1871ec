/*
 * Runs the scoring side of the jam puzzle mode through one lazily created shared instance.
 * SetupCanvas must run before Init or SetCondition, because both use the input manager and the
 * displays it stores. A round starts either fresh, with chain and score at zero and some pieces
 * fixed in place, or from a saved condition. While nothing is held, Update hands the player a free
 * piece that links to an already solved piece. Correct and Incorrect feed the point manager, which
 * drives the chain, score, sounds and effects, and FinishStage adds a time bonus and compares the
 * total with the stored record.
 */
using System.Linq;
using ExtensionMethods;
using ElnoDex.Model;
using ElnoDex.Model.SaveData;
using ElnoDex.Repository.SaveData;
using Libs;
using UnityEngine;

namespace ElnoDex
{
    public class JamModeManager
    {
        private static JamModeManager _instance;
        private IInputStateManager _inputStateManager;
        private PuzzleScoreDisplay _scoreDisplay;
        private ChainDisplay _chainDisplay;
        private Transform _jamCanvas;
        /// <summary>
        /// Holds points from placed pieces only, until FinishStage adds the time points on top.
        /// </summary>
        private int _currentScore;

        private JamModeStartPieceNumTable _startPieceNumTable = new JamModeStartPieceNumTable();
        private JamModeStartPieceWeights _weights = new JamModeStartPieceWeights();
        private JamPointManager _jamPointManager = new JamPointManager();

        public static JamModeManager GetInstance()
        {
            // The instance is made on the first call and then reused, so its fields stay set
            // between rounds until Init or SetCondition resets them.
            return _instance ?? (_instance = new JamModeManager());
        }

        public void SetupCanvas(CanvasPuzzleJamScript jamCanvas)
        {
            _inputStateManager = jamCanvas.GetInputStateManager();
            _scoreDisplay = jamCanvas.GetScoreDisplay();
            _chainDisplay = jamCanvas.GetChainDisplay();
            _jamCanvas = jamCanvas.transform;
        }

        public void Init()
        {
            DefaultCondition();
        }

        public void SetCondition(Option<PuzzleCondition> condition)
        {
            // An empty option starts a fresh round that fixes new pieces. A saved condition
            // restores the chain and score without fixing any.
            if (condition.isEmpty)
            {
                DefaultCondition();
                return;
            }

            LoadCondition(condition.get);
        }

        private void LoadCondition(PuzzleCondition condition)
        {
            _jamPointManager.Init(condition.chain);
            _chainDisplay.UpdateDisplay(currentChain);
            _currentScore = condition.score;
            _scoreDisplay.UpdateDisplay(_currentScore);
            // Holds the first free group that contains any piece whose id is listed in the saved
            // operating group. FirstOrDefault passes null when no group matches.
            _inputStateManager.SetHold(
                PieceManager.GetInstance().freePieceGroups.FirstOrDefault(
                    pg => pg.pieces.Any(p => condition.during_operation_group.piece_ids.Any(id => id == p.Id))));
        }

        private void DefaultCondition()
        {
            _jamPointManager.Init(0);
            _chainDisplay.UpdateDisplay(0);
            _currentScore = 0;
            _scoreDisplay.UpdateDisplay(0);
            _inputStateManager.Init();
            // Runs after the score and chain reset. The pieces fixed here become the solved
            // neighbours that SetGrabPiece needs.
            SetFirstPiece();
        }

        private void SetFirstPiece()
        {
            var pieceNum = _startPieceNumTable.GetStartPieceNum();
            // Times runs the lambda pieceNum times. Each pass takes a random free group, chosen
            // using the outside ratio, and fixes it at its correct position.
            pieceNum.Times(i =>
            {
                PieceManager.GetInstance()
                    .GetRandomFreePieceGroupByOutsideRatio(_weights.GetOutSideRatio())
                    .FixToCorrectPos();
            });
        }

        private void SetGrabPiece()
        {
            // With no free groups left there is nothing to hold.
            if (PieceManager.GetInstance().freePieceGroups.Count <= 0)
            {
                return;
            }
            // 持つことができるピースid
            var holdableIds =
                PieceManager.GetInstance().freePieceGroups.SelectMany(pg => pg.pieces).Select(p => p.Id);

            // 正解済みのピースがリンクしているピースid
            var linkedToCorrectIds =
                PieceManager.GetInstance()
                    .correctPosPieceGroups.SelectMany(pg => pg.pieces)
                    .SelectMany(p => p.spec.links)
                    .Distinct();
            // 参加でき且つ、正解済みのピースがリンクしているピースid
            var candidateIds = holdableIds.Intersect(linkedToCorrectIds);

            // 持ちたいピースを選択する
            var selectedId = candidateIds.Sample();
            // For example, if solved pieces link to ids 3 and 7 and the free pieces are 7 and 9,
            // the only candidate is 7, and the group holding 7 is set as held.
            _inputStateManager.SetHold(
                PieceManager.GetInstance()
                    .freePieceGroups.FirstOrDefault(pg => pg.pieces.Any(p => p.Id == selectedId)));
        }

        public void Update()
        {
            // A piece is only picked when nothing is being operated, so the player's current hold
            // is never replaced.
            if (_inputStateManager.operatingGroup.isEmpty)
            {
                SetGrabPiece();
            }
        }

        public void Correct(Vector3 correctPiecePos)
        {
            var chainData = _jamPointManager.Correct();
            EventByChainCount(chainData.chainCount);
            _currentScore += chainData.point;
            _scoreDisplay.UpdateDisplay(_currentScore);
            _chainDisplay.UpdateDisplay(currentChain);
            // The chain effect is placed 200 units to the right of the placed piece.
            ChainEffect.Create(correctPiecePos + new Vector3(200, 0, 0), currentChain, _jamCanvas);
        }

        private void EventByChainCount(int chainCount)
        {
            if (chainCount < 1)
            {
                return;
            }

            // The branch order matters: a chain of exactly 5 always plays the five-chain sound,
            // even when 5 equals maxChain. Chains below 1 play nothing.
            if (chainCount == 5)
            {
                EventSePlayer.currentSePlayer.FiveChain();
            }
            else if (chainCount == _jamPointManager.maxChain)
            {
                EventSePlayer.currentSePlayer.MaxChain();
            }
            else
            {
                EventSePlayer.currentSePlayer.Chain();
            }
        }

        public void Incorrect()
        {
            if (_jamPointManager.Incorrect())
            {
                // The chain-out effect appears only when Incorrect returns true, but the chain
                // display resets to 0 either way.
                ChainOutEffect.Create(Input.mousePosition + new Vector3(150, 0, 0), _jamCanvas);
            }

            _chainDisplay.UpdateDisplay(0);

            EventSePlayer.currentSePlayer.Incorrect();
        }

        public ScoreDialogStatus FinishStage(int puzzleSpecId)
        {
            var timeSecond = TimeDisplayManager.GetInstance().remainingSecond;
            var scoreByPiece = _currentScore;
            // Remaining seconds are cut down to a whole number for the time bonus. This changes
            // _currentScore itself, so each call adds the bonus again.
            _currentScore += _jamPointManager.GetTimePoint((int) timeSecond);
            var findPuzzleRecordOpt = PuzzleRecordRepository.GetInstance().Find(puzzleSpecId);
            var recordPoint = findPuzzleRecordOpt.isEmpty ? 0 : findPuzzleRecordOpt.get.score;
            // The last argument is the best score. For example, a total of 1200 against a record
            // of 1500 gives 1500, and with no stored record the record counts as 0.
            return new ScoreDialogStatus((int) timeSecond, scoreByPiece, _currentScore,
                recordPoint, Mathf.Max(_currentScore, recordPoint));
        }

        public int currentChain
        {
            get { return _jamPointManager.currentChain; }
        }

        public int currentScore
        {
            get { return _currentScore; }
        }

        public int maxChain
        {
            get { return _jamPointManager.maxChain; }
        }
    }
}
