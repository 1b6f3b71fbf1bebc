/*
 * Moves a light sprite and destroys it when its run or fade ends. InitMove and InitAlphaMove
 * follow waypoints, TwoTypeMove steps across a grid and then turns or splits, and
 * RunStraightWithAlpha runs to a screen edge. Each ending lowers LightNumberControl on RandonLight
 * in "LayerGameObject", and each light spawned by a split raises it, so the count follows live
 * lights against MaxNumber. Update runs the fade once isWithAlpha is set.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LightMoveFunction : MonoBehaviour {
    public float speed;
    public int maxindex;
    public int curindex;
    public List<Vector3> _PointVector3s;

    public GameObject LightPreFabs;

    public LightMoveDirection curDir;
    public LightMoveType curType;
    public int curDistance;
    public bool isWithAlpha;
    public float curtime;
    public float duration = 1;
    /// <summary>
    /// Seconds before the fade in Update starts lowering alpha.
    /// </summary>
    float going = 0.5f;

	void Start () {
		
	}
	
    public void InitMove(List<Vector3> _Point,int maxI,int curI) {
        maxindex = maxI;
        curindex = curI;
        _PointVector3s = _Point;
        Move();
    }

    /// <summary>
    /// Each leg goes to the waypoint at curindex at a random speed between 3 and speed. On arrival
    /// the index advances and the next leg starts; past maxindex the light is destroyed and the
    /// count lowered. A gap of (3, 4) at speed 4 takes 1 s.
    /// </summary>
    public void Move() {
        Vector3 _curPosition = _PointVector3s[curindex];
        float _legSpeed = Random.Range(3f, speed);
        float _legTime = 0;
        _legTime = getTheDistanceFromTwoPoint(transform.localPosition, _curPosition) / _legSpeed;
        transform.DOMove(_curPosition, _legTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            curindex += 1;
            if (curindex <= maxindex)
            {
                Move();
            }
            else {
                GameObject.Find("LayerGameObject").GetComponent<RandonLight>().LightNumberControl--;
                DestroyImmediate(gameObject);
            }
        });
    }
    /// <summary>
    /// Takes the larger of the x and y gaps and ignores z: from (1, 5) to (4, 2) both gaps are 3,
    /// so it returns 3.
    /// </summary>
    public float getTheDistanceFromTwoPoint(Vector3 start, Vector3 end) {
        float gapX = Mathf.Abs(start.x - end.x);
        float gapY = Mathf.Abs(start.y - end.y);
        return gapX > gapY ? gapX : gapY;
    }
    

    /// <summary>
    /// The fade is armed after the run starts, so it may end the light before the last waypoint.
    /// </summary>
    public void InitAlphaMove(List<Vector3> _Point, int maxI, int curI)
    {
        maxindex = maxI;
        curindex = curI;
        _PointVector3s = _Point;
        Move();
        isWithAlpha = true;
        duration = 1;
        curtime = 0;

        // Opaque white on both child materials makes the fade start from full alpha.
        Color alphaColor = new Color(1, 1, 1, 1);
        transform.Find("guangmengbanxia").GetComponent<SpriteRenderer>().material.SetColor("_Color", alphaColor);
        transform.Find("guangshang").GetComponent<SpriteRenderer>().material.SetColor("_Color", alphaColor);
    }
    

    public void InitGirdMoveWithAlphaMove(LightMoveDirection dir, int distance, LightMoveType type) {
        isWithAlpha = true;
        duration = 1;
        curtime = 0;

        Color alphaColor = new Color(1, 1, 1, 1);
        transform.Find("guangmengbanxia").GetComponent<SpriteRenderer>().material.SetColor("_Color", alphaColor);
        transform.Find("guangshang").GetComponent<SpriteRenderer>().material.SetColor("_Color", alphaColor);
        TwoTypeMove(dir, distance, type);
    }
    /// <summary>
    /// Positions are in hundredths: the position is scaled by 100, moved 42 per step, and divided
    /// back, so one step is 0.42 units. The duration is distance times 20 over speed, so 3 steps at
    /// speed 60 take 1 s.
    /// </summary>
    public void TwoTypeMove(LightMoveDirection dir, int distance, LightMoveType type) {
        curDir = dir;
        curType = type;
        curDistance = distance;
        Vector3 pos = transform.localPosition*100;
        float speedServarl = distance*20 / speed;
        switch (dir)
        {
            case LightMoveDirection._Left_:
                pos.x -= (distance*42);
                break;
            case LightMoveDirection._Right_:
                pos.x += (distance*42);
                break;
            case LightMoveDirection._Top_:
                pos.y += (distance*42);
                break;
            case LightMoveDirection._Down_:
                pos.y -=(distance*42);
                break;
        }
        
        transform.DOMove(pos/100, speedServarl).SetEase(Ease.Linear).OnComplete(() =>
        {
            // A turn goes left or right with even odds and gets a new length of 2 to 5 steps (the
            // int Range excludes 6) and a type from 0 or 1, then moves again. A turning light
            // keeps moving until its fade ends it.
            if (type == LightMoveType._Turn_)
            {
                float _turnRoll = Random.value;
                LightMoveDirection _getRealDir;
                if (_turnRoll > 0.5f)
                {
                    _getRealDir = getTheLeftDirectionFromCurDirection(dir);
                }
                else {
                    _getRealDir = getTheRightDirectionFromCurDirection(dir);
                }
                curDir = _getRealDir;
                curDistance = Random.Range(2, 6);
                int _valueType = Random.Range(0, 2);
                curType = RandonLight.getTheMoveTypeEnumFromInt(_valueType);
                TwoTypeMove(curDir, curDistance, curType);
            }
            else if(type == LightMoveType._Divergence_){
                RunStraightWithAlpha(dir, transform.localPosition,true);
                if (GameObject.Find("LayerGameObject").GetComponent<RandonLight>().LightNumberControl + 2 <= GameObject.Find("LayerGameObject").GetComponent<RandonLight>().MaxNumber)
                {
                    GameObject leftLight = GameObject.Instantiate(LightPreFabs, transform.localPosition, Quaternion.identity);
                    LightMoveDirection _getRealDir = getTheLeftDirectionFromCurDirection(dir);
                    leftLight.GetComponent<LightMoveFunction>().RunStraightWithAlpha(_getRealDir, transform.localPosition);
                    GameObject.Find("LayerGameObject").GetComponent<RandonLight>().LightNumberControl++;

                    GameObject rightLight = GameObject.Instantiate(LightPreFabs, transform.localPosition, Quaternion.identity);
                    LightMoveDirection _getRealDir2 = getTheRightDirectionFromCurDirection(dir);
                    rightLight.GetComponent<LightMoveFunction>().RunStraightWithAlpha(_getRealDir2, transform.localPosition);
                    GameObject.Find("LayerGameObject").GetComponent<RandonLight>().LightNumberControl++;
                }
            }
        });
    }
    //==========================================    直线带透明      ========================================================
    public void RunStraightWithAlpha(LightMoveDirection dir, Vector3 point,bool isSplitMainGameObject = false) {
        if (!isSplitMainGameObject)
        {
            isWithAlpha = true;
            duration = 1;
            curtime = 0;

            Color alphaColor = new Color(1, 1, 1, 1);
            transform.Find("guangmengbanxia").GetComponent<SpriteRenderer>().material.SetColor("_Color", alphaColor);
            transform.Find("guangshang").GetComponent<SpriteRenderer>().material.SetColor("_Color", alphaColor);
        }
        float runTime = 1f;
        Vector3 pos = transform.localPosition * 100;
        switch (dir)
        {
            case LightMoveDirection._Left_:
                // The time is the local gap over speed: from x = 0 at speed 75 it takes 5 s.
                runTime = Mathf.Abs(-375 - transform.localPosition.x) / speed;
                pos.x = -375;
                break;
            case LightMoveDirection._Right_:
                runTime = Mathf.Abs(375 - transform.localPosition.x) / speed;
                pos.x = 375;
                break;
            case LightMoveDirection._Top_:
                runTime = Mathf.Abs(667 - transform.localPosition.y) / speed;
                pos.y = 667;
                break;
            case LightMoveDirection._Down_:
                runTime = Mathf.Abs(-667 - transform.localPosition.y) / speed;
                pos.y = -667;
                break;
        }
        
        transform.DOMove(pos / 100, runTime).OnComplete(() =>
        {
            DestroyImmediate(gameObject);
            GameObject.Find("LayerGameObject").GetComponent<RandonLight>().LightNumberControl--;
        });
    }

    #region
    /// <summary>
    /// These are turns relative to the heading: left of Left is Down, of Right is Top, of Top is
    /// Left, of Down is Right. The right-turn method returns the opposite of each. An unknown value
    /// logs and yields Down.
    /// </summary>
    LightMoveDirection getTheLeftDirectionFromCurDirection(LightMoveDirection ownDir) {
        LightMoveDirection NeedDir = LightMoveDirection._Down_;
        switch (ownDir)
        {
            case LightMoveDirection._Left_:
                NeedDir = LightMoveDirection._Down_;
                break;
            case LightMoveDirection._Right_:
                NeedDir = LightMoveDirection._Top_;
                break;
            case LightMoveDirection._Top_:
                NeedDir = LightMoveDirection._Left_;
                break;
            case LightMoveDirection._Down_:
                NeedDir = LightMoveDirection._Right_;
                break;
            default:
                Debug.Log("获取左方向有问题！！！！！！");
                break;
        }
        return NeedDir;
    }
    LightMoveDirection getTheRightDirectionFromCurDirection(LightMoveDirection ownDir)
    {
        LightMoveDirection NeedDir = LightMoveDirection._Down_;
        switch (ownDir)
        {
            case LightMoveDirection._Left_:
                NeedDir = LightMoveDirection._Top_;
                break;
            case LightMoveDirection._Right_:
                NeedDir = LightMoveDirection._Down_;
                break;
            case LightMoveDirection._Top_:
                NeedDir = LightMoveDirection._Right_;
                break;
            case LightMoveDirection._Down_:
                NeedDir = LightMoveDirection._Left_;
                break;
            default:
                Debug.Log("获取左方向有问题！！！！！！");
                break;
        }
        return NeedDir;
    }
    #endregion

    /// <summary>
    /// Alpha is duration minus (curtime − 0.5). With duration 1 it is 1 at 0.5 s, 0.5 at 1 s and 0
    /// at 1.5 s, when the light is destroyed and the count lowered.
    /// </summary>
    void Update () {
        if (isWithAlpha)
        {
            curtime += Time.deltaTime;
            if (curtime >= going)
            {
                Color _fadeColor = new Color(1, 1, 1, duration - (curtime - 0.5f));
                if (_fadeColor.a <= 0)
                {
                    _fadeColor.a = 0;
                    isWithAlpha = false;
                    DestroyImmediate(gameObject);
                    GameObject.Find("LayerGameObject").GetComponent<RandonLight>().LightNumberControl--;
                }
                else
                {
                    transform.Find("guangmengbanxia").GetComponent<SpriteRenderer>().material.SetColor("_Color", _fadeColor);
                    transform.Find("guangshang").GetComponent<SpriteRenderer>().material.SetColor("_Color", _fadeColor);
                }
            }
        }
    }
}
