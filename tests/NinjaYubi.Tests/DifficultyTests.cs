/*
 * Builds a Difficulty inside a scene registered with EngineHost and loaded through it, so the
 * component is created by the headless engine. The tests then check its weighted picks and how its
 * values scale with the round.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Difficulty: weighted picks and the scaling of weights and attack counts per round.
public class DifficultyTests
{
	static Weight W(float baseValue, float increment, float max) { return new Weight { BaseValue = baseValue, Increment = increment, MaxValue = max }; }

	static Difficulty NewDifficulty()
	{
		EngineHost.Reset();
		Difficulty d = null;
		EngineHost.RegisterScene("Test", () =>
		{
			d = new GameObject("Difficulty").AddComponent<Difficulty>();
			d.NinjaColorWeights = new List<Weight> { W(4, -2, 4), W(0, 1, 3), W(0, 0, 0) };
			// The other weight lists are set to empty lists, looked up by field name through
			// reflection.
			foreach (var name in new[] { "CombatObjectWeights", "CombatObjectStrenghtWeights", "CombatObjectDifficultyWeights", "BombWeights", "ShurikenWeights" })
				typeof(Difficulty).GetField(name).SetValue(d, new List<Weight>());
			d.MinEnemiesInARow = W(1, 1, 2);
			d.MaxEnemiesInARow = W(1, 1, 4);
			d.BaseMinAttackCount = 1; d.MinAttackCountIncrement = 1; d.MaxMinAttackCount = 3;
			d.BaseMaxAttackCount = 2; d.MaxAttackCountIncrement = 2; d.MaxMaxAttackCount = 5;
			d.BaseFightDuration = 3; d.FightDurationPerAttack = 0.5f;
		});
		EngineHost.LoadScene("Test");
		return d;
	}

	[Fact]
	public void WeightsGrowPerRoundUpToTheirMaximumAndPicksSkipZeroWeights()
	{
		var d = NewDifficulty();
		d.SetRound(0);
		for (int i = 0; i < 50; i++) Assert.Equal(0, d.GetWeightedRandomIndex(d.NinjaColorWeights));

		d.SetRound(5);
		// At round 5 the weights are 4-2*5 = -6, then 0+5 capped at 3, then 0, so index 1 is the
		// only positive weight.
		Assert.Equal(new[] { -6f, 3f, 0f }, d.NinjaColorWeights.ConvertAll(w => w.CurrentWeight));
		for (int i = 0; i < 50; i++) Assert.Equal(1, d.GetWeightedRandomIndex(d.NinjaColorWeights));
	}

	[Fact]
	public void AttackCountsEnemiesAndFightDurationFollowTheRound()
	{
		var d = NewDifficulty();
		d.ResetValues();
		d.IncrementCurrentRound();
		for (int i = 0; i < 50; i++) Assert.InRange(d.GetAttackCount(), 1, 2);
		Assert.Equal(1, d.GetEnemiesInARow());

		for (int i = 0; i < 9; i++) d.IncrementCurrentRound();
		Assert.Equal(9, d.GetCurrentRound());
		// At round 9 the minimum count is 1+9 capped at 3 and the maximum is 2+18 capped at 5.
		for (int i = 0; i < 50; i++) Assert.InRange(d.GetAttackCount(), 3, 5);
		for (int i = 0; i < 50; i++) Assert.InRange(d.GetEnemiesInARow(), 2, 4);
		Assert.Equal(4.5f, d.GetFightDuration(4));

		d.SetRound(0);
		// A decrement at round 0 leaves the round at 0.
		d.DecrementDifficulty();
		Assert.Equal(0, d.GetCurrentRound());
	}
}
