/*
 * Shows a full-screen cross-promotion video with a countdown that must run out before the close
 * button appears, and runs the caller's callback on close. Open picks one of two video players,
 * starts it, shows the menu and launches the countdown coroutine, which updates the seconds text
 * once per real-time second. A store button can open the promoted game's page.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Video;
using CalveNor.Shared.Models;
using CalveNor.TalviDex.Models;
using Object = UnityEngine.Object;

namespace CalveNor.TalviDex.Menus
{
    public class MenuHouseAd : MenuInterfaccia
    {
        public GameObject secondsTextWrapper;
        public TMP_Text secondsText;
        public GameObject closeButton;
        public GiocoMoreGames gameToPromote;
        
        public GameObject antistressContainer;
        public VideoPlayer antistressVideoPlayer;
        public GameObject fourPlayersContainer;
        public VideoPlayer fourPlayersVideoPlayer;
        
        private int counter;
        private Action callback;
        private long videoPlayerFrameOnClose;
        private VideoPlayer videoPlayer;
        private int currentIndex;

        internal void Open(int counter, System.Action callback)
        {
            this.counter = counter;
            this.callback = callback;
            closeButton.SetActive(false);
            secondsTextWrapper.SetActive(true);
            UpdateCounter();
            
            // Integer Range excludes its upper bound, so index 0 comes up one time in ten; the
            // remote flag forces it so the four players video always plays.
            currentIndex = UnityEngine.Random.Range(0, 10);
            if (RemoteConfigModel.instance.crossPromoFourPlayers) currentIndex = 0;
            if (currentIndex == 0)
            {
                antistressContainer.SetActive(false);
                fourPlayersContainer.SetActive(true);
                fourPlayersVideoPlayer.Play();
                videoPlayer = fourPlayersVideoPlayer;
            }
            else
            {
                antistressContainer.SetActive(true);
                fourPlayersContainer.SetActive(false);
                antistressVideoPlayer.Play();
                videoPlayer = antistressVideoPlayer;
            }
            
            ShowMenu();
            
            StartCoroutine(CountDownCo());
        }

        /// <summary>
        /// Real-time waits keep counting while the game is paused. With a counter of 3 the text
        /// reads 3, 2, 1 and the close button appears after three seconds; a counter of 0 or 1
        /// still waits one second.
        /// </summary>
        IEnumerator CountDownCo()
        {
            while (counter > 1)
            {
                yield return new WaitForSecondsRealtime(1);
                counter--;
                UpdateCounter();
            }
            yield return new WaitForSecondsRealtime(1);
            UpdateCounter();
            closeButton.SetActive(true);
            secondsTextWrapper.SetActive(false);
        }
        
        private void UpdateCounter()
        {
            secondsText.text = counter + "";
        }

        public void ClosePressed()
        {
            HideMenu();
            callback();
        }

        public void OpenStorePage()
        {
            if (gameToPromote != null) StoreUtils.OpenStorePage(gameToPromote);
        }
    }
}
