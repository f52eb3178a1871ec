/*
 * Plays normal puzzle 1 by dragging groups with DragGroup. It checks the 30-unit snap and join
 * distances, the sort and spread buttons, where the mouse counts as over a piece, and the speech
 * bubble. A full play ends on the clear screen after writing the puzzle record and marking a newly
 * opened puzzle, both read back through SaveFile. A last test shows how records keep best time and
 * best score apart.
 */
using System.Linq;
using ElnoDex.Model.SaveData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CanvasType = ElnoDex.CanvasManager.CANVAS_TYPE;

namespace ElnoDex.Tests
{
    /// <summary>A normal puzzle, its clear screen, and the piece and record rules they rest on.</summary>
    public class PuzzleTests : PuzzleScene
    {
        [Fact]
        public void PlayingANormalPuzzle_FixesJoinsAndEndsOnTheClearScreen()
        {
            Open(CanvasType.PUZZLE, PuzzleData(1, 1));
            // All nine pieces start as free groups left of x = -58, in the piece area.
            Assert.Equal(9, FreeGroups.Count);
            Assert.All(FreeGroups, g => Assert.True(g.position.x < -58));
            var serif = Shown("CanvasPuzzle").GetComponentInChildren<NormalSerifDisplay>();
            Assert.Equal("Let's start!", serif.GetComponentInChildren<Text>().text);

            // Off its place piece 1 stays free; piece 2 dropped beside it joins it.
            DragGroup(GroupOf(1), Solved + new Vector3(60, -50, 0));
            Assert.False(IsFixed(1));
            DragGroup(GroupOf(2), GroupOf(1).transform.localPosition + new Vector3(10, 10, 0));
            // Assert.Same shows that piece 2 now belongs to piece 1's group object, leaving one
            // free group fewer.
            Assert.Same(GroupOf(1), GroupOf(2));
            Assert.Equal(8, FreeGroups.Count);
            // Moving the joined pair within snap range of its place fixes both pieces together.
            DragGroup(GroupOf(1), Solved + new Vector3(20, -20, 0));
            Assert.True(IsFixed(1) && IsFixed(2));

            while (FreeGroups.Count > 0)
                DragGroup(TopFreeGroup, Solved);
            RunUntil(() => Showing(CanvasType.CLEAR));

            // Clearing puzzle 1 writes its record and marks puzzle 4 as newly opened.
            Assert.Equal(1, SaveFile<PuzzleRecords>("PuzzleRecords").records.Single().puzzle_spec_id);
            Assert.True(SaveFile<PuzzleOpenStatuses>("PuzzleOpenStatus").statuses.Single(s => s.puzzle_id == 4).new_open);
            // The finished picture, and no score dialog, so the buttons show at once.
            var clear = Shown("CanvasClear");
            Assert.Equal(9, clear.GetComponentsInChildren<Piece>().Length);
            Assert.True(clear.transform.FindChild("ButtonRestart").gameObject.activeSelf);
            ClickChild(clear, "ButtonSelectStage");
            Settle();
            Assert.Equal(CanvasType.MAIN, CanvasManager.GetInstance().currentType);
            AssertNoErrors();
        }

        [Fact]
        public void AFullBubbleReEnabled_FinishesAgain_AndAMoveInPlaceEnds()
        {
            Open(CanvasType.PUZZLE, PuzzleData(1, 1));
            var bubble = Shown("CanvasPuzzle").GetComponentInChildren<NormalSerifDisplay>();
            // Waits until the bubble has grown to full size once.
            RunUntil(() => bubble.doesDisplayFinished);
            bubble.gameObject.SetActive(false);
            bubble.gameObject.SetActive(true);
            // It replays from full size, so it has no growing left to do.
            RunUntil(() => bubble.doesDisplayFinished, 600);

            // No distance to go: the size is set at once.
            bubble.MoveToAndScaleDown(bubble.transform.localPosition, new Vector2(80, 50));
            Frames(1);
            Assert.Equal(new Vector2(80, 50), bubble.GetComponent<RectTransform>().sizeDelta);
        }

        [Fact]
        public void Snapping_TakesPlaceWithin30Units()
        {
            Open(CanvasType.PUZZLE, PuzzleData(1, 1));
            // 31 units straight down is out of range, while (21, -21) is about 29.7 units away.
            // That is inside 30, so the piece snaps and lands exactly on its place.
            DragGroup(GroupOf(5), Solved + new Vector3(0, -31, 0));
            Assert.False(IsFixed(5));
            DragGroup(GroupOf(5), Solved + new Vector3(21, -21, 0));
            Assert.True(IsFixed(5));
            AssertNear(Solved, GroupOf(5).transform.localPosition);
        }

        [Fact]
        public void Joining_TakesAnAdjacentGroupWithin30Units()
        {
            Open(CanvasType.PUZZLE, PuzzleData(1, 1));
            var spot = Solved + new Vector3(60, -50, 0);
            DragGroup(GroupOf(1), spot);
            // Piece 9 dropped on the same spot does not join piece 1, which the count of nine
            // below confirms.
            DragGroup(GroupOf(9), spot);
            // At 31 units piece 2 does not join. At (21, 21), about 29.7 units away, it joins and
            // is pulled onto the shared spot.
            DragGroup(GroupOf(2), spot + new Vector3(0, 31, 0));
            Assert.Equal(9, FreeGroups.Count);
            DragGroup(GroupOf(2), spot + new Vector3(21, 21, 0));
            Assert.Equal(new[] { 1, 2 }, GroupOf(1).ContainingPieceIds.OrderBy(id => id));
            AssertNear(spot, GroupOf(2).transform.localPosition);
            Assert.Equal(8, FreeGroups.Count);
        }

        [Fact]
        public void SortAndSpread_MoveSinglePiecesOfThePieceArea_AndJoinedGroupsStayInThePuzzleArea()
        {
            Open(CanvasType.PUZZLE, PuzzleData(1, 1));
            var spot = Solved + new Vector3(60, -50, 0);
            DragGroup(GroupOf(1), spot);
            DragGroup(GroupOf(2), spot);
            // Piece 9 sits at (320, -320) in its group, so it lands in the temp area.
            DragGroup(GroupOf(9), new Vector3(380, 320, 0));
            var joined = GroupOf(1);
            // The joined group may not be moved to x = -300 in the piece area, but may go right. A
            // single piece may go to x = 700 but not to 1000.
            Assert.False(joined.CanMoveToTargetPos(new Vector3(-300, 0, 0)));
            Assert.True(joined.CanMoveToTargetPos(new Vector3(300, 0, 0)));
            Assert.True(GroupOf(5).CanMoveToTargetPos(new Vector3(700, 0, 0)));
            Assert.False(GroupOf(5).CanMoveToTargetPos(new Vector3(1000, 0, 0)));

            var canvas = Shown("CanvasPuzzle");
            ClickChild(canvas, "ButtonSort");
            Frames(30);
            // Sort puts piece 5 at (-300, 300) and stacks the other single pieces at (-500, 300).
            // The joined pair stays where it was dropped.
            AssertNear(new Vector3(-300, 300, 0), GroupOf(5).position);
            Assert.All(new[] { 3, 4, 6, 7, 8 }, id => AssertNear(new Vector3(-500, 300, 0), GroupOf(id).position));
            AssertNear(spot, joined.transform.localPosition);
            var temp = GroupOf(9).transform.localPosition;

            ClickChild(canvas, "ButtonSort");
            // The second click spreads. Piece 9 in the temp area still does not move, and the five
            // pieces scatter across x -658..-58 to more than one position.
            Assert.Equal(temp, GroupOf(9).transform.localPosition);
            var spread = new[] { 3, 4, 6, 7, 8 }.Select(id => GroupOf(id).position).ToList();
            Assert.All(spread, p => Assert.InRange(p.x, -658, -58));
            Assert.True(spread.Distinct().Count() > 1);
        }

        [Fact]
        public void APieceIsUnderTheMouseAcrossItsWholeBoxAndNoFurther()
        {
            Open(CanvasType.PUZZLE, PuzzleData(1, 1));
            var box = FreeGroups[0].boundingBoxes[0];
            // 0.45 of the box size from the centre is inside the half-size of 0.5 in both
            // directions. 1.2 times that is 0.54, just outside.
            var nearCorner = new Vector3(box.rectTransform.sizeDelta.x, box.rectTransform.sizeDelta.y, 0) * 0.45f;
            Input.mousePosition = box.rectTransform.position - nearCorner;
            Assert.True(box.IsMouseOver());
            Input.mousePosition = box.rectTransform.position + nearCorner;
            Assert.True(box.IsMouseOver());
            Input.mousePosition = box.rectTransform.position + nearCorner * 1.2f;
            Assert.False(box.IsMouseOver());
        }

        [Fact]
        public void Records_KeepTheBestTimeAndScoreApart_AndEveryClearAddsJamPoints()
        {
            var status = new Stage(1).FindPuzzleStatus(4).get;
            // Best time is the lowest seconds and best score the highest, kept apart. 100/50 then
            // 80/40 keep 80 and 50; 120/10 changes nothing; 120/60 raises only the score.
            status.UpdateRecord(100, 50);
            status.UpdateRecord(80, 40);
            Assert.Equal((80, 50), Record());
            status.UpdateRecord(120, 10);
            Assert.Equal((80, 50), Record());
            status.UpdateRecord(120, 60);
            Assert.Equal((80, 60), Record());
            // Every clear adds its score to the jam points, whether or not it is a best: 50 + 40 +
            // 10 + 60 = 160.
            Assert.Equal(160, SaveFile<UserData>("Settings").jamPoint);
        }

        private (int, int) Record()
        {
            var record = SaveFile<PuzzleRecords>("PuzzleRecords").records.Single();
            return (record.clear_seconds, record.score);
        }
    }
}
