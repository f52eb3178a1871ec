/*
 * Looks up a character's master record by id and wraps it in a Character model, through one lazily
 * created shared instance.
 */
using ElnoDex.Model;

namespace ElnoDex.Repository
{
    public class CharacterRepository
    {
        // ========================================
        // プロパティ
        // ========================================
        private static CharacterRepository _instance;

        private MasterCharacterRepository _masterRepo;

        // ========================================
        // メソッド
        // ========================================
        private CharacterRepository()
        {
            _masterRepo = new MasterCharacterRepository();
        }

        public static CharacterRepository GetInstance()
        {
            return _instance ?? (_instance = new CharacterRepository());
        }

        public Character Find(int id)
        {
            // The master record goes into Character unchecked, so whatever the master repository
            // returns for an unknown id reaches the model.
            var master = _masterRepo.Find(id);
            return new Character(master);
        }
        
    }
}
