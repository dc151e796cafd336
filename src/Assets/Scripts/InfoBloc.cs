/*
 * Draws one map block and makes it fall away. BlocBorder shows or hides four border renderers and
 * picks a sprite for each; InfoBloc.Init applies a TileBloc's sprite, rotation and borders to a
 * block that GeneratorMap has taken from its pool. After DestroyObject, FixedUpdate sinks and
 * fades the block each physics step until it drops below y -4, and then RemoveBloc parks it and
 * clears Active so getBloc can hand it out again.
 */
using UnityEngine;
using System.Collections.Generic;



//Рамка при генерации бллока
[System.Serializable]
public class BlocBorder{
	public Sprite Border_0;
	public Sprite Border_1;

	public List<SpriteRenderer> ListBorder = new List<SpriteRenderer>();


	/// <summary>
	/// BorderEnable[i] decides whether side i is shown at all, and Border[i] picks Border_1 over
	/// Border_0. Both arrays and ListBorder need at least four entries.
	/// </summary>
	public void Update (bool[] BorderEnable,bool[] Border ){
		for (int i = 0; i < 4; i++) {
			if(BorderEnable[i]){
				ListBorder[i].gameObject.SetActive(true);
				if(Border[i]){
					ListBorder[i].sprite = 	Border_1;
				}
				else{
					ListBorder[i].sprite = 	Border_0;
				}
			}
			else{
				ListBorder[i].gameObject.SetActive(false);
			}
			
		}
	}
}

//Блок основного уровня
public class InfoBloc : MonoBehaviour {

	public Transform myTransform; //Ссылка на текущий объект
	public bool Active;//Активность объекта
	public SpriteRenderer TileSprite;//Объект Sprite
	public Transform MeshBloc;//Основной объект
	public DataBloc dataBloc;//Ссылка на данные
	public BlocBorder blocBorder = new BlocBorder();//Ссылка на рамки
	public TileBloc curListTileBloc = new TileBloc();//тде блок


	Color colorTileSprite = Color.white;//Цвет


	bool Destroying; // Разрушаем объект или нет

	

	public GODestroy gODestroy;
	
	
	void Start () {

	}
	
	void FixedUpdate () {
		if (Active)	{
			if(Destroying){
				// Inside FixedUpdate, deltaTime is the fixed step, so the block sinks 5 units per
				// second. Alpha drops 0.05 per step, so it reaches zero after 20 steps.
				myTransform.position +=Vector3.down*5f*Time.deltaTime;
				colorTileSprite.a -= 0.05f;
				TileSprite.color = colorTileSprite;
				
				
				if(myTransform.position.y < -4){
					RemoveBloc();
				}
			}
		}
	}

	//Перемещаем блок в исходную позицию
	void RemoveBloc(){
		Destroying = false;
		Active = false;
		// Parked off the map until the generator reuses it.
		myTransform.position = new Vector3( 20f, 0f, -20f );
	}
	
	/// <summary>
	/// Resets Destroying and the alpha, so a recycled block that was fading shows fully opaque
	/// again.
	/// </summary>
	public void Init(TileBloc tb){

		Destroying = false;
	
		curListTileBloc = tb;
			
		TileSprite.sprite = dataBloc.ListTBSprite[curListTileBloc.spriteId];
		TileSprite.transform.localEulerAngles = new Vector3( 90f, curListTileBloc.spriteRotation, 0f);
		colorTileSprite.a = 1f;	
		TileSprite.color = colorTileSprite;

		blocBorder.Update(curListTileBloc.BorderEnable, curListTileBloc.Border);


		gODestroy.StartGODestroy();

	}
	
	public void DestroyObject(){
		Destroying = true;	
	}

}
