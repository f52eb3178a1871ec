/*
 * Abstract base for canvas scripts. Awake routes every child Button's click to onClick with that
 * button's name, and ChangedCanvas plays the BGM number a subclass stores in bgmNo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ElnoDex
{
    public abstract class BaseCanvasScript : MonoBehaviour
    {
        //Buttons.
        private Button[] buttons;
        protected int bgmNo;

        public abstract void StartCanvas(Dictionary<string, object> initData = null);
        public abstract void onClick(string name);

        protected virtual void Awake()
        {
            // Only buttons active at Awake are found, since GetComponentsInChildren skips inactive
            // ones by default; buttons that share a name look the same to onClick.
            buttons = gameObject.GetComponentsInChildren<Button>();
            foreach (var button in buttons)
            {
                var buttonname = button.name;
                button.onClick.AddListener(() => onClick(buttonname));
            }

            // This stays -1 unless a subclass sets it before ChangedCanvas runs.
            bgmNo = -1;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public virtual void ChangedCanvas(Dictionary<string, object> initData = null)
        {
            SoundManager.GetInstance().PlayBgm(bgmNo);
        }

        public virtual void DisposeCanvas()
        {
            CanvasManager.GetInstance().Unregister(this);

            if (gameObject != null)
               Destroy(gameObject);
        }

        public virtual void FinishCanvas()
        {

        }

        public virtual void QuitApplication()
        {
            Dialog.QuitDialog.Appear();
        }
    }
}
