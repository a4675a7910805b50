/*
 * Sets up and runs one treasure scene. Awake spawns the loader prefabs, and Start places the
 * follow target and calls Init. Init reads the learned-word count and the saved progress to decide
 * whether the scene is safe, where the players start and whether the plot opens. It then starts
 * WaitLoad, which spawns bridges, word-card chests, animals and unknown boxes a few per frame from
 * saved obstacle and animal rows. chestArrs and listUnknowBox are filled only once WaitLoad
 * reaches them, and the later chest, review and view methods read those arrays together with
 * learnCount and gameProgress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TreasureManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the last manager to wake replaces any earlier one.
	/// </summary>
	public static TreasureManager instance;

	private Transform Chests;
	private Transform Animals;
	private Transform Qiaos;
	private Transform UnKnownBoxs;
	[HideInInspector]
	public Transform StartPostions;

	/// <summary>
	/// Sized to the ChestPoints child count in WaitLoad and null before that; index i always pairs
	/// with ChestPoints child i.
	/// </summary>
	private ChestController[] chestArrs;//结石数组
	private QiaoController[] qiaoArrs;
	
	public AudioSource audioBgm;
	[HideInInspector]
	public bool isNeedHint;
	/// <summary>
	/// AnimalLimitRandom picks a random entry; an empty list makes Random.Range(0, 0) return 0 and
	/// the lookup throw.
	/// </summary>
	public List<int> listSceneAnimals;//场景可能拥有的动物集合
	private SzGameProgress gameProgress;
	[HideInInspector]
	public List<Transform> listFollowTargets;

	public List<AudioClip> listWordClip;
	[HideInInspector]
	public UnKnownBoxController currentWaitBox;
	
	/// <summary>
	/// Only the four special animal types are kept here; normal animals are initialised but not
	/// listed.
	/// </summary>
	private List<QiongqiController> list_Qiongqis = new List<QiongqiController>();
	private List<JiController> list_Jis = new List<JiController>();
	private List<HuanController> list_Huan = new List<HuanController>();
	private List<ChenghuangController> list_Chenghuang = new List<ChenghuangController>();
	private List<UnKnownBoxController> listUnknowBox = new List<UnKnownBoxController>();

	/// <summary>
	/// Kept as a float so the divisions in UpdateChestStatus keep their fraction, which is how
	/// multiples of 5 and 10 are detected.
	/// </summary>
	private float learnCount;//学习单词数量
	private bool isSafe;//是否是安全场景

	/// <summary>
	/// dicViewObjs must exist before any IsInView call, so it is created here rather than in Start.
	/// The Main and UI prefabs load only for scenes after the first, while Tudi loads in every
	/// scene.
	/// </summary>
	void Awake(){
		instance = this;
		Global.isFromTreasure = true;
		dicViewObjs = new Dictionary<string, GameObject>();
		
		string prefabPath = GlobalResourcesPath.GetTreasurePrefabPath ("Load");

		if(sceneIndex>1){
			Instantiate(ResourcesManager.LoadObject(prefabPath, "Main"));
			Instantiate(ResourcesManager.LoadObject(prefabPath, "UI"));
		}
		Instantiate(ResourcesManager.LoadObject(prefabPath, "Tudi"));
	}

	private Camera camMain;
	void Start(){
		listFollowTargets = new List<Transform> ();
		listFollowTargets.Add (PlayerXLController.instance.transform);

		Time.timeScale = 1;
		camMain = Camera.main;

		Init ();
	}

	/// <summary>
	/// Any exception is logged and swallowed; if one is thrown before the last line, WaitLoad never
	/// starts and nothing in the scene is spawned.
	/// </summary>
	private void Init(){
		try{
		//开宝箱
		if (!Global.dicSceneFirstOpen.ContainsKey (sceneIndex)) {
			Global.dicSceneFirstOpen.Add (sceneIndex, true);
		}

		gameProgress = DataGameProgress.GetGameProgress();

		learnCount = ServiceWord.GetLearnWordCount();
		// Example: in scene 2 the scene is safe once learnCount reaches 2 * StageWord.
		// isBeginReview subtracts the earlier scenes' words, so with learnCount = StageWord + 5 it
		// is 5 > 4, which gives true.
		isSafe = (learnCount >= sceneIndex * Global.StageWord);//是否是安全区
		isBeginReview = (learnCount - (sceneIndex - 1) * Global.StageWord) > 4;
		TuDiController.instance.gameObject.SetActive (!IsSafe);

		if (isSafe) {
			AudioManager.Play (Global.GlobalFolder, Global.NoChestsSound);//已经无宝箱可开啦。
		} else {
			Transform tranFo = transform.Find ("NpcPostion");
			// StartPoint is used so the NavMeshAgent is off while the position jumps to a random
			// NpcPostion child.
			TuDiController.instance.StartPoint (tranFo.GetChild (Random.Range (0, tranFo.childCount)).position);//出创世功德（随该场景学习单词数进度变化）
		}

		// The plot runs when the saved pace is behind this scene and no word of this scene is
		// learned yet, i.e. learnCount equals the words of all earlier scenes (0 in scene 1).
		if (gameProgress.plotpace < sceneIndex && learnCount == (sceneIndex-1)* Global.StageWord) {//剧情是下个场景 尚未修改进度
			DataGameProgress.UpdatePlotpace(sceneIndex);//更新剧情步伐

			if(sceneIndex>1){
				Transform tranPoint = transform.Find("FristPostions");
				PlayerLDController.instance.transform.position=tranPoint.GetChild(0).position;
				PlayerLDController.instance.transform.rotation=tranPoint.GetChild(0).rotation;
				// Places the camera at a fixed offset of (4.15, 15.86, -16.35) from the LD player.
				camMain.transform.position= new Vector3(PlayerLDController.instance.transform.position.x+4.15f,PlayerLDController.instance.transform.position.y+15.86f,PlayerLDController.instance.transform.position.z-16.35f);
				
				PlayerXLController.instance.transform.position=tranPoint.GetChild(1).position;
				PlayerXLController.instance.transform.rotation=tranPoint.GetChild(1).rotation;
			}
			UI_TreasureManager.instance.ShowPlotUI (ServiceShenhuaContent.GetShenhuaContentByID (sceneIndex, 1), FindObjectOfType<ShenhuaController> ().plotLookPostion);
			isNeedHint = (learnCount==(0));
		} else {//其余情况
			StartPostions = transform.Find("StartPostions");
			// The integer Range excludes its maximum, so any child index can be chosen.
			int random = UnityEngine.Random.Range(0, StartPostions.childCount);
			PlayerLDController.instance.transform.position = StartPostions.GetChild(random).position;
			
			// The XL player is placed one unit behind the LD player on z.
			PlayerXLController.instance.transform.position = new Vector3(PlayerLDController.instance.transform.position.x, PlayerLDController.instance.transform.position.y, PlayerLDController.instance.transform.position.z-1);
		}
		StartCoroutine (WaitLoad ());
		}catch(System.Exception e){
			LogManager.ExceptionBugLog("初始化副场景异常",e,false);
		}
	}

	/// <summary>
	/// Spreads spawning across frames. Each stage looks up a named child of this object and uses
	/// its children as spawn points.
	/// </summary>
	private IEnumerator WaitLoad(){
		yield return new WaitForEndOfFrame ();

		//生成桥
		GameObject objTemp = null;

		string prefabPath = GlobalResourcesPath.GetTreasurePrefabPath ("Load");
		Qiaos = transform.Find ("Qiaos");
		qiaoArrs = new QiaoController[Qiaos.childCount];
		// Shuffled ids, replaced below by the ids the database gives; the list length equals the
		// bridge count.
		List<int> listRandom = Global.GetRandomList (Qiaos.childCount);

		List<SzObstacle> listObstacles;
		// On first open, the scene's old obstacle rows are deleted and one new row per bridge is
		// inserted; otherwise the saved rows are reused. Bridge i takes listObstacles[i], so there
		// must be at least one row per bridge.
		if (Global.dicSceneFirstOpen [sceneIndex]) {
			DataObstacle.DeleteObstacle (sceneIndex, sceneIndex);//清空保存的上场景桥对应的障碍
			yield return new WaitForEndOfFrame();

			listObstacles = new List<SzObstacle> ();
			for (int i = 0; i < Qiaos.childCount; i++) {
				SzObstacle szObstacle = new SzObstacle ();
				szObstacle.Id = listRandom [i];
				// The value is 0..9 and only 6 or 8 make a bad bridge, a 2-in-10 chance, and only
				// once more than 4 words are learned and the scene is not safe.
				int random = Random.Range (0, 10);
				if (learnCount <= 4) {//学了一个戒指
					szObstacle.ObstacleState = (int)QiaoType.Normal;
				} else if (IsSafe) {//是安全场景
					szObstacle.ObstacleState = (int)QiaoType.Normal;
				} else {
					if (random == 6 || random == 8) {
						szObstacle.ObstacleState = (int)QiaoType.Bad;
					} else {
						szObstacle.ObstacleState = (int)QiaoType.Normal;
					}	
				} 
				szObstacle.ObstacleType = sceneIndex;
				szObstacle.SceneType=sceneIndex;
				listObstacles.Add (szObstacle);
				DataObstacle.InsertObstacle (szObstacle);
			}
			// Read back so each bridge holds the id the database gave its row (Fix updates by id).
			listObstacles = DataObstacle.GetObstacle(sceneIndex,sceneIndex);
		} else {
			listObstacles = DataObstacle.GetObstacle(sceneIndex,sceneIndex);//获取上场景桥对应的障碍
		}

		for (int i = 0; i < Qiaos.childCount; i++) {
			objTemp=Instantiate(ResourcesManager.LoadObject(prefabPath,"Qiao"));
			// Yielding a plain object resumes the coroutine on the next frame.
			yield return objTemp;
			qiaoArrs[i]=objTemp.GetComponent<QiaoController>();
			qiaoArrs[i].transform.position=Qiaos.GetChild(i).position;
			qiaoArrs[i].transform.rotation=Qiaos.GetChild(i).rotation;
			qiaoArrs[i].Init(listObstacles[i]);
			yield return new WaitForEndOfFrame();
		}

		//生成水晶
		Chests = transform.Find ("Chests");
		Transform ChestPoints=transform.Find("ChestPoints");
		//生成卡片宝箱
		chestArrs=new ChestController[ChestPoints.childCount];
		
		for(int i=0;i<ChestPoints.childCount;i++){
			objTemp = Instantiate(ResourcesManager.LoadObject(prefabPath, "ChestWordCard"));
			yield return objTemp;
			// A GUID name makes every chest name unique, which IsInView relies on because it uses
			// names as dictionary keys.
			objTemp.name = System.Guid.NewGuid().ToString();
			
			chestArrs[i] = objTemp.GetComponent<ChestController>();
			
			yield return new WaitForSeconds(0.1f);
		}
		
		//刷新宝箱状态及位置
		if (learnCount < sceneIndex * Global.StageWord) {
			// The cast binds before the division, so this is integer division; learnCount 9 gives
			// 9/4 - 1 = 1, and learnCount 0 gives -1.
			Global.nowLearnCount=(int)learnCount/4-1;
			for (int i = 0; i < chestArrs.Length; i++) {
				chestArrs[i].gameObject.SetActive(true);
				// Chest i goes to a random child of ChestPoints child i; review mode is passed
				// only while the scene's words are not all learned.
				chestArrs[i].transform.position=ChestPoints.GetChild(i).GetChild (Random.Range(0, ChestPoints.GetChild(i).childCount)).position;
				chestArrs[i].ReviewCheck(gameProgress.isneedreview);
			}
		} else {
			for (int i = 0; i < chestArrs.Length; i++) {
				chestArrs[i].gameObject.SetActive(true);
				chestArrs[i].transform.position=ChestPoints.GetChild(i).GetChild (Random.Range(0, ChestPoints.GetChild(i).childCount)).position;
				chestArrs[i].ReviewCheck(false);
			}
		}

		yield return new WaitForEndOfFrame();

		//生成动物
		Animals = transform.Find ("Animals");

		listRandom = Global.GetRandomList (Animals.childCount);
		// Animal status is refreshed on first open or in a safe scene before the scene's saved
		// animals are read.
		if(Global.dicSceneFirstOpen [sceneIndex]||IsSafe){
			DataUserAnimal.RefreshAnimalStatus();
		}

		List<SzUserAnimal> listAnimals = DataUserAnimal.GetUserAnimalList(sceneIndex);
		prefabPath = GlobalResourcesPath.GetTreasurePrefabPath ("Animal");

		for (int i=0;i<listAnimals.Count;i++) {
			// The prefab name is the numeric AnimalType, and animal i is parented under Animals
			// child i, so Animals needs at least as many children as there are saved animals.
			objTemp=Instantiate(ResourcesManager.LoadObject(prefabPath,listAnimals[i].AnimalType.ToString()),Animals.GetChild(i));
			yield return objTemp;
			objTemp.name = System.Guid.NewGuid().ToString();
			
			// Each special type is kept in its own list and initialised with false; every other
			// type is treated as a NormalAnimalController.
			switch (listAnimals[i].AnimalType) {
			case (int)AnimalType.Qiongqi:
				QiongqiController qiongqi = objTemp.GetComponent<QiongqiController>();
				list_Qiongqis.Add(qiongqi);
				qiongqi.Init (listAnimals [i],false);
				break;
			case (int)AnimalType.Ji:
				JiController jiController = objTemp.GetComponent<JiController>();
				list_Jis.Add(jiController);
				jiController.Init (listAnimals [i],false);
				break;
			case (int)AnimalType.Huan:
				HuanController huanController = objTemp.GetComponent<HuanController>();
				list_Huan.Add(huanController);
				huanController.Init (listAnimals [i],false);
				break;
			case (int)AnimalType.Chenghuang:
				ChenghuangController chenghuangControllre = objTemp.GetComponent<ChenghuangController>();
				list_Chenghuang.Add(chenghuangControllre);
				chenghuangControllre.Init (listAnimals [i],false);
				break;
			default :
				NormalAnimalController normalAnimalController = objTemp.GetComponent<NormalAnimalController>();
				normalAnimalController.Init (listAnimals [i]);
				break;
			}

			yield return new WaitForSeconds(0.1f);
		}
		//生成神秘宝箱
		bool isViewUnknowBox = (learnCount >= (sceneIndex-1)*Global.StageWord+10);
		UnKnownBoxs = transform.Find ("UnKnownBoxs");
		prefabPath = GlobalResourcesPath.GetTreasurePrefabPath ("Load");
		for (int i=0;i<UnKnownBoxs.childCount;i++) {
			objTemp=Instantiate(ResourcesManager.LoadObject(prefabPath,"UnKnownBox"));
			yield return objTemp;
			objTemp.name = System.Guid.NewGuid().ToString();

			UnKnownBoxController unKnownbox = objTemp.GetComponent<UnKnownBoxController>();
			unKnownbox.transform.position=UnKnownBoxs.GetChild(i).position;
			unKnownbox.Init(gameProgress.nowunknownboxcount>i&&isViewUnknowBox);
			listUnknowBox.Add(unKnownbox);
			
			yield return new WaitForSeconds(0.1f);
		}

		Global.dicSceneFirstOpen [sceneIndex] = false;
	}

	/// <summary>
	/// Word ids are 1-based across all scenes; in scene 2, id StageWord + 1 maps to index 0. An id
	/// from another scene falls outside listWordClip.
	/// </summary>
	public AudioClip GetClip(int wordid){
		wordid--;
		wordid-=(sceneIndex-1)* Global.StageWord;
		return listWordClip[wordid];
	}

	/// <summary>
	/// Counts one more learned word and rewards on multiples. At learnCount 10, 10/5 = 2.0 equals
	/// 2, so a random animal is added, and 10/10 = 1.0 equals 1, so one unknown box is added; 15
	/// adds only an animal. needChestCount is reused to hold the animal type.
	/// </summary>
	public void UpdateChestStatus(){//更新宝箱状态
		if (IsSafe) {
			return;//安全场景不开宝箱
		}

		learnCount ++;
		Global.nowLearnCount = (int)learnCount / 4-1;//已学单词数
		//获得等最大可开宝箱数（即单词数）

		float animalNeedChestCount = learnCount / 5;
		int needChestCount = (int)learnCount / 5;
		if (animalNeedChestCount == needChestCount) {//四个宝箱增加一个动物随机
			needChestCount = AnimalLimitRandom();
			DataUserAnimal.AddUserAnimal (new SzUserAnimal(){ AnimalType =needChestCount,AnimalState=0,SceneType=sceneIndex });
		}
		animalNeedChestCount=learnCount / 10;
		needChestCount = (int)learnCount / 10;
		if (animalNeedChestCount == needChestCount) {//两个宝箱增加一个神秘宝箱
			DataGameProgress.UpdateUnknownCount(1);
		}

		// Clearing this lets IsNeedReview trigger a new review at the next qualifying count.
		if (!gameProgress.isneedreview) {
			gameProgress.ishunduncome = false;
		}

		DataGameProgress.UpdateChestStatus(gameProgress.isneedreview); 
	}

	/// <summary>
	/// learningValue is the words learned in this scene plus one. A review starts when it exceeds
	/// 4, learnCount is a nonzero multiple of LimitReviewChest and no review was triggered since
	/// the last reset; the result is also returned when review was already pending.
	/// </summary>
	public bool IsNeedReview(){
		//我们的角度变为 0--3个宝箱
		float learningValue = learnCount - (sceneIndex-1) * Global.StageWord + 1;
		if (learningValue > 4 && learnCount != 0 && learnCount % Global.LimitReviewChest == 0 && !gameProgress.ishunduncome) {
			gameProgress.isneedreview = true;
			gameProgress.ishunduncome = true; 
			DataGameProgress.UpdateChestStatus(gameProgress.isneedreview); 
		}
		return gameProgress.isneedreview;
	}

	public bool isNeedBind(){
		return UI_TreasureManager.instance.ShowPhoneBindUI (learnCount);
	}

	#region 精灵控制

	/// <summary>
	/// Casts to the controller matching AnimalType, so a mismatched controller throws
	/// InvalidCastException; other types are ignored.
	/// </summary>
	public void AddAnimal(AnimalController animal){
		switch (animal.animal.AnimalType) {
		case (int)AnimalType.Qiongqi:
			list_Qiongqis.Add((QiongqiController)animal);
			break;
		case (int)AnimalType.Ji:
			list_Jis.Add((JiController)animal);
			break;
		case (int)AnimalType.Huan:
			list_Huan.Add((HuanController)animal);
			break;
		case (int)AnimalType.Chenghuang:
			list_Chenghuang.Add((ChenghuangController)animal);
			break;
		}
	}

	#endregion

	public void UpdateReview(){
		for (int i = 0; i < chestArrs.Length; i++) {
			chestArrs[i].ReviewCheck(gameProgress.isneedreview);
			chestArrs[i].ReturnState();
		}
	}

	public void HideUnKnowBox(){
		for (int i = 0; i < listUnknowBox.Count; i++) {
			listUnknowBox[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the first inactive box; if all are active, it returns the box farthest from the LD
	/// player, with ties keeping the earliest. An empty list makes index 0 throw.
	/// </summary>
	public Transform GetUnKnowBox(){
		for (int i = 0; i < listUnknowBox.Count; i++) {
			if(!listUnknowBox[i].gameObject.activeSelf){
				return listUnknowBox[i].transform;
			}
		}
		float distanceMax = 0;
		int index = 0;
		for (int i = 0; i < listUnknowBox.Count; i++) {
			float distance = Vector3.Distance(listUnknowBox[i].transform.position,PlayerLDController.instance.transform.position);
			if(distance>distanceMax){
				index=i;
				distanceMax=distance;
			}
		}
		return listUnknowBox[index].transform;
	}

	public void ReturnChestsState(){//召回宝箱状态
		HundunController.instance.ReturnState ();
		for (int i = 0; i < chestArrs.Length; i++) {
			chestArrs[i].ReturnState();
		}
	}

	public int AnimalLimitRandom(){
		return listSceneAnimals [Random.Range (0, listSceneAnimals.Count)];
	}

	#region BGM

	public float LearnCount {
		get {
			return learnCount;
		}
	}

	public bool IsSafe {
		get {
			return isSafe;
		}
		set {
			isSafe = value;
		}
	}

	public bool IsBeginReview {
		get {
			return isBeginReview;
		}
	}

	/// <summary>
	/// While a review is pending, every other active chest leaves review mode and objChest keeps
	/// its state; the review flag is then cleared both in storage and in memory.
	/// </summary>
	public void UpdateStoneStatus(GameObject objChest){//更新结石显示状态

		if(gameProgress.isneedreview){
			for (int i = 0; i < chestArrs.Length; i++) {
				if(chestArrs[i].gameObject.activeSelf&&chestArrs[i].gameObject!=objChest){
					chestArrs[i].ReviewCheck(false);
				}
			}
		}

		DataGameProgress.UpdateReviewStatus ();
		gameProgress.isneedreview = false;
	}

	/// <summary>
	/// Target volume for the fade-in in ChangeAudio.
	/// </summary>
	private float max = 0.5f;

	public void StopAudio(){//关闭背景音乐
		StartCoroutine (ChangeAudio(false));
	}

	public void PlayAudio(){//播放背景音乐
		StartCoroutine (ChangeAudio(true));
	}

	/// <summary>
	/// Volume changes by 0.3 per second, so fading up from 0 to 0.5 takes about 1.7 seconds. Play
	/// is called only after the fade-in and Stop only after the fade-out.
	/// </summary>
	private IEnumerator ChangeAudio(bool isUp){
		if (isUp) {
			while (audioBgm.volume < max) {
				audioBgm.volume += Time.deltaTime * 0.3f;
				yield return new WaitForEndOfFrame ();
			}
			audioBgm.Play ();
		} else {
			while (audioBgm.volume > 0.01f) {
				audioBgm.volume -= Time.deltaTime * 0.3f;
				yield return new WaitForEndOfFrame ();
			}
			audioBgm.Stop ();
		}
	}
	#endregion

	/// <summary>
	/// Holds at most one entry, because IsInView adds only while the dictionary is empty.
	/// </summary>
	public Dictionary<string, GameObject> dicViewObjs;

	/// <summary>
	/// An object counts as in view when it is in front of the camera, inside the viewport, within
	/// 15 units of the LD player, and huabanObj is hidden. A newly seen object takes the single
	/// slot and plays a random clip for its model type unless conflicting audio is playing. Leaving
	/// view frees the slot. The first chest seen with no words learned shows a one-time hint
	/// instead.
	/// </summary>
	public void IsInView(GameObject viewObj,TreasureModelType modelType){
		Transform camTran = camMain.transform;
		
		//负数为已经错过，大于0为尚未到，越小越靠近视野中心
		Vector2 viewPortInfo = camMain.WorldToViewportPoint (viewObj.transform.position);
		Vector3 viewDir = (viewObj.transform.position - camTran.position).normalized;//取得摄像机指向怪物方向向量
		float dot = Vector3.Dot (camTran.forward, viewDir);//求摄像机方向向量与指向怪物方向向量的点击，结果如果大于0，表示此时怪物在摄像机前，反之则否  
		if (!PlayerLDController.instance.huabanObj.activeSelf && dot > 0 && viewPortInfo.x>=0 && viewPortInfo.x<=1 && viewPortInfo.y >=0 && viewPortInfo.y <=1&& Vector3.Distance (PlayerLDController.instance.transform.position,viewObj.transform.position)<15) {

			if(dicViewObjs.ContainsKey(viewObj.name)||dicViewObjs.Count>0||PlayerXLController.instance.dragonType!=DragonType.Default){
				return;
			}
			dicViewObjs.Add(viewObj.name,viewObj);
			if(!AudioManager.PlayConflictPlayStatus())
			{
				List<AudioClip> clips = new List<AudioClip>();
				switch (modelType) {
				case TreasureModelType.Animal:
					clips = ResourcesManager.GetAudioList(Global.TaltanorAIFolder+"/Animal");
					break;
				case TreasureModelType.Chest:
					clips = ResourcesManager.GetAudioList(Global.TaltanorAIFolder+"/Chest");
					if(LearnCount==0&&!isHintChest){
						isHintChest=true;
						Hint_FristChestHint.instance.Init ();
						return;
					}
					break;
				case TreasureModelType.Stone:
					clips = ResourcesManager.GetAudioList(Global.TaltanorAIFolder+"/Stone");
					break;
				case TreasureModelType.UnknownBox:
					clips = ResourcesManager.GetAudioList(Global.TaltanorAIFolder+"/UnknownBox");
					break;
				case TreasureModelType.Toys:
					clips = ResourcesManager.GetAudioList(Global.TaltanorAIFolder+"/Toys");
					break;
				}
				if(clips.Count>0){
					AudioManager.PlayConflict(clips[Random.Range(0,clips.Count)],false);
				}
			}
		} else {
			if(dicViewObjs.ContainsKey(viewObj.name)){
				dicViewObjs.Remove(viewObj.name);
			}
		}
	}

	private bool isHintChest;

	public int sceneIndex=1;
	private bool isBeginReview;

	/// <summary>
	/// Same visibility test without the huabanObj check and without side effects.
	/// </summary>
	public bool IsInView(Transform viewTransform){
		Transform camTran = camMain.transform;
		
		//负数为已经错过，大于0为尚未到，越小越靠近视野中心
		Vector2 viewPortInfo = camMain.WorldToViewportPoint (viewTransform.position);
		Vector3 viewDir = (viewTransform.position - camTran.position).normalized;//取得摄像机指向怪物方向向量
		float dot = Vector3.Dot (camTran.forward, viewDir);//求摄像机方向向量与指向怪物方向向量的点击，结果如果大于0，表示此时怪物在摄像机前，反之则否  
		if (dot > 0 && viewPortInfo.x>=0 && viewPortInfo.x<=1 && viewPortInfo.y >=0 && viewPortInfo.y <=1&& Vector3.Distance (PlayerLDController.instance.transform.position,viewTransform.position)<15) {
			return true;
		}
		return false;
	}
}
