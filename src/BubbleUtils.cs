/*
 * Helpers for a grid of bubbles laid out in offset rows: the cells next to a given cell, how two
 * bubble colours combine, and the highest destroy generation in a list. None of them keeps state,
 * so they can be called in any order.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BubbleUtils {

	/// <summary>
	/// Each entry is Vector2(row, column), with x holding the row. Even rows reach the column to
	/// the left and the same column in the rows above and below; odd rows reach the same column and
	/// the one to the right. Example: row 2, column 3 gives (2,2), (2,4), (1,2), (1,3), (3,2),
	/// (3,3). Columns are kept inside the row width, but the rows below are added without checking
	/// the row count, so entries can lie past the last row.
	/// </summary>
	public static List<Vector2> getNeighborsCoordinates(int numberString, int numberColumn) {
		List<Vector2> res = new List<Vector2>();

		// левые
		if(numberColumn != 0) {
			res.Add(new Vector2(numberString, numberColumn - 1));
		}

		// правые
		if(numberColumn != GameScreenConsts.CountBubblesInString - 1) {
			res.Add(new Vector2(numberString, numberColumn + 1));
		}

		// верхние
		if(numberString != 0) {
			// At the edge column only one cell above exists: column 0 on an even row, or the last
			// column on an odd row.
			if(numberString % 2 == 0 && numberColumn == 0) {
				res.Add(new Vector2(numberString - 1, numberColumn));
			} else if(numberString % 2 == 0 && numberColumn != 0) {
				res.Add(new Vector2(numberString - 1, numberColumn - 1));
				res.Add(new Vector2(numberString - 1, numberColumn));
			} else if(numberString % 2 != 0 && numberColumn != GameScreenConsts.CountBubblesInString - 1) {
				res.Add(new Vector2(numberString - 1, numberColumn));
				res.Add(new Vector2(numberString - 1, numberColumn + 1));
			} else {
				res.Add(new Vector2(numberString - 1, numberColumn));
			}
		}

		// нижние
		if(numberString % 2 == 0 && numberColumn == 0) {
			res.Add(new Vector2(numberString + 1, numberColumn));
		} else if(numberString % 2 == 0 && numberColumn != 0) {
			res.Add(new Vector2(numberString + 1, numberColumn - 1));
			res.Add(new Vector2(numberString + 1, numberColumn));
		} else if(numberString % 2 != 0 && numberColumn != GameScreenConsts.CountBubblesInString - 1) {
			res.Add(new Vector2(numberString + 1, numberColumn));
			res.Add(new Vector2(numberString + 1, numberColumn + 1));
		} else {
			res.Add(new Vector2(numberString + 1, numberColumn));
		}

		return res;
	}

	/// <summary>
	/// Returns the colour the pair reacts as. Universal takes the other colour, so Universal with
	/// Red gives Red and Universal with Universal gives Universal. Equal colours give that colour,
	/// and any other pair gives Nonreacting.
	/// </summary>
	public static Bubble.ColorBubble checkCompatibility(Bubble.ColorBubble oneColor, Bubble.ColorBubble twoColor) {
		if(oneColor == Bubble.ColorBubble.Universal) {
			return twoColor;
		} else if(twoColor == Bubble.ColorBubble.Universal) {
			return oneColor;
		} else if(oneColor == twoColor) {
			return oneColor;
		} else {
			return Bubble.ColorBubble.Nonreacting;
		}
	}

	/// <summary>
	/// Starts from 0, so an empty list, or one where every generation is 0 or less, returns 0.
	/// </summary>
	public static int getMaxGeneration(List<Bubble> forDestroy) {
		int max = 0;

		foreach(var bubble in forDestroy) {
			if(max < bubble.getDestroyGeneration()) {
				max = bubble.getDestroyGeneration();
			}
		}

		return max;
	}
}
