/*
 * Animation event handlers for the main UI canvas. eachTypeChangeUIFromLayerType reads the shared
 * InitData.curLayerEnum and fires the matching Animator trigger, with extra setup for some layers,
 * so that value must be set before the animation event calls it. The other methods forward to
 * components on the referenced canvases to initialise or leave a screen. Start replaces
 * MusicManager with a scene lookup by name, overwriting any inspector value.
 */
using UnityEngine;
using DG.Tweening;
public class AnimationCallbackEvent : MonoBehaviour
{
    public GameObject TeachCanvas;
    public GameObject ChooseCanvas;
    public GameObject LevelUpCanvas;
    public GameObject SceneObject;
    public GameObject TaskLayer;
    public GameObject MusicManager;
    public GameObject daojishi;
    // Use this for initialization
    void Start()
    {
        MusicManager = GameObject.Find("MusicManager");
    }
    //TransUILeaveType
    public void eachTypeChangeUIFromLayerType()
    {

        // A LayerEnum value with no case here fires no trigger and changes nothing.
        switch (InitData.curLayerEnum)
        {
            case LayerEnum._ChooseLayer:
                //选择界面
                this.GetComponent<Animator>().SetTrigger("JoinChoose");
                break;
            case LayerEnum._ShopLayer_:
                //进入商店界面界面
                this.GetComponent<Animator>().SetTrigger("JoinShop");
                break;
            case LayerEnum._GameLayer_:
                // Entering the game also activates the scene object, starts the countdown effect
                // with 3, and stops the menu music on MusicManager's AudioSource.
                this.GetComponent<Animator>().SetTrigger("JoinGame");
                SceneObject.gameObject.SetActive(true);
                daojishi. GetComponent<DaojishiEffect>().newAction(3);
                this.MusicManager.GetComponent<AudioSource>().Stop();
                break;
            case LayerEnum._LevelUpLayer_:
                this.GetComponent<Animator>().SetTrigger("JoinLevelUp");
                break;
            case LayerEnum._OptionLayer_:
                this.GetComponent<Animator>().SetTrigger("JoinOption");
                break;
            case LayerEnum._StartLayer_:
                // The start layer also notifies the SDKManager singleton.
                this.GetComponent<Animator>().SetTrigger("JoinStart");
                SDKManager.Instance.TableScreenGoToStart();
                break;
            case LayerEnum._TaskLayer_:
                this.GetComponent<Animator>().SetTrigger("JoinTask");
                break;
            case LayerEnum._TeachLayer:
                this.GetComponent<Animator>().SetTrigger("JoinTeach");
                // The teach canvas is activated and its CanvasGroup alpha reset to 1, so it shows
                // fully whatever alpha earlier use left.
                TeachCanvas.gameObject.SetActive(true);
                TeachCanvas.GetComponent<CanvasGroup>().alpha = 1;
                break;

            default:
                break;
        }
    }

    public void ChooseSceneCallBack()
    {
        // Looping is turned on for the music source before the choose screen data is initialised.
        this.MusicManager.GetComponent<AudioSource>().loop = true;
        //选择界面初始化数据
        ChooseCanvas.GetComponent<ChooseSongEvent>().initChooseSceneData();
        
    }
    //2.初始化Task界面
    public void initMission()
    {
        // Mission setup goes through the static MissionManager, not a referenced canvas.
        MissionManager.FirstInitMission();
    }
    public void LevelUpSceneCallBack()
    {
        //初始化进级界面的数据
        LevelUpCanvas.GetComponent<LevelUpEvent>().initAllData();
        
    }

    public void initTaskLayerText()
    {
        //初始化TaskLayer Text
        TaskLayer.GetComponent<TaskEvent>().initText();
    }

    public void initStartLayerData()
    {
        //每次UnityMainAct加载回来同样处理,只有在startlayer界面才可以处理
        //1.播放背景音乐(气氛渲染)这个是必须的
        this.MusicManager.GetComponent<MusicManager>().PlayMainSong();
       
    }

    public void LeaveTHeChoose()
    {
        //离开选择界面处理
        ChooseCanvas.GetComponent<ChooseSongEvent>().LeaveTheChooseCallback();
    }


}
