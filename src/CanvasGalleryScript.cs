/*
 * Pages through the stages that are open for viewing in the gallery. Start finds the arrow canvas,
 * hooks its prev and next callbacks, and pairs each time and score Text with its label.
 * ChangedCanvas builds the list of open stage ids, creates one material per stage found in the
 * repository, and shows the first page. StartCanvas shows the arrows, and finishCanvas hides them
 * and destroys the materials. Each page change stops the previous texture, switches material,
 * plays the new texture, and refills the texts, detail state and logo.
 */
using System.Collections.Generic;
using System.Linq;
using ExtensionMethods;
using ElnoDex.Model;
using ElnoDex.Repository;
using Libs;
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex
{
    internal class CanvasGalleryScript : SubelementCanvas
    {
        [SerializeField] //詳細用ウィンドウイメージ
        private Image imageInfoWindow;

        [SerializeField] //詳細用アイコンイメージ
        private Image imageInfoIcon;

        [SerializeField] // ロゴ用
        private Image imageLogo;

        [SerializeField] //パズルのイメージ
        private Image imagePuzzle;

        [SerializeField] //パズルの説明
        private Text textDescription;

        [SerializeField] //パズルのタイトル
        private Text textTitle;

        [SerializeField] // 0:60ピース 1:240ピース 2:350ピース
        private Text textTime60;

        [SerializeField]
        private Text textTime240;

        [SerializeField]
        private Text textTime350;

        [SerializeField]
        private Text textJamTime60;

        [SerializeField]
        private Text textJamTime240;

        [SerializeField]
        private Text textJamTime350;

        [SerializeField]
        private Text textJamScore60;

        [SerializeField]
        private Text textJamScore240;

        [SerializeField]
        private Text textJamScore350;

        /// <summary>
        /// Found by name in SetupArrow and shown only while the gallery is active.
        /// </summary>
        private GameObject _arrowsCanvas;
        /// <summary>
        /// Ids of stages whose IsGalleryAvailable is true, in the order Step yields them; _page
        /// indexes this list.
        /// </summary>
        private List<int> _clearStageIds;
        /// <summary>
        /// SwitchTexture indexes this list with stageId - 1. That matches only if ids start at 1
        /// and every stage from STAGE_MIN has a spec, because a stage with no spec adds no
        /// material.
        /// </summary>
        private List<Material> _materials;
        private int _page;
        /// <summary>
        /// Empty until the first page is shown; holds the texture that is playing so it can be
        /// stopped.
        /// </summary>
        private Option<PuzzleTexture> _puzzleTexture = Option.empty<PuzzleTexture>();
        /// <summary>
        /// UpdateTimeText pairs the n-th entry with the n-th status, so it relies on enumeration
        /// following the insertion order 60, 240, 350.
        /// </summary>
        private Dictionary<Text, string> _timeTextMap;
        private Dictionary<Text, string> _jamTimeTextMap;
        private Dictionary<Text, string> _jamScoreTextMap;

        // Use this for initialization
        private void Start()
        {
            SetupArrow();
            _timeTextMap = new Dictionary<Text, string>
            {
                {textTime60, "60Pieces "},
                {textTime240, "240Pieces "},
                {textTime350, "350Pieces "}
            };
            _jamTimeTextMap = new Dictionary<Text, string>
            {
                {textJamTime60, "60Pieces "},
                {textJamTime240, "240Pieces "},
                {textJamTime350, "350Pieces "}
            };
            _jamScoreTextMap = new Dictionary<Text, string>
            {
                {textJamScore60, "score "},
                {textJamScore240, "score "},
                {textJamScore350, "score "}
            };

            bgmNo = 1;
        }

        private void SetupArrow()
        {
            // GameObject.Find returns only active objects, so the arrow canvas must be active when
            // Start runs; it is hidden straight after.
            _arrowsCanvas = GameObject.Find("CanvasGalleryArrows");
            _arrowsCanvas.SetActive(false);
            var script = _arrowsCanvas.GetComponent<CanvasGalleryArrowsScript>();
            script.onClickPrev = onClickArrowsPrev;
            script.onClickNext = onClickArrowsNext;
        }

        /// <summary>
        ///     全ステージの画像からマテリアルを作成する。
        /// </summary>
        private void CreateMaterials()
        {
            _materials = new List<Material>();
            var repos = StageSpecRepository.GetInstance();
            foreach (var stageId in Consts.STAGE_MIN.Step(Consts.STAGE_MAX))
            {
                // A stage with no spec in the repository is skipped and gets no material.
                repos.Find(stageId).forEach(
                    (StageSpec spec) => _materials.Add(CreateMaterial(GetTexture(spec)))
                    );
            }
        }

        private void DestroyMaterials()
        {
            _materials.ForEach((Material m) => Destroy(m));
            _materials.Clear();
        }


        private Texture GetTexture(StageSpec spec)
        {
            PictureSpec pSpec = spec.pictureSpec;
            // The movie flag chooses between the movie and still-image repositories, using the
            // same picture name.
            return pSpec.movie 
                ? MovieTextureRepository.GetInstance().GetTexture(spec.pictureSpec.name)
                : TextureRepository.GetInstance().GetTexture(spec.pictureSpec.name);
        }

        /// <summary>
        /// Texutureからマテリアルを作成する
        /// </summary>
        /// <param name="texture">対象のテクスチャ</param>
        /// <returns>作成したマテリアル</returns>
        /// <remarks>
        /// バグ対策でColorを白に設定しています。
        /// Colorを触らない場合、色がおかしくなる場合があります。
        /// (Galleryで画像を表示する際であって、ゲーム画面では出ないかも)
        /// </remarks>
        private Material CreateMaterial(Texture texture)
        {
            var newMat = new Material(Shader.Find("Sprites/Default"));
            newMat.mainTexture = texture;
            newMat.color = Color.white;
            return newMat;
        }

        public override void finishCanvas()
        {
            _arrowsCanvas.SetActive(false);
            DestroyMaterials();
        }

        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
            _arrowsCanvas.SetActive(true);
        }

        public override void ChangedCanvas(Dictionary<string, object> initData = null)
        {
            base.ChangedCanvas(initData);
            // The ids and materials must exist before SetupCurrentPage reads them.
            CreateClearStageIds();
            CreateMaterials();
            _page = 0;
            SetupCurrentPage();
        }

        // Updateの代わり onClickされた時に呼ばれる
        public void onClickArrowsPrev()
        {
            // Wraps around: with three stages, going back from page 0 lands on page 2.
            if ((--_page) < 0) _page = _clearStageIds.Count - 1;
            SetupCurrentPage();
        }

        // Updateの代わり onClickされた時に呼ばれる
        public void onClickArrowsNext()
        {
            // Wraps forward: with three stages, page 2 goes to page 0.
            if ((++_page) > _clearStageIds.Count - 1) _page = 0;

            SetupCurrentPage();
        }

        /// <summary>
        ///     クリア済みのステージidの一覧を作成する
        /// </summary>
        private void CreateClearStageIds()
        {
            _clearStageIds = Consts.STAGE_MIN.Step(Consts.STAGE_MAX)
                .Select((int stageId) => new Stage(stageId))
                .Where((Stage stage) => stage.IsGalleryAvailable())
                .Select((Stage stage) => stage.Id).ToList();
        }

        private void SetupCurrentPage()
        {
            // At least one open stage is needed; with an empty list this index throws.
            int stageId = _clearStageIds[_page];
            SetTextureByStageId(stageId);
            Stage stage = new Stage(stageId);
            textDescription.text = stage.Description();
            textTitle.text = stage.Description();
            UpdateText(stage);
            HideDetail();
            // The as cast gives null if the logo texture is not a Texture2D.
            var logoTexture = TextureRepository.GetInstance().GetTexture(stage.GalleryLogoImageName()) as Texture2D;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            imageLogo.sprite = Sprite.Create(logoTexture, new Rect(0f, 0f, logoTexture.width, logoTexture.height),
                Vector2.zero);
        }

        /// <summary>
        ///     IDからマテリアルIDと画像IDを算出して、画像のマテリアルを切り替えて再生。
        ///     一つ前のマテリアルは停止させる。
        /// </summary>
        /// <param name="stageId">ステージのid</param>
        private void SetTextureByStageId(int stageId)
        {
            // The old texture must be stopped first, because SwitchTexture overwrites
            // _puzzleTexture.
            StopCurrentTexture();
            SwitchTexture(stageId);
            PlayCurrentTexture();
        }

        private void StopCurrentTexture()
        {
            _puzzleTexture.forEach((PuzzleTexture pt) => pt.Stop());
        }

        private void SwitchTexture(int stageId)
        {
            imagePuzzle.material = _materials[stageId - 1];
            // A new PuzzleTexture wraps the material's texture on every switch.
            _puzzleTexture = Option.some(new PuzzleTexture(imagePuzzle.material.mainTexture));
        }

        private void PlayCurrentTexture()
        {
            _puzzleTexture.forEach((PuzzleTexture pt) => pt.Play());
        }

        /// <summary>
        ///     Sceneのテキスト一式を更新する処理
        /// </summary>
        /// <param name="stage">stage</param>
        private void UpdateText(Stage stage)
        {
            UpdateNormalTimeText(stage);
            UpdateJamTimeText(stage);
            UpdateJamScoreText(stage);
        }

        private void UpdateNormalTimeText(Stage stage)
        {
            var statuses = stage.NormalPuzzleStatuses().GetEnumerator();
            UpdateTimeText(statuses, _timeTextMap);
        }

        private void UpdateJamTimeText(Stage stage)
        {
            var statuses = stage.JamPuzzleStatuses().GetEnumerator();
            UpdateTimeText(statuses, _jamTimeTextMap);
        }
        
        private void UpdateTimeText(IEnumerator<PuzzleStatus> statuses, Dictionary<Text, string> timeMap)
        {
            foreach (var kv in timeMap)
            {
                // The result of MoveNext is not checked, so each stage must give at least three
                // statuses, one per Text.
                statuses.MoveNext();
                // Seconds are truncated to int before formatting: 3725.9 becomes "01:02:05", and a
                // missing time shows "--:--:--".
                var timeText = statuses.Current.ClearSeconds().map((float sec) => ConvertTime((int)sec)).getOrElse("--:--:--");
                kv.Key.text = kv.Value + timeText;
            }
        }

        private void UpdateJamScoreText(Stage stage)
        {
            var statuses = stage.JamPuzzleStatuses().GetEnumerator();
            foreach (var kv in _jamScoreTextMap)
            {
                statuses.MoveNext();
                // A missing score shows "-----".
                var scoreText = statuses.Current.Score().map(score => score.ToString()).getOrElse("-----");
                kv.Key.text = kv.Value + scoreText;
            }
        }

        private void HideDetail()
        {
            // Each page change closes the detail window and shows the icon again.
            imageInfoWindow.gameObject.SetActive(false);
            imageInfoIcon.gameObject.SetActive(true);
        }

        private void SwitchShowDetail()
        {
            // The window and the icon are always set to opposite visibility.
            var isShow = imageInfoWindow.gameObject.activeSelf;
            imageInfoWindow.gameObject.SetActive(!isShow);
            imageInfoIcon.gameObject.SetActive(isShow);
        }

        public void OnClickDetailButton()
        {
            // 左クリック以外は扱わない
            if (!Input.GetMouseButtonUp(Consts.CLICK_LEFT))
                return;

            // GetMouseButtonUp is true only during the frame the button is released, so this
            // toggles only when called in that frame.
            SwitchShowDetail();
        }

        /// <summary>
        /// Example: 3725 gives hour 1; 3725 % 3600 = 125, which gives minute 2 and second 5, so the
        /// result is "01:02:05". Only hours are capped: 400000 seconds gives "99:06:40". Zero or
        /// negative input returns the placeholder.
        /// </summary>
        public string ConvertTime(int totalSecond)
        {
            if (totalSecond <= 0)
            {
                return "--:--:--";
            }
            var str = string.Empty;

            // 時間を取り出し
            // 時は99を上限とする
            var hour = Mathf.Min(totalSecond / 3600, 99);
            var minute = (totalSecond % 3600) / 60;
            // (totalSecond % 3600) % 60 equals totalSecond % 60.
            var second = (totalSecond % 3600) % 60;
            str += hour.ToString("00");
            str += ":";
            str += minute.ToString("00");
            str += ":";
            str += second.ToString("00");

            return str;
        }
    }
}
