using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//Система генерации уровня
public class GeneratorMap: MonoBehaviour {

	/// <summary>
	/// An abyss may start only after this many blocks since the last one. After that, each block
	/// has a 1 in 20 chance (see canAbyss).
	/// </summary>
	private const int MinimumBlocBetweenAbyss = 30;//Изменять кол-во генерируемых блоков мождуу обрывами
	/// <summary>
	/// All positions are whole multiples of step built by repeated addition, so Contains can
	/// compare Vector3 values exactly.
	/// </summary>
	private const float step = 2f;//Шаг между блоками
	/// <summary>
	/// CursorMap stays within -widthLevel..widthLevel. At either edge the path is forced to turn.
	/// </summary>
	private const int widthLevel = 5;//Ширина уровня
	
	/// <summary>
	/// Set in Awake. If several generators exist, the last one to wake is kept.
	/// </summary>
	public static GeneratorMap myAddress;//Ссылка на себя
	
	public int HowManyStartBloc = 100;//Стартовое кол-во блоков
	
	public InfoBloc StartBloc;//Стартовый блок
	public GameObject BlocObject;//Объект блока для генерации
	public GameObject BonusObject;//Объект бонуса для генерации
	
	private Transform myTransform;//Ссылка на текущий объект
	
	public InfoBloc startBloc;//Стартовый блок для инициализации
	public DataBloc dataBloc;//Ссылка на данные
	
	
	/// <summary>
	/// The pool holds 59 clones plus the prefab itself, so 60 blocks. A block is free while Active
	/// is false.
	/// </summary>
	public List<InfoBloc> Bloc = new List<InfoBloc>();//Список всех блоков создающих карту
	public List<TeleportCore> Teleport = new List<TeleportCore>();//Список всех телепортов создающих карту
	public List<InfoBonus> Bonus = new List<InfoBonus>();//Список всех бонусов

	//Оба конца карты
	private EndPoint EndPoint_1 = new EndPoint();//Первый конец
	private EndPoint EndPoint_2 = new EndPoint();//Второй конец

	/// <summary>
	/// Positions still waiting for a pooled block. CreateMapObject takes them from the front.
	/// </summary>
	public List<Vector3> ListObjMapPos = new List<Vector3>();//Список месторасположений блоков создающих карту
	private List<Vector3> curGenerateOMP = new List<Vector3>();//Лист блоков для генерации
	/// <summary>
	/// Neighbour lookup for tiles and teleports. It always contains the origin, so the start block
	/// counts as a neighbour.
	/// </summary>
	private List<Vector3> CopyingsOMP = new List<Vector3>();//Копированный список объектов, для поиска объектов вокруг
	private List<Abyss> ListAbyss = new List<Abyss>(); // Лист обрывов
	private List<Teleport> ListTeleport = new List<Teleport>();//Лист созданных телепортов
	
	public List<Vector3> ListBonusPos = new List<Vector3>(); // Лист размещений бонусов
	
	private int curBlocBetweenAbyss;
	

	void Awake(){
		myAddress = this;
		myTransform = GetComponent<Transform>();
		
		// Pools are filled here so they already exist when Start places the first blocks.
		CreateBlocBonus();
	}
	//Создается пул блоков и бонусов
	void CreateBlocBonus(){
		// The loop runs 1..9 for 9 clones, and the prefab is added as the 10th bonus.
		for (int i = 1; i < 10; i++) {
			GameObject newBonus =  Instantiate(BonusObject);//Создаем Бонус
			newBonus.name = "Bonus_"+i;
			newBonus.transform.parent = myTransform;
			Bonus.Add(newBonus.GetComponent<InfoBonus>());
		}
		Bonus.Add(BonusObject.GetComponent<InfoBonus>());
		
		for (int i = 1; i < 60; i++) {
			GameObject newBloc =  Instantiate(BlocObject);//Создаем блок
			newBloc.name = "Bloc_"+i;
			newBloc.transform.parent = myTransform;
			Bloc.Add(newBloc.GetComponent<InfoBloc>());
		}
		Bloc.Add(BlocObject.GetComponent<InfoBloc>());
	}

	void Start () {
		// Must run before getStartTileBloc, which reads neighbours from CopyingsOMP.
		GenerateLevel();
		startBloc.Init( getStartTileBloc());
		CreateLevel();
		StartCoroutine("UpdateCreateLevel");
	}

	void Update () {
	}

	
	/// <summary>
	/// Every pooled object is deactivated and pending lists cleared first, so the get* methods can
	/// hand out the whole pool again.
	/// </summary>
	public void RestartLevel(){
		//Останавливаем корутину
		StopCoroutine("UpdateCreateLevel");

		
		//Сбрасываем стартовый блок
		StartBloc.myTransform.position =  Vector3.zero;
		StartBloc.Active = true;

		//Сбрасываем концы карты
		EndPoint_1 = new EndPoint();
		EndPoint_2 = new EndPoint();


		//Убираем блоки
		foreach (InfoBloc bloc in Bloc){
			bloc.Active = false;
		}

		//Убираем телепорты
		foreach (TeleportCore teleport in Teleport){
			teleport.Active = false;
		}
		
				
		//Убираем бонусы
		foreach (InfoBonus bonus in Bonus){
			bonus.Active = false;
		}
	
		ListObjMapPos.Clear();
		CopyingsOMP.Clear();
		ListAbyss.Clear();
		ListTeleport.Clear();
		ListBonusPos.Clear();

		GenerateLevel();
		CreateLevel();

		startBloc.Init(getStartTileBloc());
		StartCoroutine("UpdateCreateLevel");
	}
	
	//Генератор карты
	void GenerateLevel(){
		if (CopyingsOMP.Count > 2) {
			CopyingsOMP.RemoveRange(0, CopyingsOMP.Count - 35);
		}

		// The first end's batch is in curGenerateOMP before the second end generates, so the
		// second end skips any position already used.
		curGenerateOMP.AddRange( GenerateMap(ref EndPoint_1) );//Создаем карту со стороны первого конца
		curGenerateOMP.AddRange( GenerateMap(ref EndPoint_2) );//Создаем карту со стороны второго конца
		
		
		sortMapBloc sortByDistance = new sortMapBloc();
		// Positions and bonus spots are ordered with the same sortMapBloc comparer.
		curGenerateOMP.Sort( sortByDistance );
		ListObjMapPos.AddRange(curGenerateOMP);//Добавить сгенерированный участок в карту
		curGenerateOMP.Clear();//очищаем участок

		ListAbyss.Sort( new sortAbyss() );
		
		ListBonusPos.Sort( sortByDistance );
		
		
		CopyingsOMP.Add (Vector3.zero);
		CopyingsOMP.AddRange(ListObjMapPos);

		// Must follow the CopyingsOMP refresh, since teleport sides are read from it.
		PutPlaceTeleport();

	}
		
	//Cоздаем карту постепенно
	IEnumerator UpdateCreateLevel(){
		// Once a second, a new stretch is generated only when 25 or fewer positions are pending.
		// Pooled blocks are then placed as far as the pool allows.
		while(true){
			yield return new WaitForSeconds(1f);
			if (ListObjMapPos.Count <= 25) {
				GenerateLevel();
			}
			CreateLevel();
		}
	}
	
	//Создание уровня
	void CreateLevel(){
		CreateMapObject();
		PutTeleport();
		PutBonus();
	}

	//cоздаем сам участок карты со стороны конца
	List<Vector3> GenerateMap(ref EndPoint endPoint){    
		// Walks HowManyStartBloc steps from the end point. Each step goes +x (CursorMap+1) or +z
		// (CursorMap-1), or jumps an abyss diagonally. Example: curRand 3 moves the cursor by (+6,
		// +6).
		List<Vector3> PutObjects = new List<Vector3>();
		
		Vector3 Cursor = endPoint.cursorPos;
		int CursorMap = endPoint.cursorCenterMap;
		
		// canAbyss increments before testing, so each end gets no abyss before its 30th step.
		curBlocBetweenAbyss = 0;
		
		for (int i = 0; i < HowManyStartBloc; i++) {
			//Создать блоки
			if (!canAbyss()) {
				// At -widthLevel the path always takes +x. At +widthLevel it always takes +z.
				// Otherwise it is a 50/50 choice.
				if ((Random.Range (0,2) == 0 && CursorMap < widthLevel) || CursorMap == -widthLevel) {
					Cursor.x += step;
					CursorMap++;
				}else {
					if (CursorMap > -widthLevel) {
						Cursor.z += step;
						CursorMap--;
					}
				}
			} else {
				//Generate Abyss
				Abyss curabyss = new Abyss();
				curabyss.startPos = Cursor;
				
				// The upper bound is exclusive, so the gap is 2 or 3 steps.
				int curRand = Random.Range(2, 4);
				
				Cursor.x += step * curRand;
				Cursor.z += step * curRand;
				
				curabyss.EndPos = Cursor;
				
				ListAbyss.Add(curabyss);
			}
			
			// The cursor always grows in x or z, so a repeat can only come from the other end's
			// batch.
			if (!curGenerateOMP.Contains (Cursor)) {
				// A new position has a 1 in 10 chance of also getting a bonus.
				if (Random.Range (0, 10) == 0) {
					if (!ListBonusPos.Contains(Cursor)) {
						ListBonusPos.Add(Cursor);
					}
				}
				PutObjects.Add (Cursor);
			}													
		}
		// PutObjects must not be empty here.
		endPoint.cursorPos = PutObjects[PutObjects.Count-1];
		endPoint.cursorCenterMap = CursorMap;
	
		return PutObjects;
	}
	
	//Спавн точек для телепортов
	void PutPlaceTeleport(){
		// A teleport is made only where the abyss start has no block at +z or +x. startDir is 1
		// when a block sits at -x. endDir is 1 when the landing has a block at +x.
		foreach (Abyss curAbyss in ListAbyss) {
			bool[] isStart = getAroundTpBloc(curAbyss.startPos);
			bool[] isEnd = getAroundTpBloc(curAbyss.EndPos);
			
			if(!isStart[0] && !isStart[1]){   			
				Teleport curtp = new Teleport();
				curtp.startPos = curAbyss.startPos;

				if(isStart[3]) {
					curtp.startDir = 1;
				}

				curtp.endPos = curAbyss.EndPos;

				if(isEnd[1]){
					curtp.endDir = 1;
				}

				ListTeleport.Add(curtp);
			}
		}
		// Each abyss yields at most one teleport.
		ListAbyss.Clear();//Обработанные обрывы больше не нужны
	}
	//Проверка около точки для телепорта
	bool [] getAroundTpBloc(Vector3 pos){
		// Scans a 3x3 grid row by row, starting at (x-step, z+step). Index 4 is pos itself. The
		// result is [+z, +x, -z, -x].
		string AroundTb = string.Empty;
		pos.x -= step;
		pos.z += step;
		Vector3 start = Vector3.zero;
		for (int i=0; i<3; i++){
			start.z= -step * i;
			for (int j=0; j<3; j++){
				start.x= step * j;
				if( CopyingsOMP.Contains(pos + start) ){
					AroundTb+="1";
				}else{
					AroundTb+="0";					
				}				
			}	
		}
		//Запись информации
		char[] s = AroundTb.ToCharArray();			
		bool[] neighbours = {false, false, false, false};
		if( s[1] == '1' ){
			neighbours[0] = true;					
		}
		if( s[5] == '1' ){
			neighbours[1] = true;					
		}
		if( s[7] == '1' ){
			neighbours[2] = true;					
		}
		if( s[3] == '1' ){
			neighbours[3] = true;					
		}
		
		
		return neighbours;
	}
	
	//Генерировать обрыв
	bool canAbyss(){
		curBlocBetweenAbyss++;
		if (curBlocBetweenAbyss >= MinimumBlocBetweenAbyss && Random.Range (0, 20) == 0) {
			curBlocBetweenAbyss = 0;
			return true;
		} else {
			return false; 
		}
	}


	//Размещение объектов
	void CreateMapObject(){
		// Fills free pooled blocks from the front of ListObjMapPos, then drops exactly the
		// positions used.
		int PutCountObjMap = 0;
		
		for (int i=0; ; i++){
			InfoBloc bloc = getBloc(); //Получить блок
			if(bloc==null){
				PutCountObjMap = i;
				break;
			}
			bloc.Active = true;
			// Reparented so localPosition is relative to the generator.
			bloc.transform.parent = myTransform;
			bloc.transform.localPosition = ListObjMapPos[i];

			bloc.Init( getTileBloc( ListObjMapPos[i] ) );
		}
		
		ListObjMapPos.RemoveRange(0, PutCountObjMap);//Убрать лишний блок
	}
	
	//Размещаем телепорты
	void PutTeleport(){
		// Only teleports that got a pooled object are removed; the rest wait for the next tick.
		// The end point is passed in world space, while the start is local.
		int countPop = 0;
		
		foreach (Teleport curPoi in ListTeleport){
			TeleportCore teleport = getTeleport();
			if (teleport == null)	{
				break;
			}
			teleport.transform.localPosition = curPoi.startPos;
			
			teleport.Init( myTransform.position + curPoi.endPos, curPoi.startDir, curPoi.endDir);
			countPop ++;
		}
		
		ListTeleport.RemoveRange(0, countPop);
	}

	//Размещаем бонусы
	void PutBonus(){
		if (ListBonusPos.Count == 0) {
			return;
		}
		int countPop = 0;
		
		for (int i=0; i<ListBonusPos.Count; i++){
			InfoBonus bonus = getBonus();
			if (bonus == null) {
				break;
			}
			bonus.Active = true;
			bonus.myTransform.parent = myTransform;
			bonus.myTransform.localPosition = ListBonusPos[i];
			countPop ++;
		}
		ListBonusPos.RemoveRange(0, countPop);
	}
	
	/*Вычисляет, в котором выводят точки телепорта, если есть отдаляет конец на одну клетку
	 * 0 - Если телепорт некуда выводить 
	 * 1 - Телепорт справа
	 * 2 - Телепорт сверхху
	*/
	int directionOutputTeleport(Vector3 pos){
		// +x is checked first, so it wins when both neighbours are pending. Only positions not yet
		// placed are checked.
		Vector3 s = pos;
		
		s.x += step;	
		if( ListObjMapPos.Contains(s) )	{
			return 1;
		}
		
		s = pos;
		s.z += step;
		if( ListObjMapPos.Contains(s) )	{
			return 2;
		}
					
		return 0;
	}
	
		
	//Получить тайл стартового блока
	TileBloc getStartTileBloc(){
		string AroundTb= string.Empty;
		
		Vector3 pos = Vector3.zero;
		
		
		
		pos.x -= step;		
		pos.z += step;
		
		Vector3 start = Vector3.zero;
		
		for (int i=0; i<3; i++){
			start.z= -step * i;
			for (int j=0; j<3; j++){
				start.x= step * j;
				if( CopyingsOMP.Contains(pos + start) ){
					AroundTb+="1";
				}else{
					AroundTb+="0";					
				}				
			}	
		}	
		
		//Запись информации
		char[] s = AroundTb.ToCharArray();
		
		AroundTb = string.Empty;
		// Bits are +z, fixed 1, +x, fixed 1. Example: +z and +x present gives "1111" = 15; neither
		// gives "0101" = 5.
		AroundTb += s[1]+"1"+s[5]+"1";	

		// ListTileBloc needs at least 16 entries for a 4-bit index.
		TileBloc curtileBloc = dataBloc.ListTileBloc[ System.Convert.ToInt32(AroundTb, 2) ];
		
		bool[] border = new bool[4];
		if( s[0] == '0' ){
			border[0] = true;					
		}
		if( s[2] == '0' ){
			border[1] = true;					
		}
		if( s[6] == '0' ){
			border[2] = false;					
		}
		if( s[8] == '0' ){
			border[3] = true;					
		}
		
		curtileBloc.Border = border;
		
		return curtileBloc;
	}
	
	
	TileBloc getTileBloc(Vector3 pos){
		string AroundTb = string.Empty;
		pos.x -= step;
		pos.z += step;
		Vector3 start = Vector3.zero;
		for (int i=0; i<3; i++){
			start.z= -step * i;
			for (int j=0; j<3; j++){
				start.x= step * j;
				if( CopyingsOMP.Contains(pos + start) ){
					AroundTb+="1";
				}else{
					AroundTb+="0";					
				}				
			}	
		}
		//Запись информации
		char[] s = AroundTb.ToCharArray();
		
		AroundTb = string.Empty;
		// Bits from most significant are +z, -x, +x, -z. Example: only -x and +x present gives
		// "0110" = 6.
		AroundTb += s[1].ToString()+s[3]+s[5]+s[7];	
	
		TileBloc curtileBloc = dataBloc.ListTileBloc[ System.Convert.ToInt32(AroundTb, 2) ];
		
		// Corner order is (-x,+z), (+x,+z), (-x,-z), (+x,-z). A corner is true when that diagonal
		// cell is empty.
		bool[] border = new bool[4];
		if( s[0] == '0' ){
			border[0] = true;					
		}
		if( s[2] == '0' ){
			border[1] = true;					
		}
		if( s[6] == '0' ){
			border[2] = true;					
		}
		if( s[8] == '0' ){
			border[3] = true;					
		}
		
		curtileBloc.Border = border;
		
		return curtileBloc;
	}
	
	//Получить свободный блок
	InfoBloc getBloc(){
		// Returns the first inactive block. Null means the pool is exhausted, which callers use to
		// stop.
		foreach(InfoBloc curbloc in Bloc)	{
			if(!curbloc.Active)	{
				return curbloc;
			}
		}
		return null;
	}

	//Получить свободный телепорт
	TeleportCore getTeleport(){
		foreach(TeleportCore curTeleport in Teleport)	{
			if(!curTeleport.Active)	{
				return curTeleport;
			}
		}
		return null;
	}
	
	//Получить свободный бонус
	InfoBonus getBonus(){
		foreach (InfoBonus curBonus in Bonus) {
			if (!curBonus.Active) {
				return curBonus;
			}
		}
		return null;
	}
}
