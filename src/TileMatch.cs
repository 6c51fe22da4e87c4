/*
 * Finds match patterns on a grid of tile containers and reports the best one as a TileMatchResult.
 * MatchStill scans a band of rows: it loads them into containersToMatch, walks each horizontal run
 * of three found by FindNextHorizontalThree and ranks it through CheckHorizontalMatchesByOrder,
 * then repeats the scan vertically unless a five was already found. MatchMove instead grows runs
 * outward from the single container a tile was moved into. All checks share tempMatch, the
 * current-three lists and currentBestResult, which CreateResult copies before returning so callers
 * never receive the reused instance. CheckFiveNormalMatch and CheckTwoSpecialMatch separately test
 * a tile's four neighbours and fill that tile's tilePotentialMatch list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class TileMatch
{
	/// <summary>
	/// Rows of the current scan keyed from 0, so key 0 is the row at fromRowIndex; the scanners
	/// index it as [row][column] and take the column count from key 0.
	/// </summary>
	private Dictionary<int, List<TileContainerBase>> containersToMatch;
	/// <summary>
	/// The most recent run of three same-element containers along a row, from the left; the
	/// horizontal checks seed tempMatch from it.
	/// </summary>
	private List<TileContainerBase> currentHorizontalThree;
	private List<TileContainerBase> currentVerticalThree;
	/// <summary>
	/// Resume position kept between FindNext*Three calls and reset to 0 at the start of each pass.
	/// </summary>
	private int currentCheckRowIndex;
	private int currentCheckColumnIndex;
	/// <summary>
	/// Best pattern found so far in the current call; it is reused across calls and reset at the
	/// start of MatchStill and MatchMove.
	/// </summary>
	private TileMatchResult currentBestResult;
	/// <summary>
	/// Scratch list that each Check method rebuilds from the current three and grows with
	/// neighbours before passing it to FillCurrentBestResult.
	/// </summary>
	private List<TileContainerBase> tempMatch;
	public TileMatch()
	{
		containersToMatch = new Dictionary<int, List<TileContainerBase>>();
		currentHorizontalThree = new List<TileContainerBase>();
		currentVerticalThree = new List<TileContainerBase>();
		currentBestResult = new TileMatchResult();
		tempMatch = new List<TileContainerBase>();
	}
	
	/// <summary>
	/// Maps rows fromRowIndex..toRowIndex inclusive to keys 0..n-1; for example rows 4 to 6 become
	/// keys 0, 1 and 2. Both indexes must lie within containerRows.
	/// </summary>
	private void InitTileContainersAndMarks(List<ContainerRow> containerRows, int fromRowIndex, int toRowIndex)
	{
		currentBestResult.matchType = TileMatchType.NoMatch;
		currentBestResult.matchedTiles.Clear();

		containersToMatch.Clear();
		for(int i=fromRowIndex;i<=toRowIndex;i++)
		{
			containersToMatch.Add(i-fromRowIndex, containerRows[i].rowContainers); 
		}
	}
	
	/// <summary>
	/// Horizontal patterns are checked first. The vertical pass runs only if no five was found, and
	/// a vertical pattern replaces the horizontal result only when it ranks higher.
	/// </summary>
	public TileMatchResult MatchStill(List<ContainerRow> containerRows, int fromRowIndex, int toRowIndex)
	{
		InitTileContainersAndMarks(containerRows, fromRowIndex, toRowIndex);
		
		HorizontalCheck();
		if(IsCurrentBestWorseThan(TileMatchType.MatchFive))
		{
			VerticalCheck();
		}

		currentBestResult.manuallyMoved = false;
		return CreateResult (currentBestResult);
	}
	
	public TileMatchResult MatchMove(TileContainerBase movedToTileContainer)
	{
		currentBestResult.matchType = TileMatchType.NoMatch;
		currentBestResult.matchedTiles.Clear ();
		// A missing tile or a tile whose element is None yields a NoMatch copy without any scan.
		if (movedToTileContainer.GetCurrentTile () == null) {
			return CreateResult(currentBestResult);
		}
		if (movedToTileContainer.GetCurrentTile ().tileElementType == TileElementEnum.None) {
			return CreateResult(currentBestResult);
		}
		CheckMoveMatch(movedToTileContainer);

		// Points convertTileIndex at the moved tile inside the match, so the conversion index
		// refers to it rather than to the pattern's default index. If the moved tile is not in the
		// list, the index set by FillCurrentBestResult stays.
		if(currentBestResult.matchType != TileMatchType.NoMatch)
		{
			for(int i=0;i<currentBestResult.matchedTiles.Count;i++)
			{
				if(movedToTileContainer.GetCurrentTile() == currentBestResult.matchedTiles[i])
				{
					currentBestResult.convertTileIndex = i;
					break;
				}
			}
		}

		currentBestResult.manuallyMoved = true;

		return CreateResult(currentBestResult);
	}

	/// <summary>
	/// Returns a fresh copy so the shared currentBestResult can be reused. If the convert index
	/// points at a ColorStar tile, it moves forward cyclically to the first tile that is not a
	/// ColorStar. For example, with three tiles where index 2 is a ColorStar and index 0 is not,
	/// newIndex goes to 3, wraps to 0, and 0 is taken. If every tile is a ColorStar, the index
	/// becomes -1 after one full cycle.
	/// </summary>
	private TileMatchResult CreateResult(TileMatchResult targetResult)
	{
		TileMatchResult result = new TileMatchResult();
		result.matchType = targetResult.matchType;
		result.direction = targetResult.direction;
		result.convertTileIndex = targetResult.convertTileIndex;
		result.manuallyMoved = targetResult.manuallyMoved;
		foreach(var tile in targetResult.matchedTiles)
		{
			result.matchedTiles.Add(tile);
		}

		// The Count guard stops a leftover index from an earlier call being used when the list is
		// empty or shorter.
		if(result.convertTileIndex < result.matchedTiles.Count && 
		   result.matchedTiles[result.convertTileIndex].tileType == TileTypeEnum.ColorStar)
		{
			int count = 0;
			int newIndex = result.convertTileIndex;

			while(count < result.matchedTiles.Count)
			{
				count++;
				newIndex++;
				if(newIndex >= result.matchedTiles.Count){
					newIndex = 0;
				}

				if(result.matchedTiles[newIndex].tileType != TileTypeEnum.ColorStar)
				{
					result.convertTileIndex = newIndex;

					break;
				}
				else
				{
					if(count >= result.matchedTiles.Count)
					{
						result.convertTileIndex = -1;
					}
				}
			}
		}

		return result;
	}
	
	/// <summary>
	/// Scans from row 0, column 0, and classifies each three it finds. The loop only continues
	/// while the best result is worse than MatchFive, so it stops once a five is recorded.
	/// </summary>
	private void HorizontalCheck()
	{
		currentCheckRowIndex = 0;
		currentCheckColumnIndex = 0;
		
		while(FindNextHorizontalThree())
		{
			CheckHorizontalMatchesByOrder();
			if(!IsCurrentBestWorseThan(TileMatchType.MatchFive))
			{
				break;
			}
		}
	}
	
	private void InitHorizontalTempMatch()
	{
		tempMatch.Clear();
		foreach(var newTempTile in currentHorizontalThree)
		{
			tempMatch.Add(newTempTile);
		}
	}
	
	/// <summary>
	/// Extends the three to the left and then to the right while the neighbours hold the same
	/// available element, giving the full run, and keeps the first five. For example, a run over
	/// columns 1 to 6 keeps columns 1 to 5 and reports index 3 as the convert tile.
	/// </summary>
	private bool CheckHorizontalFive()
	{
		InitHorizontalTempMatch();
		
		TileContainerBase neighborTile = tempMatch[0].neighborLeft;
		while(neighborTile != null)
		{
			if(GetAvailableTile(neighborTile) == tempMatch[0].GetCurrentTile().tileElementType)
			{
				tempMatch.Insert(0, neighborTile);
				neighborTile = neighborTile.neighborLeft;
			}
			else
			{
				break;
			}
		}
		
		neighborTile = tempMatch[tempMatch.Count-1].neighborRight;
		while(neighborTile != null)
		{
			if(GetAvailableTile(neighborTile) == tempMatch[tempMatch.Count-1].GetCurrentTile().tileElementType)
			{
				tempMatch.Add(neighborTile);
				neighborTile = neighborTile.neighborRight;
			}
			else
			{
				break;
			}
		}
		
		if(tempMatch.Count >= 5)
		{
			if(tempMatch.Count > 5)
			{
				// There is no increment because RemoveAt shifts the next item into index i; the
				// loop repeats until only five remain.
				for(int i=5; i<tempMatch.Count; )
				{
					tempMatch.RemoveAt(i);
				}
			}
			
			FillCurrentBestResult(TileMatchType.MatchFive, TileMatchDirection.Horizontal, tempMatch, 3);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Looks for a perpendicular pair crossing the three. At either end, the cells directly above
	/// and below must match. At the middle, two cells stacked above, or two stacked below, must
	/// match. On success it may absorb further matching cells in line with the shape, then records
	/// a MatchT.
	/// </summary>
	private bool CheckT()
	{
		InitHorizontalTempMatch();
		
		TileElementEnum currentTileType = tempMatch[0].GetCurrentTile().tileElementType;
		
		TileContainerBase neighborUp = tempMatch[0].neighborUp;
		TileContainerBase neighborDown = tempMatch[0].neighborDown;
		if(MatchSingleT(neighborUp, neighborDown, currentTileType, 0))
		{
			TryToAddCombine(tempMatch[0].neighborLeft, currentTileType);
			FillCurrentBestResult(TileMatchType.MatchT, TileMatchDirection.Horizontal, tempMatch, 0);
			return true;
		}
		
		// neighborUp must be non-null before neighborUp.neighborUp is read; MatchSingleT
		// null-checks the second cell itself.
		neighborUp = tempMatch[1].neighborUp;
		if(neighborUp != null && MatchSingleT(neighborUp, neighborUp.neighborUp, currentTileType, 1))
		{
			TryToAddCombine(tempMatch[1].neighborDown, currentTileType);
			TryToAddCombine(tempMatch[1].neighborUp.neighborUp.neighborUp, currentTileType);
			FillCurrentBestResult(TileMatchType.MatchT, TileMatchDirection.Horizontal, tempMatch, 1);
			return true;
		}
		neighborDown = tempMatch[1].neighborDown;
		if(neighborDown != null && MatchSingleT(neighborDown, neighborDown.neighborDown, currentTileType, 1))
		{
			TryToAddCombine(tempMatch[1].neighborUp, currentTileType);
			TryToAddCombine(tempMatch[1].neighborDown.neighborDown.neighborDown, currentTileType);
			FillCurrentBestResult(TileMatchType.MatchT, TileMatchDirection.Horizontal, tempMatch, 1);
			return true;
		}
		
		neighborUp = tempMatch[2].neighborUp;
		neighborDown = tempMatch[2].neighborDown;
		if(MatchSingleT(neighborUp, neighborDown, currentTileType, 2))
		{
			TryToAddCombine(tempMatch[2].neighborRight, currentTileType);
			FillCurrentBestResult(TileMatchType.MatchT, TileMatchDirection.Horizontal, tempMatch, 2);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Adds both containers to tempMatch only if both exist and both hold the given element;
	/// convertIndex is not read.
	/// </summary>
	private bool MatchSingleT(TileContainerBase containerA, TileContainerBase containerB, TileElementEnum currentTileType, int convertIndex)
	{
		if(containerA != null && containerB != null && GetAvailableTile(containerA) == currentTileType && GetAvailableTile(containerB) == currentTileType)
		{
			tempMatch.Add(containerA);
			tempMatch.Add(containerB);
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Looks for two cells stacked above or below either end of the three. For example, at end 0 it
	/// tests the cell above and the one above that. On success it may absorb the cell past that end
	/// of the bar, the opposite vertical neighbour, a third stacked cell and the outer cell past
	/// the other end, each only if it matches.
	/// </summary>
	private bool CheckL()
	{
		InitHorizontalTempMatch();
		
		TileElementEnum currentTileType = tempMatch[0].GetCurrentTile().tileElementType;
		
		TileContainerBase neighborUp = tempMatch[0].neighborUp;
		if(neighborUp != null && MatchSingleL(neighborUp, neighborUp.neighborUp, currentTileType, 0))
		{
			TryToAddCombine(tempMatch[0].neighborLeft, currentTileType);
			TryToAddCombine(tempMatch[0].neighborDown, currentTileType);
			TryToAddCombine(tempMatch[0].neighborUp.neighborUp.neighborUp, currentTileType);
			TryToAddCombine(tempMatch[2].neighborRight, currentTileType);
			FillCurrentBestResult(TileMatchType.MatchL, TileMatchDirection.Horizontal, tempMatch, 0);
			return true;
		}
		
		TileContainerBase neighborDown = tempMatch[0].neighborDown;
		if(neighborDown != null && MatchSingleL(neighborDown, neighborDown.neighborDown, currentTileType, 0))
		{
			TryToAddCombine(tempMatch[0].neighborLeft, currentTileType);
			TryToAddCombine(tempMatch[0].neighborUp, currentTileType);
			TryToAddCombine(tempMatch[0].neighborDown.neighborDown.neighborDown, currentTileType);
			TryToAddCombine(tempMatch[2].neighborRight, currentTileType);
			FillCurrentBestResult(TileMatchType.MatchL, TileMatchDirection.Horizontal, tempMatch, 0);
			return true;
		}
		
		neighborUp = tempMatch[2].neighborUp;
		if(neighborUp != null && MatchSingleL(neighborUp, neighborUp.neighborUp, currentTileType, 2))
		{
			TryToAddCombine(tempMatch[2].neighborRight, currentTileType);
			TryToAddCombine(tempMatch[2].neighborDown, currentTileType);
			TryToAddCombine(tempMatch[2].neighborUp.neighborUp.neighborUp, currentTileType);
			TryToAddCombine(tempMatch[0].neighborLeft, currentTileType);
			FillCurrentBestResult(TileMatchType.MatchL, TileMatchDirection.Horizontal, tempMatch, 2);
			return true;
		}
		
		neighborDown = tempMatch[2].neighborDown;
		if(neighborDown != null && MatchSingleL(neighborDown, neighborDown.neighborDown, currentTileType, 2))
		{
			TryToAddCombine(tempMatch[2].neighborRight, currentTileType);
			TryToAddCombine(tempMatch[2].neighborUp, currentTileType);
			TryToAddCombine(tempMatch[2].neighborDown.neighborDown.neighborDown, currentTileType);
			TryToAddCombine(tempMatch[0].neighborLeft, currentTileType);
			FillCurrentBestResult(TileMatchType.MatchL, TileMatchDirection.Horizontal, tempMatch, 2);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Optional extension: appends the container only if it exists and holds the element; a missing
	/// or different cell is ignored without failing the pattern.
	/// </summary>
	private void TryToAddCombine(TileContainerBase targetContainer, TileElementEnum currentTileType)
	{
		if(targetContainer != null && GetAvailableTile(targetContainer) == currentTileType)
		{
			tempMatch.Add(targetContainer);
		}
	}
	
	/// <summary>
	/// Same test as MatchSingleT, used by the L checks.
	/// </summary>
	private bool MatchSingleL(TileContainerBase containerA, TileContainerBase containerB, TileElementEnum currentTileType, int convertIndex)
	{
		if(containerA != null && containerB != null && GetAvailableTile(containerA) == currentTileType && GetAvailableTile(containerB) == currentTileType)
		{
			tempMatch.Add(containerA);
			tempMatch.Add(containerB);
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Tries one cell to the left first, and tries the right side only if the left failed. A four
	/// therefore takes the left cell whenever both sides match, and the list never passes four; the
	/// convert index is 1.
	/// </summary>
	private bool CheckHorizontalFour()
	{
		InitHorizontalTempMatch();
		
		TileContainerBase neighborTile = tempMatch[0].neighborLeft;
		if(neighborTile != null && GetAvailableTile(neighborTile) == tempMatch[0].GetCurrentTile().tileElementType)
		{
			tempMatch.Insert(0, neighborTile);
		}
		
		if(tempMatch.Count < 4)
		{
			neighborTile = tempMatch[tempMatch.Count-1].neighborRight;
			if(neighborTile != null && GetAvailableTile(neighborTile) == tempMatch[tempMatch.Count-1].GetCurrentTile().tileElementType)
			{
				tempMatch.Add(neighborTile);
			}
		}
		
		if(tempMatch.Count >= 4)
		{
			if(tempMatch.Count > 4)
			{
				for(int i=4; i<tempMatch.Count; i++)
				{
					tempMatch.RemoveAt(i);
				}
			}
			
			FillCurrentBestResult(TileMatchType.MatchFour, TileMatchDirection.Horizontal, tempMatch, 1);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Scans row by row from the saved position for three consecutive containers with the same
	/// available element. A None cell or a different element restarts the run.
	/// </summary>
	private bool FindNextHorizontalThree()
	{
		currentHorizontalThree.Clear();
		
		int rowCount = containersToMatch.Count;
		int columnCount = containersToMatch[0].Count;
		
		for(int rowIndex = currentCheckRowIndex; rowIndex < rowCount; rowIndex++)
		{
			for(int columnIndex = currentCheckColumnIndex; columnIndex < columnCount; columnIndex++)
			{
				TileContainerBase container = containersToMatch[rowIndex][columnIndex];
				
				TileElementEnum tileType = GetAvailableTile(container);
				if(tileType != TileElementEnum.None)
				{
					if(currentHorizontalThree.Count > 0)
					{
						// Comparing with the first container's tile element is valid because only
						// available tiles enter the run.
						if(currentHorizontalThree[0].GetCurrentTile().tileElementType == tileType)
						{
							currentHorizontalThree.Add(container);
							if(currentHorizontalThree.Count >= 3)
							{
								// Saves the row and the column before the third cell, so the next
								// call resumes at the middle of this three. For example, a three
								// at columns 2 to 4 resumes at column 3, which can find an
								// overlapping 3 to 5 but not 2 to 4 again.
								currentCheckRowIndex = rowIndex;
								currentCheckColumnIndex = columnIndex - 1;
								
								if(currentCheckColumnIndex < 0)
								{
									currentCheckColumnIndex = 0;
								}
								
								return true;
							}
						}
						else
						{
							currentHorizontalThree.Clear();
						}
					}
					
					// After a mismatch clears the run, the current container starts a new one.
					if(currentHorizontalThree.Count == 0)
					{
						currentHorizontalThree.Add(container);
					}
				}
				else
				{
					if(currentHorizontalThree.Count > 0)
					{
						currentHorizontalThree.Clear();
					}
				}
			}
			
			// Later rows start at column 0, and clearing the run stops runs from continuing across
			// rows.
			currentCheckColumnIndex = 0;
			
			currentHorizontalThree.Clear();
		}
		
		return false;
	}
	
	/// <summary>
	/// Vertical version of HorizontalCheck, with the same stop rule once a five is recorded.
	/// </summary>
	private void VerticalCheck()
	{
		currentCheckRowIndex = 0;
		currentCheckColumnIndex = 0;
		
		while(FindNextVerticalThree())
		{
			CheckVerticalMatchesByOrder();
			if(!IsCurrentBestWorseThan(TileMatchType.MatchFive))
			{
				break;
			}
		}
	}
	
	private void InitVerticalTempMatch()
	{
		tempMatch.Clear();
		foreach(var newTempTile in currentVerticalThree)
		{
			tempMatch.Add(newTempTile);
		}
	}
	
	/// <summary>
	/// Column-by-column version of FindNextHorizontalThree, walking the row keys in increasing
	/// order. On success it saves the column and the row before the third cell, so the scan resumes
	/// at the middle of the three.
	/// </summary>
	private bool FindNextVerticalThree()
	{
		currentVerticalThree.Clear();
		
		int rowCount = containersToMatch.Count;
		int columnCount = containersToMatch[0].Count;
		
		for(int columnIndex = currentCheckColumnIndex; columnIndex < columnCount; columnIndex++)
		{
			for(int rowIndex = currentCheckRowIndex; rowIndex < rowCount; rowIndex++)
			{
				TileContainerBase container = containersToMatch[rowIndex][columnIndex];
				
				TileElementEnum tileType = GetAvailableTile(container);
				if(tileType != TileElementEnum.None)
				{
					if(currentVerticalThree.Count > 0)
					{
						if(currentVerticalThree[0].GetCurrentTile().tileElementType == tileType)
						{
							currentVerticalThree.Add(container);
							if(currentVerticalThree.Count >= 3)
							{
								currentCheckColumnIndex = columnIndex;
								currentCheckRowIndex = rowIndex - 1;
								
								if(currentCheckRowIndex < 0)
								{
									currentCheckRowIndex = 0;
								}
								
								return true;
							}
						}
						else
						{
							currentVerticalThree.Clear();
						}
					}
					
					if(currentVerticalThree.Count == 0)
					{
						currentVerticalThree.Add(container);
					}
				}
				else
				{
					if(currentVerticalThree.Count > 0)
					{
						currentVerticalThree.Clear();
					}
				}
			}
			
			// Each new column starts at row key 0, and runs never continue across columns.
			currentCheckRowIndex = 0;
			
			currentVerticalThree.Clear();
		}
		
		return false;
	}
	
	/// <summary>
	/// Same as CheckHorizontalFive, but it extends through neighborDown first and then neighborUp,
	/// so the list runs from the neighborDown end to the neighborUp end.
	/// </summary>
	private bool CheckVerticalFive()
	{
		InitVerticalTempMatch();
		
		TileContainerBase neighborTile = tempMatch[0].neighborDown;
		while(neighborTile != null)
		{
			if(GetAvailableTile(neighborTile) == tempMatch[0].GetCurrentTile().tileElementType)
			{
				tempMatch.Insert(0, neighborTile);
				neighborTile = neighborTile.neighborDown;
			}
			else
			{
				break;
			}
		}
		
		neighborTile = tempMatch[tempMatch.Count-1].neighborUp;
		while(neighborTile != null)
		{
			if(GetAvailableTile(neighborTile) == tempMatch[tempMatch.Count-1].GetCurrentTile().tileElementType)
			{
				tempMatch.Add(neighborTile);
				neighborTile = neighborTile.neighborUp;
			}
			else
			{
				break;
			}
		}
		
		if(tempMatch.Count >= 5)
		{
			if(tempMatch.Count > 5)
			{
				// As in the horizontal case, RemoveAt shifts items down, so i stays at 5 until the
				// list holds five.
				for(int i=5; i<tempMatch.Count; )
				{
					tempMatch.RemoveAt(i);
				}
			}
			
			FillCurrentBestResult(TileMatchType.MatchFive, TileMatchDirection.Vertical, tempMatch, 3);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Tries one neighborDown cell first, and neighborUp only if that failed, giving at most four
	/// cells.
	/// </summary>
	private bool CheckVerticalFour()
	{
		InitVerticalTempMatch();
		
		TileContainerBase neighborTile = tempMatch[0].neighborDown;
		if(neighborTile != null && GetAvailableTile(neighborTile) == tempMatch[0].GetCurrentTile().tileElementType)
		{
			tempMatch.Insert(0, neighborTile);
		}
		
		if(tempMatch.Count < 4)
		{
			neighborTile = tempMatch[tempMatch.Count-1].neighborUp;
			if(neighborTile != null && GetAvailableTile(neighborTile) == tempMatch[tempMatch.Count-1].GetCurrentTile().tileElementType)
			{
				tempMatch.Add(neighborTile);
			}
		}
		
		if(tempMatch.Count >= 4)
		{
			if(tempMatch.Count > 4)
			{
				for(int i=4; i<tempMatch.Count; i++)
				{
					tempMatch.RemoveAt(i);
				}
			}
			
			FillCurrentBestResult(TileMatchType.MatchFour, TileMatchDirection.Vertical, tempMatch, 1);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Checks the horizontal run through the moved cell first, and the vertical run only if no five
	/// was recorded.
	/// </summary>
	private void CheckMoveMatch(TileContainerBase movedToContainer)
	{
		if(FindMoveHorizontalThree(movedToContainer))
		{
			CheckHorizontalMatchesByOrder();
		}
		
		if(!IsCurrentBestWorseThan(TileMatchType.MatchFive))
		{
			return;
		}
		
		if(FindMoveVerticalThree(movedToContainer))
		{
			CheckVerticalMatchesByOrder();
		}
	}
	
	/// <summary>
	/// Grows from the moved container to the left, then to the right, returning as soon as three
	/// cells are collected. If two left neighbours match, the right side is never examined. The
	/// moved tile's own element is read directly rather than through GetAvailableTile, so it counts
	/// even when newly spawned.
	/// </summary>
	private bool FindMoveHorizontalThree(TileContainerBase movedToContainer)
	{
		currentHorizontalThree.Clear();
		currentHorizontalThree.Add(movedToContainer);
		
		TileContainerBase neighborTile = currentHorizontalThree[0].neighborLeft;
		while(neighborTile != null)
		{
			if(GetAvailableTile(neighborTile) == movedToContainer.GetCurrentTile().tileElementType)
			{
				currentHorizontalThree.Insert(0, neighborTile);
				
				if(currentHorizontalThree.Count >= 3)
				{
					return true;
				}
			}
			else
			{
				break;
			}
			
			neighborTile = currentHorizontalThree[0].neighborLeft;
		}
		
		neighborTile = currentHorizontalThree[currentHorizontalThree.Count-1].neighborRight;
		while(neighborTile != null)
		{
			if(GetAvailableTile(neighborTile) == movedToContainer.GetCurrentTile().tileElementType)
			{
				currentHorizontalThree.Add(neighborTile);
				
				if(currentHorizontalThree.Count >= 3)
				{
					return true;
				}
			}
			else
			{
				break;
			}
			
			neighborTile = currentHorizontalThree[currentHorizontalThree.Count-1].neighborRight;
		}
		
		return false;
	}
	
	/// <summary>
	/// Vertical version of FindMoveHorizontalThree: it grows through neighborDown first, then
	/// neighborUp.
	/// </summary>
	private bool FindMoveVerticalThree(TileContainerBase movedToContainer)
	{
		currentVerticalThree.Clear();
		currentVerticalThree.Add(movedToContainer);
		
		TileContainerBase neighborTile = currentVerticalThree[0].neighborDown;
		while(neighborTile != null)
		{
			if(GetAvailableTile(neighborTile) == movedToContainer.GetCurrentTile().tileElementType)
			{
				currentVerticalThree.Insert(0, neighborTile);
				
				if(currentVerticalThree.Count >= 3)
				{
					return true;
				}
			}
			else
			{
				break;
			}
			
			neighborTile = currentVerticalThree[0].neighborDown;
		}
		
		neighborTile = currentVerticalThree[currentVerticalThree.Count-1].neighborUp;
		while(neighborTile != null)
		{
			if(GetAvailableTile(neighborTile) == movedToContainer.GetCurrentTile().tileElementType)
			{
				currentVerticalThree.Add(neighborTile);
				
				if(currentVerticalThree.Count >= 3)
				{
					return true;
				}
			}
			else
			{
				break;
			}
			
			neighborTile = currentVerticalThree[currentVerticalThree.Count-1].neighborUp;
		}
		
		return false;
	}
	
	/// <summary>
	/// Tries five, L, T, four, then three, each only if it would rank above the current best, and
	/// stops at the first that succeeds. Each check rebuilds tempMatch from the current three, so
	/// one check's leftovers never carry into the next.
	/// </summary>
	private void CheckHorizontalMatchesByOrder()
	{
		if(IsCurrentBestWorseThan(TileMatchType.MatchFive))
		{
			if(!CheckHorizontalFive())
			{
				if(IsCurrentBestWorseThan(TileMatchType.MatchL))
				{
					if(!CheckL())
					{
						if(IsCurrentBestWorseThan(TileMatchType.MatchT))
						{
							if(!CheckT())
							{
								if(IsCurrentBestWorseThan(TileMatchType.MatchFour))
								{
									if(!CheckHorizontalFour())
									{
										if(IsCurrentBestWorseThan(TileMatchType.MatchThree))
										{
											FillCurrentBestResult(TileMatchType.MatchThree, TileMatchDirection.Horizontal, currentHorizontalThree, 1);
										}
									}
								}
							}
						}
					}
				}	
			}
		}
	}
	
	/// <summary>
	/// The vertical order has only five, four and three; L and T shapes are detected only from a
	/// horizontal bar.
	/// </summary>
	private void CheckVerticalMatchesByOrder()
	{
		if(IsCurrentBestWorseThan(TileMatchType.MatchFive))
		{
			if(!CheckVerticalFive())
			{
				if(IsCurrentBestWorseThan(TileMatchType.MatchFour))
				{
					if(!CheckVerticalFour())
					{
						if(IsCurrentBestWorseThan(TileMatchType.MatchThree))
						{
							FillCurrentBestResult(TileMatchType.MatchThree, TileMatchDirection.Vertical, currentVerticalThree, 1);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Compares the underlying enum values, so the ranking follows TileMatchType's declaration
	/// order.
	/// </summary>
	private bool IsCurrentBestWorseThan(TileMatchType matchType)
	{
		return (currentBestResult.matchType < matchType);
	}
	
	/// <summary>
	/// Returns None for an Empty container type, a missing tile, a container that is not Filled, a
	/// tile newly converted or newly spawned, or an element outside the normal set. Such cells
	/// break runs and never match.
	/// </summary>
	private TileElementEnum GetAvailableTile(TileContainerBase container)
	{
		Tile tile = container.GetCurrentTile();

		if(container.containerType != TileContainerTypeEnum.Empty &&
		   tile != null && 
		   container.containerState == TileContainerStateEnum.Filled &&
		   tile.newlyConverted == false && 
		   tile.newlySpawned == false && 
		   IsNormalTile(tile))
		{
			return tile.tileElementType;
		}
		else
		{
			return TileElementEnum.None;
		}
	}

	/// <summary>
	/// Only these six element types count as normal; any other element, including None, is treated
	/// as unavailable.
	/// </summary>
	private bool IsNormalTile(Tile tile)
	{
		TileElementEnum tileElementType = tile.tileElementType;
		return (tileElementType == TileElementEnum.TileFire || tileElementType == TileElementEnum.TileFlower || 
		        tileElementType == TileElementEnum.TileMashroom || tileElementType == TileElementEnum.TileSun ||
		        tileElementType == TileElementEnum.TileTree || tileElementType == TileElementEnum.TileWater);
	}
	
	/// <summary>
	/// Replaces the best result outright and stores the tiles read from each container at this
	/// moment, not the containers.
	/// </summary>
	private void FillCurrentBestResult(TileMatchType matchType, TileMatchDirection direction, List<TileContainerBase> matchedContaniners, int convertIndex)
	{
		currentBestResult.matchType = matchType;
		currentBestResult.direction = direction;
		currentBestResult.matchedTiles.Clear ();
		foreach(var container in matchedContaniners)
		{
			currentBestResult.matchedTiles.Add(container.GetCurrentTile());
		}

		currentBestResult.convertTileIndex = convertIndex;
	}

	/// <summary>
	/// Returns false for a null tile, a tile with no container, a caged or obstacle container, or a
	/// blocked tile. It tests the neighbours up, right, down and left and stops at the first one
	/// CheckFiveNormal accepts. Each tested non-null neighbour clears tilePotentialMatch, so a
	/// failed search leaves it empty unless every neighbour is null.
	/// </summary>
	public bool CheckFiveNormalMatch (Tile _tile)
	{
		bool isMatch = false;
		if (_tile == null) {
			return isMatch;
		}
		TileContainerBase tMainBase = _tile.GetCurrentContainer ();
		if (tMainBase == null) {
			return isMatch;
		}
		
		if (tMainBase.isCaged || tMainBase.isObstacle || _tile.isBlocked) {
			return isMatch;
		}
		if (CheckFiveNormal (tMainBase.neighborUp, _tile)) {
			isMatch = true;
		} else if (CheckFiveNormal (tMainBase.neighborRight, _tile)) {
			isMatch = true;
		} else if (CheckFiveNormal (tMainBase.neighborDown, _tile)) {
			isMatch = true;
		} else if (CheckFiveNormal (tMainBase.neighborLeft, _tile)) {
			isMatch = true;
		}
		return isMatch;
	}

	/// <summary>
	/// Clears the list first, then accepts a neighbour that is a Normal container, neither obstacle
	/// nor caged, and holding a Normal-type tile. On success the list holds the neighbour's tile
	/// followed by _t.
	/// </summary>
	private bool CheckFiveNormal(TileContainerBase _base, Tile _t)
	{
		bool isMatch = false;
		if (_base == null) {
			return isMatch;
		}
		_t.tilePotentialMatch.Clear();
		Tile tNeighborTile = _base.GetCurrentTile ();
		if (tNeighborTile == null || _base.isObstacle || _base.containerType!=TileContainerTypeEnum.Normal || _base.isCaged || tNeighborTile.tileType!=TileTypeEnum.Normal) {
			return isMatch;
		} 
		isMatch = true;
		if (!_t.tilePotentialMatch.Contains (tNeighborTile)) {
			_t.tilePotentialMatch.Add (tNeighborTile);
		}

		if (isMatch && !_t.tilePotentialMatch.Contains ( _t)) {
			_t.tilePotentialMatch.Add (_t);
		}

		return isMatch;
	}
	/// <summary>
	/// Only tiles of type MatchT, MatchFive, SpecialHorizon or SpecialVertical qualify. The
	/// neighbour order and container checks are the same as in CheckFiveNormalMatch.
	/// </summary>
	public bool CheckTwoSpecialMatch (Tile _tile)
	{
		bool isMatch = false;
		if (_tile == null) {
			return isMatch;
		}
		
		if (_tile.tileType == TileTypeEnum.MatchT || _tile.tileType == TileTypeEnum.MatchFive || _tile.tileType == TileTypeEnum.SpecialHorizon || _tile.tileType == TileTypeEnum.SpecialVertical) {

		} else {
			return isMatch;
		}

		TileContainerBase tMainBase = _tile.GetCurrentContainer ();
		if (tMainBase == null) {
			return isMatch;
		}
		
		if (tMainBase.isCaged || tMainBase.isObstacle || _tile.isBlocked) {
			return isMatch;
		}
		if (CheckTwoSpecial (tMainBase.neighborUp, _tile)) {
			isMatch = true;
		} else if (CheckTwoSpecial (tMainBase.neighborRight, _tile)) {
			isMatch = true;
		} else if (CheckTwoSpecial (tMainBase.neighborDown, _tile)) {
			isMatch = true;
		} else if (CheckTwoSpecial (tMainBase.neighborLeft, _tile)) {
			isMatch = true;
		}
		return isMatch;
	}
	/// <summary>
	/// Unlike CheckFiveNormal, this clears the list only after the neighbour passes the container
	/// checks, so a missing tile or a blocked container leaves the previous contents. The neighbour
	/// must also hold one of the four special types.
	/// </summary>
	private bool CheckTwoSpecial(TileContainerBase _base, Tile _t)
	{
		bool isMatch = false;
		if (_base == null) {
			return isMatch;
		}
		Tile tNeighborTile = _base.GetCurrentTile ();
		if (tNeighborTile == null || _base.isObstacle || _base.containerType!=TileContainerTypeEnum.Normal || _base.isCaged) {
			return isMatch;
		}  
		_t.tilePotentialMatch.Clear();
		if (tNeighborTile.tileType == TileTypeEnum.MatchT || tNeighborTile.tileType == TileTypeEnum.MatchFive || tNeighborTile.tileType == TileTypeEnum.SpecialHorizon || tNeighborTile.tileType == TileTypeEnum.SpecialVertical) {
			isMatch = true;
			if (!_t.tilePotentialMatch.Contains (tNeighborTile)) {
				_t.tilePotentialMatch.Add (tNeighborTile);
			}
		} else {
			return isMatch;
		}

		if (isMatch && !_t.tilePotentialMatch.Contains ( _t)) {
			_t.tilePotentialMatch.Add (_t);
		}
		return isMatch;
	}
	
}
