using ElnoDex.Model.SaveData;
using ElnoDex.Repository.SaveData;

namespace ElnoDex.Model
{
    /// <summary>
    /// The user's settings and jam progress over the Settings file. Each value is read from the
    /// stored UserData (the defaults when none is stored) and a set stores it at once.
    /// </summary>
    public class GameSetting
    {
        private readonly UserDataRepository _repository;

        public GameSetting(UserDataRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// True until the first setting is stored (first launch).
        /// </summary>
        public bool IsDefault
        {
            get { return !_repository.Exist(); }
        }

        public bool IsFullScreen
        {
            get { return Data().fullscreen; }
            set { var data = Data(); data.fullscreen = value; _repository.Store(data); }
        }

        public bool IsPlayBgm
        {
            get { return Data().bgm; }
            set { var data = Data(); data.bgm = value; _repository.Store(data); }
        }

        public bool IsPlaySe
        {
            get { return Data().se; }
            set { var data = Data(); data.se = value; _repository.Store(data); }
        }

        /// <summary>
        /// The selected BGM track, 0 to 2.
        /// </summary>
        public int CurrentBgm
        {
            get { return Data().selection; }
            set { var data = Data(); data.selection = value; _repository.Store(data); }
        }

        public int PlayJamCount
        {
            get { return Data().playJamCount; }
            set { var data = Data(); data.playJamCount = value; _repository.Store(data); }
        }

        public int JamPoint
        {
            get { return Data().jamPoint; }
            set { var data = Data(); data.jamPoint = value; _repository.Store(data); }
        }

        public void Remove()
        {
            _repository.Remove();
        }

        private UserData Data()
        {
            return _repository.Find().getOrElse(UserData.Default());
        }
    }
}
