/*
 * Names the JSON files for puzzle specs; the loading comes from JsonRepository.
 */
using ElnoDex.Model;
using ElnoDex.Model.Mask;

namespace ElnoDex.Repository
{
    public class PuzzleSpecRepository : JsonRepository<PuzzleSpec>
    {
        private static PuzzleSpecRepository _instance;

        public PuzzleSpecRepository()
        {
        }

        public static PuzzleSpecRepository GetInstance()
        {
            return _instance ?? (_instance = new PuzzleSpecRepository());
        }

        protected override string JsonFileName(int id)
        {
            // Example: id 12 gives "PuzzleSpec12", with no separator, unlike the PictureSpec file
            // names.
            return "PuzzleSpec" + id;
        }
    }
}
