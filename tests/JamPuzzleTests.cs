/*
 * Drives jam-mode rounds of puzzle 4 through the shared puzzle-scene helpers. Open shows the jam
 * canvas, JamPlace drops the group the jam input manager hands over, and the on-screen score and
 * chain digits and the save files are read back. The rounds run to the clear screen, or run out of
 * time into the game-over dialog, or start with more pieces fixed, or resume from a hand-written
 * save. The sort button, the speech bubble and the bare chain arithmetic of JamPointManager are
 * checked too. Most tests end with AssertNoErrors.
 */
using System.IO;
using System.Linq;
using ElnoDex.Dialog;
using ElnoDex.Model.SaveData;
using ElnoDex.Repository;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CanvasType = ElnoDex.CanvasManager.CANVAS_TYPE;

namespace ElnoDex.Tests
{
    /// <summary>A jam puzzle, its clear screen with the score dialog, and the chain rules.</summary>
    public class JamPuzzleTests : PuzzleScene
    {
        /// <summary>
        /// Points for the 1st to 10th correct placement of an unbroken chain. The Chains test shows
        /// that an 11th placement repeats the last value, 130.
        /// </summary>
        private static readonly int[] ChainPoints = { 10, 20, 30, 40, 60, 70, 80, 90, 100, 130 };

        /// <summary>
        /// The jam input manager's operatingGroup is the group currently handed to the player,
        /// which JamPlace drops.
        /// </summary>
        private static IInputStateManager JamInput()
        {
            return Shown("CanvasPuzzleJam").GetComponent<JamModeInputStateManager>();
        }

        private static string ScoreText()
        {
            // The six-digit score text, e.g. "000010" after a single correct placement.
            return Shown("CanvasPuzzleJam").GetComponentInChildren<PuzzleScoreDisplay>().GetComponent<Text>().text;
        }

        private static string ChainText()
        {
            // Builds the chain count from the last character of each digit image's texture name,
            // so a running chain of 1 reads "1" and a broken one "0".
            var chain = Shown("CanvasPuzzleJam").GetComponentInChildren<ChainDisplay>();
            return string.Concat(chain.GetComponentsInChildren<Image>().Select(i => i.sprite.texture.name.Last()));
        }

        [Fact]
        public void PlayingAJamPuzzle_ChainsScoresAndClearsWithTheTimeBonus()
        {
            // Whole seconds a frame keep the clock on whole seconds.
            EngineLoop.step = 1f;
            // Frames(1) lets the jam setup fix its starting pieces and hand over the first group
            // before they are inspected.
            Open(CanvasType.PUZZLE_JAM, PuzzleData(1, 4));
            Frames(1);
            // Some pieces start fixed, and the piece handed over lies next to one of them.
            var fixedIds = PieceManager.GetInstance().correctPosPieceGroups.SelectMany(g => g.ContainingPieceIds).ToList();
            Assert.NotEmpty(fixedIds);
            Assert.Contains(JamInput().operatingGroup.get.pieces[0].spec.links, id => fixedIds.Contains(id));
            // Counted before any placement, this is the number of groups still to place, which the
            // expected score below rests on.
            var toPlace = FreeGroups.Count;

            // A correct placement starts a chain: chain 1, worth ChainPoints[0] = 10.
            JamPlace(JamInput(), Solved);
            Assert.Equal("000010", ScoreText());
            Assert.Equal("1", ChainText());
            // A drop 100 units off the solved spot earns nothing and breaks the chain back to 0,
            // leaving the score at 10.
            JamPlace(JamInput(), Solved + new Vector3(100, 0, 0));
            Assert.Equal("000010", ScoreText());
            Assert.Equal("0", ChainText());

            // Every group handed over from here is placed correctly, so a single new chain runs to
            // the end.
            while (FreeGroups.Count > 0)
                JamPlace(JamInput(), Solved);
            RunUntil(() => Showing(CanvasType.CLEAR));

            // A new chain for the rest, then 10 points a second left.
            var record = SaveFile<PuzzleRecords>("PuzzleRecords").records.Single();
            // After the first placement and the break, toPlace - 1 correct ones remain, worth the
            // first toPlace - 1 chain values. For example, with 3 to place and 30 s used: 10 + (10
            // + 20) + 10 * 90 = 940.
            Assert.Equal(10 + ChainPoints.Take(toPlace - 1).Sum() + 10 * (120 - record.clear_seconds), record.score);
            var settings = SaveFile<UserData>("Settings");
            // The round's score is also added to the jam points, and this first clear counts one
            // jam play.
            Assert.Equal(record.score, settings.jamPoint);
            Assert.Equal(1, settings.playJamCount);
            Assert.True(new Stage(2).IsPlayable());
            AssertNoErrors();
        }

        [Fact]
        public void TimeUp_ShowsTheGameOverAndScoreDialogs_ThenRestarts()
        {
            Open(CanvasType.PUZZLE_JAM, PuzzleData(1, 4));
            Frames(1);
            JamPlace(JamInput(), Solved);
            // Allows up to 130 * 60 frames, more than the 120 seconds of a round at 60 frames a
            // second.
            RunUntil(() => Shown("GameOverDialog") != null, 130 * 60);
            var dialog = Shown("GameOverDialog");
            var restart = dialog.transform.FindChild("ButtonSet/ButtonRestart").gameObject;
            // The restart button is hidden when the dialog first appears and only shows later.
            Assert.False(restart.activeSelf);

            RunUntil(() => restart.activeSelf);
            var score = dialog.GetComponentInChildren<ScoreDialog>().transform;
            // Only the one correct placement scored, and a time-up adds no time bonus, so score
            // and high score are both 10.
            Assert.Equal("10", score.FindChild("scoreText").GetComponent<Text>().text);
            Assert.Equal("10", score.FindChild("highScoreText").GetComponent<Text>().text);

            // The button's click event, wired in the prefab.
            dialog.GetComponent<GameOverDialog>().OnClickRestartButton();
            Settle();
            Frames(1);
            // After the restart the score is back to zero, a new group is already handed over, and
            // the dialog is gone.
            Assert.Equal("000000", ScoreText());
            Assert.False(JamInput().operatingGroup.isEmpty);
            Assert.Null(Shown("GameOverDialog"));
            AssertNoErrors();
        }

        [Fact]
        public void FromTheThirdRound_SevenDifferentPiecesStartFixed()
        {
            // Two earlier plays make this the third round.
            GameSettingRepository.GetInstance().Find().PlayJamCount = 2;
            Open(CanvasType.PUZZLE_JAM, PuzzleData(1, 4));
            Frames(1);
            // Distinct guards against a group being counted twice. Seven fixed groups plus the two
            // free ones make up the nine pieces.
            Assert.Equal(7, PieceManager.GetInstance().correctPosPieceGroups.Distinct().Count());
            Assert.Equal(2, FreeGroups.Count);
            AssertNoErrors();
        }

        [Fact]
        public void TheSortButtonSortsAndSpreadsTheFreePieces()
        {
            Open(CanvasType.PUZZLE_JAM, PuzzleData(1, 4));
            var sort = Shown("CanvasPuzzleJam").transform.FindChild("ButtonSort").gameObject;
            // The first click sorts and shows the shuffle art; the second spreads and brings back
            // the group art.
            Click(sort);
            Assert.Equal("btn_shuffle_0", sort.GetComponent<Image>().sprite.texture.name);
            Click(sort);
            Assert.Equal("btn_group_0", sort.GetComponent<Image>().sprite.texture.name);
            // The button's art is cut from the texture's corner, not from around its centred pivot.
            Assert.Equal(Vector2.zero, sort.GetComponent<Image>().sprite.rect.position);
            AssertNoErrors();
        }

        /// <summary>A saved round of puzzle 4 with one piece left, held by the player, two into a chain.</summary>
        private void SaveRoundWithOnePieceLeft(int elapsedSeconds)
        {
            // Pieces 1 to 8 are written as fixed, and the same condition for piece 9 is both the
            // only free group and the held one, so one correct drop clears the puzzle.
            var last = new PieceGroupCondition { piece_ids = new[] { 9 }, x = 1700, y = 0 };
            File.WriteAllText(Path.Combine(saveFolder, "Puzzle4"), JsonUtility.ToJson(new PuzzleCondition
            {
                puzzle_spec_id = 4, elapsed_seconds = elapsedSeconds, chain = 2, score = 30, charcterId = 1,
                fixed_piece_ids = Enumerable.Range(1, 8).ToArray(), free_groups = new[] { last }, during_operation_group = last,
            }));
        }

        [Fact]
        public void FinishingAJamRound_ShowsThePictureAndTheScoreDialog_ThenRestarts()
        {
            // Ten seconds are already on the saved clock.
            SaveRoundWithOnePieceLeft(10);
            Open(CanvasType.PUZZLE_JAM, PuzzleData(1, 4, load: true));
            JamPlace(JamInput(), Solved);
            RunUntil(() => Showing(CanvasType.CLEAR));

            // Every group has reached the picture's place before the white goes.
            Assert.All(PieceManager.GetInstance().AllGroups(), g => AssertNear(new Vector3(-640, 400, 0), g.transform.localPosition));
            var clear = Shown("CanvasClear");
            // The clear canvas holds all nine pieces of the finished picture.
            Assert.Equal(9, clear.GetComponentsInChildren<Piece>().Length);
            var restart = clear.transform.FindChild("ButtonRestart").gameObject;
            Assert.False(restart.activeSelf);
            RunUntil(() => restart.activeSelf);
            // 30 for the third of the chain; the clock went on from 10 s, so 109 s were left.
            var record = SaveFile<PuzzleRecords>("PuzzleRecords").records.Single();
            // The saved 30 plus the chain's third value, 30, gives 60. 109 seconds left at 10
            // points each gives 1090, so 1150 in all.
            Assert.Equal((10, 60 + 1090), (record.clear_seconds, record.score));
            var dialog = clear.GetComponentInChildren<ScoreDialog>().transform;
            Assert.Equal("00:00:00", dialog.FindChild("remainingTimeText").GetComponent<Text>().text);
            // This is the only record, so the score and the high score show the same 1150.
            Assert.Equal("1150", dialog.FindChild("scoreText").GetComponent<Text>().text);
            Assert.Equal("1150", dialog.FindChild("highScoreText").GetComponent<Text>().text);

            Click(restart);
            RunUntil(() => Showing(CanvasType.PUZZLE_JAM));
            Frames(1);
            // A restarted round goes through the setup again. At least one piece starts fixed, so
            // one to eight groups are free.
            Assert.InRange(FreeGroups.Count, 1, 8);
            Assert.Equal("000000", ScoreText());
            AssertNoErrors();
        }

        [Fact]
        public void LastPiecePlacedWithASecondLeft_AddsItsJamPointsOnce_WithoutGameOver()
        {
            // 119 of the 120 seconds are used, so one second is left when the last piece goes in.
            SaveRoundWithOnePieceLeft(119);
            Open(CanvasType.PUZZLE_JAM, PuzzleData(1, 4, load: true));
            JamPlace(JamInput(), Solved);
            RunUntil(() => Showing(CanvasType.CLEAR));
            // The clear effect outlasts the second that was left.
            Frames(180);

            // The clock runs out during the clear effect, yet no game-over appears. Jam points
            // equal the one record's score, so they were added only once.
            Assert.Null(Shown("GameOverDialog"));
            var record = SaveFile<PuzzleRecords>("PuzzleRecords").records.Single();
            Assert.Equal(record.score, SaveFile<UserData>("Settings").jamPoint);
            AssertNoErrors();
        }

        [Fact]
        public void ABubbleReEnabledThenLogged_KeepsTheLogSize_AndAMoveInPlaceEnds()
        {
            Open(CanvasType.PUZZLE_JAM, PuzzleData(1, 4));
            var bubble = Shown("CanvasPuzzleJam").GetComponentInChildren<JamSerifDisplay>();
            var rect = bubble.GetComponent<RectTransform>();
            // Switching the object off and on replays the bubble's show sequence before ToLog is
            // called.
            bubble.gameObject.SetActive(false);
            bubble.gameObject.SetActive(true);
            bubble.ToLog();
            var logSize = rect.sizeDelta;
            // The replayed sequence was stopped too: no regrowth, no finish.
            Frames(600);
            // Unity's overloaded != is false for a destroyed object, so this shows the bubble was
            // not destroyed.
            Assert.True(bubble != null);
            Assert.Equal(logSize, rect.sizeDelta);

            // No distance to go: the size is set at once.
            bubble.MoveToAndScaleDown(bubble.transform.localPosition, new Vector2(80, 50));
            Frames(1);
            Assert.Equal(new Vector2(80, 50), rect.sizeDelta);
        }

        [Fact]
        public void Chains_CapAtTen_BreakOnlyWhenRunning_AndSecondsLeftGiveTenPoints()
        {
            var jam = new JamPointManager();
            // Init(0) starts with no chain running, so Incorrect has nothing to break and returns
            // false.
            jam.Init(0);
            Assert.False(jam.Incorrect());
            // Eleven correct placements in a row: the eleventh still gives 130, and the count
            // stays capped at 10.
            var chain = Enumerable.Range(0, 11).Select(_ => jam.Correct()).ToList();
            Assert.Equal(ChainPoints.Append(130), chain.Select(c => c.point));
            Assert.Equal(10, chain.Last().chainCount);
            // With a chain running, Incorrect reports a break and resets currentChain to 0.
            Assert.True(jam.Incorrect());
            Assert.Equal(0, jam.currentChain);
            // Init(3) resumes a chain of 3, so the next correct placement is the fourth and scores
            // ChainPoints[3] = 40.
            jam.Init(3);
            Assert.Equal(40, jam.Correct().point);
            // 12 seconds left at 10 points a second gives 120.
            Assert.Equal(120, jam.GetTimePoint(12));
        }
    }
}
