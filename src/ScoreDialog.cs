/*
 * Score result panel that fades in, plays a sequence of count animations and then reports that it
 * is done. Init must run first: it reparents the panel, finds the three Text children, shows the
 * starting values and builds the step list from ScoreDialogStatus. After FadeIn raises the alpha,
 * Run calls the current step once per frame and moves on when the step returns true. A left click
 * can skip the count once skipping is allowed, and the optional effectFinishedEvent runs after the
 * last step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ElnoDex.Model;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Libs;

namespace ElnoDex
{
    public class ScoreDialog : MonoBehaviour, IPointerClickHandler
    {
        private ScoreDialogStatus _scoreStatus;
        private Option<Action> _effectFinishedEvent = Option.empty<Action>();
        private KeyValuePair<Text, string> _remainingTimeTextTitleMap;
        private KeyValuePair<Text, string> _scoreTextTitleMap;
        private KeyValuePair<Text, string> _highScoreTextTitleMap;
        /// <summary>
        /// _secondDelta and _scoreDelta are per-frame steps: while counting, each frame takes 0.4
        /// off the shown time and adds 4 to the shown score.
        /// </summary>
        private const float _secondDelta = 0.4f;
        private const float _scoreDelta = 4f;
        /// <summary>
        /// Timer shared by Wait and CountUpScore; Wait and CountUp set it back to 0 when their step
        /// ends.
        /// </summary>
        private float _second = 0f;
        private const float _waitSecond = 1f;
        private float _displayRemainingSecond;
        private float _displayScore;
        private List<Func<bool>> _effectSequence = new List<Func<bool>>();
        /// <summary>
        /// Set once the count-up has run for more than _waitSecond; before that, clicks do nothing.
        /// </summary>
        private bool _canSkipEffect = false;
        private bool _didSkipEffect = false;
        private CanvasGroup _canvasGroup;

        public void Init(ScoreDialogStatus status, Transform parent)
        {
            SetTransform(parent);
            _scoreStatus = status;
            _canvasGroup = this.GetComponent<CanvasGroup>();
            CreateTextTitleMap();
            InitText();
            CreateEffectSequence();
        }

        public void FadeIn()
        {
            StartCoroutine(RunFadeIn());
        }

        /// <summary>
        /// SetParent keeps the world position by default, which changes the local position, so the
        /// local position is saved and restored and the scale is reset to 1.
        /// </summary>
        private void SetTransform(Transform parent)
        {
            var localPosition = transform.localPosition;
            transform.SetParent(parent);
            transform.localScale = Vector3.one;
            transform.localPosition = localPosition;
        }
        /// <summary>
        /// With both flags set, the steps are Wait, CountUp, Wait, UpdateHighScore, Wait; with
        /// neither set, only one Wait runs.
        /// </summary>
        private void CreateEffectSequence()
        {
            _effectSequence.Add(Wait);
            if (_scoreStatus.isTimeRemaining)
            {
                _effectSequence.Add(CountUp);
                _effectSequence.Add(Wait);
            }
            if (_scoreStatus.isUpdateHighscore)
            {
                _effectSequence.Add(UpdateHighScore);
                _effectSequence.Add(Wait);
            }
        }

        private IEnumerator RunFadeIn()
        {
            // Alpha rises by 3 per second, so a fade from 0 takes about a third of a second; it is
            // then clamped to 1 and the count sequence starts.
            while(_canvasGroup.alpha < 1.0f)
            {
                _canvasGroup.alpha += Time.deltaTime * 3f;
                yield return null;
            }
            _canvasGroup.alpha = 1.0f;
            StartCountUp();
        }

        private void StartCountUp()
        {
            StartCoroutine(Run());
        }
        private IEnumerator Run()
        {
            var index = 0;
            while (index < _effectSequence.Count)
            {
                // A step that returns false is called again next frame; the index moves forward at
                // most one step per frame.
                index += _effectSequence[index]() ? 1 : 0;
                yield return null;
            }
            // Runs the callback only if one was set.
            _effectFinishedEvent.forEach(e => e());
        }

        private bool Wait()
        {
            // Builds up frame time until one second has passed, then resets so the next Wait
            // starts from zero.
            _second += Time.deltaTime;
            if(_second < _waitSecond)
            {
                return false;
            }
            _second = 0f;
            return true;
        }

        private bool CountUp()
        {
            // Both counters step every frame, even after one has finished, and the step ends only
            // when both have. Example: 2 seconds at 0.4 per frame and a score going from 100 to
            // 120 at 4 per frame each take 5 frames.
            var countDownEnd = CountDownRemainingSecond();
            var countUpEnd = CountUpScore();
            if (!countDownEnd || !countUpEnd)
            {
                return false;
            }
            // The Wait after this step starts from 0 again.
            _second = 0f;
            return true;
        }

        /// <summary>
        /// Jumps both counters to their final values, so CountUp's end checks both pass on its next
        /// call.
        /// </summary>
        private void SkipEffect()
        {
            FinishCount();
        }

        private bool CountDownRemainingSecond()
        {
            // The clamp makes the last frame land exactly on 0, which the equality check needs.
            _displayRemainingSecond = Mathf.Max(0f, _displayRemainingSecond - _secondDelta);
            UpdateRemainingTimeText();
            return 0f == _displayRemainingSecond;
        }

        private bool CountUpScore()
        {
            _second += Time.deltaTime;
            if (_second > _waitSecond)
            {
                _canSkipEffect = true;
            }
            var oldScore = _displayScore;
            // Capped at the target: a shown 118 with a target of 120 becomes 120, not 122.
            _displayScore = Mathf.Min(_scoreStatus.afterCountUpScore, _displayScore + _scoreDelta);
            PlaySeIfNeeded((int)oldScore, (int)_displayScore);
            UpdateScoreText();
            return _scoreStatus.afterCountUpScore <= _displayScore;
        }
        private void PlaySeIfNeeded(int oldScore,int currentScore)
        {
            // Compares the hundreds digit of both scores and plays a sound when it changes.
            // Example: 196 to 200 takes the digit from 1 to 2, so the sound plays.
            int prevScoreKeta = (oldScore / 100) % 10;
            int currentScoreKeta = (currentScore / 100) % 10;

            if(currentScoreKeta != prevScoreKeta)
            {
                SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.COUNT_SCORE);
            }
        }
        private void FinishCount()
        {
            _displayRemainingSecond = 0f;
            _displayScore = _scoreStatus.afterCountUpScore;
            UpdateRemainingTimeText();
            UpdateScoreText();
        }

        private bool UpdateHighScore()
        {
            // Switches the high score text from prevHighScore, shown by InitText, to newHighScore
            // in a single frame.
            UpdateHighScoreText(_scoreStatus.newHighScore);
            return true;
        }
        private void CreateTextTitleMap()
        {
            // The prefab needs children named remainingTimeText, scoreText and highScoreText. Each
            // title prefix is empty, so only the values are shown.
            _remainingTimeTextTitleMap = new KeyValuePair<Text, string>(this.transform.FindChild("remainingTimeText").GetComponent<Text>(), string.Empty);
            _scoreTextTitleMap = new KeyValuePair<Text, string>(this.transform.FindChild("scoreText").GetComponent<Text>(), string.Empty);
            _highScoreTextTitleMap = new KeyValuePair<Text, string>(this.transform.FindChild("highScoreText").GetComponent<Text>(), string.Empty);
        }
        private void InitText()
        {
            _displayRemainingSecond = _scoreStatus.remainingSecond;
            _displayScore = _scoreStatus.beforeCountUpScore;
            UpdateRemainingTimeText();
            UpdateScoreText();
            UpdateHighScoreText(_scoreStatus.prevHighScore);
        }

        private void UpdateRemainingTimeText()
        {
            // The int cast truncates, so 1.6 seconds shows as 00:00:01.
            _remainingTimeTextTitleMap.Key.text = _remainingTimeTextTitleMap.Value + ConvertTime((int)_displayRemainingSecond);
        }
        private void UpdateScoreText()
        {
            _scoreTextTitleMap.Key.text = _scoreTextTitleMap.Value + ((int)_displayScore).ToString();
        }
        private void UpdateHighScoreText(int highScore)
        {
            _highScoreTextTitleMap.Key.text = _highScoreTextTitleMap.Value + highScore.ToString();
        }

        /// <summary>
        /// Formats seconds as hh:mm:ss with hours capped at 99. Example: 3725 gives 01:02:05.
        /// 400000 gives 99:06:40, because minutes and seconds come from the remainder and not from
        /// the capped hours.
        /// </summary>
        public string ConvertTime(int totalSecond)
        {
            string result = string.Empty;
            int hour = Mathf.Min((totalSecond / 3600), 99);
            int minute = (totalSecond % 3600) / 60;
            int second = (totalSecond % 3600) % 60;

            result += hour.ToString("00");
            result += ":";
            result += minute.ToString("00");
            result += ":";
            result += second.ToString("00");

            return result;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only the left button counts, and a skip takes effect only after the count-up has run
            // for more than a second.
            if (eventData.button != PointerEventData.InputButton.Left) { return; }
            if (_canSkipEffect && !_didSkipEffect)
            {
                SkipEffect();
            }
        }

        public Action effectFinishedEvent { set { _effectFinishedEvent = Option.bind(value); } }
    }
}
