/*
 * Sets up audio, shop and analytics situations through the shared test base's command strings and
 * direct calls, then checks what can be observed: exposed mixer volumes, how many audio sources
 * play, the episode source's clip, the shop's price text and loader, unlock flags in PlayerPrefs
 * and the events AppsFlyer has recorded. Several tests call Start() midway as a restart and expect
 * saved PlayerPrefs to carry over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class AudioShopAnalyticsTests : GameTest
    {
        /// <summary>
        /// Reads an exposed mixer parameter; across these tests -80 stands for a muted group and 0
        /// for full volume.
        /// </summary>
        private float Mixer(string key)
        {
            float value;
            World.Audio.mixer.GetFloat(key, out value);
            return value;
        }

        private int Playing()
        {
            // Counts only sources that are playing now, so a clip that was started and then
            // stopped does not count.
            return World.Audio.sources.Count(s => s.isPlaying);
        }

        private iapmanager Shop(RuntimePlatform platform)
        {
            // The platform is set and a new MyIAPManager installed before the shop object is
            // added, so the shop starts with both; the Linux case shows that the platform alone
            // can leave prices unset. The short wait lets time pass before the component is looked
            // up.
            Application.platform = platform;
            Manager.inapManager = new MyIAPManager();
            Do("add shop iapmanager", "wait 0.1");
            return (iapmanager)World.FindComponent("iapmanager");
        }

        [Fact]
        public void TurningMusicOffSilencesTheMusicGroupOnly()
        {
            // Both settings are expected to be 1 before a test changes them.
            Assert.Equal(1, PlayerPrefs.GetInt("sound"));
            Assert.Equal(1, PlayerPrefs.GetInt("FX"));
            PlayerPrefs.SetInt("sound", 0);
            Do("call AudioManager.updateStatus");
            // Music off drives only musicVol to -80; FXVol stays at 0.
            Assert.Equal(-80f, Mixer("musicVol"));
            Assert.Equal(0f, Mixer("FXVol"));
        }

        [Fact]
        public void SettingsSurviveARestartAndMusicOffSkipsTheEpisodeMusic()
        {
            PlayerPrefs.SetInt("sound", 0);
            PlayerPrefs.SetInt("FX", 0);
            PlayerPrefs.Save();
            // Restart after saving: the stored zeros are expected to be read back and applied to
            // both mixer groups.
            Start();
            Assert.Equal(0, PlayerPrefs.GetInt("sound"));
            Assert.Equal(-80f, Mixer("musicVol"));
            Assert.Equal(-80f, Mixer("FXVol"));

            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            Assert.Contains("Scene: ep1sc1 (no controller)", Seen);
            // With music off the episode source gets no clip at all, not just a muted one.
            Assert.Null(World.Audio.episodeSource.clip);

            // Music switched on: the same episode fetches its music.
            PlayerPrefs.SetInt("sound", 1);
            Do("call AudioManager.updateStatus", "call AudioManager.prepareForEpispde ep1");
            // Assert.Same requires the very object Resources.Load returns for Audio/ep1, not
            // merely a clip of the same name.
            Assert.Same(Resources.Load<AudioClip>("Audio/ep1"), World.Audio.episodeSource.clip);
            Assert.True(World.Audio.episodeSource.isPlaying);
        }

        [Fact]
        public void EpisodeMusicIsRestartedOnlyWhenItChanges()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            World.Audio.episodeSource.Stop();
            Do("call AudioManager.playEpisodeMusic");
            // Asking again for the same episode's music does not restart a source that was stopped
            // by hand.
            Assert.False(World.Audio.episodeSource.isPlaying);

            Do("call MYGameManager.backToMain", "call MYGameManager.startNewGameForEpisodeWithName ep2");
            // A different episode swaps the clip and starts it.
            Assert.Same(Resources.Load<AudioClip>("Audio/ep2"), World.Audio.episodeSource.clip);
            Assert.True(World.Audio.episodeSource.isPlaying);
        }

        [Fact]
        public void PreparedSoundsPlayByNameAndNothingPlaysWithEffectsOff()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1");
            World.Audio.playSoundWithName("Door");
            World.Audio.playSoundWithName("Taxi drive");
            // Door and Taxi drive each start a source. Thunder leaves the count at 2, so that name
            // starts nothing in ep1, while Click brings it to 3.
            Assert.Equal(2, Playing());
            World.Audio.playSoundWithName("Thunder");
            Assert.Equal(2, Playing());
            World.Audio.playSoundWithName("Click");
            Assert.Equal(3, Playing());

            Manager.inventory.pickInventoryItemSilence("chalk");
            // Even the silent pick-up plays the pickUp source while effects are on.
            Assert.True(World.Audio.pickUp.isPlaying);

            PlayerPrefs.SetInt("FX", 0);
            Do("tap next", "call AudioManager.updateStatus");
            // The earlier pick-up sound is stopped by hand, so the zero count below reflects only
            // the requests made with effects off.
            World.Audio.pickUp.Stop();
            World.Audio.playSoundWithName("Door");
            Manager.inventory.pickInventoryItemSilence("lockpick");
            Assert.Equal(0, Playing());
            Assert.False(World.Audio.pickUp.isPlaying);
            Assert.Equal(-80f, Mixer("FXVol"));
        }

        [Fact]
        public void UnpaidPurchaseFailsAndHidesTheShopsLoader()
        {
            // No price is set and purchases are not paid, so buying episode2 fails: the loader is
            // hidden again, the price text stays empty and ep2 stays at 0.
            Do("add shop iapmanager", "wait 0.1", "call iapmanager.BuyProductID episode2");
            iapmanager shop = (iapmanager)World.FindComponent("iapmanager");
            Assert.False(shop.loader.activeSelf);
            Assert.Equal(string.Empty, shop.ep2price.text);
            Assert.Equal(0, PlayerPrefs.GetInt("ep2"));
        }

        [Fact]
        public void PricesShowOnlyWhereProductsAreConfigured()
        {
            TestStore.SetPrice(MyIAPManager.episode2, "$1.99", 1.99m, "USD");
            // A Linux player shows no price even though the test store has one. Start() then
            // begins again before the Android half, which sets the price once more.
            Assert.Equal(string.Empty, Shop(RuntimePlatform.LinuxPlayer).ep2price.text);
            Start();

            TestStore.SetPrice(MyIAPManager.episode2, "$1.99", 1.99m, "USD");
            iapmanager shop = Shop(RuntimePlatform.Android);
            Assert.Equal("$1.99", shop.ep2price.text);
            // An episode with no configured product gives an empty price string.
            Assert.Equal(string.Empty, shop.priseForEpisodeName("ep3"));

            Do("call iapmanager.BuyProductID episode2");
            // A price alone does not pay: without PayPurchases the purchase fails as in the unpaid
            // test.
            Assert.False(shop.loader.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("ep2"));
        }

        [Fact]
        public void PaidPurchaseUnlocksTheEpisodeAndIsReported()
        {
            TestStore.SetPrice(MyIAPManager.episode2, "$1.99", 1.99m, "USD");
            TestStore.PayPurchases();
            iapmanager shop = Shop(RuntimePlatform.Android);
            Do("call iapmanager.BuyProductID episode2");

            Assert.False(shop.loader.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("ep2"));
            Assert.Equal(0, PlayerPrefs.GetInt("ep3"));
            // Exactly one af_purchase event is recorded; its revenue is the decimal 1.99 written
            // as the string "1.99", and its currency is the store's USD.
            AppsFlyer.Event purchase = Assert.Single(AppsFlyer.events, e => e.name == "af_purchase");
            Assert.Equal("USD", purchase.values["af_currency"]);
            Assert.Equal("1.99", purchase.values["af_revenue"]);
        }

        [Fact]
        public void RestoreFailsOnIPhoneAndIsUnansweredElsewhere()
        {
            iapmanager shop = Shop(RuntimePlatform.Android);
            Do("call iapmanager.restore");
            // On Android, restore gets no answer, so the loader it showed stays up; on iPhone,
            // restore fails and hides it.
            Assert.True(shop.loader.activeSelf);

            Application.platform = RuntimePlatform.IPhonePlayer;
            Do("call iapmanager.restore");
            Assert.False(shop.loader.activeSelf);
        }

        [Fact]
        public void FirstVisitOfASceneIsReportedOncePerDevice()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1",
                "call MYGameManager.loadLevelName ep1sc3",
                "wait 0.1",
                "call MYGameManager.loadLevelName ep1sc1",
                "call MYGameManager.loadLevelName ep1sc3",
                "wait 0.1");
            // Two loads of ep1sc3 and two of ep1sc1 give a single event: only the first ep1sc3
            // visit is reported.
            AppsFlyer.Event visit = Assert.Single(AppsFlyer.events);
            Assert.Equal("additionalData", visit.name);
            Assert.Equal("ep1sc3", visit.values["scene_load"]);

            Start();
            Do("call AudioManager.prepareForEpispde ep1", "wait 0.1");
            Assert.Contains("Scene: ep1sc3 (ep1sc3_Controller)", Seen);
            // After the restart, the saved scene ep1sc3 loads again with its controller, yet
            // nothing is reported, since that scene was already reported on this device.
            Assert.Empty(AppsFlyer.events);
        }
    }
}
