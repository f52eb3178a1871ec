using System.Collections.Generic;
using Libs;
using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// Holds the clock of the current puzzle screen. SwitchStrategy puts up the normal clock,
    /// which counts up, or the jam clock, which counts down from the limit to time up.
    /// </summary>
    public class TimeDisplayManager
    {
        private static TimeDisplayManager _instance;
        private Option<ITimeDisplay> _timeDisplay = Option.empty<ITimeDisplay>();

        public static TimeDisplayManager GetInstance()
        {
            return _instance ?? (_instance = new TimeDisplayManager());
        }

        /// <summary>
        /// Removes the clock of the previous round.
        /// </summary>
        public void Init()
        {
            _timeDisplay.forEach(t => t.Dispose());
            _timeDisplay = Option.empty<ITimeDisplay>();
        }

        /// <summary>
        /// The clock starts stopped at elapsedSeconds, shown under parent at localPosition.
        /// </summary>
        public void SwitchStrategy(bool isJam, Transform parent, Vector3 localPosition, int limitSeconds, float elapsedSeconds)
        {
            var go = new GameObject("TimeDisplay");
            TimeDisplay display = isJam ? go.AddComponent<JamTimeDisplay>() : go.AddComponent<NormalTimeDisplay>();
            display.Init(parent, localPosition, limitSeconds, elapsedSeconds);
            _timeDisplay = Option.some<ITimeDisplay>(display);
        }

        public void StartCount()
        {
            _timeDisplay.get.StartCount();
        }

        public void StopCount()
        {
            _timeDisplay.get.StopCount();
        }

        public float elapsedSecond
        {
            get { return _timeDisplay.get.elapsedSecond; }
        }

        public float remainingSecond
        {
            get { return _timeDisplay.get.remainingSecond; }
        }

        public bool isTimeUp
        {
            get { return _timeDisplay.get.isTimeUp; }
        }
    }

    /// <summary>
    /// A clock shown as minutes and seconds in NumberDisplay digits. It is a component on its own
    /// object under the puzzle canvas, so the engine calls Update every frame.
    /// </summary>
    public abstract class TimeDisplay : MonoBehaviour, ITimeDisplay
    {
        protected int _limitSecond;
        private float _elapsedSecond;
        private bool _isCounting;
        private int _shownSecond = -1;
        private List<NumberDisplay> _digits = new List<NumberDisplay>();

        public void Init(Transform parent, Vector3 localPosition, int limitSeconds, float elapsedSeconds)
        {
            transform.SetParent(parent);
            transform.localScale = Vector3.one;
            transform.localPosition = localPosition;
            _limitSecond = limitSeconds;
            _elapsedSecond = elapsedSeconds;
            ShowTime();
        }

        public void Update()
        {
            if (!_isCounting)
            {
                return;
            }
            _elapsedSecond += Time.deltaTime;
            // Time up holds the clock at the limit.
            if (isTimeUp)
            {
                _elapsedSecond = _limitSecond;
                _isCounting = false;
            }
            ShowTime();
        }

        /// <summary>
        /// The digits are made again only when the shown second changes. 99:59 is the most shown.
        /// </summary>
        private void ShowTime()
        {
            var second = Mathf.Min(shownSecond, 99 * 60 + 59);
            if (second == _shownSecond)
            {
                return;
            }
            _shownSecond = second;
            _digits.ForEach(d => d.Dispose());
            // The space parts minutes and seconds, e.g. "03 07".
            _digits = ChainDisplay.CreateDigits(transform, string.Format("{0:00} {1:00}", second / 60, second % 60));
        }

        protected abstract int shownSecond { get; }

        public void StartCount()
        {
            _isCounting = true;
        }

        public void StopCount()
        {
            _isCounting = false;
        }

        public void Dispose()
        {
            // The object is already gone when the canvas it sat under was destroyed.
            if (this != null)
            {
                Destroy(gameObject);
            }
        }

        public float elapsedSecond
        {
            get { return _elapsedSecond; }
        }

        public float remainingSecond
        {
            get { return Mathf.Max(0.0f, _limitSecond - _elapsedSecond); }
        }

        public virtual bool isTimeUp
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Counts up without end and shows the elapsed time.
    /// </summary>
    public class NormalTimeDisplay : TimeDisplay
    {
        protected override int shownSecond
        {
            get { return (int)elapsedSecond; }
        }
    }

    /// <summary>
    /// Shows the time left, rounded up, and is up once the limit has passed.
    /// </summary>
    public class JamTimeDisplay : TimeDisplay
    {
        protected override int shownSecond
        {
            get { return _limitSecond - (int)elapsedSecond; }
        }

        public override bool isTimeUp
        {
            get { return elapsedSecond >= _limitSecond; }
        }
    }
}
