using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;




//Кнопка магазина
public class ButtonProduct : MonoBehaviour {
	
	public GameObject Active;//Кнопка активна или нет
	public Text TextCost;//Текст цены
	public Image ImagePreviewProduct;//Иконка продукта
	
	public GameObject NewProduct;//Указание нового продукта
	
	[HideInInspector]
	public int idProduct;
	
	public List<Image> ListImage = new List<Image>();//Изображения кнопки
	
	void Awake () {
		Color curcol = Color.white;
		curcol.a = 0;
		// The button starts fully transparent until SetAlpha is given a visible colour.
		SetAlpha(curcol);
	}
	
	void Start () {
	
	}
	
	//Нажатие на кноку в магазине
	public void ButtonClick(){
		ShopCore.myAddress.ProductClick(idProduct);
	}
	
	public void SetAlpha(Color a){
		TextCost.color = a;
		ImagePreviewProduct.color = a;
		foreach(Image curimg in ListImage){			
			curimg.color = a;
		}
	}
	
	
}
