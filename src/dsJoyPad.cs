using UnityEngine;

/// <summary>
/// On-screen joypad. Button 0 turns left and button 1 right; each button's pointer down and up
/// events call buttonDown and buttonUp with its index.
/// </summary>
public class dsJoyPad : MonoBehaviour {

	private bool[] buttonState = new bool[2];

	public void buttonDown(int id){
		buttonState [id] = true;
	}

	public void buttonUp(int id){
		buttonState [id] = false;
	}

	public bool getButtonState(int id){
		return buttonState [id];
	}
}
