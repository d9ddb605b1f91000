using UnityEngine;

public class HitBox : MonoBehaviour, IDamage {
	/// <summary>
	/// Если есть внутри в кажестве компонента корень отсылает ему персонажа
	/// </summary>
	public GameObject root;
	
	private IDamage damageRoot;

	public bool main;
	//Нужно ли отталкивать
	public bool smash;
	
	public void Start () {
		if (root == null) {
			HitBox[] hits = gameObject.GetComponentsInParent<HitBox>();
			foreach(HitBox hit in hits){
				if(hit.root != null){
					root = hit.root;
					break;
				}
			}
		}
		//если корень найден вешает на него
		if (root != null) {
			damageRoot = root.GetComponent<IDamage>();
		}
	}
	public void SetHitBox(GameObject root){
		this.root = root;
	}
	
	public void DamageMessage(float damage, IDamage killer,bool boom = false){
		//если нет корня и нет прогиба
		if ( damageRoot == null || ( boom && !main)) {
			return;
		}
		damageRoot.DamageMessage(damage,killer);
	}
	
	public void Killed(int score){
		if (damageRoot == null) {
			return;
		}
		
		damageRoot.Killed(score);
	}
	
	public void Smash(){
		if (smash) {
			//Smash
			CharacterJoint j = GetComponent<CharacterJoint>();
			if(j != null)
				j.breakForce = 10;
		}
	}
}
