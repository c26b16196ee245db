using UnityEngine;
using static InputInstruction;


/// <summary>
/// Shows the input steps of one instruction as sprites, with one slot in sprites and stateSprites
/// per step index.
/// </summary>
public class InstructionRenderer : MonoBehaviour {
	public UISprite[] sprites; // Sprites for action actions
	public UISprite[] stateSprites; // Sprites for instructions requiring a change of the game state
	private bool[] wantSpriteActive; // Sprites activity for actions
	private bool[] wantStateSpriteActive; // Sprites activity for state changes
	
	public UISprite[] possibleSprites; // All possibleSprites for actions (swipe, click, long press)
	public UISprite[] StateChangeSprites; // All possibleSprites for state changes (swipe up, swipe down)
	
	// Instruction property
	public InputInstruction.Instruction Instruction {
		get;
		set;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turn component sprites on or off to prevent strange error where it thinks disabled sprites are still enabled
		if (wantSpriteActive != null){
			for (int i = 0; i < wantSpriteActive.Length; i++){
				if (sprites[i].gameObject.activeSelf != wantSpriteActive[i]){
					sprites[i].gameObject.SetActive(wantSpriteActive[i]);
				}
				sprites[i].MarkAsChanged();
			}
		} else {
			foreach (UISprite s in sprites){
				s.gameObject.SetActive(false);
			}
		}
		
		// Same as above but for state sprites
		if (wantStateSpriteActive != null){
			for (int i = 0; i < wantStateSpriteActive.Length; i++){
				if (stateSprites[i].gameObject.activeSelf != wantStateSpriteActive[i]){
					stateSprites[i].gameObject.SetActive(wantStateSpriteActive[i]);
				}
				stateSprites[i].MarkAsChanged();
			}
		} else {
			foreach (UISprite s in stateSprites){
				s.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Step i always writes sprites[i] and stateSprites[i], so both arrays need at least as many
	/// entries as the instruction has steps.
	/// </summary>
	public void SetInstruction(Instruction newInstruction, bool requiresStateChange, float boxHeight){
		Instruction = newInstruction;

		wantSpriteActive = new bool[sprites.Length];
		wantStateSpriteActive = new bool[stateSprites.Length];
		// Deactivate all sprites by default
		for (int i = 0; i < sprites.Length; i++){
			wantSpriteActive[i] = false;
		}
		for (int i = 0; i < stateSprites.Length; i++){
			wantStateSpriteActive[i] = false;
		}

		// Prepare new instruction
		for (int i = 0; i < Instruction.steps.Length; i++){
			var currStep = Instruction.steps[i];
			
			// If no map state change is required and it is a map state change instruction, abort this step
			if (!requiresStateChange && IsStateChange(currStep)){
				continue;
			}

			// Get sprite for current instruction
			UISprite sp = possibleSprites[(int)currStep.inputType];
			UISprite stateSp = null;
			// Get correct rotation
			float rotation = GetRotation(currStep.direction);
			
			// Check if it requires a map state change
			if (IsStateChange(currStep) && StateChangeSprites.Length > 0){
				// GetStateChangeSprite gives 0 for up and 1 for down, so StateChangeSprites is
				// expected in that order.
				stateSp = StateChangeSprites[GetStateChangeSprite(currStep)];
				wantStateSpriteActive[i] = true;
			}

			// Activate sprite
			wantSpriteActive[i] = true;

			// Put appearance in sprite
			sprites[i].atlas = sp.atlas;
			sprites[i].spriteName = sp.spriteName;
			
			// Set instruction rotation
			sprites[i].transform.rotation = Quaternion.Euler(sprites[i].transform.eulerAngles.x,
			                                                 sprites[i].transform.eulerAngles.y, rotation);

			// Same as above but for state sprites
			if (IsStateChange(currStep)){
				stateSprites[i].atlas = stateSp.atlas;
				stateSprites[i].spriteName = stateSp.spriteName;

				// Save current position
				Vector3 newPos = sprites[i].transform.localPosition;
				Vector3 changePos = this.transform.localPosition;
				// Calculate boxHeight by scence
				double changeBoxHeight = boxHeight / 40.0f;
				// Move position based on swipe direction
				if (currStep.direction == SwipeType.Up){
					newPos.y = (float)-changeBoxHeight;
					changePos.y = (float)changeBoxHeight * 3;
				} else if (currStep.direction == SwipeType.Down){
					newPos.y = (float)changeBoxHeight;
					changePos.y = (float)-(changeBoxHeight * 3); 
				}
				// Set new position
				sprites[i].transform.localPosition = newPos;
				// This moves the whole renderer rather than one sprite, so with several
				// state-change steps the last one decides the position.
				this.transform.localPosition = changePos;
			}
			
			sprites[i].MarkAsChanged();
			stateSprites[i].MarkAsChanged();
		}
	}
	
	/// <summary>
	/// The arrow art points down at zero degrees, and each step of 45 degrees turns it one compass
	/// direction further clockwise.
	/// </summary>
	private float GetRotation(SwipeType direction){
		switch (direction){
		case SwipeType.Down:
			return 0.0f;
		case SwipeType.DownLeft:
			return -45.0f;
		case SwipeType.Left:
			return -90.0f;
		case SwipeType.UpLeft:
			return -135.0f;
		case SwipeType.Up:
			return -180;
		case SwipeType.UpRight:
			return -225;
		case SwipeType.Right:
			return -270;
		case SwipeType.DownRight:
			return -315;
		default:
			return 0.0f;
		}
	}
	
	/// <summary>
	/// Only swipes straight up or down count as state changes; taps or holds in those directions do
	/// not.
	/// </summary>
	private bool IsStateChange(InstructionStep step){
		// Only return true when swiping up or down
		if (step.direction == SwipeType.Up || step.direction == SwipeType.Down){
			if (step.inputType == InputType.Swipe){
				return true;
			}
		}
		return false;
	}
	
	private int GetStateChangeSprite(InstructionStep step){
		switch (step.direction){
		case SwipeType.Up:
			return 0;
		case SwipeType.Down:
			return 1;
		default:
			return 2;
		}
	}
}
