using System.Linq;

namespace ElnoDex.Model
{
    //ジャム能力値ごとのスタートピース数変動
    public class JamModeStartPieceNumTable
    {
        public readonly int[] _table;

        public JamModeStartPieceNumTable()
        {
            _table = new int[] { 0, 3, 7 };
        }

        public int GetStartPieceNum()
        {
            // Index i counts plays; the first entry whose index exceeds PlayJamCount gives the
            // piece count. Example: count 1 returns 7.
            var result = _table.Select((p,i) => new { pieceNum = p, playCount = i })
                .FirstOrDefault(p => p.playCount > Repository.GameSettingRepository.GetInstance().Find().PlayJamCount);
            // Once PlayJamCount reaches the last index, the last entry stays in force.
            return result != null ? result.pieceNum : _table.Last();
        }
    }
}
