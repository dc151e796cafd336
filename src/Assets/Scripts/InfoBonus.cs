/*
 * Controls a pooled bonus pickup. Turning Active on starts any destroy behaviour on the object,
 * GetTypeBonus hides it at once and reports its type, and DestroyObject hides it after half a
 * second.
 */
using UnityEngine;




//Управление бонусом
public class InfoBonus : MonoBehaviour {
	
	public enum TypeBonus{ //Тип бонуса
		Watch,
		Money,
	};

	
	public Transform myTransform;//Текущий бонус
	public TypeBonus typeBonus; //Тип бонуса
	
	private bool active;//Активен объект или нет

	public bool Active {
		get{
			return this.active;
		}
		set{
			if(value){
				// DontRequireReceiver means nothing happens if no component here has
				// StartGODestroy.
				SendMessage("StartGODestroy",SendMessageOptions.DontRequireReceiver);
			}
			this.active = value;
		}
	}

	void Start () {
		
	}
		
	void Update () {

	}

	public TypeBonus GetTypeBonus(){
		Active = false;//Скрываем бонус
		CoreGame.myAddress.BonusExplosion(myTransform.position);
		myTransform.localPosition = new Vector3(-20f, 0f, -20f);
		return typeBonus;
	}
	
	public void DestroyObject(){
		Invoke("dest", 0.5f);
	}

	void dest(){
		myTransform.position = new Vector3(-20f, 0f, -20f);
		Active = false;
	}

}
