using System.Linq;
using Mowing.UIPanel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LogisticsTests
    {
        static GameObject Go(string path) => Host.Find(path);
        static string Text(string path) => Go(path).GetComponent<TMP_Text>().text;
        static int Stock => DataManager.Instance.GetGrassSaveUnitData().currentGrassAmount;
        static PlayerController Player => Go("GameFlowManager/Player").GetComponent<PlayerController>();

        static void BootReady()
        {
            TestWorld.Boot();
            EngineHost.Advance(1f);
        }

        // In the shed the player's stack pieces fly in one by one and the basket drains; stock, shed stacks and labels follow; leaving stops it.
        [Fact]
        public void ShedTakesThePlayersGrass()
        {
            BootReady();
            var data = DataManager.Instance.PlayerData;
            EngineHost.Tap(Go("MainScene/UIDirector/UIMainPanel/IconPanel/GrassIconBtn"));
            Assert.Equal(1000, data.grassAmount);
            Assert.True(Go("GameFlowManager/Player/GrassStack/S1").activeSelf);
            Player.transform.position = new Vector3(-8, 0, 8);
            EngineHost.Advance(0.1f);
            Player.transform.position = new Vector3(-5, 0, -5);
            EngineHost.Advance(0.7f);
            var left = data.grassAmount;
            Assert.InRange(left, 1, 999);
            EngineHost.Advance(0.5f);
            Assert.Equal(left, data.grassAmount);
            Player.transform.position = new Vector3(-8, 0, 8);
            EngineHost.Advance(2f);
            Assert.Equal(0, data.grassAmount);
            Assert.False(Go("GameFlowManager/Player/GrassStack/S1").activeSelf);
            Assert.True(Stock >= 1000);
            Assert.Equal(Stock.ToString(), Text("Shed/CapacityLabel"));
            Assert.True(Go("Shed/Stacks/S0").activeSelf && Go("Shed/Stacks/S2").activeSelf && !Go("Shed/Stacks/S9").activeSelf);
            Assert.Equal(Stock + "/5000", Text("SaveUnit/Label"));
            var scales = Enumerable.Range(0, 20).Select(_ => { EngineHost.Frame(); return Go("SaveUnit").transform.localScale.x; }).ToList();
            Assert.True(scales.Max() > scales.Min());
        }

        // The shed shows stacks up to ceil(10 * stock / 5000) (capped at the last slot), hides them from the top and hides slot 0 only when empty.
        [Fact]
        public void HouseStackProgressFollowsStock()
        {
            BootReady();
            var shed = Go("Shed").GetComponent<GrassSaveHouseUnit>();
            string Shown() => string.Concat(Enumerable.Range(0, 10).Select(i => Go("Shed/Stacks/S" + i).activeSelf ? "1" : "0"));
            DataManager.Instance.SetGrassSaveUnitAmount(1250);
            shed.RefreshGrassStack();
            Assert.Equal("1111000000", Shown());
            Assert.Equal("1250", Text("Shed/CapacityLabel"));
            DataManager.Instance.SetGrassSaveUnitAmount(400);
            shed.RefreshGrassStack();
            Assert.Equal("1100000000", Shown());
            DataManager.Instance.SetGrassSaveUnitAmount(0);
            shed.RefreshGrassStack();
            Assert.Equal("0000000000", Shown());
            DataManager.Instance.SetGrassSaveUnitAmount(4999);
            shed.RefreshGrassStack();
            Assert.Equal("1111111111", Shown());
            Assert.Equal(9, shed.stackAmount);
            DataManager.Instance.SetGrassSaveUnitAmount(9000);
            shed.RefreshGrassStack();
            Assert.Equal(9, shed.stackAmount);
            Assert.Same(Go("Shed/Stacks/S9").transform, shed.GetHeadGrassStack());
        }

        // The car loads every stack it takes from the shed, fills the unlocked pens at their own unload points in order without passing their room, and goes home after 2 s without stock.
        [Fact]
        public void GrassCarFeedsPensInOrderAndGoesHome()
        {
            BootReady();
            Go("Robot").SetActive(false);
            var car = Go("Car");
            var home = car.transform.position;
            DataManager.Instance.AddGrassSaveUnitAmount(1400, false);
            Go("BreedingUnitManager/Pen0").SendMessage("UnlockCurrentUnit");
            Go("BreedingUnitManager/Pen2").SendMessage("UnlockCurrentUnit");
            Assert.Equal(2, car.GetComponent<GrassCarCtrl>().unloadPoints.Count);
            EngineHost.Advance(8f);
            Assert.Equal(0, Stock);
            Assert.Equal(1400, TestWorld.Get<int>(car.GetComponent<GrassCarCtrl>(), "_grassAmount"));
            Assert.True((car.transform.position - home).magnitude > 1);
            var carCtrl = car.GetComponent<GrassCarCtrl>();
            for (int i = 0; i < 60 && TestWorld.Get<int>(carCtrl, "_grassAmount") > 0; i++) EngineHost.Advance(0.5f);
            var pen0 = DataManager.Instance.GetBreedingDataInfoByType(AnimalType.羊);
            var pen2 = DataManager.Instance.GetBreedingDataInfoByType(AnimalType.鹿);
            Assert.InRange(pen0.grassAmount, 900, 1000);
            Assert.InRange(pen2.grassAmount, 380, 400);
            Assert.Equal(0, DataManager.Instance.GetBreedingDataInfoByType(AnimalType.牛).grassAmount);
            Assert.Equal(0, TestWorld.Get<int>(carCtrl, "_grassAmount"));
            EngineHost.Advance(14f);
            Assert.True((car.transform.position - home).magnitude < 0.1f);
        }
            // The robot loads up to 500, drops an even third at each unload point (remainder dropped), stops home when storage is empty and restarts when grass arrives.
        [Fact]
        public void RobotSplitsLoadsAndRestarts()
        {
            BootReady();
            var robot = Go("Robot").transform;
            var home = robot.position;
            Assert.Equal("0/500", Text("Robot/Label"));
            DataManager.Instance.AddGrassSaveUnitAmount(1000, false);
            var labels = Enumerable.Range(0, 4).Select(_ => { EngineHost.Advance(5f); return Text("Robot/Label"); }).ToList();
            Assert.Equal(new[] { "500/500", "334/500", "168/500", "0/500" }, labels);
            Assert.Equal(500, Stock);
            EngineHost.Advance(40f);
            Assert.Equal(0, Stock);
            Assert.True((robot.position - home).magnitude < 0.01f);
            EngineHost.Advance(5f);
            Assert.True((robot.position - home).magnitude < 0.01f);
            DataManager.Instance.AddGrassSaveUnitAmount(100, false);
            EngineHost.Advance(10.1f);
            Assert.Equal("67/500", Text("Robot/Label"));
        }

        // The truck (NavMesh) runs the same loop: load at the shed's parking spot, each unload point in turn, back to load, home when empty.
        [Fact]
        public void TruckRunsItsLoopByNavMesh()
        {
            TestWorld.Fresh();
            DataManager.Instance.SetGrassSaveUnitAmount(700);
            var shed = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Shed")).GetComponent<GrassSaveHouseUnit>();
            var truck = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Truck")).GetComponent<GrassTruck>();
            var points = new[] { new Vector3(6, 0, 0), new Vector3(12, 0, 0) }.Select(p => new GameObject("P") { transform = { position = p } }.transform).ToList();
            Host.Set(truck, "_unloadPointList", points);
            var label = truck.transform.Find("Label").GetComponent<TMP_Text>();
            var seen = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 1200; i++)
            {
                EngineHost.Frame();
                if (seen.LastOrDefault() != label.text) seen.Add(label.text);
            }
            Assert.Equal(new[] { "0/500", "500/500", "250/500", "0/500", "200/500", "100/500", "0/500" }, seen);
            Assert.Equal(0, Stock);
            Assert.True(truck.transform.position.magnitude < 0.1f);
            Assert.NotNull(shed);
        }

        // In the scene the truck waits home until the player stores grass in the shed, then loads it.
        [Fact]
        public void TruckStartsWhenTheShedStores()
        {
            BootReady();
            Go("Robot").SetActive(false);
            EngineHost.Advance(3f);
            Assert.Equal("0/500", Text("Truck/Label"));
            EngineHost.Tap(Go("MainScene/UIDirector/UIMainPanel/IconPanel/GrassIconBtn"));
            Player.transform.position = new Vector3(-8, 0, 8);
            for (int i = 0; i < 40 && Text("Truck/Label") == "0/500"; i++) EngineHost.Advance(0.5f);
            Assert.Equal("500/500", Text("Truck/Label"));
        }

        // The HUD toggles switch hand mower and car (speeds and rotation change by the driving bonus, wheels steer, Driving flag); V2 off is Null and hides the weapons; F12 brings the hand mower; the settle panel gives the car and plays the level-up fx.
        [Fact]
        public void WeaponToggleNullF12AndSettle()
        {
            BootReady();
            var player = Player;
            var anim = Go("GameFlowManager/Player").GetComponent<Animator>();
            EngineHost.Tap(Go("MainScene/UIDirector/UIMainPanel/ActiveCarTgl"));
            Assert.True(player.IsDriving && anim.GetBool("Driving"));
            Assert.Equal(new Vector2(12, 7), TestWorld.Get<Vector2>(player, "_moveSpeedV2"));
            Assert.Equal(new Vector2(12, 7), TestWorld.Get<Vector2>(player, "_rotateSpeedV2"));
            Assert.True(Go("GameFlowManager/Player/WeaponRoot/MowingCar").activeSelf && !Go("GameFlowManager/Player/WeaponRoot/HandMower").activeSelf);
            player.CanMove = true;
            var stick = Object.FindObjectOfType<VariableJoystick>();
            stick.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = RectTransformUtility.WorldToScreenPoint(stick.GetComponentInParent<Canvas>().worldCamera, TestWorld.Get<RectTransform>(stick, "background").position) + new Vector2(200, 0) });
            EngineHost.Advance(0.1f);
            Assert.Equal(135f, Go("GameFlowManager/Player/WeaponRoot/MowingCar/WheelL").transform.eulerAngles.y, 1);
            player.CanMove = false;
            EngineHost.Tap(Go("MainScene/UIDirector/UIMainPanel/IconPanel/GoldIconBtn"));
            EngineHost.Advance(0.5f);
            EngineHost.Tap(Go("MainScene/UIDirector/UIDebugPanel/Root/BgRoot/SwitchWeaponModeTgl"));
            EngineHost.Tap(Go("MainScene/UIDirector/UIDebugPanel/Root/BgRoot/SwitchWeaponModeTgl"));
            Assert.False(player.IsDriving || anim.GetBool("Driving"));
            Assert.Equal(new Vector2(5, 3), TestWorld.Get<Vector2>(player, "_moveSpeedV2"));
            EngineHost.Tap(Go("MainScene/UIDirector/UIMainPanelV2/ActiveCarTgl"));
            EngineHost.Tap(Go("MainScene/UIDirector/UIMainPanelV2/ActiveCarTgl"));
            Assert.False(Go("GameFlowManager/Player/WeaponRoot/MowingCar").activeSelf || Go("GameFlowManager/Player/WeaponRoot/HandMower").activeSelf);
            EngineHost.PressKey(KeyCode.F12);
            EngineHost.Frame();
            Assert.True(Go("GameFlowManager/Player/WeaponRoot/HandMower").activeSelf);
            Assert.Equal(WeaponType.手持, player.CurrentWeaponState);
            Go("MainScene/UIDirector/UIMainPanel").SendMessage("SetCarTglActive", true);
            EngineHost.Frame();
            EngineHost.Tap(Go("MainScene/UIDirector/CommonRoot/UISettlePanel/Popup/Panel/GetCarBtn"));
            Assert.True(player.IsDriving);
            Assert.True(Go("GameFlowManager/Player/LevelUpFx").GetComponent<ParticleSystem>().isPlaying);
            // A weapon of the current type is switched to as well, without a second driving bonus.
            Go("GameFlowManager/Player/WeaponRoot/HandMower").GetComponent<WeaponController>().m_WeaponType = WeaponType.载具;
            GlobalEvent.switchPlayerWeapon.Emit(WeaponName.割草机);
            Assert.True(Go("GameFlowManager/Player/WeaponRoot/HandMower").activeSelf && !Go("GameFlowManager/Player/WeaponRoot/MowingCar").activeSelf);
            Assert.Equal(new Vector2(12, 7), TestWorld.Get<Vector2>(player, "_moveSpeedV2"));
        }
            // A pen with 700 of 1000 grass gets one deposit of 300 from a car carrying 1000; the rest goes back to storage on quit.
        [Fact]
        public void CarUnloadsOnlyThePensRoomAndRecyclesOnQuit()
        {
            BootReady();
            Go("Robot").SetActive(false);
            var car = Go("Car").GetComponent<GrassCarCtrl>();
            DataManager.Instance.GetBreedingDataInfoByType(AnimalType.羊).grassAmount = 700;
            DataManager.Instance.AddGrassSaveUnitAmount(1000, false);
            Go("BreedingUnitManager/Pen0").SendMessage("UnlockCurrentUnit");
            for (int i = 0; i < 80 && TestWorld.Get<int>(car, "_grassAmount") != 700; i++) EngineHost.Advance(0.25f);
            Assert.Equal(700, TestWorld.Get<int>(car, "_grassAmount"));
            Assert.InRange(DataManager.Instance.GetBreedingDataInfoByType(AnimalType.羊).grassAmount, 960, 1000);

            // New stock (the robot takes 500 of it) fills only the five stacks above the one still shown; a pen unlocked meanwhile leaves the loading alone.
            DataManager.Instance.AddGrassSaveUnitAmount(3500, false);
            for (int i = 0; i < 100 && TestWorld.Get<GrassCarCtrl.WorkingStatus>(car, "_currentStatus") != GrassCarCtrl.WorkingStatus.Loading; i++) EngineHost.Advance(0.1f);
            Go("BreedingUnitManager/Pen2").SendMessage("UnlockCurrentUnit");
            Assert.Equal(GrassCarCtrl.WorkingStatus.Loading, TestWorld.Get<GrassCarCtrl.WorkingStatus>(car, "_currentStatus"));
            EngineHost.Advance(3f);
            var carried = TestWorld.Get<int>(car, "_grassAmount");
            Assert.Equal(3200, carried);
            var house = DataManager.Instance.GetGrassSaveUnitData();
            var stock = house.currentGrassAmount;
            EngineHost.Quit();
            Assert.Equal(stock + carried, house.currentGrassAmount);
        }
    }
}
