namespace ElnoDex
{
    // SE
    public interface ISePlayer
    {
        //　マウスが入った時
        void MouseIn();

        //　決定音
        void Decision();

        // パズルのピースエリアに掴んだ時
        void GrabInPieceArea();

        // パズルエリアに掴んだ時
        void GrabInPuzzleArea();

        // パズルのピースエリアで離した時
        void ReleaseInPieceArea();

        // パズルのエリアで離した時
        void ReleaseInPuzzleArea();

        // ピースが繋がった時
        void Connect();

        // 正解した時
        void Correct();

        // 間違えた時
        void Incorrect();

        //　残りのピースの数が 1つ になった時
        void LastPieceConnect();

        // ピースが 2 ～ 4 つ繋がった時
        void Chain();

        // ピースが 5 以上繋がった時
        void FiveChain();

        // ピースが 9 つ繋がった時
        void MaxChain();

        // ピースを並び替えた時
        void SortPiece();

        // Yes/No，Next/Backのときにドアをスクロールする時
        void DoorSlide();

        // ドアを閉める時
        void DoorClose();
    }
}
