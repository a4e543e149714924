/*
 * Keeps a single persistent controller that owns the progress, loading, no-internet and exit
 * panels and forwards show and hide requests to them. Pressing Escape opens the exit dialog.
 */
using System;
using UnityEngine;


namespace GaldaTor.UI
{
    public class UIController : MonoBehaviour
    {
        public static UIController Instance;


        [SerializeField] private Progress progress;
        [SerializeField] private Loading loading;
        [SerializeField] private Popup noInternetPopup;
        [SerializeField] private ExitGame exitGame;


        public Action<float> onProgressUpdate;
        private UIController uiController;

        private void Awake()
        {
            // The first instance survives scene loads, and later copies are destroyed, so only one
            // controller remains.
            if(Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }

            HideAll();

            uiController = UIController.Instance;
        }

        public void HideAll()
        {
            progress.Hide();
            noInternetPopup.Hide();
        }
        public void ShowProgress(Action<float> onProgressUpdate, float progressValue)
        {
            this.onProgressUpdate = onProgressUpdate;
            progress.Show(this.onProgressUpdate);
            // Show resets the text to 0%, then the callback runs with the starting value; if the
            // callback is OnProgressUpdate, 0.3 shows 30.00%.
            this.onProgressUpdate?.Invoke(progressValue);
        }

        public void HideProgress()
        {
            progress.Hide();
        }

        public void OnProgressUpdate(float value)
        {
            progress.SetProgress(value);
        }

        public void Update()
        {
            // On Android the back button reports as KeyCode.Escape.
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                exitGame.Show();
            }
        }

        public void ShowExitGame()
        {
            exitGame.Show();
        }
    }

}
