/*
 * Edits the monster's name or description through the on-screen keyboard. A start call opens the
 * keyboard with the current text and sets inTextEntry. From then on, Update copies the keyboard
 * text into MonsterObject each frame, cut to 14 or 80 characters. Editing ends when a touch begun
 * during editing is released, or when the keyboard stops being used. Description edits slide the
 * text down and back up.
 */
using UnityEngine;
using Holoville.HOTween;

public class NameEntry : MonoBehaviour {
	[HideInInspector]
	public static NameEntry Inst;
	
	private const int nameMaxLength = 14;
	private const int descMaxLength = 80;
	
	/// <summary>
	/// Last text shown; any change resets the home edit idle timer.
	/// </summary>
	private string prevText = "";
	
	private bool inTextEntry = false;
	private bool editingName = true;
	private bool prevTouch = false;
	
	private bool tappedToClose = false;
	
	public TextMesh nameText;
	public TextMesh descriptionText;
	
	void Start () {
		Inst = this;
		descriptionText.renderer.material.color = Color.black;

	}
	
	void Update () {
		if(inTextEntry)
			ManageNameEntry();
		
	}
	
	public void StartNameEdit(){
		if(!inTextEntry){
			editingName = true;
			Keyboard.inst.Open(TouchScreenKeyboardType.Default,false,MonsterObject.Instance.name,false);
			inTextEntry = true;
			// The opening touch counts as held, so only a later touch followed by release ends
			// editing.
			prevTouch = true;
			tappedToClose = false;
			// Only a name edit blocks interaction and the app and hides the processing text.
			// Ending either kind of edit turns them all back on.
			TempVariables.Instance.allowInteraction = false;
			UnlockManager.DisableApp();
			OrderManager.inst.processingText.gameObject.SetActive(false);
		}
	}
	
	public void StartDescriptionEdit(){
		if(!inTextEntry){
			editingName = false;
			Keyboard.inst.Open(TouchScreenKeyboardType.Default,false,MonsterObject.Instance.description,false);
			inTextEntry = true;
			prevTouch = true;
			tappedToClose = false;
			SoundManager.Instance.PlaySound("tabOpen");
			HOTween.To(descriptionText.transform,0.35f,new TweenParms().Prop("localPosition",new Vector3(0,-0.024f,0)).Ease(EaseType.EaseInQuad));
		}
	}
	
	private void ManageNameEntry () {
		// A touch begun during editing is remembered; its release closes the keyboard on a later
		// frame.
		if((Input.touchCount > 0 || Input.GetMouseButton(0)) && !prevTouch){
			tappedToClose = true;
		}
		
		bool endManualText = false;
		// A release after a tap made during editing closes the keyboard. If the keyboard is closed
		// some other way, editing also ends.
		if(Input.touchCount == 0 && !Input.GetMouseButton(0) && tappedToClose){
			Keyboard.inst.Close();
			endManualText = true;
		}else if(!Keyboard.inst.isInUse()){
			endManualText = true;
		}
		
		if(inTextEntry && !endManualText){
			if(editingName){
				// The cut text is written back to the keyboard so that the keyboard and the
				// monster agree: 16 characters become the first 14.
				if(Keyboard.inst.getText().Length>nameMaxLength){
					Keyboard.inst.setText(Keyboard.inst.getText().Substring(0,nameMaxLength));
				}
				
				MonsterObject.Instance.name = Keyboard.inst.getText();
				HomeGUI.Instance.SetMonsterNameText(MonsterObject.Instance.name);
				
				if(nameText.text!=prevText){
					HomeGUI.Instance.ResetEditIdleTime();
					prevText = nameText.text;
				}
			}else{
				if(Keyboard.inst.getText().Length>descMaxLength){
					Keyboard.inst.setText(Keyboard.inst.getText().Substring(0,descMaxLength));
				}
				
				MonsterObject.Instance.description = Keyboard.inst.getText();
				// The description is wrapped at 46 characters for display.
				descriptionText.text = UsefulFunctions.GetWrappedText(MonsterObject.Instance.description,46);
				
				if(descriptionText.text!=prevText){
					HomeGUI.Instance.ResetEditIdleTime();
					prevText = descriptionText.text;
				}
			}
		}else if(endManualText){
			inTextEntry = false;
			Keyboard.inst.Close();
			
			if(!editingName){
				SoundManager.Instance.PlaySound("tabClose");
				HOTween.To(descriptionText.transform,0.35f,new TweenParms().Prop("localPosition",new Vector3(0,0.024f,0)).Ease(EaseType.EaseOutQuad));
			}
			
			TempVariables.Instance.allowInteraction = true;
			UnlockManager.ReenableApp();
			OrderManager.inst.processingText.gameObject.SetActive(true);
		}
		
		// Stored for the next frame, where a touch starting while this is false marks a tap to
		// close.
		prevTouch = TouchManager.Inst.isTouching();
	}
	
	public bool IsCurrentlyEditingDescription () {
		return inTextEntry && !editingName;
	}
}
