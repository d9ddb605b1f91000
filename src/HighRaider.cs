/*
 * Drives a ranged raider that also has a hand attack. In attack mode each Think paths to the
 * target. When SphereForward reports something within the default weapon's max range, it attacks;
 * otherwise it closes in with the shorter stopping distance. The Direction animation value eases
 * toward 1 while isStoppingAgent is true and toward 0 otherwise. ReloadGun switches to wait mode,
 * which stops movement and shooting until Reload restores attack mode.
 */
using UnityEngine;

public class HighRaider : SimpleRaider {
	public Enemy.AttackSetting handAttack;
	public enum TypeAttack {
		attack,		wait
	}
	public TypeAttack typeAttack;
	/// <summary>
	/// This is the eased Direction value. With Time.deltaTime*2 at 60 fps, each frame closes about
	/// a thirtieth of the gap to 1 or 0.
	/// </summary>
	float move;
	/// <summary>
	/// Расстаяние остановки извне
	/// </summary>
	public float[] stopDist = new float[]{10,2};
	
	public override void Start () {
		base.Start ();
		handAttack.InitWeapon(this);
	}
	public override void Think () {
		Vector3 lookDirection = target.position - transform.position;
		float distance = lookDirection.magnitude;
		if (typeAttack == TypeAttack.attack) {
			agent.SetDestination (target.position);
			if (SphereForward(defoltWeapon.distanceAttack.max)) {
				AttackTarget(distance);
			}else{
				FollowTraget(distance);
			}
			FolowingTarget(isStoppingAgent(distance));
			if (isStoppingAgent (distance)) {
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
	void AttackTarget(float magnitude){
		// While a hand attack is running, neither the stopping distance nor the ranged fire is
		// touched.
		if (handAttack.onAttacked) {
			return;
		}
		// Index 0 (10 by default) is the stopping distance used while attacking, and FollowTraget
		// uses index 1 (2).
		agent.stoppingDistance = stopDist [0];
		// If the hand attack may hit at this distance, it takes priority and shooting and the
		// default weapon's attack animation stop.
		if (handAttack.MayAttack(magnitude)) {
			AnimSetFloat("Direction", 0);
			AnimSetBool("Shoot", false);
			AnimSetSpeed(1);
			handAttack.StartAnimation();
			defoltWeapon.EndAnimationAttack();
		}else{
			Attack();
			AnimSetBool("Shoot", true);
		}
	}
	
	void FollowTraget(float magnitude){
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
		handAttack.StartAnimationAttack ();
	}
	public override void EndAnimationAttack ()
	{
		handAttack.EndAnimationAttack ();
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
