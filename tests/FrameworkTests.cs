using System.Collections.Generic;
using DORLABEX.EventDispacher;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Obj = UnityEngine.Object;

namespace Tests
{
    public class FrameworkTests
    {
        // Signals: an unassigned GlobalEvent field works; higher prior first, equal in order added; a duplicate is refused; one added during Emit waits for the next Emit.
        [Fact]
        public void SignalPriorityDuplicatesAndAddDuringEmit()
        {
            TestWorld.Fresh();
            var calls = new List<string>();
            SignalHandler<int> late = v => calls.Add("late" + v);
            SignalHandler<int> low = v => calls.Add("low" + v);
            SignalHandler<int> adder = v => { calls.Add("adder" + v); if (v == 1) Assert.Equal(InsertReceiverResult.Pending, GlobalEvent.onPlayerGetCoin.Add(late, 99)); };
            Assert.Equal(InsertReceiverResult.Success, GlobalEvent.onPlayerGetCoin.Add(low, 1));
            Assert.Equal(InsertReceiverResult.Success, GlobalEvent.onPlayerGetCoin.Add(adder, 5));
            Assert.Equal(InsertReceiverResult.Success, GlobalEvent.onPlayerGetCoin.Add(v => calls.Add("low2" + v), 1));
            Assert.Equal(InsertReceiverResult.Duplicated, GlobalEvent.onPlayerGetCoin.Add(low, 7));
            GlobalEvent.onPlayerGetCoin.Emit(1);
            Assert.Equal(new[] { "adder1", "low1", "low21" }, calls);
            calls.Clear();
            GlobalEvent.onPlayerGetCoin.Emit(2);
            Assert.Equal(new[] { "late2", "adder2", "low2", "low22" }, calls);
        }

        // MBSingleton: the boot objects outlive the scene change, a second instance removes itself, and no new one is made while the game quits.
        [Fact]
        public void SingletonAcrossScenesAndQuit()
        {
            TestWorld.Boot();
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            var game = GameManager.Instance;
            Assert.Equal("GameManager", game.name);
            Assert.Same(game, Obj.FindObjectOfType<GameManager>());
            var second = new GameObject("Second").AddComponent<GameManager>();
            EngineHost.Frame();
            Assert.True(second == null);
            Assert.Same(game, GameManager.Instance);
            var data = DataManager.Instance;
            EngineHost.Quit();
            Assert.True(data == null);
            Assert.True(DataManager.Instance == null);
        }
    }
}
