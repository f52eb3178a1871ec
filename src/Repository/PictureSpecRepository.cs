/*
 * Names the JSON files for picture specs. The shared-instance accessor is private, so other code
 * constructs its own instances.
 */
using ElnoDex.Model;

namespace ElnoDex.Repository
{
    public class PictureSpecRepository : JsonRepository<PictureSpec>
    {
        private static PictureSpecRepository _instance;

        public PictureSpecRepository()
        {
        }

        private static PictureSpecRepository GetInstance()
        {
            return _instance ?? (_instance = new PictureSpecRepository());
        }

        protected override string JsonFileName(int id)
        {
            // Example: id 7 gives "PictureSpec_7".
            return "PictureSpec_" + id;
        }
    }
}
