using ElnoDex.Model;

namespace ElnoDex
{
    /// <summary>
    /// セリフ表示を行うインターフェイス
    /// </summary>
    public interface ISerifDisplayManager
    {
        //セリフを表示する
        void Display(Serif serif);

        // セリフ表示を終了する
        void Clear();
    }
}
