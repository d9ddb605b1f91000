/*
 * Drives a melee mutant through typeAttack, whose setter toggles walking and following and starts
 * the chosen attack. Think decides only while the mode is none. It picks a strike in weapon range,
 * or a leap within jumpDistation. EndAnimationAttack then calls NextMove, which returns to none
 * after one second. During a leap, Think slides the mutant toward a point one unit short of the
 * target along its facing.
 */
using UnityEngine;
using System.Collections;

public class JumperMutant : Enemy {
	/// <summary>
	/// Дистация  действия
	/// </summary>
	public float jumpDistation =4;
	public enum TypeAttack
	{
		none = 0,
		defolt = 1,
		jump = 2
	}
	public int typeAttack {
		get {
			return _typeAttack;
		}
		set {
			switch ((TypeAttack)value) {
			case TypeAttack.none:
				AnimSetBool ("Walk", true);
				FolowingTarget (true);
				break;
			case TypeAttack.defolt:
				AnimSetBool ("Walk", false);
				FolowingTarget (false);
				defoltWeapon.StartAnimation ();
				break;
			case TypeAttack.jump:
				AnimSetBool ("Walk", false);
				FolowingTarget (false);
				AnimSetTrigget ("JumpAttack");
				break;
			default:
				break;
			}
			_typeAttack = value;
		}
	}
	
	//для прыжка
	bool moveJump;
	Vector3 lastPointTarget;

	public override void Think () {
		//Пошел прыжок
		if (moveJump) {
			// The Lerp factor is speedMove*deltaTime. With speedMove 5 at 50 fps, each frame
			// covers a tenth of the remaining distance.
			transform.position = Vector3.Lerp (transform.position, lastPointTarget, speedMove * Time.deltaTime);
		}
		if (typeAttack != (int)TypeAttack.none) {
			return;
		}
		typeAttack = (int)TypeAttack.none;
		agent.SetDestination (target.position);
		float dist = (transform.position - target.position).magnitude;
		if (SphereForward (20)) {
			if (defoltWeapon.MayAttack(dist)) {
				typeAttack = (int)TypeAttack.defolt;
			}else if (dist<=jumpDistation) {
				typeAttack =(int) TypeAttack.jump;
				//пошел прыжок
				lastPointTarget = (target.position - transform.forward);
			}
		}else{
			if (dist<1) {
				typeAttack = (int)TypeAttack.defolt;
			}
		}
	}
	public void SetMoveJump(int value){
		// Zero starts the slide, and any other value stops it.
		moveJump = value!=0? false : true;
	}
	
	public override void StartAnimationAttack ()
	{
		defoltWeapon.StartAnimationAttack ();
	}
	public override void EndAnimationAttack ()
	{
		defoltWeapon.EndAnimationAttack ();
		NextMove ();
	}
	
	public void NextMove(){
		// Stopping earlier coroutines leaves only one pending return to following.
		StopAllCoroutines ();
		StartCoroutine (StartFollow ());
	}
	IEnumerator StartFollow(){
		yield return new WaitForSeconds (1);
		typeAttack = (int)TypeAttack.none;
		AnimSetBool ("Walk", true);
		FolowingTarget (true);
	}
}
