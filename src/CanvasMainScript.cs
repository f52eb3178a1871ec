/*
 * Drives the main menu screen: three toggles switch among the stage-select, gallery and option
 * sub-canvases, and a quit request lays a quit sub-canvas over them that fades in and out. Every
 * switch goes through StartChangeCanvas. Without useDoor it runs PrepareChangeCanvas and then
 * ExecuteChangeCanvas at once. With useDoor it slides four doors shut with iTween, swaps the
 * canvas in DoorMoveCloseComplete, and slides them open again; ExecuteChangeCanvas then runs from
 * DoorMoveOpenComplete. mainType holds the target sub-canvas and is set before each switch begins,
 * so every later step reads it, while prevType keeps the mode to restore when quitting is
 * cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using ExtensionMethods;

namespace ElnoDex
{
    internal class CanvasMainScript : BaseCanvasScript
    {
        [SerializeField]
        private GameObject[] doors;
        [SerializeField]
        private BCToggle toggleStageSelect;
        [SerializeField]
        private BCToggle toggleGallery;
        [SerializeField]
        private BCToggle toggleOption;
        [SerializeField]
        bool useDoor = false;

        /// <summary>
        /// Filled in Start with one entry for each of the four MAIN_TYPE values; every later lookup
        /// by mainType relies on all four keys being present.
        /// </summary>
        private Dictionary<MAIN_TYPE, SubelementCanvas> subelementCanvases;
        private bool bClick;
        private bool isDoorMoving;
        /// <summary>
        /// Toggle of the current mode; ExecuteChangeCanvas makes it non-interactable so the active
        /// mode cannot be chosen again.
        /// </summary>
        private BCToggle _selectedToggle;

        /// <summary>
        /// Values 0 to 3 serve as row indexes into openPosx and openTime, and the
        /// SELECT_STAGE..OPTION range checks rely on this declaration order.
        /// </summary>
        private enum MAIN_TYPE
        {
            SELECT_STAGE,
            GALLERY,
            OPTION,
            QUIT,
        }

        private const int DOOR_COUNT = 4;
        /// <summary>
        /// Scratch arrays that DoorMoveStart fills for each move, either from closePosx/closeTime
        /// or from the openPosx/openTime row of mainType, indexed by the DOOR_ constants below.
        /// </summary>
        private float[] posx = new float[DOOR_COUNT];
        private float[] time = new float[DOOR_COUNT];
        private float[] closePosx = new float[DOOR_COUNT] { -240.0f, -720.0f, 240.0f, 720.0f };
        private float[][] openPosx = new float[][]{
            new float[] { -1100.0f, -1100.0f, 1100.0f, 1100.0f },//SELECT_STAGE時
            new float[] { -880.0f,   -880.0f,  880.0f,  880.0f },//GALLERY時
            new float[] { -1200.0f, -1200.0f, 1200.0f, 1200.0f },//OPTION時
            new float[] { -720.0f,   -720.0f,  720.0f,  720.0f }//QUIT時
        };
        private float[] closeTime = new float[DOOR_COUNT] {
            TIME_CLOSE,
            TIME_CLOSE,
            TIME_CLOSE,
            TIME_CLOSE
        };
        /// <summary>
        /// Per-door opening durations for each mode, later doubled. In the QUIT row the outside
        /// doors target ±720, the same as their closed position, with a time of 0, so only the
        /// inside doors open.
        /// </summary>
        private float[][] openTime = new float[][]{
            new float[] { 0.3f,  0.3f,  0.3f,  0.3f },//SELECT_STAGE時
            new float[] { 0.2f, 0.22f,  0.2f, 0.22f },//GALLERY時
            new float[] { 0.3f, 0.33f, 0.3f,  0.33f },//OPTION時
            new float[] { 0.3f,   0f,   0.3f,    0f }//QUIT時
        };

        /// <summary>
        /// Values passed as DoorMoveStart's bClose flag.
        /// </summary>
        private const bool TWEEN_OPEN = false;
        private const bool TWEEN_CLOSE = true;
        private const float TIME_OPEN = 0.2f;
        private const float TIME_CLOSE = 0.2f;

        private const int DOOR_LEFT_INSIDE = 0;
        private const int DOOR_LEFT_OUTSIDE = 1;
        private const int DOOR_RIGHT_INSIDE = 2;
        private const int DOOR_RIGHT_OUTSIDE = 3;

        private MAIN_TYPE mainType;//メイン画面の切り替わり先
        private MAIN_TYPE prevType;//戻り遷移用

        private const bool TWEEN_FADEIN = true;
        private const bool TWEEN_FADEOUT = false;

        void Start()
        {
            // Registers with CanvasManager so it can switch to and start this screen as
            // CANVAS_TYPE.MAIN.
            CanvasManager.GetInstance().Register(CanvasManager.CANVAS_TYPE.MAIN, this);

            subelementCanvases = new Dictionary<MAIN_TYPE, SubelementCanvas>();

            // GameObject.Find needs these scene objects to be active and named exactly like this;
            // a missing one makes GetComponent throw NullReferenceException, and Start stops
            // before the toggles are wired.
            subelementCanvases.Add(MAIN_TYPE.SELECT_STAGE, GameObject.Find("CanvasSelectStage").GetComponent<SubelementCanvas>());
            subelementCanvases.Add(MAIN_TYPE.GALLERY, GameObject.Find("CanvasGallery").GetComponent<SubelementCanvas>());
            subelementCanvases.Add(MAIN_TYPE.OPTION, GameObject.Find("CanvasOption").GetComponent<SubelementCanvas>());

            //Quit画面のCanvasに、ClickQuitNoメソッドを登録
            GameObject canvasQuit = GameObject.Find("CanvasQuit");
            subelementCanvases.Add(MAIN_TYPE.QUIT, canvasQuit.GetComponent<SubelementCanvas>());
            // Cancelling in the quit screen calls CancelQuitGame, which fades the overlay out.
            canvasQuit.GetComponent<CanvasQuitScript>().onClickQuitNo = CancelQuitGame;

            bgmNo = 1;

            toggleStageSelect.onValueChangedTrue = SelectStagePressed;
            toggleGallery.onValueChangedTrue = GalleryPressed;
            toggleOption.onValueChangedTrue = OptionPressed;
        }

        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
            // Only stage select has start work here. ChangedCanvas always resets mainType to
            // SELECT_STAGE, so after a CanvasManager switch this normally goes ahead.
            if (mainType != MAIN_TYPE.SELECT_STAGE)
            {
                return;
            }
            subelementCanvases[mainType].StartCanvas();
        }

        public override void ChangedCanvas(Dictionary<string, object> initData = null)
        {
            base.ChangedCanvas(initData);

            bClick = false;

            // Entering the main screen always begins on stage select, with its toggle on and
            // locked.
            mainType = MAIN_TYPE.SELECT_STAGE;
            ActivateCanvas(subelementCanvases[mainType].gameObject);

            SetGalleryButtonAvailable();
            toggleStageSelect.isOn = true;
            toggleStageSelect.interactable = false;
        }

        void DestroyParticle()
        {
            GameObject particle = GameObject.Find(Consts.PARTICLE_NAME);

            if (particle == null)
            {
                return;
            }
            Destroy(particle);
        }

        public override void onClick(string name)
        {
            // A pending request blocks further clicks. Only "ButtonQuit" acts; any other name
            // clears the flag at once.
            if (bClick == true)
            {
                return;
            }
            bClick = true;

            switch (name)
            {
                case "ButtonQuit":
                    SetupQuitApplication();
                    StartChangeCanvas();
                    break;

                default:
                    bClick = false;
                    break;
            }
        }

        private bool IsGalleryAvailable()
        {
            // Builds a Stage for each id that Step yields from STAGE_MIN to STAGE_MAX; Any stops
            // at the first stage whose gallery is available.
            return Consts.STAGE_MIN.Step(Consts.STAGE_MAX).Select(stageId => new Stage(stageId))
                .Any(stage => stage.IsGalleryAvailable());
        }

        private void SetGalleryButtonAvailable()
        {
            toggleGallery.IsAvailable = IsGalleryAvailable();
        }

        private void SelectStagePressed()
        {
            // Finishes the outgoing sub-canvas only when it is one of the three toggle modes; QUIT
            // (3) falls outside the range, so the quit overlay is never finished here.
            if (MAIN_TYPE.SELECT_STAGE <= mainType && mainType <= MAIN_TYPE.OPTION)
            {
                subelementCanvases[mainType].finishCanvas();
            }
            _selectedToggle = toggleStageSelect;
            mainType = MAIN_TYPE.SELECT_STAGE;
            StartChangeCanvas();
        }

        private void OptionPressed()
        {
            if (MAIN_TYPE.SELECT_STAGE <= mainType && mainType <= MAIN_TYPE.OPTION)
            {
                subelementCanvases[mainType].finishCanvas();
            }
            _selectedToggle = toggleOption;
            mainType = MAIN_TYPE.OPTION;
            StartChangeCanvas();
        }

        private void GalleryPressed()
        {
            if (MAIN_TYPE.SELECT_STAGE <= mainType && mainType <= MAIN_TYPE.OPTION)
            {
                subelementCanvases[mainType].finishCanvas();
            }
            _selectedToggle = toggleGallery;
            mainType = MAIN_TYPE.GALLERY;
            StartChangeCanvas();
        }

        private void DoorMoveStart(bool bClose)
        {
            // Input is turned off for each leg of the door move and turned back on by the matching
            // completion callback.
            EventSystemManager.GetInstance().isEventSystemEnabled = false;

            var tweenHash = new Hashtable();
            string complete = null;

            float delay;

            if (bClose == TWEEN_CLOSE)
            {
                isDoorMoving = true;
                toggleStageSelect.interactable = false;
                toggleGallery.interactable = false;
                toggleOption.interactable = false;

                closePosx.CopyTo(posx, 0);
                closeTime.CopyTo(time, 0);
                delay = 0.0f;
                complete = "DoorMoveCloseComplete";
            }
            else
            {
                // mainType chooses the row, so it must already hold the target mode.
                openPosx[(int)mainType].CopyTo(posx, 0);
                openTime[(int)mainType].CopyTo(time, 0);
                delay = 0.2f;
                complete = "DoorMoveOpenComplete";
            }

            DOOR_COUNT.Times((int i) =>
            {

                // The same Hashtable is reused for every door; clearing it keeps Add from throwing
                // on a duplicate key.
                tweenHash.Clear();

                tweenHash.Add("x", posx[i]);

                // Durations are doubled, so closing takes 0.2 × 2 = 0.4 s for each door, and
                // GALLERY's outside doors open in 0.22 × 2 = 0.44 s after the 0.2 s delay.
                tweenHash.Add("time", time[i] * 2);

                tweenHash.Add("delay", delay);

                tweenHash.Add("easeType", "easeOutQuad");

                tweenHash.Add("islocal", true);

                // Only door 0's tween reports completion, so the callback runs once per move. In
                // the GALLERY and OPTION rows door 0's time is shorter than the outside doors', so
                // it fires while those doors are still moving.
                if (i == DOOR_LEFT_INSIDE && complete != null)
                {
                    tweenHash.Add("oncompletetarget", gameObject);
                    tweenHash.Add("oncomplete", complete);
                }
                iTween.MoveTo(doors[i], tweenHash);
            });

            EventSePlayer.currentSePlayer.DoorSlide();
        }

        public override void FinishCanvas()
        {
            subelementCanvases[mainType].FinishCanvas();
        }

        public void DoorMoveCloseComplete()
        {
            EventSystemManager.GetInstance().isEventSystemEnabled = true;

            EventSePlayer.currentSePlayer.DoorClose();

            // Swaps in the target sub-canvas while the doors are shut, then opens them for the
            // same mainType.
            PrepareChangeCanvas();
            DoorMoveStart(TWEEN_OPEN);
        }

        private void ActivateCanvas(GameObject activateCanvas)
        {
            // For QUIT the current sub-canvas stays active beneath the overlay. Any other target
            // first hides every sub-canvas, the quit one included.
            if (mainType != MAIN_TYPE.QUIT)
            {
                DisableAllSubelementCanvas();
            }
            activateCanvas.SetActive(true);
            activateCanvas.GetComponent<BaseCanvasScript>().ChangedCanvas();

            if (mainType != MAIN_TYPE.QUIT)
            {
                return;
            }
            // The quit overlay then fades in from alpha 0 to 1.
            QuitFadeStart(TWEEN_FADEIN);
        }

        private void DisableAllSubelementCanvas()
        {
            var subelementCanvasGameObjects = subelementCanvases.Values.Select(canvas => canvas.gameObject);

            foreach (var subelementCanvasGameObject in subelementCanvasGameObjects)
            {
                subelementCanvasGameObject.SetActive(false);
            }
        }

        //扉用のメソッド
        public void DoorMoveOpenComplete()
        {
            EventSystemManager.GetInstance().isEventSystemEnabled = true;
            isDoorMoving = false;

            ExecuteChangeCanvas();
        }

        private void PrepareChangeCanvas()
        {
            // The range covers only the three toggle modes; QUIT takes the second branch.
            if (MAIN_TYPE.SELECT_STAGE <= mainType && mainType <= MAIN_TYPE.OPTION)
            {
                ActivateCanvas(subelementCanvases[mainType].gameObject);
            }

            if (mainType != MAIN_TYPE.QUIT)
            {
                return;
            }
            ActivateCanvas(subelementCanvases[MAIN_TYPE.QUIT].gameObject);
        }

        private void ExecuteChangeCanvas()
        {
            toggleStageSelect.interactable = true;
            toggleGallery.interactable = true;
            toggleOption.interactable = true;
            SetGalleryButtonAvailable();
            // Locks the toggle of the chosen mode after all three were unlocked above.
            _selectedToggle.interactable = false;

            // Guards the dictionary lookup against out-of-range values. QUIT still passes, so the
            // quit canvas is started too.
            if (mainType < MAIN_TYPE.SELECT_STAGE || MAIN_TYPE.QUIT < mainType)
            {
                return;
            }
            subelementCanvases[mainType].StartCanvas();
        }

        private void StartChangeCanvas()
        {
            // Without doors, the swap and the start happen within the same call.
            if (useDoor)
            {
                DoorMoveStart(TWEEN_CLOSE);
            }
            else
            {
                PrepareChangeCanvas();
                ExecuteChangeCanvas();
            }
        }

        /*
         * 戻ってきたとき、メニューに戻る。
         */
        public void CancelQuitGame()
        {
            QuitFadeStart(TWEEN_FADEOUT);
        }

        private void QuitFadeStart(bool bFadein)
        {
            // Tweens a value between 0 and 1 over 0.3 s; iTween passes each step to FadeUpdate
            // and, when done, calls QuitFadeInComplete or QuitFadeOutComplete by name on this
            // object.
            var tween = new Hashtable();

            if (bFadein == true)
            {
                tween.Add("from", 0f);
                tween.Add("to", 1f);
                tween.Add("time", 0.3f);
                tween.Add("oncompletetarget", gameObject);
                tween.Add("oncomplete", "QuitFadeInComplete");
                tween.Add("onupdate", "FadeUpdate");
            }
            else
            {
                tween.Add("from", 1f);
                tween.Add("to", 0f);
                tween.Add("time", 0.3f);
                tween.Add("oncompletetarget", gameObject);
                tween.Add("oncomplete", "QuitFadeOutComplete");
                tween.Add("onupdate", "FadeUpdate");
            }

            iTween.ValueTo(gameObject, tween);
        }

        public void FadeUpdate(float value)
        {
            // Requires a CanvasGroup on the quit canvas.
            subelementCanvases[MAIN_TYPE.QUIT].gameObject.GetComponent<CanvasGroup>().alpha = value;
        }

        public void QuitFadeOutComplete()
        {
            subelementCanvases[MAIN_TYPE.QUIT].gameObject.SetActive(false);
            // Restores the mode saved by SetupQuitApplication and allows clicks again. With doors,
            // it reopens them for that mode, and their completion runs ExecuteChangeCanvas.
            mainType = prevType;

            bClick = false;

            if (useDoor)
            {
                DoorMoveStart(TWEEN_OPEN);
            }
        }

        public override void QuitApplication()
        {
            // Same single-request guard as onClick.
            if (bClick == true)
            {
                return;
            }
            bClick = true;

            SetupQuitApplication();
            StartChangeCanvas();
        }

        private void SetupQuitApplication()
        {
            // Saves the current mode so that cancelling can return to it.
            prevType = mainType;
            mainType = MAIN_TYPE.QUIT;
            Dialog.QuitDialog.isAppear = true;
        }
    }
}
