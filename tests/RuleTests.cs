/*
 * Checks the game's own helper types on the SystemScene fixture: the Option type, the file and
 * resource JSON mappers, integer and array extensions, and the rect helpers used for placing
 * pieces. It also checks the clock in its count-up and count-down modes, toggle groups and the
 * sound manager. Most of these build plain GameObjects or read the save folder instead of opening
 * a puzzle canvas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElnoDex.Libs;
using ElnoDex.Model;
using ElnoDex.Model.SaveData;
using ExtensionMethods;
using Libs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ElnoDex.Tests
{
    /// <summary>The rules of the small own types that the game rests on.</summary>
    public class RuleTests : SystemScene
    {
        [Fact]
        public void EmptyOptionGivesNothing()
        {
            var empty = Option.empty<string>();
            var called = false;
            // get on an empty Option throws. forEach, map and exists never run their function,
            // which the untouched called flag proves.
            Assert.Throws<InvalidOperationException>(() => empty.get);
            empty.forEach(s => called = true);
            Assert.True(empty.map(s => { called = true; return s.Length; }).isEmpty);
            Assert.False(empty.exists(s => { called = true; return true; }));
            Assert.False(called);
            Assert.Equal("other", empty.getOrElse("other"));
            // bind turns null into an empty Option and a value into a filled one.
            Assert.True(Option.bind<string>(null).isEmpty);
            Assert.Equal(4, Option.bind("four").map(s => s.Length).getOrElse(0));
        }

        [Fact]
        public void JsonMapperStoresFindsAndRemovesFiles()
        {
            var mapper = new JsonMapper<UserData>();
            // The folder does not exist before the first save.
            var file = Path.Combine(saveFolder, "sub", "Settings");
            Assert.True(mapper.Find(file).isEmpty);

            // Store writes the file, creating its folder; Find reads back the same fields.
            mapper.Store(file, new UserData { bgm = true, selection = 2, jamPoint = 40 });
            var found = mapper.Find(file).get;
            Assert.Equal((true, 2, 40), (found.bgm, found.selection, found.jamPoint));

            mapper.Remove(file);
            Assert.True(mapper.Find(file).isEmpty);
            // Removing a file that is already gone does not throw.
            mapper.Remove(file);
        }

        [Fact]
        public void ResourceJsonMapperGivesEmptyForAMissingResource()
        {
            var mapper = new ResourceJsonMapper<StageSpec>();
            // A resource path with no asset gives empty rather than throwing.
            Assert.True(mapper.Find("Jsons/StageSpec99").isEmpty);
            Assert.Equal(1, mapper.Find("Jsons/StageSpec1").get.id);
        }

        [Fact]
        public void ExtensionEdges()
        {
            var runs = new List<int>();
            // Times runs its action with indexes 0 to n - 1, and not at all for a count of zero or
            // less.
            0.Times(runs.Add);
            (-2).Times(runs.Add);
            Assert.Empty(runs);
            3.Times(runs.Add);
            Assert.Equal(new[] { 0, 1, 2 }, runs);

            // Step includes both ends and is empty when the end lies below the start.
            Assert.Equal(new[] { 1, 2, 3 }, 1.Step(3));
            Assert.Equal(new[] { 2 }, 2.Step(2));
            Assert.Empty(3.Step(1));

            // Sample of an empty array gives the element type's default: 0 for int, null for
            // string.
            Assert.Equal(0, new int[0].Sample());
            Assert.Null(new string[0].Sample());
            Assert.Equal("only", new[] { "only" }.Sample());
        }

        [Fact]
        public void IsInTargetRectsTestsTheMovedCentreOnTheScaledCanvas()
        {
            var canvas = new GameObject("Canvas");
            canvas.transform.localScale = new Vector3(2, 2, 1);
            var area = Child(canvas, "Area").GetComponent<RectTransform>();
            area.sizeDelta = new Vector2(100, 100);
            var box = Child(canvas, "Box").GetComponent<RectTransform>();
            box.sizeDelta = new Vector2(10, 10);
            box.localPosition = new Vector3(40, 0, 0);
            var canvasRect = canvas.GetComponent<RectTransform>();
            var areas = new List<RectTransform> { area };

            // On the canvas the area spans -100..100 and the box centre is at 80.
            Assert.True(box.IsInTargetRects(areas, canvasRect, Vector2.zero));
            // An offset of 30 toward the edge takes the centre from 80 past 100. At localPosition
            // 60 the centre is at 120, outside, and an offset of -30 brings it back in.
            Assert.False(box.IsInTargetRects(areas, canvasRect, new Vector2(30, 0)));
            box.localPosition = new Vector3(60, 0, 0);
            Assert.False(box.IsInTargetRects(areas, canvasRect, Vector2.zero));
            Assert.True(box.IsInTargetRects(areas, canvasRect, new Vector2(-30, 0)));
        }

        [Fact]
        public void RandomPosStaysInsideThePadding()
        {
            var canvas = new GameObject("Canvas");
            canvas.transform.localScale = new Vector3(2, 2, 1);
            var area = Child(canvas, "Area").GetComponent<RectTransform>();
            area.sizeDelta = new Vector2(100, 60);
            area.localPosition = new Vector3(50, 25, 0);

            // In world units the area spans x 0..200 and y -10..110.
            var points = Enumerable.Range(0, 200).Select(i => area.RandomPos(new Vector2(20, 10))).ToList();
            // Padding of (20, 10) narrows x 0..200 to 20..180 and y -10..110 to 0..100.
            Assert.All(points, p => Assert.True(p.x >= 20 && p.x <= 180 && p.y >= 0 && p.y <= 100, p.ToString()));
            // Over 200 draws the points reach near both x ends, so the whole padded range is used.
            Assert.True(points.Min(p => p.x) < 40 && points.Max(p => p.x) > 160);
        }

        [Fact]
        public void RectUnionHoldsEveryRect()
        {
            var rects = new List<Rect> { new Rect(0, 0, 10, 10), new Rect(20, -5, 5, 5), new Rect(5, 5, 2, 30) };
            // The union runs in x from 0 to 25 and in y from -5, the second rect, to 35, the third
            // rect's 5 + 30, so its height is 40. A single rect gives itself.
            Assert.Equal(new Rect(0, -5, 25, 40), RectUtils.Concat(rects));
            Assert.Equal(new Rect(0, 0, 10, 10), RectUtils.Concat(rects.Take(1).ToList()));
        }

        /// <summary>The digits the clock shows, e.g. "0100" for 01 00.</summary>
        private static string ClockDigits(GameObject parent)
        {
            // Each digit image under TimeDisplay, in child order, contributes the last character
            // of its texture name.
            return string.Concat(parent.transform.FindChild("TimeDisplay").Cast<Transform>()
                .Select(d => d.GetComponent<Image>().sprite.texture.name.Last()));
        }

        [Fact]
        public void ClockCountsUpOrDownAndHolds()
        {
            var canvas = new GameObject("Canvas");
            var clock = TimeDisplayManager.GetInstance();
            // A resumed normal round counts up from its saved time.
            clock.SwitchStrategy(false, canvas.transform, Vector3.zero, 0, 58f);
            clock.StartCount();
            // 125 frames add about two seconds to 58, so the clock shows 01 00.
            Frames(125);
            Assert.Equal("0100", ClockDigits(canvas));
            clock.StopCount();
            var stopped = clock.elapsedSecond;
            Frames(60);
            // Once stopped, the elapsed time stays put, and a count-up clock is not time up.
            Assert.Equal(stopped, clock.elapsedSecond);
            Assert.False(clock.isTimeUp);

            clock.Init();
            // A 3-second count-down: the first frame already shows 0003 before StartCount.
            clock.SwitchStrategy(true, canvas.transform, Vector3.zero, 3, 0f);
            Frames(1);
            Assert.Equal("0003", ClockDigits(canvas));
            clock.StartCount();
            // 65 frames, just over a second, bring the display to 0002.
            Frames(65);
            Assert.Equal("0002", ClockDigits(canvas));
            Assert.False(clock.isTimeUp);
            Frames(200);
            Assert.True(clock.isTimeUp);
            // After time up, elapsed holds at the 3-second limit and remaining at 0, not below.
            Assert.Equal((3f, 0f), (clock.elapsedSecond, clock.remainingSecond));
            Assert.Equal("0000", ClockDigits(canvas));
            AssertNoErrors();
        }

        [Fact]
        public void PressingOneToggleOfAGroupTurnsTheOthersOff()
        {
            BuildHost();
            var group = new GameObject("Tabs").AddComponent<BCToggleGroup>();
            var pressed = new List<string>();
            var tabs = new[] { "A", "B", "C" }.Select(name => Selectable<BCToggle>(group.gameObject, name, group)).ToList();
            tabs.ForEach(tab => tab.onValueChangedTrue = () => pressed.Add(tab.name));

            // The pressed toggle turns on and stops being interactable, while the others turn off
            // and become clickable.
            Click(tabs[0].gameObject);
            Assert.Equal(new[] { true, false, false }, tabs.Select(t => t.isOn));
            Assert.Equal(new[] { false, true, true }, tabs.Select(t => t.interactable));
            Click(tabs[1].gameObject);
            // A second click on the toggle that is already on does nothing, so B is reported only
            // once.
            Click(tabs[1].gameObject);
            Assert.Equal(new[] { false, true, false }, tabs.Select(t => t.isOn));
            Assert.Equal(new[] { true, false, true }, tabs.Select(t => t.interactable));
            Assert.Equal(new[] { "A", "B" }, pressed);
        }

        [Fact]
        public void SoundManagerMutesAndFades()
        {
            SoundClips();
            var script = BuildHost();
            Frames(1);
            var sound = SoundManager.GetInstance();
            var (bgm, se) = Sources(script);
            Assert.False(bgm.mute || se.mute);
            sound.MuteBgm(true);
            // Muting bgm and muting se are independent of each other.
            Assert.True(bgm.mute && !se.mute);
            sound.MuteSe(true);
            sound.MuteBgm(false);
            Assert.True(!bgm.mute && se.mute);

            sound.PlayBgm(2);
            sound.FadeBgm(false, 1);
            Frames(30);
            // Halfway through a one-second fade-out, the volume lies between 0.3 and 0.7.
            Assert.InRange(bgm.volume, 0.3f, 0.7f);
            // A screen with the same track stops the fade and goes on at full volume.
            sound.PlayBgm(2);
            Frames(60);
            Assert.True(bgm.isPlaying && bgm.volume == 1f);

            sound.FadeBgm(false, 1);
            Frames(70);
            // A finished fade-out stops the track.
            Assert.False(bgm.isPlaying);
            sound.FadeBgm(true, 0.5f);
            Frames(40);
            // A half-second fade-in reaches full volume within 40 frames.
            Assert.Equal(1f, bgm.volume);
            // After a fade-out the same track starts again.
            sound.PlayBgm(2);
            Assert.True(bgm.isPlaying && bgm.clip.name == "bgm2");
            AssertNoErrors();
        }
    }
}
