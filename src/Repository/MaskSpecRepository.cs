/*
 * Names the JSON files for mask specs; the loading itself is inherited from JsonRepository.
 */
using ElnoDex.Model.Mask;

namespace ElnoDex.Repository
{
    public class MaskSpecRepository :JsonRepository<MaskSpec>
    {
        private static MaskSpecRepository _instance;

        public MaskSpecRepository()
        {
        }

        public static MaskSpecRepository GetInstance()
        {
            return _instance ?? (_instance = new MaskSpecRepository());
        }

        protected override string JsonFileName(int id)
        {
            // Example: id 3 gives "mask3", with no separator.
            return "mask" + id;
        }
    }
}
