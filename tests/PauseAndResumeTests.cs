/*
 * Covers leaving a puzzle through the pause canvas and coming back to it. It checks the pause
 * screen's back and restart buttons and the condition saved on leaving to stage select. It also
 * checks how opening with load: true rebuilds the fixed, held and free groups, the score, chain,
 * clock and sort state. Each click on a named child of a shown canvas is followed by Settle, so
 * the next Shown finds the canvas after the change.
 */
using System.IO;
using System.Linq;
using ElnoDex.Model.SaveData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CanvasType = ElnoDex.CanvasManager.CANVAS_TYPE;

namespace ElnoDex.Tests
{
    /// <summary>The pause screen, and saving a puzzle on leaving and restoring it on loading.</summary>
    public class PauseAndResumeTests : PuzzleScene
    {
        private static int[] FixedIds()
        {
            // Ids of every piece in the fixed groups, deduplicated and sorted so that the saved
            // and the restored sets compare equal whatever their order.
            return PieceManager.GetInstance().correctPosPieceGroups.SelectMany(g => g.ContainingPieceIds).Distinct().OrderBy(id => id).ToArray();
        }

        /// <summary>Leaves through the pause screen to stage select.</summary>
        private static void LeaveToStageSelect(string canvas)
        {
            ClickChild(Shown(canvas), "ButtonSetting");
            Settle();
            ClickChild(Shown("CanvasPause"), "ButtonSelectStage");
            Settle();
            // Leaving by this path must end on the main canvas, which is when the puzzle's
            // condition has been saved.
            Assert.Equal(CanvasType.MAIN, CanvasManager.GetInstance().currentType);
        }

        [Fact]
        public void Pause_GoesBackToThePuzzle_OrRestartsItAfterYes()
        {
            Open(CanvasType.PUZZLE, PuzzleData(1, 1));
            DragGroup(GroupOf(1), Solved);
            ClickChild(Shown("CanvasPuzzle"), "ButtonSetting");
            Settle();
            ClickChild(Shown("CanvasPause"), "ButtonBack");
            Settle();
            // Back returns to the same puzzle, with piece 1 still fixed.
            Assert.Equal(CanvasType.PUZZLE, CanvasManager.GetInstance().currentType);
            Assert.True(IsFixed(1));

            ClickChild(Shown("CanvasPuzzle"), "ButtonSetting");
            Settle();
            ClickChild(Shown("CanvasPause"), "ButtonRestart");
            Frames(30);
            // No closes the dialog and stays on the pause canvas.
            ClickChild(Shown("YesNoDialog"), "ButtonNo");
            Frames(30);
            Assert.Null(Shown("YesNoDialog"));
            Assert.Equal(CanvasType.PAUSE, CanvasManager.GetInstance().currentType);

            ClickChild(Shown("CanvasPause"), "ButtonRestart");
            Frames(30);
            ClickChild(Shown("YesNoDialog"), "ButtonYes");
            // Yes starts the puzzle over: all nine pieces are free again and puzzle 1's saved
            // condition file is removed.
            RunUntil(() => Showing(CanvasType.PUZZLE));
            Assert.False(IsFixed(1));
            Assert.Equal(9, FreeGroups.Count);
            Assert.False(File.Exists(Path.Combine(saveFolder, "Puzzle1")));
            AssertNoErrors();
        }

        [Fact]
        public void LeavingAJamPuzzle_SavesItsState_AndLoadingRestoresIt()
        {
            Open(CanvasType.PUZZLE_JAM, PuzzleData(1, 4));
            Frames(1);
            var input = Shown("CanvasPuzzleJam").GetComponent<JamModeInputStateManager>();
            JamPlace(input, Solved);
            // 120 frames let the clock pass two seconds, the elapsed_seconds checked after
            // leaving.
            Frames(120);
            var fixedIds = FixedIds();
            var held = input.operatingGroup.get.ContainingPieceIds;
            // The free single pieces other than the held one, keyed by their only id, with the
            // positions they must have after loading.
            var free = FreeGroups.Where(g => !g.ContainsPiece(held[0])).ToDictionary(g => g.ContainingPieceIds.Single(), g => g.transform.localPosition);

            LeaveToStageSelect("CanvasPuzzleJam");
            var saved = SaveFile<PuzzleCondition>("Puzzle4");
            // One correct placement gives chain 1 and score 10. Sort was never used, so spread is
            // false.
            Assert.Equal((1, 10, 1, 2, false), (saved.chain, saved.score, saved.charcterId, saved.elapsed_seconds, saved.spread));
            Assert.Equal(fixedIds, saved.fixed_piece_ids.Distinct().OrderBy(id => id));
            Assert.Equal(held, saved.during_operation_group.piece_ids);
            // The held group is saved among the free groups as well, hence one more than the
            // dictionary holds.
            Assert.Equal(free.Count + 1, saved.free_groups.Length);

            Open(CanvasType.PUZZLE_JAM, PuzzleData(1, 4, load: true));
            Frames(1);
            Assert.Equal(fixedIds, FixedIds());
            Assert.Equal(held, input.operatingGroup.get.ContainingPieceIds);
            Assert.All(free, kv => Assert.Equal(kv.Value, GroupOf(kv.Key).transform.localPosition));
            var canvas = Shown("CanvasPuzzleJam");
            Assert.Equal("000010", canvas.GetComponentInChildren<PuzzleScoreDisplay>().GetComponent<Text>().text);
            Assert.Equal(1, JamModeManager.GetInstance().currentChain);
            // The clock resumes from the saved 2 seconds instead of starting from zero.
            Assert.InRange(TimeDisplayManager.GetInstance().elapsedSecond, 2f, 3f);
            AssertNoErrors();
        }

        [Fact]
        public void LoadingANormalPuzzle_RestoresJoinedGroupsAndTheSortState()
        {
            Open(CanvasType.PUZZLE, PuzzleData(1, 1));
            // Piece 1 is left off its place, piece 2 is joined to it and piece 9 is fixed. Then
            // one sort click, which the save records as spread.
            DragGroup(GroupOf(1), Solved + new Vector3(60, -50, 0));
            DragGroup(GroupOf(2), GroupOf(1).transform.localPosition);
            DragGroup(GroupOf(9), Solved);
            ClickChild(Shown("CanvasPuzzle"), "ButtonSort");
            Frames(30);
            var positions = FreeGroups.ToDictionary(g => g.ContainingPieceIds.Min(), g => g.transform.localPosition);

            LeaveToStageSelect("CanvasPuzzle");
            Assert.True(SaveFile<PuzzleCondition>("Puzzle1").spread);
            Open(CanvasType.PUZZLE, PuzzleData(1, 1, load: true));

            Assert.Equal(new[] { 9 }, FixedIds());
            Assert.Equal(new[] { 1, 2 }, GroupOf(1).ContainingPieceIds.OrderBy(id => id));
            // Nine pieces less fixed piece 9, with the joined pair counted once, leave seven free
            // groups.
            Assert.Equal(7, FreeGroups.Count);
            Assert.All(positions, kv => Assert.Equal(kv.Value, GroupOf(kv.Key).transform.localPosition));
            var sortButton = Shown("CanvasPuzzle").transform.FindChild("ButtonSort").GetComponent<Image>();
            // The restored sort state shows the same shuffle art that a first sort click gives.
            Assert.Equal("btn_shuffle_0", sortButton.sprite.texture.name);
            AssertNoErrors();
        }
    }
}
