/*
 * Finds bubbles that are no longer held up, using breadth-first hop distances over the bubble grid
 * shared by reference. Anchors get distance 0: every bubble in the top row and every Stone or
 * StonePrison bubble anywhere. Their neighbours, found through the grid controller's getNeighbors,
 * get 1, then 2, and so on, level by level. Bubbles still at -1 afterwards cannot be reached and
 * are returned. Labels are never reset here, so each bubble must start at -1. recalculateEnshrined
 * relabels only the bubbles farther out than a given distance.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnshrinedBubblesController {
	/// <summary>
	/// Indexed [row][column], with null for empty cells. The loops read CountBubblesInString
	/// columns in every row.
	/// </summary>
	private List<List<Bubble>> _bubbles;
	private BubblesGridController _gridController;

	public EnshrinedBubblesController(List<List<Bubble>> bubbles, BubblesGridController gridController) {
		_bubbles = bubbles;
		_gridController = gridController;
	}

	public List<Bubble> calculateEnshrined() {
		// An empty grid returns an empty list, and this also guards the _bubbles[0] read below.
		if(_bubbles.Count == 0) {
			return new List<Bubble>();
		}

		List<Bubble> needCheck = new List<Bubble>();

		for(int i = 0; i < _bubbles[0].Count; i++) {
			if(_bubbles[0][i] != null) {
				_bubbles[0][i].enshrinedDistance = 0;
				needCheck.Add(_bubbles[0][i]);
			}
		}

		// A stone in row 0 is added to needCheck twice. This is harmless because neighbours are
		// labelled only while still -1.
		for(int i = 0; i < _bubbles.Count; i++) {
			for(int j = 0; j < GameScreenConsts.CountBubblesInString; j++) {
				if(_bubbles[i][j] != null) {
					if(_bubbles[i][j].getType() == BubbleTypes.Stone || _bubbles[i][j].getType() == BubbleTypes.StonePrison) {
						_bubbles[i][j].enshrinedDistance = 0;
						needCheck.Add(_bubbles[i][j]);
					}
				}
			}
		}

		calculateEnshrinedNeighbors(needCheck, 1);

		List<Bubble> notHaveDistance = new List<Bubble>();

		for(int i = 0; i < _bubbles.Count; i++) {
			for(int j = 0; j < GameScreenConsts.CountBubblesInString; j++) {
				if(_bubbles[i][j] != null && _bubbles[i][j].enshrinedDistance == -1) {
					notHaveDistance.Add(_bubbles[i][j]);
				}
			}
		}

		return notHaveDistance;
	}

	/// <summary>
	/// Makes one recursive call per distance level, so the recursion is as deep as the largest
	/// distance. Already-labelled neighbours, anchors included, are skipped, so each bubble keeps
	/// the first and smallest hop count that reaches it. Example: a bubble reached only through a
	/// chain of three cells below the top row gets 3.
	/// </summary>
	private void calculateEnshrinedNeighbors(List<Bubble> needCheck, int distance) {
		List<Bubble> haveResult = new List<Bubble>();

		foreach(var bubble in needCheck) {
			List<Bubble> neighbors = _gridController.getNeighbors(bubble);

			foreach(var neighbor in neighbors) {
				int dist = neighbor.enshrinedDistance;

				if(dist == -1) {
					haveResult.Add(neighbor);
					neighbor.enshrinedDistance = distance;
				}
			}
		}

		if(haveResult.Count != 0) {
			calculateEnshrinedNeighbors(haveResult, distance + 1);
		}
	}

	/// <summary>
	/// Returns -1 for an empty list, and logs an error for each bubble still at -1.
	/// </summary>
	public int getMinEnshrined(List<Bubble> bubbles) {
		int min = -1;

		foreach(var bubble in bubbles) {
			int cur = bubble.enshrinedDistance;

			if(cur == -1) {
				Debug.LogError("Enshrined -1 in list bubble");
			}

			if(min == -1 || min > cur) {
				min = cur;
			}
		}

		return min;
	}

	/// <summary>
	/// Clears every bubble farther than minEnshrined and rebuilds their distances from the labelled
	/// bubbles next to them. Example: with minEnshrined 2, bubbles at 3, 4 and beyond go back to
	/// -1, while those at 2 or less keep their labels and act as seeds. Cleared bubbles that stay
	/// at -1 have no path to an anchor and are returned.
	/// </summary>
	public List<Bubble> recalculateEnshrined(int minEnshrined) {
		List<Bubble> needCheck = new List<Bubble>();

		for(int i = 0; i < _bubbles.Count; i++) {
			for(int j = 0; j < GameScreenConsts.CountBubblesInString; j++) {
				if(_bubbles[i][j] != null && _bubbles[i][j].enshrinedDistance > minEnshrined) {
					_bubbles[i][j].enshrinedDistance = -1;
					needCheck.Add(_bubbles[i][j]);
				}
			}
		}

		// The seeds keep their current distances, and new labels are counted from those values.
		List<Bubble> withDistance = _gridController.getNeighbors(needCheck);
		calculateEnshrinedNeighbors(withDistance, needCheck);

		List<Bubble> forDestroy = new List<Bubble>();

		foreach(var bubble in needCheck) {
			if(bubble.enshrinedDistance == -1) {
				forDestroy.Add(bubble);
			}
		}

		return forDestroy;
	}

	/// <summary>
	/// Relaxes distances only inside the set it is given. A neighbour is updated when it is -1, or
	/// when going through this bubble is shorter. The next round runs with the updated bubbles as
	/// the frontier, and with only the bubbles still at -1 as the allowed set. Once a bubble is
	/// labelled it is not improved in a later round.
	/// </summary>
	private void calculateEnshrinedNeighbors(List<Bubble> needCheck, List<Bubble> notHaveDistance) {
		List<Bubble> haveResult = new List<Bubble>();

		List<Bubble> newCheck = new List<Bubble>();

		foreach(var bubble in needCheck) {
			List<Bubble> neighbors = _gridController.getNeighbors(bubble);

			foreach(var neighbor in neighbors) {
				if(!notHaveDistance.Contains(neighbor)) {
					continue;
				}

				int dist = neighbor.enshrinedDistance;

				if(dist == -1 || bubble.enshrinedDistance + 1 < dist) {
					// A neighbour reached from two frontier bubbles joins the next frontier only
					// once.
					if(!haveResult.Contains(neighbor)) {
						haveResult.Add(neighbor);
					}

					neighbor.enshrinedDistance = bubble.enshrinedDistance + 1;
				}
			}
		}

		foreach(var bubble in notHaveDistance) {
			if(bubble.enshrinedDistance == -1) {
				newCheck.Add(bubble);
			}
		}

		if(haveResult.Count != 0) {
			calculateEnshrinedNeighbors(haveResult, newCheck);
		}
	}
}
