/*
 * Holds one GameSetting, built on the UserDataRepository instance, for the whole program.
 */
using ElnoDex.Model;
using ElnoDex.Repository.SaveData;

namespace ElnoDex.Repository
{
    public sealed class GameSettingRepository
    {
        private static GameSettingRepository _instance;
        private readonly GameSetting _setting;

        public GameSettingRepository()
        {
            _setting = new GameSetting(UserDataRepository.GetInstance());
        }

        public static GameSettingRepository GetInstance()
        {
            return _instance ?? (_instance = new GameSettingRepository());
        }

        public GameSetting Find()
        {
            // Returns the same object on every call, so a change made by one caller is seen by
            // all.
            return _setting;
        }

        public void Remove()
        {
            _setting.Remove();
        }
    }
}
