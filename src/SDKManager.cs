/*
 * Bridges Unity game events to the running Android activity through Unity's Java interop. Awake
 * publishes the component as a static singleton, and Start fetches the current activity from
 * UnityPlayer and then asks for the banner ad. Each public method forwards one call to a Java
 * method on that activity. Each call is skipped while the activity reference is still null.
 */
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    private static SDKManager _instance = null;

    /// <summary>
    /// Returns null until some instance's Awake has run; with several instances, the one that woke
    /// last is returned.
    /// </summary>
    public static SDKManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Holds the activity object, not a Java class; it stays null until Start runs, so calls made
    /// earlier, even from other Awake methods, do nothing.
    /// </summary>
    AndroidJavaObject _jc;
    protected AndroidJavaObject _activity;
    protected AndroidJavaObject _delegate;

    #region 事件
    private void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    void Start()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Reads UnityPlayer's static currentActivity field; the banner request below must come
        // after this or it would be skipped.
        _jc = jc.GetStatic<AndroidJavaObject>("currentActivity");
        CallJavaToShowBannerAd("DownBanner");
    }
    #endregion

    #region 广告服务

    #region 自有广告
    /// <summary>
    /// 显示广告，广告名字
    /// 原生广告，插页广告，应用墙
    /// </summary>
    public void CallJavaToShowBannerAd(string adname)
    {
        if (_jc != null)
        {
            _jc.Call("CallJavaToShowBannerAd");
        }
    }

    /// <summary>
    /// 关闭广告
    /// </summary>
    public void CallJavaToRemoveBannerAd(string adname)
    {
    }
    #endregion

    #region 友盟统计服务

    /// <summary>
    /// 玩家打点
    /// </summary>
    public void PlayerTracePoint(int point)
    {
        if (_jc != null)
        {
            // Passes the level number as a Java int to the activity's PassLevel method.
            _jc.Call("PassLevel", point);
        }
    }
    /// <summary>
    /// 表盘游戏结束
    /// </summary>
    public void TableScreenGameOver()
    {
        if (_jc != null)
        {
            _jc.Call("TableScreenGameOver");
        }
    }
    /// <summary>
    /// 表盘游戏暂停返回初始化
    /// </summary>
    public void TableScreenPauseToReturnStart()
    {
        if (_jc != null)
        {
            _jc.Call("TableScreenPauseToReturnStart");
        }
    }
    /// <summary>
    /// 表盘，返回初始化场景，根据游戏规则，不限定暂不暂停
    /// </summary>
    public void TableScreenGoToStart()
    {
        if (_jc != null)
        {
            _jc.Call("TableScreenGoToStart");
        }
    }
    #endregion

    #endregion

    #region 转盘界面

    /// <summary>
    /// 换任务
    /// </summary>
    public void ChangeMission()
    {
        if (_jc != null)
        {
            _jc.Call("ChangeMission");
        }
    }

    /// <summary>
    /// 转盘复活
    /// </summary>
    public void Reborn()
    {
        if (_jc != null)
        {
            _jc.Call("Reborn");
        }
    }

    /// <summary>
    /// 转盘结束时，小游戏激励广告
    /// </summary>
    public void GameOverAward()
    {
        if (_jc != null)
        {
            _jc.Call("GameOverAward");
        }
    }
    /// <summary>
    /// 转盘界面，离线收益
    /// </summary>
    public void OfflineGold()
    {
        if (_jc != null)
        {
            _jc.Call("OfflineGold");
        }
    }
    #endregion
}
