/*
 * Provides a full-screen transition overlay. Awake builds a screen-space overlay canvas, a scaler
 * and a filled Image on a generated child, and picks one transition material at random. FadeIn
 * ramps the image alpha and the material's _TransValue from 0 to 1 over the given seconds. FadeOut
 * shrinks the radial fill from 1 to 0, then resets _TransValue. Both coroutines enable touchObj
 * while they run and use objects created in Awake, so a fade must start after Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class TransFade : MonoBehaviour
{
    [SerializeField, Header("フェードカラー設定")]
    private Color transitionColor = Color.black;

    [SerializeField, Header("タッチ判定用オブジェクト")]
    private GameObject touchObj = null;

    [SerializeField, Header("フェード時演出用マテリアル")]
    private Material[] matTransition = null;

    RectTransform transImageRectTransfrm;
    GameObject transImageObj;
    Texture2D transTexture;
    Sprite transSprite;
    Image transImage;

    CanvasScaler fadeCancasScaler;
    Canvas fadeCanvas;

    /// <summary>
    /// フェードイン開始
    /// </summary>
    /// <param name="_time">フェードする秒数</param>
    public void FadeIn(float _time)
    {
        StartCoroutine(_TransFadeIn( _time));
    }

    /// <summary>
    /// フェードインの処理
    /// </summary>
    /// <param name="_trans_time">フェードにかかる時間</param>
    IEnumerator _TransFadeIn(float _trans_time)
    {
        touchObj.SetActive(true);

        float timeCnt = 0;

        float lerp=0f;
        // Zeroing _TransValue before the loop makes the first frame start from the material's zero
        // state.
        transImage.material.SetFloat("_TransValue", lerp);
        //fillAmount初期化
        transImage.fillAmount = 1f;
        // Elapsed time uses unscaledDeltaTime, so the fade still advances when Time.timeScale is
        // 0. Over 0.5 s at 60 fps, each frame raises the value by about 1/30.
        while (timeCnt <= _trans_time)
        {
            lerp = Mathf.Clamp(timeCnt / _trans_time, 0f, 1f);
            transImage.color = new Color(transitionColor.r, transitionColor.g, transitionColor.b, lerp);
            timeCnt += Time.unscaledDeltaTime;
            transImage.material.SetFloat("_TransValue", lerp);
            yield return new WaitForEndOfFrame();
        }

        // The final frame may stop short of 1, so the alpha and the shader value are set to exactly 1
        // here.
        transImage.color = new Color(transitionColor.r, transitionColor.g, transitionColor.b, 1f);
        transImage.material.SetFloat("_TransValue", 1f);

        // The touch object is turned off only after the final values are set.
        touchObj.SetActive(false);
    }

    /// <summary>
    /// フェードアウト開始
    /// </summary>
    /// <param name="_time">フェードする秒数</param>
	public void FadeOut(float _time)
	{
		StartCoroutine(_TransFadeOut( _time));
	}

	/// <summary>
	/// フェードアウトの処理
	/// </summary>
	/// <param name="_trans_time">フェードにかかる時間</param>
	IEnumerator _TransFadeOut(float _trans_time)
    {
        touchObj.SetActive(true);

        float timeCnt = 0;
        float lerp = 1f;

        //fillAmount初期化
        transImage.fillAmount = 1f;

        while (timeCnt <= _trans_time)
        {
            // FadeOut leaves the color alpha as it is and animates only fillAmount, so halfway
            // through the Radial90 fill covers half the image.
            lerp = 1f - Mathf.Clamp(timeCnt / _trans_time, 0f, 1f);
            timeCnt += Time.unscaledDeltaTime;
            transImage.fillAmount = lerp;
            yield return new WaitForEndOfFrame();
        }

        // The fill and shader value are forced to 0 because the last loop frame may stop slightly
        // above it.
        transImage.fillAmount = 0f;
        transImage.material.SetFloat("_TransValue", 0f);
        touchObj.SetActive(false);
    }

    void Awake()
    {
        //Canvas追加処理
        if (gameObject.GetComponent<Canvas>() != null)
        {
            fadeCanvas = gameObject.GetComponent<Canvas>();
        }
        else
        {
            fadeCanvas = gameObject.AddComponent<Canvas>();
        }
        //親にキャンバスで、アタッチしたオブジェクトにCanvasコンポーネントを追加しON
        fadeCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // A sorting order of 999 draws this canvas above overlay canvases with a lower order.
        fadeCanvas.sortingOrder = 999; //キャンバスオーダー指定
        fadeCanvas.pixelPerfect = false; //正確なピクセル処理は行わない


        if (gameObject.GetComponent<CanvasScaler>() != null)
        {
            fadeCancasScaler = gameObject.GetComponent<CanvasScaler>();
        }
        else
        {
            fadeCancasScaler = gameObject.AddComponent<CanvasScaler>();
        }
        fadeCancasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;  //窓のサイズによって自動でサイズ調整
        // The reference resolution is the screen size at Awake, so the scale factor starts at 1
        // for that size.
        fadeCancasScaler.referenceResolution = new Vector2(Screen.width, Screen.height);
        fadeCancasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Shrink;
        fadeCancasScaler.referencePixelsPerUnit = 100f;

        transImageObj = new GameObject("Transition Image");
        transImageObj.transform.SetParent(gameObject.transform);
        transImageObj.transform.position = Vector3.zero;
        transImageObj.transform.localPosition = Vector3.zero;
        transImageObj.transform.localScale = Vector3.one;
        transImageObj.transform.rotation = Quaternion.identity;
        transImage = transImageObj.AddComponent<Image>();
        transImage.color = transitionColor;
        transImage.sprite = null;

        //縦横比からスケールを算出
        float aspectScale = (float)Screen.height / Screen.width;
        // The scale is height divided by width, clamped to at least 1. A 1080×1920 portrait screen
        // scales the image by about 1.78, while landscape screens stay at 1.
        if (aspectScale < 1f)
        {
            aspectScale = 1f;
        }
 
        ////トランスフォーム初期化
        transImageRectTransfrm = transImageObj.GetComponent<RectTransform>();
        transImageRectTransfrm.anchorMin = Vector2.zero;
        transImageRectTransfrm.anchorMax = Vector2.one;
        transImageRectTransfrm.pivot = new Vector2(0.5f, 0.5f);
        transImageRectTransfrm.localPosition = Vector3.zero;
        transImageRectTransfrm.sizeDelta = Vector3.zero;
        transImageRectTransfrm.localScale = new Vector3(aspectScale, aspectScale, 1f);
    
        //スプライト初期化
        transTexture = new Texture2D(32, 56, TextureFormat.RGB24, false);
        transSprite = Sprite.Create(transTexture, new Rect(0, 0, 32, 56), Vector2.zero);
        transSprite.name = "TranstionName";
        transImage.sprite = transSprite;
        transImage.type = Image.Type.Filled;
        transImage.fillAmount = 1f;
        transImage.fillMethod = Image.FillMethod.Radial90;
        // With int arguments, Random.Range excludes the upper bound, so any index of matTransition
        // can be chosen. The array must not be empty.
        transImage.material = matTransition[UnityEngine.Random.Range(0, matTransition.Length)];

        transImage.preserveAspect = true;
    }

}
