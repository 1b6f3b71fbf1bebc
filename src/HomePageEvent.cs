/*
 * Home-page menu controller whose Start method wires five buttons to their handlers. The start,
 * tutorial and option handlers record JoinStart as the last UI, switch the layer type held by
 * InitData on the Main Camera, and fire the JoinLeave trigger on the UI canvas animator. The
 * review, leaderboard and share handlers leave the game flow instead: they open the store review
 * URL, call natively linked Game Center functions, or open a share board with a screenshot.
 */
using UnityEngine;
using System.Runtime.InteropServices;



using UnityEngine.UI;

public class HomePageEvent : MonoBehaviour
{


    public Button StartButton;
    public Button ZanButton;
    public Button RankButton;
    public Button ShareButton;

    public Button TeachButton;
	public GameObject UICanvas;
	public GameObject SceneObject;
    public GameObject TeachGameObject;


    //调起gameCenter 的排行榜
	[DllImport ("__Internal", EntryPoint = "openGameCenter")]
	static extern void openGameCenter();

    //显示gamecenter的认证界面
	[DllImport ("__Internal", EntryPoint = "gameCenterAuthenticateLocalUser")]
	static extern void gameCenterAuthenticateLocalUser();

    //上报gamecenter的分数
	[DllImport ("__Internal", EntryPoint = "reportGameCenterScore")]
	static extern void reportGameCenterScore(string s,int score);

    // Use this for initialization

    void Start()
    {

        // Listeners are added once here in Start; if they were added again elsewhere, one click
        // would run its handler twice.
        StartButton.onClick.AddListener(() => changeScene());
        ZanButton.onClick.AddListener(() => goZan());
        RankButton.onClick.AddListener(() => goRank());
        ShareButton.onClick.AddListener(() => goShare());
        TeachButton.onClick.AddListener(() => goTeach());


    }



	/// <summary>
	/// 进入应用评论页面     ---- 主页相关
	/// </summary>
	public void goZan()
	{
		//跳转到评论界面
		string appId = "APP_STORE_ID";       //应用ID值，这个值
		// appId fills {0}, giving an itms-apps link to the store's user-review page for the app,
		// which OpenURL hands to the platform.
		string url = string.Format("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}", appId);
		Application.OpenURL(url);
	}



	/// <summary>
	/// 进入应用排行榜页面  ---- 主页相关
	/// </summary>
	public void goRank()
	{
		// On mobile the file lands in persistentDataPath after the frame renders; goShare takes its
		// own before attaching that file.
		ScreenCapture.CaptureScreenshot("Screenshot.png");
		// openGameCenter binds to natively linked code through __Internal, so this call resolves
		// only in builds that link that native function.
		openGameCenter();
	}


	/// <summary>
	/// 进入应用分享界面  ---- 主页相关
	/// </summary>
	public void goShare()
	{
		ScreenCapture.CaptureScreenshot("Screenshot.png");

		#region 高级分享

		Social.ShareBoardDismissDelegate fm= delegate() {
			Debug.Log("xxxxxx  dismiss");

		};
		Social.ShareDelegate en = delegate(Platform platform,int stCode,string errorMsg){

            // A status code of 200 counts as success; any other code takes the failure branch with
            // the platform's error message.
            if (stCode == 200 )
            {
                Debug.Log("xxxxxx  share success");
                var message = "success";
                Debug.Log("直接分享");
            }
            else
            {
                
				var message= "fail" + errorMsg;
            }


		};
		string appId = "APP_STORE_ID";       //应用ID值，这个值
		string url = string.Format("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}", appId);

		Platform[] shareTo =new Platform[] {Platform.QQ,Platform.QZONE,Platform.SINA,Platform.WEIXIN,Platform.WEIXIN_CIRCLE,Platform.TWITTER,Platform.FACEBOOK};
		Social.setDismissDelegate (fm);
		// The image path is persistentDataPath plus the screenshot name captured at the top of
		// this method, and the review URL built above is passed as the share link.
		Social.OpenShareWithImagePath (shareTo, "DjFybe", Application.persistentDataPath + "/Screenshot.png","DjFybe", url ,en);

		#endregion
	}

    public void goTeach()
    {

        // TeachControll is prepared with changeCancel(true) and resetAllThings(1) before the layer
        // switches to the teach layer.
        TeachGameObject.GetComponent<TeachControll>().changeCancel(true);
        TeachGameObject.GetComponent<TeachControll>().resetAllThings(1);
        UserData.setLastUI("JoinStart");

        GameObject mainCamera = GameObject.Find("Main Camera");
        mainCamera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._TeachLayer);

        UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");

    }

    public void changeScene()
    {
        UserData.setLastUI("JoinStart");

        GameObject mainCamera = GameObject.Find("Main Camera");
        mainCamera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._ChooseLayer);

        UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");

    }

		public void GotoOption()
	{
		UserData.setLastUI("JoinStart");

			// Unlike the other handlers, this one looks up UICanvasNew by name and overwrites the
			// UICanvas field, so later handlers on this component animate that object too.
			UICanvas = GameObject.Find("UICanvasNew");
					
		                GameObject mainCamera = GameObject.Find("Main Camera");
				mainCamera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._OptionLayer_);

						UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");

				}
}
