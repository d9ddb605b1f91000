/*
 * Drives a ranged raider. It fires while SphereForward reports something within the default
 * weapon's max range, and otherwise closes in with shooting stopped. The Direction animation value
 * eases toward 1 while isStoppingAgent is true. ReloadGun sets wait mode, in which each frame
 * zeroes Direction and stops shooting until Reload resumes attack mode.
 */
using UnityEngine;

public class LowRaider : SimpleRaider {
	public enum TypeAttack {
		attack, wait
	}
	public TypeAttack typeAttack;
	float move;
	/// <summary>
	/// Расстаяние остановки извне
	/// </summary>
	public float[] stopDist = new float[]{5,2};

	public override void Think () {
		Vector3 lookDirection = target.position - transform.position;
		float distance = lookDirection.magnitude;
		if (typeAttack == TypeAttack.attack) {
			agent.SetDestination (target.position);
			if (SphereForward(defoltWeapon.distanceAttack.max)) {
				BackAndShootTarget();
			}else{
				FollowTraget();
			}
			FolowingTarget(isStoppingAgent(distance));
			if (isStoppingAgent (distance)) {
				// With Time.deltaTime*2 at 60 fps, move covers about a thirtieth of the remaining
				// gap each frame.
				move = Mathf.Lerp(move, 1,Time.deltaTime*2);
				AnimSetFloat("Direction", move);
			}else{
				move = Mathf.Lerp(move, 0,Time.deltaTime*2);
				AnimSetFloat("Direction", move);
			}
		}
		if (typeAttack == TypeAttack.wait) {
			AnimSetFloat("Direction", 0);
			defoltWeapon.EndAnimationAttack();
			AnimSetBool("Shoot", false);
		}
	}
	void BackAndShootTarget(){
		Attack();
		AnimSetBool("Shoot", true);
		// Index 0 (5 by default) lets the agent halt farther out while firing. FollowTraget uses
		// index 1 (2).
		agent.stoppingDistance = stopDist [0];
	}
	
	void FollowTraget(){
		AnimSetBool("Shoot", false);
		defoltWeapon.EndAnimationAttack();
		agent.stoppingDistance = stopDist [1];
		AnimSetSpeed(1);
	}
	public void Shoot(){
		defoltWeapon.Shoot();
	}
	public override void StartAnimationAttack ()
	{
		defoltWeapon.StartAnimationAttack ();
	}
	public override void EndAnimationAttack ()
	{
		defoltWeapon.EndAnimationAttack ();
	}
	
	public override void ReloadGun ()
	{
		AnimSetTrigget("Reload");
		typeAttack = TypeAttack.wait;
		FolowingTarget (false);
	}
	public override void Reload ()
	{
		typeAttack = TypeAttack.attack;
		FolowingTarget (true);
	}
}
