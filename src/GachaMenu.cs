/*
 * Runs the gacha scene's points panel. It shows the saved point total as "<n>P" and re-reads it
 * from GameSaveData about once per second. Show and Hide turn the panel on and off, and Show also
 * plays an iTween intro. Points can be earned through a video ad. ClickPlayMove opens a
 * confirmation dialog whose callback is PlayVideoAd, which stops the BGM and starts the ad.
 * CompleteVideoAd then adds 100 points on success and restarts the gacha BGM. PlayPointNone offers
 * free points through a dialog that leads into ClickPoingGet.
 */
using UnityEngine;
using System.Collections;

public class GachaMenu : MonoBehaviour {
    [SerializeField]
    Scene_Gacha sceneGacha;
    [SerializeField]
    GameObject active;
    [SerializeField]
    GameObject frame;

    [SerializeField]
    GameObject pointObj;
    [SerializeField, Header("所持ポイントテキスト")]
    TextMesh textHavePoint;
    [SerializeField]
    tk2dSprite getPointBt;

    /// <summary>
    /// Seconds collected since the last refresh. It is set back to 0 each time it reaches 1, so the
    /// refresh runs about once per second at any frame rate.
    /// </summary>
    float intervalTime = 0.0f;

    //----------------------------------------------------------.
    // Use this for initialization.
    void Start ()
    {
        // The label is filled here so it is correct before Update's first one-second refresh.
        textHavePoint.text = GameSaveData.GetHavePoint() + "P";

        getPointBt.SetSprite("pointget_2");
    }

    //----------------------------------------------------------.
    // Update is called once per frame.
    void Update ()
    {
        intervalTime += Time.deltaTime;

        if (intervalTime >= 1.0f)
        {
            textHavePoint.text = GameSaveData.GetHavePoint() + "P";

            CheckCanPlayVideoAds();

            // The timer is set to zero rather than reduced by one, so time past the second is
            // dropped. For example, 1.02 s becomes 0, and the next refresh comes a full second
            // later.
            intervalTime = 0.0f;
        }
    }

    void CheckCanPlayVideoAds()
    {
    }

    //----------------------------------------------------------.
    public void Show()
    {
        StartCoroutine("_Show");
    }

    IEnumerator _Show()
    {
        if (active.activeSelf) yield return null;

        active.SetActive(true);

        // The frame is flattened to zero height and the point object is moved to local x 800.
        // These are the start values the two tweens below animate from.
        frame.transform.SetLocalScaleY(0);

        pointObj.transform.SetLocalPositionX(800);

        // Timing: after 0.3 s the frame grows back to y scale 1 over 0.2 s. After another 0.1 s
        // the point object slides to x 0 over 0.2 s, so the two tweens overlap by 0.1 s.
        yield return new WaitForSeconds(0.3f);

        iTween.ScaleTo(frame, iTween.Hash(
            "y", 1,                //１がスケール数
            "time", 0.2f,
            "islocal", true,
            "easetype", iTween.EaseType.linear
            ));

        yield return new WaitForSeconds(0.1f);

        iTween.MoveTo(pointObj, iTween.Hash(
            "x", 0,
            "time", 0.2f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad
            ));
    }

    public void Hide()
    {
        StartCoroutine("_Hide");
    }

    IEnumerator _Hide()
    {
        if (!active.activeSelf) yield return null;

        // There is no closing animation; the panel is just deactivated.
        active.SetActive(false);

        yield return new WaitForSeconds(0.1f);
    }

    //----------------------------------------------------------.
    public void ClickDebugPoint()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // Adds the scene's PLAY_POINT amount straight to the saved points, with no ad or dialog.
        GameSaveData.AddHavePoint(sceneGacha.PLAY_POINT);
    }

    public void ClickPlayMove()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // The dialog opens only when AdManager reports that a video ad can play. Otherwise the
        // click only plays the button sound.
        if (AdManager.Instance.IsCanPlayVideoAds(false))
        {
            // The first callback entry runs PlayVideoAd. The second entry is null, so no method of
            // this class runs for that choice.
            SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "看广告" + 100 + "P" + System.Environment.NewLine + "点数吗？",
            DM.PARAM_LIST.SHOW_BACK_FADE, true,
            DM.PARAM_LIST.DIALOG_SIZE_H, 380.0f,
            DM.PARAM_LIST.DIALOG_SIZE_W, 600.0f,
            DM.PARAM_LIST.CALL_BACK, DM.List(() => PlayVideoAd(), null)
            );
        }
    }

    #region

    void OpenPointGetDialog(bool _success)
    {
        if (_success)
        {
            SingletonCustom<PointGetProduction>.Instance.Start(GameDataParams.VIDEO_AD_POINT);
        }

        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA);
        }
    }

    #endregion

    public void ClickPoingGet()
    {
        //----------------------------------------------------------.
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;

        // Both guards return before any sound plays. Clicks during a scene fade, or while the
        // gacha scene is inactive, are ignored.
        if (!sceneGacha.IsActive()) return;

        //----------------------------------------------------------.

        SingletonCustom<PointGetManager>.Instance.OpenDialog();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    void PlayVideoAd()
    {
       // The BGM stops before the ad starts. CompleteVideoAd restarts the gacha BGM afterwards if
       // sound is on.
       SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);

        // CompleteVideoAd is passed as the callback and receives the ad's success flag.
        AdManager.Instance.PlayVideoAds(CompleteVideoAd, false);   //adscript-----.
    }

    void CompleteVideoAd(bool _success)
    {
        // Use success here.
        if (_success)
        {
            // On success the text is refreshed at once, instead of waiting up to a second for
            // Update to do it.
            GameSaveData.AddHavePoint(100);

            textHavePoint.text = GameSaveData.GetHavePoint() + "P";

            SingletonCustom<PointGetProduction>.Instance.Start(100, false);
        }

        // The BGM resumes whether or not the ad succeeded, as long as sound is enabled.
        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA);
        }
    }

    public void PlayPointNone()
    {
        // The dialog's callback goes to ClickPoingGet, so that method's fade and scene-active
        // guards still apply.
        SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "点数不足" + System.Environment.NewLine + "要免费获得" + System.Environment.NewLine + "点数吗？",
            DM.PARAM_LIST.SHOW_BACK_FADE, true,
            DM.PARAM_LIST.DIALOG_SIZE_H, 420.0f,
            DM.PARAM_LIST.DIALOG_SIZE_W, 600.0f,
            DM.PARAM_LIST.CALL_BACK, DM.List(() => ClickPoingGet(), null)
            );
    }
}
