// Stand-in for the ad SDK (Together.TGSDK), which is not rebuilt: no ad is shown. Because the game assigns
// its preload callbacks after PreloadAd, it answers on a later frame: a preload reports its ads loaded,
// and a full-screen ad succeeds, then closes with the reward granted. A banner scene (one given a banner
// config) can show once preloaded and stays in ShownBanners until closed. Sent records every call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        public static Action<string> PreloadAdSuccessCallback, PreloadAdFailedCallback, AwardVideoLoadedCallback,
            InterstitialVideoLoadedCallback, InterstitialLoadedCallback;
        public static Action<string, string> AdShowSuccessCallback, AdClickCallback;
        public static Action<string, string, string> AdShowFailedCallback;
        public static Action<string, string, bool> AdCloseCallback;

        public static readonly List<string> Sent = new List<string>();
        public static readonly HashSet<string> ShownBanners = new HashSet<string>();
        static readonly HashSet<string> _banners = new HashSet<string>();
        static bool _preloaded;
        static Answerer _answerer;

        public static void Initialize(string appId) { Record("Initialize " + appId); }

        public static void PreloadAd()
        {
            Record("PreloadAd");
            Later(() =>
            {
                _preloaded = true;
                foreach (Action<string> c in new[] { PreloadAdSuccessCallback, AwardVideoLoadedCallback, InterstitialVideoLoadedCallback, InterstitialLoadedCallback })
                {
                    if (c != null) c(string.Empty);
                }
            });
        }

        public static void SetBannerConfig(string scene, string type, float x, float y, float width, float height, int interval)
        {
            Record("SetBannerConfig " + scene + " " + type + " " + x + " " + y + " " + width + " " + height);
            _banners.Add(scene);
        }

        public static bool CouldShowAd(string scene) { return _preloaded; }

        public static void ShowAd(string scene)
        {
            Record("ShowAd " + scene);
            if (_banners.Contains(scene))
            {
                ShownBanners.Add(scene);
                return;
            }
            Later(() =>
            {
                if (AdShowSuccessCallback != null) AdShowSuccessCallback(scene, scene);
                if (AdCloseCallback != null) AdCloseCallback(scene, scene, true);
            });
        }

        public static void CloseBanner(string scene)
        {
            Record("CloseBanner " + scene);
            ShownBanners.Remove(scene);
        }

        static void Record(string call)
        {
            Sent.Add(call);
            Debug.Log("TGSDK " + call);
        }

        static void Later(Action answer)
        {
            if (!_answerer) _answerer = new GameObject("TGSDK").AddComponent<Answerer>();
            _answerer._answers.Add(new KeyValuePair<int, Action>(World.frame, answer));
        }

        class Answerer : MonoBehaviour
        {
            internal readonly List<KeyValuePair<int, Action>> _answers = new List<KeyValuePair<int, Action>>();

            void Update()
            {
                foreach (KeyValuePair<int, Action> a in _answers.ToArray())
                {
                    if (a.Key >= World.frame) continue;
                    _answers.Remove(a);
                    a.Value();
                }
            }
        }
    }
}
