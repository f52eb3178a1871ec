/*
 * Serializable stage master row: picture, puzzle, character and BGM ids, an unlock threshold and
 * image names, with puzzles resolved from the repository and playability judged against the saved
 * jam point.
 */
using Libs;
using System.Collections.Generic;
using System.Linq;

namespace ElnoDex.Model
{
    //ステージ一覧に表示される各データの元データ
    [System.Serializable]
    public struct StageSpec
    {
        public int id;
        public PictureSpec picture_spec;
        public int[] puzzle_spec_ids;
        public int[] character_ids;
        public int[] bgm_ids;
        public int unlock_jam_point;
        public string puzzle_board_image_name;
        public string gallery_logo_image_name;

        public PictureSpec pictureSpec
        {
            get
            {
                return picture_spec;
            }
        }

        public List<PuzzleSpec> puzzleSpecs
        {
            get
            {
                var repo = Repository.PuzzleSpecRepository.GetInstance();
                // Looks up each id on every read, in the order of puzzle_spec_ids, building a new
                // list each time.
                return puzzle_spec_ids.Select(id => repo.Find(id).get).ToList();
            }
        }

        public bool isPlayable
        {
            get
            {
                // Playable once the jam point reaches the threshold: with unlock_jam_point 100,
                // 100 points is playable and 99 is not.
                return this.unlock_jam_point
                    <= Repository.GameSettingRepository.GetInstance().Find().JamPoint;
            }
        }

        public string puzzleBoardImageName
        {
            get
            {
                return puzzle_board_image_name;
            }
        }

        public string galleryLogoImageName
        {
            get
            {
                return gallery_logo_image_name;
                
            }
        }
    }
}
