/*
 * Spawns light objects that run along stored paths or spread out from a clicked grid cell, and
 * records paths through inspector flags. Update handles the flags in order: save the current touch
 * path through XmlManager, clear it, append SavePointGameObject's position, then spawn up to three
 * lights on random shared paths. A mouse click, unless the animator is in GameState, snaps to the
 * grid and spawns two lights in opposite directions. LightNumberControl counts spawned lights
 * against MaxNumber across these routes.
 */
using UnityEngine;
using System.Collections.Generic;
public class RandonLight : MonoBehaviour {

	/// <summary>
	/// Start adds one empty list so index 0 is valid; index chooses the list Update saves, clears
	/// or extends.
	/// </summary>
	public List<List<Vector3>> _TouchVector3s=new List<List<Vector3>>();
	/// <summary>
	/// Static, so every instance shares these paths. Each path needs at least one point, because
	/// lights start at point 0.
	/// </summary>
	public static List<List<Vector3>> _RandomVectorList=new List<List<Vector3>>();
	#region 光的参数
	public int index;
	public bool changeNext;
	public GameObject LightPreFabs;
	/// <summary>
	/// Holds the light spawned most recently; Move drives this object, so it is assigned just
	/// before each Move call.
	/// </summary>
	public GameObject Light;
	public GameObject SavePointGameObject;
	public float speed=200;
	public int LightNumberControl;
	public int MaxNumber;
	public bool isSave;
	public bool isMove;
	public bool SaveLightPoint;
	public bool isReset;
	public Animator UIAnimator;
	public int movestartindex ;
	public int moveMaxIndex ;
	#endregion
	/// <summary>
	/// Pairs a path's first point with its index, so sorting keeps track of which path each start
	/// belongs to.
	/// </summary>
	public struct PointAndIndex
	{
		public Vector3 point;
		public int index;
	}

	void Start()
	{
		_TouchVector3s.Add(new List<Vector3>());
	}
	void Update(){
		// Save, append and changeNext each return, so only one of them runs per frame. Reset does
		// not return, so a flag set alongside it still runs.
		if(isSave){
			isSave=false;
			GetComponent<XmlManager>().updateXMLOwn(_TouchVector3s[index]);
			Debug.Log("存xml了");
			return;
		}
		else if(isReset){
			isReset=false;
			_TouchVector3s[index].Clear();
			Debug.Log("重置点数组");
		
		}
		if(SaveLightPoint){
			SaveLightPoint=false;
			_TouchVector3s[index].Add(SavePointGameObject.transform.localPosition);
			Debug.Log("存点进数组");
			return;
		}
		if(changeNext){
			changeNext=false;
			randomDirectionFromLightMove();
			return;
		}
		if(isMove)
		{
			// isMove is cleared inside the loop but the loop does not test it, so one set of the
			// flag spawns up to three lights, or fewer once MaxNumber is reached.
			for (int i=0;i<3 && LightNumberControl<MaxNumber;i++)
			{
				int pathIndex=Random.Range(0,_RandomVectorList.Count);//随机动画线
				moveMaxIndex=_RandomVectorList[pathIndex].Count-1;
				movestartindex=0;
				isMove=false;
				Light=Instantiate(LightPreFabs,_RandomVectorList[pathIndex][0],Quaternion.identity);
				Move(_RandomVectorList[pathIndex]);
				LightNumberControl++;
			}

		}
		if(Input.GetMouseButtonDown(0))
		{
			// On a screen 1080 pixels wide, x 540 maps to 750*540/1080-375 = 0.
			Vector3 curpoint=Input.mousePosition;
			//将坐标系从屏幕位置转换到ugui坐标位置
			Vector3 pos=new Vector3 (750*curpoint.x/Screen.width-375,1334*curpoint.y/Screen.height-667, 0);

			if(UIAnimator.GetCurrentAnimatorStateInfo(0).IsName("GameState"))
			{
				return;
			}
			//转换到canvas游戏世界坐标
			Vector3 gridPoint=getThePointFromGird(pos);
			// Both lights must fit, e.g. with MaxNumber 10 and 9 spawned, the click spawns
			// nothing.
			if(LightNumberControl+2<=MaxNumber)
				randomTwoLightRandomDistance(gridPoint);
		}
	}
	/// <summary>
	/// Snaps a centred 750x1334 point to the 42-unit grid: shift to a bottom-left origin, divide by
	/// 42, round half up, drop one cell, then add offsets 18 and 16. For (0, 0), x gives 375/42 =
	/// 8.93, rounded to 9, then 8, and 18+336-375 = -21. y gives 667/42 = 15.88, rounded to 16,
	/// then 15, and 16+630-667 = -21.
	/// </summary>
	Vector3 getThePointFromGird(Vector3 point){
		point.x+=375;
		point.y+=667;
		Vector3 newpoint=point;
		float x=18;
		float y=16;
		float cellX=newpoint.x/42;
		if(cellX<0)
		{
			cellX=cellX*-1;
		}
		float floorX=Mathf.Floor(cellX);
		if(cellX-floorX>=0.5f)
			cellX=floorX+1;
		else 
			cellX=floorX;

		float cellY=newpoint.y/42;
		if(cellY<0)
		{
			cellY=cellY*-1;
		}
		float floorY=Mathf.Floor(cellY);
		if(cellY-floorY>=0.5f)
			cellY=floorY+1;
		else 
			cellY=floorY;

		cellX--;
		cellY--;
		newpoint.x = x+cellX*42-375;
		newpoint.y = y+cellY*42-667;
		return newpoint;
	}
	public void Move(List<Vector3> points){
		Light.GetComponent<LightMoveFunction>().InitAlphaMove(points,this.moveMaxIndex,this.movestartindex);

	}
	/// <summary>
	/// Returns the larger of the x and y gaps, e.g. (0,0) to (3,-5) gives 5.
	/// </summary>
	public float getTheDistanceFromTwoPoint(Vector3 start,Vector3 end)
	{
		float xx=Mathf.Abs(start.x-end.x);
		float yy=Mathf.Abs(start.y-end.y);
		if(xx>yy)
			return xx;
		else
			return yy;
	}
	/// <summary>
	/// Uses the paths whose first point is nearest the blockPointer on x. It spawns three when more
	/// than three slots remain, otherwise exactly the remaining slots: MaxNumber 10 with 8 spawned
	/// gives two. There must be at least that many paths, or midlist[i] throws.
	/// </summary>
	public void runLightForThree(){
		//当径越近的时候
		List<PointAndIndex>midlist=new List<PointAndIndex>();
		for(int i=0;i<_RandomVectorList.Count;i++)
		{
			PointAndIndex pathStart;
			pathStart=new PointAndIndex();
			pathStart.point=_RandomVectorList[i][0];
			pathStart.index=i;
			midlist.Add(pathStart);
		}
		midlist.Sort(SortCompareConstrastDistance);
		if(LightNumberControl<MaxNumber)
		{
			//快到其他线了
			if(MaxNumber-LightNumberControl>3)
			{
				for (int i=0;i<3;i++)
				{

					moveMaxIndex=_RandomVectorList[midlist[i].index].Count-1;
					movestartindex=0;
					isMove=false;
					Light=Instantiate(LightPreFabs,_RandomVectorList[midlist[i].index][0],Quaternion.identity);
					Move(_RandomVectorList[midlist[i].index]);
				}
				LightNumberControl+=3;

			}else{
				for (int i=0;i<MaxNumber-LightNumberControl;i++)
				{

					moveMaxIndex=_RandomVectorList[midlist[i].index].Count-1;
					movestartindex=0;
					isMove=false;
					Light=Instantiate(LightPreFabs,_RandomVectorList[midlist[i].index][0],Quaternion.identity);
					Move(_RandomVectorList[midlist[i].index]);
				}
				LightNumberControl+=MaxNumber-LightNumberControl;
			}
		}
	}
	public void runLightForOne(){
		//遍历，玩家离哪条线路最近
		List<PointAndIndex>midlist=new List<PointAndIndex>();
		for(int i=0;i<_RandomVectorList.Count;i++)
		{

			PointAndIndex pathStart;
			pathStart=new PointAndIndex();
			pathStart.point=_RandomVectorList[i][0];
			pathStart.index=i;
			midlist.Add(pathStart);
		}
		midlist.Sort(SortCompareConstrastDistance);
		//当径越近的时候
		if(LightNumberControl<MaxNumber)
		{
			int pathIndex=Random.Range(0,_RandomVectorList.Count);
			moveMaxIndex=_RandomVectorList[pathIndex].Count-1;
			movestartindex=0;
			isMove=false;
			Light=Instantiate(LightPreFabs,_RandomVectorList[pathIndex][0],Quaternion.identity);
			Move(_RandomVectorList[pathIndex]);
			LightNumberControl++;
		}
	}
	/// <summary>
	/// The blockPointer's x is divided by 100 before comparing. With pointer x 200 (so 2), a start
	/// at x 1.5 (gap 0.5) sorts before one at x 3 (gap 1). The pointer is looked up by name on
	/// every comparison.
	/// </summary>
	static int SortCompareConstrastDistance(PointAndIndex Point1,PointAndIndex Point2){
		Vector2 centerpoint=(Vector2)GameObject.Find("blockPointer").transform.localPosition;
		float distance1=Mathf.Abs(centerpoint.x/100-Point1.point.x);
		float distance2=Mathf.Abs(centerpoint.x/100-Point2.point.x);
		int iReturn=0;
		if(distance1>distance2){
			iReturn=1;
		}else if(distance1<distance2){
			iReturn=-1;
		}else{
			iReturn=0;
		}
		return iReturn;
	}
	static int SortCompareConstrastIntNumber(int number1,int number2){
		int iReturn=0;
		if(number1>number2){
			iReturn=1;
		}else if(number1<number2){
			iReturn=-1;
		}else{
			iReturn=0;
		}
		return iReturn;
	}
	/// <summary>
	/// Returns at once when fewer than two slots remain; otherwise it converts and snaps like a
	/// mouse click in Update.
	/// </summary>
	public void TouchCreateLight(Vector3 curpoint)
	{
		if(LightNumberControl+2<=MaxNumber)
		{

		}
		else{
			return;
		}

		Vector3 pos= new Vector3 (750*curpoint.x/Screen.width-375,1334*curpoint.y/Screen.height-667, 0);
		//转换到canvas游戏世界坐标
		Vector3 gridPoint=getThePointFromGird(pos);
		randomTwoLightRandomDistance(gridPoint);
	}
	/// <summary>
	/// Expects a point already in the centred 750x1334 space and spawns two lights without checking
	/// MaxNumber.
	/// </summary>
	public void GameTouchCreateLight(Vector3 curpoint)
	{
		Vector3 gridPoint=getThePointFromGird(curpoint);
		randomTwoLightRandomDistance(gridPoint);
		
	}
	//随机光的反向
	LightMoveDirection randomDirectionFromLightMove()
	{
		int index=Random.Range(0,4);
		switch (index) {
		case 0:
			return LightMoveDirection._Left_;
		case 1:
			return LightMoveDirection._Right_;
		case 2:
			return LightMoveDirection._Top_;
		case 3:
			return LightMoveDirection._Down_;
		default:
			return LightMoveDirection._Left_;
		}
	}
	//光的反向
	LightMoveDirection RerveseDirectionFromLightMove(LightMoveDirection dir)
	{
		switch (dir) {
		case LightMoveDirection._Left_:
			return LightMoveDirection._Right_;
		case LightMoveDirection._Right_:
			return LightMoveDirection._Left_;
		case LightMoveDirection._Top_:
			return LightMoveDirection._Down_;
		case LightMoveDirection._Down_:
			return LightMoveDirection._Top_;
		default:
			Debug.Log("反向方向出错了！！！！！！");
			return LightMoveDirection._Top_;
		}
	}
	//随机光的类型
	LightMoveType randomTypeFromLightMove()
	{
		int index=Random.Range(0,2);
		switch (index) {
		case 0:
			return LightMoveType._Turn_;
		case 1:
			return LightMoveType._Divergence_;
		default:
			return LightMoveType._Turn_;
		}
	}
	//随机光速度与距离
	void randomDistance()
	{
		int nodeCount=Random.Range(2,6);//线抓几个结点
	}
	//随机两条线
	void randomTwoLightRandomDistance(Vector3 startpoint)
	{
		// Both lights start at the snapped point divided by 100 and head in opposite directions.
		// Each spans 2 to 5 nodes, since Range excludes 6, and gets its own random move type.
		LightMoveDirection direction1=randomDirectionFromLightMove();
		int distance1=Random.Range(2,6);//线抓几个结点
		LightMoveType type1=randomTypeFromLightMove();
		GameObject light1=Instantiate(LightPreFabs,startpoint/100,Quaternion.identity);
		light1.GetComponent<LightMoveFunction>().InitGirdMoveWithAlphaMove(direction1,distance1,type1);
	
	
		LightMoveDirection direction2=RerveseDirectionFromLightMove(direction1);
		int distance2=Random.Range(2,6);//线抓几个结点
		LightMoveType type2=randomTypeFromLightMove();
		GameObject light2=Instantiate(LightPreFabs,startpoint/100,Quaternion.identity);
		light2.GetComponent<LightMoveFunction>().InitGirdMoveWithAlphaMove(direction2,distance2,type2);
		LightNumberControl++;
		LightNumberControl++;
	}
	/// <summary>
	/// Uses the same order as randomDirectionFromLightMove; any value outside 0 to 3 gives _Left_.
	/// </summary>
	public static LightMoveDirection getTheDirectionEnumFromInt(int i)
	{
		LightMoveDirection lightmove= LightMoveDirection._Left_;
		switch (i) {
		case 0:
			lightmove= LightMoveDirection._Left_;
			break;
		case 1:
			lightmove= LightMoveDirection._Right_;
			break;
		case 2:
			lightmove= LightMoveDirection._Top_;
			break;
		case 3:
			lightmove= LightMoveDirection._Down_;
			break;
		}
		return lightmove;
	}
	public static LightMoveType getTheMoveTypeEnumFromInt(int i)
	{
		LightMoveType lighttype= LightMoveType._Turn_;
		switch (i) {
		case 0:
			lighttype=LightMoveType._Turn_;
			break;
		case 1:
			lighttype=LightMoveType._Divergence_;
			break;
		}
		return lighttype;
	}
}
