/*
 * Drives the booted farm game through walking, pen unlocks, breeding, customer sales, coin
 * collection, bar knocking and vegetable harvesting. Each test asserts on DataManager state, scene
 * objects and HUD text. Movement goes through WalkTo, which sends joystick commands to the host,
 * while time passes through EngineHost.Advance and Frame. Several tests first deactivate the
 * CustomerManager so that no sale changes animal or coin counts under them. Private fields are
 * read by name through TestWorld.Get.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Obj = UnityEngine.Object;

namespace Tests
{
    public class FarmTests
    {
        // Walks the player with the host's joystick command until it stands within 1 of the target.
        internal static void WalkTo(Vector3 target)
        {
            // At most 60 commands are sent. If the player is still 1 or more away after that, the
            // method returns without failing and leaves the next assertion to catch it.
            var player = Obj.FindObjectOfType<PlayerController>().transform;
            for (int i = 0; i < 60; i++)
            {
                var d = target - player.position;
                d.y = 0;
                if (d.magnitude < 1f) return;
                // Maps the flat world offset into stick space, undoing the 45 degree turn the
                // player applies to the stick. For example, a target along world (-1, 0, 1) gives
                // (-2, 0), which normalizes to (-1, 0).
                var stick = new Vector2(d.x - d.z, d.x + d.z).normalized;
                // The third number is capped at 0.5 and, once the player is within 2, shrinks with
                // the remaining distance (d/4), so the last steps get shorter.
                Commands.Run($"joy {stick.x:0.###} {stick.y:0.###} {Mathf.Min(0.5f, d.magnitude / 4):0.###}");
            }
        }

        /// <summary>
        /// First throws if the scene holds no pen of that type.
        /// </summary>
        static BreedingUnit Pen(AnimalType type) => Obj.FindObjectsOfType<BreedingUnit>().First(p => p.m_animalType == type);

        /// <summary>
        /// Counts the animals actually present under the pen, for comparison with the saved
        /// animalCount.
        /// </summary>
        static int Animals(BreedingUnit pen) => pen.GetComponentsInChildren<BaseAnimal>().Length;

        // The free pen's unlock button buys it; it eats, breeds to 10, colours and blinks its label; animals wander; touch-up opens the upgrade panel.
        [Fact]
        public void PenUnlocksBreedsAndOpensUpgradePanel()
        {
            TestWorld.Boot();
            var pen = Pen(AnimalType.羊);
            var data = DataManager.Instance.GetBreedingDataInfoByType(AnimalType.羊);
            // Customers are switched off so that no sale removes animals while breeding is being
            // counted.
            Obj.FindObjectOfType<CustomerManager>().gameObject.SetActive(false);
            WalkTo(pen.transform.position);
            var button = Obj.FindObjectOfType<UIFloatButton>();
            Assert.Equal("免费", TestWorld.Get<TextMeshProUGUI>(button, "_labelText").text);
            // The button is tapped through its private proxy, and half a second lets the unlock
            // finish.
            EngineHost.Tap(TestWorld.Get<DORLABEX.UI.UIButtonProxy>(button, "_button").gameObject);
            EngineHost.Advance(0.5f);
            Assert.True(data.isUnlock && pen._isUnlock);
            Assert.False(button.gameObject.activeSelf);

            var label = pen.m_grassCapacityLabel;
            // A stock of 100 grass shows a red label. After 9 s that grass has been eaten, the
            // label shows the empty message and the flock has reached 2.
            pen.AddUnitGrassAmount(100);
            Assert.Equal(Color.red, label.color);
            EngineHost.Advance(9f);
            Assert.Equal("没草了！", label.text);
            Assert.Equal(2, data.animalCount);
            var blink = label.color;
            // The empty label blinks, so its colour differs 0.4 s later.
            EngineHost.Advance(0.4f);
            Assert.NotEqual(blink, label.color);

            // With 1000 added the label turns green. After 33 s breeding has stopped at 10, the
            // label reads 700/1000 and the full marker is shown.
            pen.AddUnitGrassAmount(1000);
            Assert.Equal(Color.green, label.color);
            EngineHost.Advance(33f);
            Assert.Equal(10, data.animalCount);
            Assert.Equal(10, Animals(pen));
            Assert.Equal("700/1000", label.text);
            Assert.True(pen.m_animalFullLabel.gameObject.activeSelf);
            var before = pen.GetComponentsInChildren<BaseAnimal>().Select(a => a.transform.position).ToArray();
            EngineHost.Advance(3f);
            // At least one animal must have moved within the 3 s.
            Assert.Contains(pen.GetComponentsInChildren<BaseAnimal>().Select(a => a.transform.position), p => !before.Contains(p));

            // Walking 7 out and then back re-enters the pen, which opens the upgrade panel for
            // that type.
            WalkTo(pen.transform.position + new Vector3(0, 0, 7));
            WalkTo(pen.transform.position);
            var panel = Obj.FindObjectOfType<Mowing.UIPanel.UIUpgradefuhuaqiPanel>();
            Assert.NotNull(panel);
            Assert.Contains("羊", panel.refT_TitleDesc.text);
        }

        // Unlock rules: a pen needs level (type index + 1), shows "等级不足" below it, the coin check greys the button without spending, and a second tap while it hides spends nothing.
        [Fact]
        public void UnlockButtonFollowsLevelAndCoinsWithoutSpending()
        {
            TestWorld.Boot();
            var dm = DataManager.Instance;
            var cow = dm.GetBreedingDataInfoByType(AnimalType.牛);
            // At the starting level the cow pen cannot be unlocked.
            Assert.False(dm.CheckBreedingCanUnlockByType(cow));
            WalkTo(Pen(AnimalType.牛).transform.position);
            var button = Obj.FindObjectOfType<UIFloatButton>();
            var proxy = TestWorld.Get<DORLABEX.UI.UIButtonProxy>(button, "_button");
            Assert.Equal("等级不足", TestWorld.Get<TextMeshProUGUI>(button, "_labelText").text);
            Assert.False(proxy.button.interactable);

            dm.PlayerData.playerLevel = 2;
            dm.AddPlayerCurrentCoin(999);
            // The check passes with 999 coins against a cost of 1000, so it checks the level only.
            Assert.True(dm.CheckBreedingCanUnlockByType(cow));
            // With false, ConsumePlayerCoin only checks and does not spend: it fails at 999,
            // passes at 1000 and rejects a negative amount, and the balance stays at 1000
            // throughout.
            Assert.False(dm.ConsumePlayerCoin(1000, false));
            dm.AddPlayerCurrentCoin(1);
            Assert.True(dm.ConsumePlayerCoin(1000, false));
            Assert.False(dm.ConsumePlayerCoin(-1, false));
            Assert.Equal(1000, dm.PlayerData.goldCoin);
            // Leaving and re-entering refreshes the button, which now shows the price and is
            // enabled.
            WalkTo(Pen(AnimalType.牛).transform.position + new Vector3(0, 0, 7));
            WalkTo(Pen(AnimalType.牛).transform.position);
            Assert.Equal("花费1000", TestWorld.Get<TextMeshProUGUI>(button, "_labelText").text);
            Assert.True(proxy.button.interactable);
            Assert.Equal(1000, dm.PlayerData.goldCoin);
            EngineHost.Tap(proxy.gameObject);
            // Only the tap spends the 1000 and unlocks the pen.
            Assert.Equal(0, dm.PlayerData.goldCoin);
            Assert.True(cow.isUnlock);
            dm.AddPlayerCurrentCoin(1000);
            // The button is hiding after the unlock, so this tap neither spends coins nor unlocks
            // again.
            EngineHost.Tap(proxy.gameObject);
            Assert.Equal(1000, dm.PlayerData.goldCoin);
        }

        // With animals in a pen (here the third), customers come to its sell point, buy one each (the pen banks 800) and leave; the player collects the coins by entering.
        [Fact]
        public void CustomersBuyAnimalsAndPlayerCollectsCoins()
        {
            TestWorld.Boot();
            var pen = Pen(AnimalType.鹿);
            var data = DataManager.Instance.GetBreedingDataInfoByType(AnimalType.鹿);
            // The pen is unlocked and fed directly, without a walk. After 4.1 s exactly one
            // customer must exist.
            DataManager.Instance.SetBreedingUnlockByType(AnimalType.鹿);
            pen.AddUnitGrassAmount(1000);
            EngineHost.Advance(4.1f);
            var customer = Obj.FindObjectsOfType<BaseCustomer>().Single();
            // Waits up to 30 s, in half-second steps, for the first sale. One sale banks 800 and
            // removes one animal from both the data and the scene.
            for (int i = 0; i < 60 && data.goldCoinAmount == 0; i++) EngineHost.Advance(0.5f);
            Assert.Equal(800, data.goldCoinAmount);
            Assert.Equal(Animals(pen), data.animalCount);
            // Waits up to 40 s more for the customer to leave and be deactivated.
            for (int i = 0; i < 80 && customer.gameObject.activeSelf; i++) EngineHost.Advance(0.5f);
            Assert.False(customer.gameObject.activeSelf);

            Obj.FindObjectOfType<CustomerManager>().gameObject.SetActive(false);
            WalkTo(pen.transform.position);
            var banked = DataManager.Instance.PlayerData.goldCoin;
            // Entering the pen empties its bank at once, and the coins reach the player over the
            // next 3 s.
            Assert.Equal(0, data.goldCoinAmount);
            EngineHost.Advance(3f);
            Assert.True(DataManager.Instance.PlayerData.goldCoin - banked >= 800);

            // An animal output between a manager's Awake and Start starts one spawning run, not two.
            var copy = Obj.Instantiate(Host.Find("CustomerManager"));
            // Activating the copy runs its Awake. The private _customerPool is read once the
            // following Frame has run Start.
            copy.SetActive(true);
            GlobalEvent.onBreedingUnlock.Emit(pen);
            GlobalEvent.onAnimalOutput.Emit(AnimalType.鹿, data.animalCount);
            EngineHost.Frame();
            Assert.Single(TestWorld.Get<System.Collections.Generic.List<BaseCustomer>>(copy.GetComponent<CustomerManager>(), "_customerPool"));
        }

        // Coins of two pens collected close together fly separately and each flight pays its own pen.
        [Fact]
        public void TwoPensCollectedTogetherPayBoth()
        {
            TestWorld.Boot();
            var player = Obj.FindObjectOfType<PlayerController>().transform;
            // Each pen is unlocked and given a bank directly.
            foreach (var (type, coins) in new[] { (AnimalType.羊, 4000), (AnimalType.牛, 2400) })
            {
                DataManager.Instance.SetBreedingUnlockByType(type);
                DataManager.Instance.GetBreedingDataInfoByType(type).goldCoinAmount = coins;
            }
            foreach (var type in new[] { AnimalType.羊, AnimalType.牛 })
            {
                // Teleporting onto each pen 0.2 s apart starts both collections close together.
                // The player is then moved away from both.
                player.position = Pen(type).transform.position;
                EngineHost.Advance(0.2f);
            }
            player.position = Vector3.zero;
            EngineHost.Advance(4f);
            // 4000 + 2400 = 6400, so neither flight was lost and the player started with no coins.
            Assert.Equal(6400, DataManager.Instance.PlayerData.goldCoin);
        }

        // A resumed game with an unlocked pen holding animals shows the pen's coin label and sells one animal per sale.
        [Fact]
        public void ResumedPenSellsOneAnimalPerSale()
        {
            // Fresh returns the save folder. Both boots share it, so the second run resumes the
            // first.
            var dir = TestWorld.Fresh();
            TestWorld.Boot(dir);
            DataManager.Instance.SetBreedingUnlockByType(AnimalType.羊);
            Pen(AnimalType.羊).AddUnitGrassAmount(1000);
            Obj.FindObjectOfType<CustomerManager>().gameObject.SetActive(false);
            // Customers stay off for 12 s so the flock grows without sales before Quit ends the
            // run.
            EngineHost.Advance(12f);
            EngineHost.Quit();

            // The second boot has customers active again.
            TestWorld.Boot(dir);
            var data = DataManager.Instance.GetBreedingDataInfoByType(AnimalType.羊);
            int animals = data.animalCount;
            Assert.True(animals > 1);
            for (int i = 0; i < 60 && data.goldCoinAmount == 0; i++) EngineHost.Advance(0.5f);
            // A single sale banks 800 and removes exactly one animal, both in the data and in the
            // scene.
            Assert.Equal((800, animals - 1, animals - 1), (data.goldCoinAmount, data.animalCount, Animals(Pen(AnimalType.羊))));
            Assert.Equal("800", Obj.FindObjectOfType<UIFloatCoinStock>().GetComponentInChildren<TextMeshProUGUI>().text);
            // No exception may have been recorded during the run.
            Assert.Empty(EngineHost.Exceptions);
        }

        // The mower knocks home bars, each drops fly cash that shrinks into the HUD cash (+1); bars sink and hide, rebirth restores them; level states swap colliders.
        [Fact]
        public void BarsDropCashAndRebirth()
        {
            TestWorld.Boot();
            // These are level 1's bars, and the joystick command pushes the mower forward through
            // them.
            var bars = Obj.FindObjectsOfType<BarManager>().First(m => m.LevelId == 1).m_barGroup;
            Commands.Run("joy 0 1 1.5");
            // A bar counts as knocked when its private _isDead flag is set.
            var dead = bars.Where(b => TestWorld.Get<bool>(b, "_isDead")).ToList();
            Assert.NotEmpty(dead);
            EngineHost.Advance(1.2f);
            var cash = Obj.FindObjectsOfType<FlyCash>().Where(f => f.startMove).ToList();
            // After 1.2 s there is one moving FlyCash per knocked bar, each already shrunk below
            // scale 1.
            Assert.Equal(dead.Count, cash.Count);
            Assert.All(cash, f => Assert.True(f.transform.localScale.x < 1));
            EngineHost.Advance(3f);
            // 3 s later every cash has landed and added 1, so the HUD text equals the knocked
            // count.
            Assert.Equal(dead.Count.ToString(), Obj.FindObjectOfType<Mowing.UIPanel.UIMainPanelV2>().refCashAmount.text);
            Assert.All(dead, b => Assert.False(b.GetComponent<MeshRenderer>().enabled));
            GlobalEvent.onRebirthAllBar.Emit();
            // Rebirth re-shows every bar of the level and restores its trigger collider.
            Assert.All(bars, b => Assert.True(b.GetComponent<MeshRenderer>().enabled && b.GetComponent<Collider>().isTrigger));

            var level2 = Obj.FindObjectsOfType<BarManager>().First(m => m.LevelId == 2);
            // An inactive level turns its blocking collider on and its bar colliders off.
            // Activating the level reverses both.
            GlobalEvent.setLevelActiveState.Emit(2, false);
            Assert.True(level2.levelCollider.enabled);
            Assert.False(level2.m_barGroup[0].GetComponent<Collider>().enabled);
            GlobalEvent.setLevelActiveState.Emit(2, true);
            Assert.False(level2.levelCollider.enabled);
            Assert.True(level2.m_barGroup[0].GetComponent<Collider>().enabled);
            // Init skips a child that holds no bar.
            new GameObject("Sign").transform.SetParent(level2.transform);
            level2.Init();
            // Five bars remain, so the added Sign is not counted.
            Assert.Equal(5, level2.m_barGroup.Count);
        }
    
        // Each cut vegetable reveals the next; when all are cut they gather, fly into the HUD cash icon and raise the cash event.
        [Fact]
        public void VeggieGroupRevealsGathersAndPays()
        {
            TestWorld.Boot();
            var group = Obj.FindObjectOfType<VeggieGroup>();
            var veggies = TestWorld.Get<BaseVeggie[]>(group, "_groundVeggie");
            var spots = veggies.Select(v => v.transform.position).ToArray();
            var root = TestWorld.Get<Transform>(group, "_completeRoot");
            var paid = 0;
            // The handler counts a payment only if the root is already hidden when the cash event
            // fires.
            GlobalEvent.onCollectCash.Add(() => paid += root.gameObject.activeSelf ? 0 : 1);
            // Only the first vegetable is shown at the start.
            Assert.False(veggies[1].gameObject.activeSelf);
            for (int i = 0; i < spots.Length; i++)
            {
                WalkTo(spots[i]);
                // 0.2 s after reaching each spot, the vegetable has left the group and the next
                // one is shown, unless this was the last.
                EngineHost.Advance(0.2f);
                Assert.NotSame(group.transform, veggies[i].transform.parent);
                Assert.True(i + 1 == spots.Length || veggies[i + 1].gameObject.activeSelf);
            }
            EngineHost.Advance(1.5f);
            // 1.5 s after the last cut, every vegetable sits one level below the root, and the
            // root is shrinking.
            Assert.All(veggies, v => Assert.Same(root, v.transform.parent.parent));
            Assert.True(root.localScale.x < 1);
            EngineHost.Advance(1.5f);
            Assert.False(root.gameObject.activeSelf);
            // Another 1.5 s hides the root, by which time the cash event has fired exactly once.
            Assert.Equal(1, paid);
        }
    }
}
