/*
 * Declares the enums and plain data structs shared across the game, with no methods of their own.
 * Structs are value types, so assigning one or reading it from a List yields a copy: changing a
 * counter such as curtime on that copy leaves the stored element unchanged, while List fields
 * inside a struct stay shared between copies. Enums without explicit values number from zero, and
 * default(T) of a struct gives every enum field its first member.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

#region Enum
public enum SpecialClickType{
	_NONE_,
	_GoldClick_,
	_MusicClick_,
	_LifeClick_,
	_DiskClick_
}
public enum LineType{
	_normal_,
	_gold_,
	_music_
}
public enum ClickGameType{
	_NormalEndLess_,
	_NewSongRandom_,
	_Boss_
}
public enum CurGameType{
	_Normal_,
	_Boss_
}
/// <summary>
/// _NONE_ is the last member, value 5, so a default MissionData has _MissionType equal to
/// _NormalMusic_, not _NONE_.
/// </summary>
public enum MissionType{
	_NormalMusic_,
	_Boss_,
	_ClubLevel_,
	_GoalType_,
	_ComboType_,
	_NONE_
}
public enum LayerEnum
{
	_StartLayer_,
	_ChooseLayer,
	_LevelUpLayer_,
	_ShopLayer_,
	_OptionLayer_,
	_TaskLayer_,
	_GameLayer_,
	_TeachLayer
}
/// <summary>
/// Member values do not line up with LayerEnum: _GameLayer_ is 4 here and 6 there, so converting
/// between the two through int changes the layer.
/// </summary>
public enum TransType
{
	_ShopLayer_,
	_AchieveLayer_,
	_SettingLayer_,
	_TeachingLayer,
	_GameLayer_,
	_StartLayer
}
/// <summary>
/// Explicit values run from 100001 to 100005; AchieveEnum and MyEnum have no access modifier, so
/// they are internal to the assembly.
/// </summary>
enum AchieveEnum
{
	_CompleteGame_=100001,
	_MaxCombo_=100002,
	_AccumulateScore_=100003,
	_MaxScore_=100004,
	_AccumulateGold_=100005
}
enum MyEnum{
	_abc=1
}

public enum Platform
{
	SINA,WEIXIN,WEIXIN_CIRCLE,QQ,QZONE,FACEBOOK,TWITTER
}
#endregion
#region LightMove
public enum LightMoveType{
	_Turn_,
	_Divergence_,
	_Straightline_
}
public enum LightMoveDirection{
	_Left_,
	_Right_,
	_Top_,
	_Down_
}
#endregion
#region Struct
public struct AlphaStruct{
	public GameObject  changeObject;
	public float needtime;
	public float curtime;
}
public struct BlinkStruct{
	public GameObject changeObject;
	public float needtime;
	public int blinktimes;
	public bool isColor;
	public string changeColorImageString;
	public string changeTestString;
	public Text changeText;
	
	/// <summary>
	/// Runtime counters kept apart from the settings above; they start at zero in a new struct.
	/// </summary>
	public int curblinktimes;
	public float curtime;
}
public struct GameRandomType{
	public ClickGameType Type;
	public int SongId;
}
public struct AchieveData{
	public int No;
	public int ID;
	public int Number;
}
public struct MissionData{
	public int MissionNo;
	public int ID;
	public int needClubLevel;
	public string MissionName;
	public MissionType _MissionType;
	public string MissionIntro;
	public string MissionMode;
	public string MissionCompleteMethod;
	public string CompleteNumber;
	public string CompleteAward;
	public float AwardNumber;
	public bool isComplete;
}
public struct MissionKeyAndCompelte{
	public int key;
	public bool isComplete;
}
public struct BaseEndlessData{
	public int Line;
	public int Level;
}
public struct LevelData{
	public int curLevel;//当前属于第几关
	//下距离
	public float ShallowSpeed;
	public float[] ShallowRangeWidth;
	public float[] ShallowAllWidth;
	public float ShallowMinWidth;
	public float sdShowBegan;
	//上距离
	public float DeepSpeed;
	public float[] DeepRangeWidth;
	public float DeepAllWidth;
	public float DeepMinWidth;
}
/// <summary>
/// Copying this struct copies the list references, so both copies add to and read the same lists.
/// </summary>
public struct EachLineDataForDeepAndShallow{
	public int TouchCount;
	public List<DeepColorBlock> _tempDeepColorBlocks;
	public List<ShallowColorBlock> _TempShallowColorBlocks;
	public List<TouchColorBlock> _tempTouchColorBLocks;
	public LineType OwnLineType;
	public GameObject PerfectGameObject;
	public GameObject PerfectWhiteBlock;
}
public struct SggTimeData{
	public int day;
	public int hour;
	public int minutes;
}
public struct EndlessLevel{
	public int levelNo;
	public float ShallowMin;
	public Vector2 ShallowRange;
	public float ShallowMax;

	public float DeepMin;
	public Vector2 DeepRange;
	public float DeepMax;
	public float ComboRadio;
}
public struct SongIdAndEachLevel{
	public int ID;
	public List<int> LineLevel;
}
public struct SongIDAndAudioClip{
	public int ID;
	public AudioClip ownSource;
}
public struct RandomMissionData{
	public int key;
	public float ratio;
}
public struct ReturnDataFromRandomWidth{
	public float allWidth;
	public float maxWidth;
	public float minWidth;
	public float n;
}
/// <summary>
/// These three structs are internal, like AchieveEnum.
/// </summary>
struct SpecialCollingData{
	public int ListIndex;
	public GameObject DeepColorBlock;
}
struct CollingData{
	public int ListIndex;
	public bool isCanCreate;
}
struct TouchSelfData{
	public int TouchColorBlocksIndex;
	public bool isTouchSelf;
}
#endregion
