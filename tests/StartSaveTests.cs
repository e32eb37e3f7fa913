/*
 * Tests start-up, the save triggers and the save APIs against a game run by the test host. The
 * first test follows boot from SDK init through the scene switch to the grass fields. The next two
 * check what reaches gameData.sav and when, including across a quit and restart. The last three
 * use SaveData, SaveAdapter and GameDataVisitor directly. Hud reads HUD labels by their full scene
 * path. OnDisk opens the save file afresh with Pwd, so each check sees what is on disk rather than
 * DataManager's memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORLABEX.OhayooAdapter;
using DORLABEX.Saving;
using Mowing;
using Mowing.DataTemplate;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartSaveTests
    {
        /// <summary>
        /// The password for every SaveAdapter and SaveData here. It must match the game's password
        /// for gameData.sav, because OnDisk reads that file with it.
        /// </summary>
        const string Pwd = "00000000000000000000000000000000";

        static string Text(string path) => Host.Find(path).GetComponent<TMP_Text>().text;

        /// <summary>
        /// "level" is read from UIMainPanelV2, "coins" from UIMainPanel, and any other name from
        /// the grass label in UIMainPanel.
        /// </summary>
        static string Hud(string name) => Text(name == "level" ? "MainScene/UIDirector/UIMainPanelV2/LevelBar/LevelProgressTxt"
            : name == "coins" ? "MainScene/UIDirector/UIMainPanel/IconPanel/CoinTotal/TxtCoinTotal" : "MainScene/UIDirector/UIMainPanel/IconPanel/GrassBar/TxtGrassTotal");

        static PlayerDataTemplate OnDisk(string file = "gameData.sav") => new SaveAdapter(file, Pwd, false).Get<PlayerDataTemplate>("playerData");

        // SDK up before scene 0, GameManager settings, ads started, scene 1 after 5 s, encrypted save, configs, grass fields and HUD.
        [Fact]
        public void BootInitialisesSdkSaveAndScene()
        {
            // Fresh returns the new data folder, which is used below to read the raw save file.
            var data = TestWorld.Fresh();
            Host.Register();
            int inits = 0;
            OhayooSdkAdapter.onInitSuccess.Add(() => inits++);
            EngineHost.Boot();
            // The first two SDK calls must be the AB-config listener registration and then core
            // init, before any other SDK work.
            Assert.StartsWith("AppLog.Android_registerAbConfigGetListener,LGSDKCore.Init", string.Join(",", EngineHost.SdkCalls));
            // 4.9 s stays below the scene switch, which happens within the next 0.2 s. This lets
            // init, the settings and the first ad load be checked while scene 0 is still active.
            EngineHost.Advance(4.9f);
            Assert.Equal(1, inits);
            Assert.True(OhayooSdkAdapter.initialized);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(60, Application.targetFrameRate);
            Assert.False(Input.multiTouchEnabled);
            Assert.NotNull(ByteDance.Union.LGAbsRealName.GlobalAntiAddictionCallback);
            Assert.True(DORLABEX.Advertisement.AdService.current.isInitialized);
            Assert.Contains(EngineHost.SdkCalls, c => c.StartsWith("RewardVideoAd.LoadRewardAd"));
            EngineHost.Advance(0.2f);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            // The raw bytes must not contain the text playerData, yet OnDisk decrypts the file and
            // finds level 1.
            var file = File.ReadAllBytes(Path.Combine(data, "gameData.sav"));
            Assert.DoesNotContain("playerData", System.Text.Encoding.UTF8.GetString(file));
            Assert.Equal(1, OnDisk().playerLevel);
            var dm = DataManager.Instance;
            Assert.True(dm.grassConfig != null && dm.gameSettingConfig != null && dm.grassSaveUnitConfig != null && dm.farmHouseUnitConfig != null);
            // Ten more seconds let GroundManager finish building, after which three GrassManager
            // objects exist and the HUD shows the starting values.
            EngineHost.Advance(10f);
            Assert.True(GroundManager.isCreated);
            Assert.False(GroundManager.isCreating);
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<GrassManager>().Length);
            Assert.Equal(("0", "0", "Level 1"), (Hud("coins"), Hud("grass"), Hud("level")));
        }

        // Quit saves (the car's load back into the shed) and the next start shows the same coins, grass, shed stock and pens.
        [Fact]
        public void QuitAndRestartKeepsProgress()
        {
            var data = TestWorld.Fresh();
            // The test boots into the folder Fresh returned, so the restart below reads the same
            // save.
            TestWorld.Boot(data);
            EngineHost.Advance(10f);
            var dm = DataManager.Instance;
            dm.AddPlayerCurrentCoin(1234);
            dm.AddPlayerCurrentGrass(56);
            dm.AddGrassSaveUnitAmount(300, false);
            dm.SetBreedingUnlockByType(AnimalType.羊);
            var car = UnityEngine.Object.FindObjectOfType<GrassCarCtrl>();
            // The test waits up to 1200 frames for the car to carry grass, since the quit must be
            // shown moving a non-zero load into the shed.
            for (int i = 0; i < 1200 && TestWorld.Get<int>(car, "_grassAmount") == 0; i++) EngineHost.Frame();
            int carLoad = TestWorld.Get<int>(car, "_grassAmount");
            Assert.True(carLoad > 0);
            // Shed amount and pen state are taken after the car is loaded, so after restart the
            // shed must hold exactly shed plus carLoad.
            int shed = dm.GetGrassSaveUnitData().currentGrassAmount;
            var pen = dm.GetBreedingDataInfoByType(AnimalType.羊);
            var penBefore = (pen.isUnlock, pen.animalCount, pen.grassAmount, pen.goldCoinAmount);
            // Boot calls Fresh again, which resets every static but keeps the folder. Everything
            // read after the restart therefore comes from the file written by this quit.
            EngineHost.Quit();
            Assert.True(EngineHost.IsQuit);

            TestWorld.Boot(data);
            dm = DataManager.Instance;
            Assert.Equal((1234, 56), (dm.PlayerData.goldCoin, dm.PlayerData.grassAmount));
            Assert.Equal(("1234", "56"), (Hud("coins"), Hud("grass")));
            Assert.Equal(shed + carLoad, dm.GetGrassSaveUnitData().currentGrassAmount);
            pen = dm.GetBreedingDataInfoByType(AnimalType.羊);
            Assert.Equal(penBefore, (pen.isUnlock, pen.animalCount, pen.grassAmount, pen.goldCoinAmount));
            // Only the unlocked pen type changes; 牛 stays locked.
            Assert.False(dm.GetBreedingUnlockStateByType(AnimalType.牛));
        }

        // Pause, focus loss and DataManager's destroy each write the save; a damaged file is deleted with a warning and play starts fresh.
        [Fact]
        public void SaveTriggersAndDamagedFile()
        {
            var data = TestWorld.Fresh();
            TestWorld.Boot(data);
            var dm = DataManager.Instance;
            dm.AddPlayerCurrentCoin(10);
            // Adding coins changes memory only, so the file still holds the 0 written at boot.
            // Resuming from pause (false) does not save.
            Assert.Equal(0, OnDisk().goldCoin);
            EngineHost.SetPause(false);
            Assert.Equal(0, OnDisk().goldCoin);
            // Pausing saves, so 10 reaches the file. Gaining focus does not save, but losing focus
            // does, which gives 15.
            EngineHost.SetPause(true);
            Assert.Equal(10, OnDisk().goldCoin);
            dm.AddPlayerCurrentCoin(5);
            EngineHost.SetFocus(true);
            Assert.Equal(10, OnDisk().goldCoin);
            EngineHost.SetFocus(false);
            Assert.Equal(15, OnDisk().goldCoin);
            dm.AddPlayerCurrentCoin(5);
            // Destroy completes at the end of the frame, and DataManager's destroy handling then
            // writes 20.
            UnityEngine.Object.Destroy(dm.gameObject);
            EngineHost.Frame();
            Assert.Equal(20, OnDisk().goldCoin);

            // The save is overwritten with text that cannot be read back. The next boot logs a
            // warning, starts at 0 coins and writes a new file that also holds 0.
            File.WriteAllText(Path.Combine(data, "gameData.sav"), "{\"playerData\": broken");
            TestWorld.Boot(data);
            Assert.Contains("[Warning] Load sav failed.", EngineHost.Log);
            Assert.Equal(0, DataManager.Instance.PlayerData.goldCoin);
            Assert.Equal(0, OnDisk().goldCoin);
        }

        // SaveData caches each key once (OrDefault's default only on the first load), Query/Exists/Remove, Clear and Delete.
        [Fact]
        public void SaveDataCacheRules()
        {
            var data = TestWorld.Fresh();
            // Each property reads its key once and then serves the cached value. With no file,
            // every key starts missing.
            var sd = new SaveData("s.sav", Pwd, true);
            Assert.Null(sd.playerData);
            // playerData was already read as null on the line above, so the default passed here is
            // not used and null comes back.
            Assert.Null(sd.playerDataOrDefault(new PlayerDataTemplate()));
            var car = new GrassCarDataTemplate { carLevel = 4 };
            // The first OrDefault call caches the given object and the second returns that same
            // object. It is not stored as a key, so Exists stays false.
            Assert.Same(car, sd.grassCarDataOrDefault(car));
            Assert.Same(car, sd.grassCarDataOrDefault(new GrassCarDataTemplate()));
            Assert.False(sd.grassCarDataExists());
            Assert.False(sd.isInitQuery(out _));
            Assert.False(sd.isInit);

            // SetAmount(7) after the assignment is seen through the cache, by Exists and Query.
            // The adapter, and the file written by Flush, still give 0.
            sd.isInit = true;
            sd.grassHouseData = new GrassHouseDataTemplate();
            sd.grassHouseData.SetAmount(7);
            Assert.True(sd.isInitExists() && sd.grassHouseDataQuery(out var house) && house.currentGrassAmount == 7);
            Assert.Equal(0, sd.adapter.Get<GrassHouseDataTemplate>("grassHouseData").currentGrassAmount);
            sd.Flush();
            Assert.True(new SaveData("s.sav", Pwd, true).grassHouseDataQuery(out var fresh));
            Assert.Equal(0, fresh.currentGrassAmount);

            // A value set directly on the adapter is found by Exists and loaded by Query. Query
            // caches it, so the property then returns the same instance.
            sd.adapter.Set("breedingData", new BreedingDataTemplate());
            Assert.True(sd.breedingDataExists());
            Assert.True(sd.breedingDataQuery(out var breeding) && breeding != null);
            Assert.Same(breeding, sd.breedingData);
            // Remove drops both the stored key and the cached value.
            sd.grassHouseDataRemove();
            Assert.False(sd.grassHouseDataExists() || sd.grassHouseDataQuery(out _));
            Assert.Null(sd.grassHouseData);

            // Clear empties stored keys and cached values. Delete removes the file and the cache,
            // and a later Flush writes no file.
            sd.Clear();
            Assert.False(sd.isInitExists());
            Assert.False(sd.isInit);
            sd.playerData = new PlayerDataTemplate();
            sd.Delete();
            Assert.False(File.Exists(Path.Combine(data, "s.sav")));
            Assert.Null(sd.playerData);
            sd.isInit = true;
            sd.Flush();
            Assert.False(File.Exists(Path.Combine(data, "s.sav")));
        }

        // SaveAdapter keys (integer types map to their text, enums and other value types and objects refused) and type errors.
        [Fact]
        public void SaveAdapterKeyAndTypeRules()
        {
            TestWorld.Fresh();
            // The third argument decides how a wrong type reads back. With true, a mismatch gives
            // the fallback, null or false. With false, it throws InvalidCastException.
            var lax = new SaveAdapter("k.sav", Pwd, true);
            lax.Set("42", 1.5f);
            // int, long, short and ulong keys find the entry stored under their decimal text "42".
            // Byte and double keys are invalid, and enums and other objects are refused with their
            // own messages.
            Assert.True(lax.HasKey(42) && lax.HasKey(42L) && lax.HasKey((short)42) && lax.HasKey((ulong)42));
            Assert.Contains("Enum key", Assert.ThrowsAny<Exception>(() => lax.HasKey(AnimalType.羊)).Message);
            Assert.Contains("Invalid key", Assert.ThrowsAny<Exception>(() => lax.HasKey((byte)42)).Message);
            Assert.Contains("Invalid key", Assert.ThrowsAny<Exception>(() => lax.HasKey(42.0)).Message);
            Assert.Contains("Unsupport", Assert.ThrowsAny<Exception>(() => lax.HasKey(new object())).Message);
            // The float under "42" is not a string, so the lax reads give the fallback, null or
            // false. Only a missing key throws.
            Assert.Equal("fb", lax.Get("42", "fb"));
            Assert.Null(lax.Get<string>("42"));
            Assert.False(lax.TryGet<string>("42", out _));
            Assert.Throws<KeyNotFoundException>(() => lax.Get<string>("none"));
            Assert.Equal(1.5f, lax.Get<float>("42"));
            // Remove also accepts the integer form of the key.
            lax.Remove(42);
            Assert.False(lax.HasKey("42"));

            var strict = new SaveAdapter("k.sav", Pwd, false);
            strict.Set("s", 3);
            Assert.Throws<InvalidCastException>(() => strict.Get("s", "fb"));
            Assert.Throws<InvalidCastException>(() => strict.TryGet<string>("s", out _));
            // A missing key is not a type error, so TryGet returns false even in strict mode.
            Assert.False(strict.TryGet<int>("none", out _));
        }

        // The data visitor reads a key of the running game's save into its typed field, writes it back and flushes; a miss leaves the fields.
        [Fact]
        public void DataVisitorReadsAndWritesRunningSave()
        {
            TestWorld.Boot();
            DataManager.Instance.AddPlayerCurrentCoin(7);
            // SaveToLocal writes the 7 coins so the visitor, which reads the running game's save,
            // can see them.
            DataManager.Instance.SaveToLocal();
            // Built with true the visitor list holds exactly one entry; built with false it is
            // empty.
            var v = new GameDataVisitor(true).visitors.Single();
            Assert.Empty(new GameDataVisitor(false).visitors);
            v.TargetDataKey = DataTemplateSaveKey.playerData;
            // GetData loads the selected key into the field for its type and records the container
            // kind, so playerData lands in m_PlayerInfoData as UserInfo.
            v.GetData();
            Assert.Equal(GameDataVisitor.DataVisitor.DataContainerType.UserInfo, v.m_CurrentDataType);
            Assert.Equal(7, v.m_PlayerInfoData.goldCoin);
            v.m_PlayerInfoData.goldCoin = 99;
            // SetData writes the edited field back and flushes, so the file shows 99 coins.
            v.SetData();
            Assert.Equal(99, OnDisk().goldCoin);

            // Once the key is removed from the running save, GetData still picks the UserInfo
            // container. It leaves m_GrassCarData null and writes a notice into _boxInfo.
            DataManager.Instance.GetSaveData().grassCarDataRemove();
            v.TargetDataKey = DataTemplateSaveKey.grassCarData;
            v.GetData();
            Assert.Equal(GameDataVisitor.DataVisitor.DataContainerType.UserInfo, v.m_CurrentDataType);
            Assert.Null(v.m_GrassCarData);
            Assert.Contains("未加载", TestWorld.Get<string>(v, "_boxInfo"));
            // isInit is a bool key, so it is read into m_BoolData under the Bool container.
            v.TargetDataKey = DataTemplateSaveKey.isInit;
            v.GetData();
            Assert.True(v.m_BoolData);
            Assert.Equal(GameDataVisitor.DataVisitor.DataContainerType.Bool, v.m_CurrentDataType);
        }
    }
}
