/*
 * Displays progress as percentage text. Showing or hiding the panel always resets the text to zero
 * first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace GaldaTor.UI
{
    public class Progress : UIBase
    {
        [SerializeField] private Text progressValueText;

        private Action<float> onProgressUpdate;

        private void Awake()
        {
           
        }

        public void UpdateProgress(float value)
        {
            // With no text assigned, updates are silently ignored.
            if(progressValueText != null)
            {
                // The value is a fraction: 0.5 becomes "50.00%", always with two decimals.
                progressValueText.text = $"{value*100:F2}%";
            }
        }

        public void SetProgress(float value)
        {
            UpdateProgress(value);
        }

        public void ResetProgress()
        {
            UpdateProgress(0f);
        }

        public void Show(Action<float> onProgressUpdate)
        {
            this.onProgressUpdate = onProgressUpdate;
            ResetProgress();
            rootObject.SetActive(true);
        }

        public void Hide()
        {
            // Resetting before hiding means the hidden text never keeps a stale value.
            ResetProgress();
            rootObject.SetActive(false);
        }
    }

}
