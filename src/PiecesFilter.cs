/*
 * Keeps the piece tray showing only edge pieces while the border filter is on. Raising the static
 * _ToggleBorderFilterState action reaches every enabled instance, which moves pieces between the
 * puzzle's scroller and filter containers and then saves the choice. The Puzzle property must be
 * set before the action is raised.
 */
using UnityEngine;

public class PiecesFilter : MonoBehaviour {

	private Puzzle puzzle;
	public static System.Action<bool> _ToggleBorderFilterState;

	public Puzzle Puzzle
	{
		set { puzzle = value; }
	}
	
	#region MonoBehaviour implementation
	
	void OnEnable(){
		_ToggleBorderFilterState += ToggleBorderFilterState;
	}
	
	void OnDisable(){
		_ToggleBorderFilterState -= ToggleBorderFilterState;
	}
	
	#endregion
	
	private void ToggleBorderFilterState(bool state)
	{
		if(state){
			EnableFilter();
		}else{
			DisableFilter();
		}
		SaveGameManager.state.filterEnabled = state;
		SaveGameManager.UpdateAndSave();
	}
	
	
	private void DisableFilter(){
		Draggable[] pieces = puzzle.containerFilter.GetComponentsInChildren<Draggable>();
		foreach (Draggable draggable in pieces) {
			if(!draggable.puzzlePiece.ContainerLocked){
				draggable.puzzlePiece.putToContainer(PuzzlePiece.SCROLLER, true);	
				draggable.UpdateScrollView();
			}
		}
		if(pieces.Length > 0) pieces[0].puzzlePiece.puzzle.shuffleMembers();
		
	}

	private void EnableFilter(){
		Draggable[] pieces = puzzle.containerScroller.GetComponentsInChildren<Draggable>();
		foreach (Draggable draggable in pieces) {
			// Non-border pieces and locked pieces leave the scroller, so only unlocked border
			// pieces stay in it.
			if( !draggable.puzzlePiece.isBorderPiece() || draggable.puzzlePiece.ContainerLocked){
				draggable.puzzlePiece.putToContainer(PuzzlePiece.FILTER, true);
			}
		}
		if(pieces.Length > 0) pieces[0].puzzlePiece.puzzle.shuffleMembers();
	}

	public static bool checkAvailabilityCornerPieces()
	{
		bool availableCorners = false;

		int index = 0;
		while (index < Puzzle.Instance.Size) {

			PuzzlePiece piece = Puzzle.Instance.Pieces[index];
			if(!piece.onField && piece.isBorderPiece() && !piece.ContainerLocked){
				availableCorners = true;
			}

			// Interior cells are skipped: with X = 4 and Size = 16, index 4 jumps to 7 and 8 jumps
			// to 11, while the first and last rows are scanned in full.
			if( index >= PuzzleGrid.X && index % PuzzleGrid.X == 0 && index < Puzzle.Instance.Size - PuzzleGrid.X){
				index += PuzzleGrid.X - 1;
			}else{
				index++;
			}
		}
		return availableCorners;
	}

	public static void CheckAndUpdateFilterState()
	{
		if(!checkAvailabilityCornerPieces()){
			_ToggleBorderFilterState(false);
		}
	}

}
