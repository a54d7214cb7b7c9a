/*
 * Controls the in-game Twitch voting panel. It holds three action slots, each with a title, a vote
 * percentage and an active background, plus an info line, three status logos and a progress bar
 * that empties over a given number of frames. Init caches the panel's children by name, must run
 * before other calls, and returns early when already done. The Show methods leave one logo active,
 * and the two state setters pair a logo with an info message. Update shrinks the bar while the
 * panel is enabled, and Destroy removes the objects and clears IsInit and IsEnable.
 */
using System;
using App.View;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Holoville.HOTween;
using UnityEngine;

namespace Assets.Scripts.View.Interface
{
    public class TwitchInteractionPanel : MonoBehaviour
    {
        public GameObject Clip;
        private GameObject TwitchVoteLogo;
        private GameObject TwitchPlayLogo;
        private GameObject TwitchDisconectLogo;
        private GameObject TwitchInfoGO;
        private tk2dTextMesh TwitchInfo;
        private GameObject[] TwitchActionTitleGO;
        private tk2dTextMesh[] TwitchActionTitle;
        private tk2dTextMesh[] TwitchActionTitleShadow;
        private GameObject[] TwitchActionProgressGO;
        private tk2dTextMesh[] TwitchActionProgressTitle;
        private tk2dTextMesh[] TwitchActionProgressTitleShadow;
        private GameObject[] TwitchActiveBg;
        private tk2dClippedSprite ProgressBg;
        /// <summary>
        /// Slot index from 0 to 2 advanced by ChangeTwitchAction.
        /// </summary>
        private int displayedAction;
        /// <summary>
        /// IsInit guards Init, Destroy and SetDisabledState; IsEnable gates the per-frame bar
        /// update.
        /// </summary>
        private bool IsInit;
        private bool IsEnable;
        /// <summary>
        /// Message keys for UpdateTwitchInfo, which translates and uppercases them before display.
        /// </summary>
        public static string TWITCH_INFO_VOTE = "NEW EVENT, VOTE NOW!";
        public static string TWITCH_INFO_ACTIVATED = "EVENT ACTIVATED";
        public static string TWITCH_INFO_DISCONECTED = "DISCONECTED";
        public static string TWITCH_INFO_DISABLED = "DISABLED ON THIS LEVEL";
        private long lastFrameCount = 0;
        private float delta = 0;
        private float maxTime;
        /// <summary>
        /// Set by AnimateProgressBar and cleared once the bar reaches empty.
        /// </summary>
        private bool animateBar = false;
        
        private float progressPosition = 0f;
        private int progressTime = 0;
        
        private bool changeTwitchAction;
        
        private GameObject bribeGO;
        private TKText bribeCount;
        private TKText bribeRequired;

        
        private float timer;
        
        // TWITCH GUI --------------------------

        private Tweener ProgressBarTweener;

        public void Init()
        {
            // Repeat calls do nothing until Destroy resets IsInit.
            if (IsInit) return;

            Clip = this.gameObject;
            TwitchVoteLogo = GOManager.GetChildByName(this.gameObject, "TwitchVoteLogo");
            TwitchPlayLogo = GOManager.GetChildByName(this.gameObject, "TwitchPlayLogo");
            
            bribeGO = GOManager.GetChildByName(this.gameObject, "Bribe");

            TwitchDisconectLogo = GOManager.GetChildByName(this.gameObject, "TwitchDisconectLogo");

            // The panel starts in the vote state, with only the vote logo active.
            TwitchVoteLogo.SetActive(true);
            TwitchPlayLogo.SetActive(false);
            TwitchDisconectLogo.SetActive(false);

            ProgressBg = GOManager.GetChildByName(this.gameObject, "ProgressBg").GetComponent<tk2dClippedSprite>();
            TwitchInfoGO = GOManager.GetChildByName(this.gameObject, "TwitchInfo");
            TwitchInfo = GOManager.GetChildByName(TwitchInfoGO, "Label").GetComponent<tk2dTextMesh>();


            // Each per-slot array has exactly three entries, matched to children suffixed 0 to 2,
            // so every index argument must lie in 0 to 2.
            TwitchActionTitleGO = new GameObject[3];
            TwitchActionTitle = new tk2dTextMesh[3];
            TwitchActionTitleShadow = new tk2dTextMesh[3];

            TwitchActionProgressGO = new GameObject[3];
            TwitchActionProgressTitle = new tk2dTextMesh[3];
            TwitchActionProgressTitleShadow = new tk2dTextMesh[3];
            
            
            TwitchActiveBg = new GameObject[3];
            
            bribeCount = new TKText(GOManager.GetChildByName(bribeGO, "Count"), false);
            bribeRequired = new TKText(GOManager.GetChildByName(bribeGO, "Required"), false);
            
            

            for (int i = 0; i < 3; i++)
            {
                TwitchActionTitleGO[i] = GOManager.GetChildByName(this.gameObject, "TwitchActionTitle" + i);
                TwitchActionTitleGO[i].SetActive(true);
                TwitchActionTitle[i] = GOManager.GetChildByName(TwitchActionTitleGO[i], "Label").GetComponent<tk2dTextMesh>();
                TwitchActionTitleShadow[i] = GOManager.GetChildByName(TwitchActionTitleGO[i], "LabelShadow").GetComponent<tk2dTextMesh>();
                
                TwitchActionProgressGO[i] = GOManager.GetChildByName(this.gameObject, "TwitchActionProgress" + i);
                TwitchActionProgressTitle[i] = GOManager.GetChildByName(TwitchActionProgressGO[i], "Label").GetComponent<tk2dTextMesh>();
                TwitchActionProgressTitleShadow[i] = GOManager.GetChildByName(TwitchActionProgressGO[i], "LabelShadow").GetComponent<tk2dTextMesh>();

                TwitchActiveBg[i] = GOManager.GetChildByName(this.gameObject, "BgActive" + i);
                // Active backgrounds start off while the slot titles start on.
                TwitchActiveBg[i].SetActive(false);
            }

            IsEnable = true;
            IsInit = true;
        }

        public void SetActionTitle(int index, string text, string altCommand)
        {
            // After Destroy the cached meshes are null and the update is skipped. Label and shadow
            // get the same string: the translated, uppercased text, a space, then altCommand.
            if (TwitchActionTitle[index] != null)
            {
                TwitchActionTitleGO[index].SetActive(true);
                TwitchActionTitle[index].text = Lang.Transl(text).ToUpper() + " " + altCommand;
                TwitchActionTitle[index].Commit();
                TwitchActionTitleShadow[index].text = Lang.Transl(text).ToUpper() + " " + altCommand;
                TwitchActionTitleShadow[index].Commit();
            }
        }

        public void UpdateProgress(int index, int value, int totalVotes)
        {
            float prc = 0;
            if (totalVotes > 0)
            {
                // Float math keeps the fraction: 3 of 8 votes gives 37.5, shown as "37%" after the
                // int cast truncates. With no votes the value stays 0.
                prc = (value * 100f) / (totalVotes);
            }
            

            if (TwitchActionProgressTitle[index] != null)
            {
                TwitchActionProgressGO[index].SetActive(true);
                
                TwitchActionProgressTitle[index].text = ((int) prc) + "%";
                TwitchActionProgressTitle[index].Commit();
                TwitchActionProgressTitleShadow[index].text = ((int) prc) + "%";
                TwitchActionProgressTitleShadow[index].Commit();
            }
        }

        void Update()
        {
            // Nothing happens before Init sets IsEnable or after Destroy clears it.
            if (!IsEnable) return;
            UpdateProgressBar();
        }

        void FixedUpdate()
        {
        }

        public void AnimateProgressBar(int frames)
        {
            Debug.Log("AnimateProgressBar frames" + frames);
            // maxTime is compared with summed Time.deltaTime; 120 frames gives 2.
            maxTime = frames / 60f;
            timer = 0;
            
            // The bar restarts full, and the timer restarts from 0.
            ProgressBg.ClipRect = new Rect(0, 0, 1, 1);
            animateBar = true;
        }

        void UpdateProgressBar()
        {
            if (!animateBar)
            {
                return;
            }

            timer += Time.deltaTime;
            // f is the remaining share: with maxTime 2 and timer 0.5, f is 0.75 and the clip shows
            // three quarters of the bar. At 0 or below it is held at 0 and the animation stops,
            // leaving the bar empty.
            float f = (maxTime - timer) / maxTime;
            if (f <= 0)
            {
                f = 0;
                animateBar = false;
            }

            ProgressBg.ClipRect = new Rect(0, 0, f, 1);
        }

        public void RestoreProgressBar()
        {
            // Refills the bar but leaves animateBar as it is, so a running animation clips the bar
            // again on the next Update.
            ProgressBg.ClipRect = new Rect(0, 0, 1, 1);
            progressTime = 0;
            delta = 0;
            progressPosition = 1f;
        }
        
        
        private void ChangeTwitchAction()
        {

            // Cycles 0, 1, 2, 0 and shows only the selected slot's title and active background.
            displayedAction++;
            if (displayedAction > 2) displayedAction = 0;

            for (int i = 0; i < 3; i++)
            {
                if (i == displayedAction)
                {
                    TwitchActionTitleGO[i].SetActive(true);
                }
                else
                {
                    TwitchActionTitleGO[i].SetActive(false);
                }
                
                if (i == displayedAction)
                {
                    TwitchActiveBg[i].SetActive(true);
                }
                else
                {
                    TwitchActiveBg[i].SetActive(false);
                }
                
            }
            
        }

        public void ChangeTwitchActionTo(int index)
        {
            Debug.Log("ChangeTwitchActionTo=" + index);
            for (int i = 0; i < 3; i++)
            {
                // Turns on the given slot's background without switching the others off;
                // DisableActiveBg clears all three. An index outside 0 to 2 matches nothing.
                if (i == index)
                {
                    TwitchActiveBg[i].SetActive(true);
                }
            }
        }

        public void Destroy()
        {
            if (!IsInit) return;

            // The panel's own object goes first; then the cached children are destroyed and the
            // text references nulled, so SetActionTitle and UpdateProgress skip their work.
            GOManager.Destroy(this.gameObject);

            GOManager.Destroy(TwitchDisconectLogo);
            GOManager.Destroy(TwitchVoteLogo);
            GOManager.Destroy(TwitchPlayLogo);

            GOManager.Destroy(TwitchInfoGO);

            for (int i = 0; i < 3; i++)
            {
                GOManager.Destroy(TwitchActionTitleGO[i]);
                GOManager.Destroy(TwitchActionProgressGO[i]);
                GOManager.Destroy(TwitchActiveBg[i]);

                TwitchActionTitle[i] = null;
                TwitchActionTitleShadow[i] = null;
                
                TwitchActionProgressTitle[i] = null;
                TwitchActionProgressTitleShadow[i] = null;
            }

            TwitchInfo = null;
            ProgressBg = null;

            IsInit = false;
            IsEnable = false;
        }

        public void UpdateTwitchInfo(string message)
        {
            TwitchInfo.text = Lang.Transl(message).ToUpper();
            TwitchInfo.Commit();
        }

        public void ShowTwitchDisconected()
        {
            TwitchPlayLogo.SetActive(false);
            TwitchVoteLogo.SetActive(false);
            TwitchDisconectLogo.SetActive(true);
        }

        public void ShowPlayActionLogo()
        {
            TwitchVoteLogo.SetActive(false);
            TwitchDisconectLogo.SetActive(false);
            TwitchPlayLogo.SetActive(true);
        }

        public void ShowVoteActionLogo()
        {
            TwitchDisconectLogo.SetActive(false);
            TwitchPlayLogo.SetActive(false);
            TwitchVoteLogo.SetActive(true);
        }

        public void DisableActiveBg()
        {
            for (int i = 0; i < 3; i++)
            {
                TwitchActiveBg[i].SetActive(false);
            }
        }

        public void SetDisconectedState()
        {
            // Uses the cached logos and info mesh with no IsInit check, so Init must have run.
            ShowTwitchDisconected();
            UpdateTwitchInfo(TWITCH_INFO_DISCONECTED);
        }

        public void SetDisabledState()
        {
            // Returns early before Init or after Destroy; otherwise it also hides every slot's
            // title, percentage and background.
            if (!IsInit) return;
            ShowTwitchDisconected();
            UpdateTwitchInfo(TWITCH_INFO_DISABLED);
            for (int i = 0; i < 3; i++)
            {
                TwitchActionTitleGO[i].SetActive(false);
                TwitchActionProgressGO[i].SetActive(false);
                TwitchActiveBg[i].SetActive(false);
            }
        }
    }
}
