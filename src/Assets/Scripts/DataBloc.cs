using UnityEngine;
using System.Collections.Generic;



//Данные тайлов: индекс - соседи сверху, слева, справа, снизу (биты 3, 2, 1, 0)
public class DataBloc : MonoBehaviour {

	//Форма: 0 пусто, 1 конец, 2 прямая, 3 угол, 4 тройник, 5 крест
	static readonly int[] Shape = {0, 1, 1, 3, 1, 3, 2, 4, 1, 2, 3, 4, 3, 4, 4, 5};
	//Поворот к соседям; без поворота конец открыт вверх, прямая - вверх и вниз, угол - вверх и вправо, у тройника нет низа
	static readonly float[] Turn = {0, 180, 90, 90, 270, 180, 90, 180, 0, 0, 0, 90, 270, 270, 0, 0};

	public List<TileBloc> ListTileBloc = Table();
	public List<Sprite> ListTBSprite = new List<Sprite>();//Спрайт каждой формы


	static List<TileBloc> Table () {
		List<TileBloc> list = new List<TileBloc>();
		for (int i = 0; i < 16; i++) {
			bool top = (i & 8) != 0, left = (i & 4) != 0, right = (i & 2) != 0, bottom = (i & 1) != 0;
			TileBloc tb = new TileBloc();
			tb.spriteId = Shape[i];
			tb.spriteRotation = Turn[i];
			//Рамка в углу между двумя соседями: 0 сверху слева, 1 сверху справа, 2 снизу слева, 3 снизу справа
			tb.BorderEnable = new bool[] {top && left, top && right, bottom && left, bottom && right};
			list.Add(tb);
		}
		return list;
	}
}
