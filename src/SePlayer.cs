/*
 * Provides two sound effect sets behind ISePlayer and a static holder for the one in use, which
 * starts as NormalSePlayer and is replaced by SwitchSePlayer. Reading currentSePlayer returns the
 * set in use, so a switch changes what every later read gets. Each method either asks the
 * SoundManager instance to play one SE_TYPE or does nothing.
 */
using Libs;
namespace ElnoDex
{
    /// <summary>
    /// SE管理
    /// </summary>
    public static class EventSePlayer
    {
        /// <summary>
        /// 現在のSEプレイヤーをJam用に切替える
        /// </summary>
        public static void SwitchSePlayer(bool isJam)
        {
            // A new player is created on every call; neither player class has fields, so replacing
            // one loses nothing.
            if (isJam)
            {
                _currentSePlayer = new JamSePlayer();
            }
            else
            {
                _currentSePlayer = new NormalSePlayer(); 
            }
        }

        /// <summary>
        /// JamかどうかでSEを切替えるようにしている
        /// </summary>
        public static ISePlayer currentSePlayer { get { return _currentSePlayer; } }

        /// <summary>
        /// JAMモードかどうかでSEを切替える
        /// </summary>
        public static ISePlayer _currentSePlayer = new NormalSePlayer();
    }

    /// <summary>
    /// Jam set: menu sounds plus its own correct, incorrect and clear sounds; piece handling,
    /// chains, sorting and doors are silent.
    /// </summary>
    public class JamSePlayer : ISePlayer
    {
        public void MouseIn()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.MOUSE_IN);
        }
        public void Decision()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.DECISION);
        }
        /// <summary>
        /// Left empty, so piece grabs and releases make no sound in Jam mode.
        /// </summary>
        public void GrabInPieceArea()
        {
        }
        public void GrabInPuzzleArea()
        {
        }
        public void ReleaseInPieceArea()
        {
        }
        public void ReleaseInPuzzleArea()
        {
        }
        public void Connect()
        {
        }
        public void Correct()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.JAM_CORRECT);
        }
        public void Incorrect()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.JAM_INCORRECT);
        }
        /// <summary>
        /// Both players play JAM_CLEAR for the last piece.
        /// </summary>
        public void LastPieceConnect()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.JAM_CLEAR);
        }

        public void Chain()
        {
        }

        public void FiveChain()
        {
        }

        public void MaxChain()
        {
        }

        public void SortPiece()
        {
        }

        public void DoorSlide() { }

        public void DoorClose()
        {
        }
    }

    /// <summary>
    /// Normal set: piece handling and sorting are audible, while incorrect, chain and door events
    /// are silent.
    /// </summary>
    public class NormalSePlayer : ISePlayer
    {
        public void MouseIn()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.MOUSE_IN);
        }
        public void Decision()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.DECISION);
        }
        /// <summary>
        /// All four grab and release methods share PIECE_AREA_CATCH_RELEASE, so area and direction
        /// are not told apart by sound.
        /// </summary>
        public void GrabInPieceArea()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.PIECE_AREA_CATCH_RELEASE);
        }
        public void GrabInPuzzleArea()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.PIECE_AREA_CATCH_RELEASE);
        }
        public void ReleaseInPieceArea()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.PIECE_AREA_CATCH_RELEASE);
        }
        public void ReleaseInPuzzleArea()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.PIECE_AREA_CATCH_RELEASE);
        }
        public void Connect()
        {
            // Connect and Correct play the same PIECE_CONNECT_CORRECT sound here.
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.PIECE_CONNECT_CORRECT);
        }
        public void Correct()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.PIECE_CONNECT_CORRECT);
        }
        /// <summary>
        /// Unlike the Jam set, a wrong placement is silent in normal mode.
        /// </summary>
        public void Incorrect()
        {
            // NOP
        }
        public void LastPieceConnect()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.JAM_CLEAR);
        }

        public void Chain()
        {
            // NOP
        }

        public void FiveChain()
        {
            // NOP
        }
        public void MaxChain()
        {
            // NOP
        }

        public void SortPiece()
        {
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.PIECE_SORT);
        }

        public void DoorSlide()
        {
            // NOP
        }
        public void DoorClose()
        {
            // NOP
        }
    }
}
