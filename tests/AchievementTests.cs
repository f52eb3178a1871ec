/*
 * Each test builds the host, stores puzzle clears directly through the stage status, runs
 * AchievementUtil.UnlockAchievementsIfUnlockable, and checks the unlocked ids as a fresh
 * AchievementRepository reads them back. The first test also follows the pop-ups under
 * AchievementEffectManager through a run of frames, and checks that a second unlock pass adds
 * neither ids nor pop-ups. The second test puts one id past Consts.AchievementCount into the
 * master, and the third clears every stage but the last before clearing the last one.
 */
using System.Collections.Generic;
using System.Linq;
using ElnoDex.Libs;
using ElnoDex.Repository;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ElnoDex.Tests
{
    public class AchievementTests : GameTest
    {
        /// <summary>Stores a clear record for the stage's first puzzle, as finishing it does.</summary>
        private static void Clear(int stageId)
        {
            // Only the stage's first puzzle gets a record, and the tests count that as enough for
            // the stage to be cleared.
            var puzzleId = StageSpecRepository.GetInstance().Find(stageId).get.puzzle_spec_ids[0];
            new Stage(stageId).FindPuzzleStatus(puzzleId).get.UpdateRecord(100);
        }

        /// <summary>The unlocked ids as a later run reads them from the save folder.</summary>
        private static IEnumerable<int> SavedUnlocked()
        {
            // This is built with new rather than GetInstance(), so the shared instance's in-memory
            // state does not answer the query.
            return new AchievementRepository().All().Where(a => a.IsUnlocked()).Select(a => a.Id);
        }

        private static List<Transform> PopUps()
        {
            // The Transform enumerator yields a snapshot, so later frames do not change a list
            // that was already taken.
            return AchievementEffectManager.GetInstance().transform.Cast<Transform>().ToList();
        }

        [Fact]
        public void ClearUnlocksSavesAndPopsUpEachAchievementOnce()
        {
            BuildHost();
            Clear(1);
            Clear(2);
            AchievementUtil.UnlockAchievementsIfUnlockable();
            Assert.Equal(new[] { 1, 2 }, SavedUnlocked());

            var popUps = PopUps();
            Assert.Equal(new[] { "achievement_1", "achievement_2" },
                popUps.Select(p => p.GetComponent<Image>().material.mainTexture.name));
            // The start x comes from the second pop-up, which has not moved yet, and both checks
            // below compare against it.
            var startX = popUps[1].localPosition.x;
            // The first slides in and holds for a second; only then does the second start.
            Frames(60);
            Assert.True(popUps[0].localPosition.x < startX);
            Assert.Equal(startX, popUps[1].localPosition.x);
            Frames(60);
            Assert.True(popUps[1].localPosition.x < startX);
            // Once 300 more frames have run, both pop-ups are gone from the manager.
            Frames(300);
            Assert.Empty(PopUps());

            // A second pass over achievements that are already unlocked must add no pop-up and no
            // saved id.
            AchievementUtil.UnlockAchievementsIfUnlockable();
            Frames(1);
            Assert.Empty(PopUps());
            Assert.Equal(new[] { 1, 2 }, SavedUnlocked());
            AssertNoErrors();
        }

        [Fact]
        public void AnAchievementMissingFromThePrerequisiteMasterIsStillListed()
        {
            BuildHost();
            // The ids run from 1 to AchievementCount + 1, so the master holds one id past the
            // count, and every name is empty.
            var masters = Enumerable.Range(1, Consts.AchievementCount + 1).Select(id => new Model.Master.Achievement(id, "", ""));
            AchievementRepository.GetInstance().UpdateMaster(new Model.Master.Achievements(masters.ToList()));
            Assert.False(AchievementRepository.GetInstance().Find(Consts.AchievementCount + 1).isEmpty);
            Clear(1);
            AchievementUtil.UnlockAchievementsIfUnlockable();
            Assert.Equal(new[] { 1 }, SavedUnlocked());
            // The extra id is listed too, which gives AchievementCount + 1 entries.
            Assert.Equal(Consts.AchievementCount + 1, new AchievementRepository().All().Count);
            AssertNoErrors();
        }

        [Fact]
        public void AllClearAchievementWaitsForEveryStage()
        {
            BuildHost();
            // STAGE_MAX is left out, so every stage but the last is cleared; ids 1 to 15 unlock
            // and the rest wait until the last stage is cleared.
            for (int stageId = Consts.STAGE_MIN; stageId < Consts.STAGE_MAX; stageId++)
                Clear(stageId);
            AchievementUtil.UnlockAchievementsIfUnlockable();
            Assert.Equal(Enumerable.Range(1, 15), SavedUnlocked());

            Clear(Consts.STAGE_MAX);
            AchievementUtil.UnlockAchievementsIfUnlockable();
            Assert.Equal(Enumerable.Range(1, Consts.AchievementCount), SavedUnlocked());
        }
    }
}
