/*
 * Keeps running bubble counts for the grid: one overall total and one total per category. Callers
 * report each bubble added or removed, singly or as a list. A bubble adds one to every category
 * its getCounterTypes array lists. Every enum value starts at zero in the constructor. Counts are
 * never clamped, so removing more than was added makes them negative.
 */
using System.Collections.Generic;
using UnityEngine;

public class CounterTypes {
	public enum type {
		colorCyan,
		colorYellow,
		colorRed,
		colorGreen,
		colorOrange,
		colorBlue,
		colorPink,
		prison,
		toxic,
		stone,
		steel,
		ice,
		bat,
		doom,
		sludge,
		none
	}

	private int _overallCount;
	/// <summary>
	/// Seeded with zero for every enum value, so ++ and -- through the indexer always find the key.
	/// </summary>
	private Dictionary<CounterTypes.type, int> counters = new Dictionary<CounterTypes.type, int>();

	public CounterTypes() {
		counters[type.colorCyan] = 0;
		counters[type.colorYellow] = 0;
		counters[type.colorRed] = 0;
		counters[type.colorGreen] = 0;
		counters[type.colorOrange] = 0;
		counters[type.colorBlue] = 0;
		counters[type.colorPink] = 0;
		counters[type.prison] = 0;
		counters[type.toxic] = 0;
		counters[type.stone] = 0;
		counters[type.steel] = 0;
		counters[type.ice] = 0;
		counters[type.bat] = 0;
		counters[type.doom] = 0;
		counters[type.sludge] = 0;
		counters[type.none] = 0;
	}

	/// <summary>
	/// A bubble that lists two categories, such as a colour and prison, raises both by one. A
	/// category listed twice in the array is counted twice.
	/// </summary>
	public void addedBubbles(Bubble bubble) {
		_overallCount++;
		CounterTypes.type[] curTypes = bubble.getCounterTypes();

		foreach(CounterTypes.type curType in curTypes) {
			counters[curType]++;
		}
	}

	public void addedBubbles(List<Bubble> bubbles) {
		foreach(var bubble in bubbles) {
			addedBubbles(bubble);
		}
	}

	/// <summary>
	/// Reads the bubble's types again at removal time. The counters stay balanced only if
	/// getCounterTypes returns the same array it returned when the bubble was added.
	/// </summary>
	public void removedBubbles(Bubble bubble) {
		_overallCount--;
		CounterTypes.type[] curTypes = bubble.getCounterTypes();

		foreach(CounterTypes.type curType in curTypes) {
			counters[curType]--;
		}
	}

	public void removedBubbles(List<Bubble> bubbles) {
		foreach(var bubble in bubbles) {
			removedBubbles(bubble);
		}
	}

	/// <summary>
	/// Debug output only: logs per-category counts to the Unity console and changes nothing.
	/// </summary>
	public void showCounterState() {
		Debug.Log(type.colorCyan.ToString() + " = " + counters[type.colorCyan].ToString());
		Debug.Log(type.colorYellow.ToString() + " = " + counters[type.colorYellow].ToString());
		Debug.Log(type.colorRed.ToString() + " = " + counters[type.colorRed].ToString());
		Debug.Log(type.colorGreen.ToString() + " = " + counters[type.colorGreen].ToString());
		Debug.Log(type.colorOrange.ToString() + " = " + counters[type.colorOrange].ToString());
		Debug.Log(type.colorBlue.ToString() + " = " + counters[type.colorBlue].ToString());
		Debug.Log(type.colorPink.ToString() + " = " + counters[type.colorPink].ToString());
		Debug.Log(type.prison.ToString() + " = " + counters[type.prison].ToString());
		Debug.Log(type.toxic.ToString() + " = " + counters[type.toxic].ToString());
		Debug.Log(type.stone.ToString() + " = " + counters[type.stone].ToString());
		Debug.Log(type.steel.ToString() + " = " + counters[type.steel].ToString());
		Debug.Log(type.ice.ToString() + " = " + counters[type.ice].ToString());
		Debug.Log(type.bat.ToString() + " = " + counters[type.bat].ToString());
		Debug.Log(type.none.ToString() + " = " + counters[type.none].ToString());
	}

	public int getCount(CounterTypes.type curType) {
		return counters[curType];
	}

	/// <summary>
	/// Added calls minus removed calls, no matter how many categories each bubble lists. A bubble
	/// with an empty type array still counts here.
	/// </summary>
	public int getCountBubblesInGrid() {
		return _overallCount;
	}
}
