/*
 * Tests the reward-video ad service, the SDK adapter and the message center with the game running
 * inside the test host EngineHost. Each test resets process-wide state with TestWorld.Fresh or
 * Boot, then drives time with EngineHost.Frame and Advance. Results are checked in two places:
 * logs filled by game callbacks, and the SDK call strings recorded in EngineHost.SdkCalls. Record,
 * Loads and Events turn those into lists that are easy to compare, so the order and session ids of
 * ad events can be asserted as plain strings.
 */
#define DLIF_OHY
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using DORLABEX.Advertisement;
using DORLABEX.OhayooAdapter;
using DORLABEX.Saving;
using Mowing.DataTemplate;
using Mowing.Msg;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Subscribes one logger to each of the four reward-video events and returns the list they
        /// share. Entries read "load N", "fail N", "show S/L" and "close V S/L", where S and L are
        /// the session ids of the show and load arguments and V is the close flag.
        /// </summary>
        static List<string> Record(AdService svc)
        {
            var log = new List<string>();
            svc.onRewardVideoStartLoad.Add((p, l) => log.Add($"load {l.sessionID}"), 3000);
            svc.onRewardVideoLoadFailed.Add((p, l, e) => log.Add($"fail {l.sessionID}"), 3000);
            svc.onRewardVideoShow.Add((p, s, l) => log.Add($"show {s.sessionID}/{l.sessionID}"), 3000);
            svc.onRewardVideoClosed.Add((v, s, l) => log.Add($"close {v} {s.sessionID}/{l.sessionID}"), 3000);
            return log;
        }

        /// <summary>
        /// Counts reward-ad load requests since the last reset by matching the prefix of each
        /// recorded SDK call.
        /// </summary>
        static int Loads() => EngineHost.SdkCalls.Count(c => c.StartsWith("RewardVideoAd.LoadRewardAd"));

        /// <summary>
        /// Returns the analytics calls in the order the SDK got them, each as the event name
        /// followed by its parameters as JSON.
        /// </summary>
        static string[] Events() => EngineHost.SdkCalls.Where(c => c.StartsWith("AppLog.OnEventV3")).ToArray();

        // After boot a reward video is loaded; show reports show, reward verify and close with paired session ids, then reloads.
        [Fact]
        public void RewardVideoShowsAndReloads()
        {
            // Boot already plays six seconds, which is long enough for the first load to be
            // cached, so exactly one load call exists before any show.
            TestWorld.Boot();
            var svc = AdService.current;
            var log = Record(svc);
            Assert.Equal(1, Loads());
            Assert.True(svc.player.IsRewardVideoReadyToShow(new ArgShowRewardVideo()).isSuccess);
            Assert.True(svc.player.ShowRewardVideo(new ArgShowRewardVideo()).isSuccess);
            // A second show straight after the first is refused while the first is playing and no
            // other video is cached.
            Assert.False(svc.player.ShowRewardVideo(new ArgShowRewardVideo()).isSuccess);
            // Five frames are enough for the show, its close with the reward flag and the
            // follow-up load to be reported. Show and close both pair show session 1 with load
            // session 1.
            EngineHost.Frame(5);
            Assert.Equal(new[] { "show 1/1", "close True 1/1", "load 2" }, log);
            // The reload started by the close has finished, so a video is ready again.
            Assert.True(svc.player.IsRewardVideoReadyToShow(new ArgShowRewardVideo()).isSuccess);
        }

        // A load is refused before init and while cached, playing or loading; load failures reload after the 3.2 s interval until one is cached.
        [Fact]
        public void RewardVideoLoadGateAndRetry()
        {
            // The service is initialised here without Host.Register or EngineHost.Boot, and load
            // and show are both refused.
            TestWorld.Fresh();
            AdService.current.Initialize();
            Assert.False(AdService.current.LoadRewardVideo(new ArgLoadRewardVideo()).isSuccess);
            Assert.False(AdService.current.player.ShowRewardVideo(new ArgShowRewardVideo()).isSuccess);

            TestWorld.Boot();
            var svc = AdService.current;
            var log = Record(svc);
            // Refused because the boot load is still cached.
            Assert.False(svc.LoadRewardVideo(new ArgLoadRewardVideo()).isSuccess);
            svc.player.ShowRewardVideo(new ArgShowRewardVideo());
            // Refused while the show is playing.
            Assert.False(svc.LoadRewardVideo(new ArgLoadRewardVideo()).isSuccess);
            // From here every SDK load reports no fill, so load 2, which the close starts, will
            // fail.
            EngineHost.SdkNoAdFill = true;
            EngineHost.Frame(3);
            Assert.Equal("load 2", log.Last());
            // Refused while load 2 is in flight, and nothing is ready to show.
            Assert.False(svc.LoadRewardVideo(new ArgLoadRewardVideo()).isSuccess);
            Assert.False(svc.player.IsRewardVideoReadyToShow(new ArgShowRewardVideo()).isSuccess);
            // After 1.1 s load 2 has reported failure. The retry waits the 3.2 s interval, so the
            // following advance produces load 3.
            EngineHost.Advance(1.1f);
            Assert.Equal(new[] { "show 1/1", "close True 1/1", "load 2", "fail 2" }, log);
            EngineHost.Advance(3.2f);
            Assert.Equal("load 3", log.Last());
            // With no-fill cleared, the next 4.4 s see load 3 fail and its retry, load 4, get
            // cached. That makes four load calls in all: the boot load and loads 2 to 4.
            EngineHost.SdkNoAdFill = false;
            EngineHost.Advance(4.4f);
            Assert.Equal(new[] { "fail 3", "load 4" }, log.Skip(5));
            Assert.Equal(4, Loads());
            Assert.True(svc.player.IsRewardVideoReadyToShow(new ArgShowRewardVideo()).isSuccess);
        }

        // Init success flips initialized and the AB test (telling onAbTestInited), flushes events queued before init in order; AutoPopup quits safely on the main thread.
        [Fact]
        public void SdkInitFlushesAnalyticsAndAntiAddictionQuits()
        {
            TestWorld.Fresh();
            // The host is registered but not booted, so events sent now are queued and none
            // reaches the SDK yet.
            Host.Register();
            bool? ab = null;
            OhayooSdkAdapter.onAbTestInited.Add(v => ab = v);
            // Parameters are given as alternating keys and values, and the recorded JSON shows the
            // integer 2 as the string "2".
            OhayooAnalysis.Event("first", "k", "v", "n", 2);
            OhayooAnalysis.Event("second");
            Assert.Empty(Events());
            EngineHost.Boot();
            // Init completes later than Boot. Two frames on, the adapter is initialized and the AB
            // flag has reached the onAbTestInited listener as true.
            Assert.False(OhayooSdkAdapter.initialized);
            EngineHost.Frame(2);
            Assert.True(OhayooSdkAdapter.initialized && OhayooSdkAdapter.IsAbTestEnabled() && ab == true);
            OhayooAnalysis.Event("third");
            Assert.Equal(new[] { "AppLog.OnEventV3 first {\"k\":\"v\",\"n\":\"2\"}", "AppLog.OnEventV3 second {}", "AppLog.OnEventV3 third {}" }, Events());

            // These coins must be in the save that is written when the anti-addiction push quits
            // the game.
            DataManager.Instance.AddPlayerCurrentCoin(33);
            var tween = new GameObject("Mover").transform.DOMove(Vector3.one * 5, 10);
            // Each push runs on a worker thread, as an SDK callback would. The push with false
            // returns true and quits nothing. The quit asked for by the push with true is carried
            // out only on the next main-thread frame, so until then the game runs and the time
            // scale is unchanged.
            Assert.True(Task.Run(() => EngineHost.SdkPushAntiAddiction(false)).Result);
            Task.Run(() => EngineHost.SdkPushAntiAddiction(true)).Wait();
            Assert.False(EngineHost.IsQuit);
            Assert.Equal(1f, Time.timeScale);
            EngineHost.Frame();
            // The quit stops running tweens, sets both the DOTween and Unity time scales to 0, and
            // saves, so gameData.sav read back holds the 33 coins.
            Assert.True(EngineHost.IsQuit);
            Assert.False(tween.IsPlaying());
            Assert.Equal((0f, 0f), (DOTween.timeScale, Time.timeScale));
            Assert.Equal(33, new SaveAdapter("gameData.sav", "00000000000000000000000000000000", false).Get<PlayerDataTemplate>("playerData").goldCoin);
        }

        // Real-name, account, device and unbind answers pass through the adapter; protocols, feedback and ad blocking reach the SDK.
        [Fact]
        public void SdkServicesGoThroughAdapter()
        {
            TestWorld.Boot();
            var got = new List<string>();
            // This first check runs before the SDK flags are set, so it reports false for both
            // verified and adult.
            OhayooSdkAdapter.CheckDeviceRealName((r, a) => got.Add($"real {r} {a}"));
            EngineHost.SdkRealNameVerified = EngineHost.SdkAdult = true;
            EngineHost.SdkAccountInfo["open_id"] = "oid";
            EngineHost.SdkAccountInfo["nickname"] = "Nick";
            EngineHost.SdkDeviceInfo["imei"] = "123";
            OhayooSdkAdapter.CheckDeviceRealName((r, a) => got.Add($"real {r} {a}"));
            OhayooSdkAdapter.QueryDevicePrivacyInfo(d => got.Add("device " + d["imei"]), null);
            OhayooSdkAdapter.QueryAccountInfo(d => got.Add("account " + d["open_id"]), null);
            // The unbind result combines the account info set above with the login, real-name and
            // adult flags, all true here.
            OhayooSdkAdapter.UnbindDouyin(u => got.Add($"unbind {u.OpenID} {u.Nickname} {u.IsLogin} {u.IsRealNameVerified} {u.IsAdult}"), null);
            OhayooSdkAdapter.CloseAccount(s => got.Add("closed"), null);
            OhayooSdkAdapter.OpenUserFeedbackView(() => got.Add("feedback"), null, null);
            OhayooSdkAdapter.CheckRealName();
            OhayooSdkAdapter.OpenUserProtocol();
            OhayooSdkAdapter.OpenPrivacyProtocol();
            OhayooSdkAdapter.OpenIdentifyProtocol();
            OhayooSdkAdapter.BlockPersonalizedAds(true);
            // One frame lets the callbacks reach their listeners. The SDK calls are compared from
            // the real-name auth call on, which drops the boot calls before it.
            EngineHost.Frame();
            Assert.Equal(new[] { "real False False", "real True True", "device 123", "account oid", "unbind oid Nick True True True", "closed", "feedback" }, got);
            Assert.Equal(new[] { "RealName.RealNameAuth", "DevKit.OpenUserProtocol", "DevKit.OpenPrivacyProtocol", "DevKit.OpenIdentifyProtocol", "MediationAd.BlockPersonalizedAds True" },
                EngineHost.SdkCalls.SkipWhile(c => c != "RealName.RealNameAuth"));
        }

        // Listeners per key with one to three args, broadcast, cached values replayed only to late listeners asking for them, removal, cache delete.
        [Fact]
        public void MsgCenterBroadcastCacheAndRemoval()
        {
            TestWorld.Fresh();
            // Plain integers cast to DataEventType serve as keys; key 9 below is never broadcast.
            DataEventType k1 = (DataEventType)1, k2 = (DataEventType)2, k3 = (DataEventType)3;
            var got = new List<string>();
            UnityAction<int> first = v => got.Add("first " + v);
            MsgCenter.AddListener(k1, first);
            // This listener reads the cache while 5 is being broadcast and sees 0, so the value is
            // stored only after the listeners have run.
            MsgCenter.AddListener<int>(k1, v => { MsgCenter.GetDataCache(k1, out int c); got.Add("seen " + c); });
            // The trailing true asks for the value to be cached.
            MsgCenter.Broadcast(k1, 5, true);
            // A listener added with true gets the cached 5 at once. The plain listener added next
            // hears nothing until the next broadcast.
            MsgCenter.AddListener<int>(k1, v => got.Add("late " + v), true);
            MsgCenter.AddListener<int>(k1, v => got.Add("plain " + v));
            MsgCenter.RemoveListener(k1, first);
            // Broadcasting 6 without the cache flag reaches the remaining listeners but leaves 5
            // cached.
            MsgCenter.Broadcast(k1, 6);
            MsgCenter.GetDataCache(k1, out int cached);
            Assert.Equal(5, cached);
            // With the cache deleted, the listener added with true gets no replay. RemoveListeners
            // then clears key 1, so the broadcast of 7 reaches no one.
            MsgCenter.DeleteDataCache(k1);
            MsgCenter.AddListener<int>(k1, v => got.Add("after delete " + v), true);
            MsgCenter.RemoveListeners(k1);
            MsgCenter.Broadcast(k1, 7);
            Assert.Equal(new[] { "first 5", "seen 0", "late 5", "seen 5", "late 6", "plain 6" }, got);

            got.Clear();
            // Two- and three-argument broadcasts also cache when their last argument is true.
            MsgCenter.Broadcast(k2, "a", 1, true);
            MsgCenter.Broadcast(k3, "b", 2, true, true);
            MsgCenter.AddListener<string, int>(k2, (a, b) => got.Add($"two {a} {b}"), true);
            MsgCenter.AddListener<string, int, bool>(k3, (a, b, c) => got.Add($"three {a} {b} {c}"), true);
            // Removing listeners does not delete the cache: after x and 9 are broadcast without
            // the flag, key 2 still holds a and 1.
            MsgCenter.RemoveListeners(k2);
            MsgCenter.Broadcast(k2, "x", 9);
            MsgCenter.Broadcast(k3, "c", 3, false, true);
            Assert.Equal(new[] { "two a 1", "three b 2 True", "three c 3 False" }, got);
            MsgCenter.GetDataCache(k2, out string s2, out int i2);
            // Reading the cache of a key that was never cached yields default values.
            MsgCenter.GetDataCache((DataEventType)9, out string none, out int zero, out bool no);
            Assert.Equal(("a", 1, null, 0, false), (s2, i2, none, zero, no));
        }
    }
}
