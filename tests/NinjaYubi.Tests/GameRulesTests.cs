/*
 * Tests the game's event bus, RandomHat and DeathScreen against EngineHost, whose frames the tests
 * advance by hand with EngineHost.Frame. Build resets the engine and creates the test's objects
 * inside a registered scene as it loads. The objects therefore live in a loaded scene, just as the
 * game's own would. Parallel test runs are switched off for the assembly because each test resets
 * and reuses the same static EngineHost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Rules of the game's own code that run on the stand-in engine: the event bus, RandomHat, DeathScreen.
public class GameRulesTests
{
	/// <summary>
	/// Records the name and sender of each event it receives, in arrival order, so tests can check
	/// what was delivered and from whom.
	/// </summary>
	class Listener : DTMonoBehaviour
	{
		public List<string> Heard = new List<string>();
		public List<DTMonoBehaviour> Senders = new List<DTMonoBehaviour>();
		public override void OnEvent(DTEvent @event) { Heard.Add(@event.GetName()); Senders.Add(@event.GetSender()); }
	}

	/// <summary>
	/// The build delegate runs only when the scene loads, so the objects it creates are caught in
	/// the closure and returned. Reset comes first so that nothing from an earlier test stays in
	/// the scene.
	/// </summary>
	static T Build<T>(Func<T> build)
	{
		EngineHost.Reset();
		T result = default;
		EngineHost.RegisterScene("Test", () => result = build());
		EngineHost.LoadScene("Test");
		return result;
	}

	[Fact]
	public void DispatchedEventsReachOnlyTheListenersOfThatEventUntilRemoved()
	{
		var (sender, listener, other) = Build(() => (new GameObject("s").AddComponent<DTMonoBehaviour>(),
			new GameObject("l").AddComponent<Listener>(), new GameObject("o").AddComponent<Listener>()));
		// "Miss" is never dispatched, so the second listener must hear nothing.
		sender.AddEventListener("Hit", listener);
		sender.AddEventListener("Miss", other);

		sender.DispatchEvent("Hit");
		// After this removal the second "Hit" dispatch must not reach the listener, which leaves
		// exactly one entry in Heard.
		sender.RemoveEventListener("Hit", listener);
		sender.DispatchEvent("Hit");

		Assert.Equal(new[] { "Hit" }, listener.Heard);
		Assert.Same(sender, listener.Senders[0]);
		Assert.Empty(other.Heard);
	}

	[Fact]
	public void RandomHatGivesEachValueOncePerRoundThenRefills()
	{
		EngineHost.Reset();
		var hat = (RandomHat)ScriptableObject.CreateInstance(typeof(RandomHat));
		for (int i = 0; i < 5; i++) hat.AddValue(i);

		var round1 = new List<int>();
		// Five draws from a hat of five values empty it. Sorted, they must be 0 to 4, each exactly
		// once.
		for (int i = 0; i < 5; i++) round1.Add((int)hat.GetRandomValue());
		Assert.True(hat.IsEmpty());
		// Drawing from the empty hat refills it and draws one value, which leaves 4 of the 5
		// values inside.
		var next = (int)hat.GetRandomValue();

		round1.Sort();
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, round1);
		Assert.InRange(next, 0, 4);
		Assert.Equal(4, hat.m_HatValues.Count);

		// With refilling off, Reset fills the hat again. Five draws succeed and the sixth returns
		// null.
		hat.m_bAutoRefills = false;
		hat.Reset();
		for (int i = 0; i < 5; i++) hat.GetRandomValue();
		Assert.Null(hat.GetRandomValue());
	}

	[Fact]
	public void DeathScreenFadesOutOverItsDurationThenDispatchesItsEventOnce()
	{
		var (screen, listener) = Build(() =>
		{
			var s = new GameObject("BlackScreen").AddComponent<DeathScreen>();
			s.DeathScreenSprite = new GameObject("Sprite").AddComponent<PackedSprite>();
			s.Energie = 1;
			return (s, new GameObject("l").AddComponent<Listener>());
		});
		screen.AddEventListener("IntroEnded", listener);
		screen.EventToDispatch = "IntroEnded";
		screen.StartRegular();

		// The asserts expect a linear fade from full alpha: after 0.5 s, alpha is 0.5 and the
		// event has not fired yet.
		EngineHost.Frame(0.5f);
		float half = screen.DeathScreenSprite.renderer.material.color.a;
		Assert.Empty(listener.Heard);
		// Ten more frames of 0.1 s run well past the end of the fade. The event must still have
		// been heard exactly once, not once per frame.
		for (int i = 0; i < 10; i++) EngineHost.Frame(0.1f);

		Assert.Equal(0.5f, half, 3);
		Assert.Equal(0f, screen.DeathScreenSprite.renderer.material.color.a, 3);
		Assert.Equal(new[] { "IntroEnded" }, listener.Heard);
	}
}
