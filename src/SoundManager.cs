using System.Collections;
using ElnoDex.Repository;
using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// Plays the BGM and the SE on two AudioSources of the object named "Script". Muting follows
    /// the saved settings.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public enum SE_TYPE
        {
            MOUSE_IN,
            DECISION,
            PIECE_AREA_CATCH_RELEASE,
            PIECE_CONNECT_CORRECT,
            PIECE_SORT,
            JAM_CORRECT,
            JAM_INCORRECT,
            JAM_CLEAR,
            JAM_GAME_OVER,
            COUNT_SCORE,
        }

        private static SoundManager _instance;
        private AudioSource _bgmSource;
        private AudioSource _seSource;
        private int _bgmNo = -1;

        public static SoundManager GetInstance()
        {
            return _instance ?? (_instance = GameObject.Find(Consts.ScriptAttachmentObjectName).GetComponent<SoundManager>());
        }

        void Awake()
        {
            _bgmSource = gameObject.AddComponent<AudioSource>();
            _bgmSource.loop = true;
            _seSource = gameObject.AddComponent<AudioSource>();

            var setting = GameSettingRepository.GetInstance().Find();
            MuteBgm(!setting.IsPlayBgm);
            MuteSe(!setting.IsPlaySe);
        }

        /// <summary>
        /// The clip is Resources/Audios/SE/ plus the type in lower case, e.g. "Audios/SE/mouse_in".
        /// One-shot, so SEs may overlap.
        /// </summary>
        public void PlaySe(SE_TYPE type)
        {
            _seSource.PlayOneShot(Resources.Load("Audios/SE/" + type.ToString().ToLower()) as AudioClip);
        }

        /// <summary>
        /// Plays the track "bgm" + bgmNo from BgmRepository at full volume. -1 keeps whatever is
        /// playing; the track already playing goes on without starting over, e.g. between the
        /// menu tabs, which all use track 1.
        /// </summary>
        public void PlayBgm(int bgmNo)
        {
            if (bgmNo < 0)
            {
                return;
            }

            StopAllCoroutines();
            _bgmSource.volume = 1.0f;
            if (bgmNo == _bgmNo && _bgmSource.isPlaying)
            {
                return;
            }

            _bgmNo = bgmNo;
            _bgmSource.clip = BgmRepository.GetInstance().GetBgm("bgm" + bgmNo);
            _bgmSource.Play();
        }

        public void MuteBgm(bool mute)
        {
            _bgmSource.mute = mute;
        }

        public void MuteSe(bool mute)
        {
            _seSource.mute = mute;
        }

        /// <summary>
        /// fade true raises the BGM to full volume over seconds; false lowers it to silence and
        /// then stops it, as at the end of a round.
        /// </summary>
        public void FadeBgm(bool fade, float seconds)
        {
            StopAllCoroutines();
            StartCoroutine(Fade(fade ? 1.0f : 0.0f, seconds));
        }

        private IEnumerator Fade(float to, float seconds)
        {
            var from = _bgmSource.volume;
            for (var time = 0.0f; time < seconds; time += Time.deltaTime)
            {
                _bgmSource.volume = from + (to - from) * time / seconds;
                yield return null;
            }

            _bgmSource.volume = to;
            if (to == 0.0f)
            {
                _bgmSource.Stop();
            }
        }
    }
}
