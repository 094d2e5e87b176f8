/*
 * Holds inspector-set flags and buttons for the power and electric attacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentPower : MonoBehaviour {

	public bool PowerAttack=false;
	public Button PowerAttackButton;
	public bool ElectricAttack=false;
	public Button ElectricAttackButton;
}
