/*
 * Shows a waiting dialog while an online connection or opponent search is in progress. Show picks
 * which of two panels is visible, starts the access animation and may show a two-line native ad;
 * Hide reverses all three. Update runs every frame whether or not a panel is visible, and cycles
 * the trailing dots on both text meshes.
 */
using UnityEngine;

public class OnlineAccessDialog : MonoBehaviour
{
    [SerializeField]
    private GameObject dialog;

    [SerializeField]
    private GameObject frame;

    [SerializeField]
    private TextMesh text;

    [SerializeField]
    private TextMesh text2;

    [SerializeField]
    private AccessAnimation accessAnimation;

    [SerializeField]
    private GameObject findDialog;

    /// <summary>
    /// Current dot count, from 0 to 3, advanced by Update each time the interval fills.
    /// </summary>
    private int textAnimeNum = 0;
    /// <summary>
    /// Seconds accumulated since the dot count last changed; once it reaches 0.3 s it resets to
    /// zero.
    /// </summary>
    private float textAnimeInterval = 0f;

    private void Update()
    {
        if (textAnimeInterval < 0.3f)
        {
            textAnimeInterval += Time.deltaTime;
        }
        else
        {
            // The counter wraps from 3 to 0, so each label shows zero, one, two and then three
            // dots before repeating, roughly once every 1.2 s. Both labels change together even
            // when only one panel is showing.
            textAnimeInterval = 0f;
            //テキストアニメ
            if(textAnimeNum < 3) { textAnimeNum++; } else { textAnimeNum = 0;}

            if (textAnimeNum == 0) { text.text = "正在连接服务器"; text2.text = "正在寻找对手"; }
            if (textAnimeNum == 1) { text.text = "正在连接服务器."; text2.text = "正在寻找对手."; }
            if (textAnimeNum == 2) { text.text = "正在连接服务器.."; text2.text = "正在寻找对手.."; }
            if (textAnimeNum == 3) { text.text = "正在连接服务器..."; text2.text = "正在寻找对手..."; }
        }
    }

    public void Show(bool find = false)
    {
        // find=false shows the connecting panel and find=true shows the opponent-search panel.
        // findDialog is optional, so it is null-checked here while dialog is not.
        if (!find)
        {
            dialog.SetActive(true);

            if (findDialog != null)
            {
                findDialog.SetActive(false);
            }
        }
        else
        {
            dialog.SetActive(false);
            if (findDialog != null)
            {
                findDialog.SetActive(true);
            }
        }

        // Init and StartAnimation are called on every Show, whichever panel was chosen.
        accessAnimation.Init();
        accessAnimation.StartAnimation();


        //ネイティブ広告（ニフティ通信時専用）
       if ( SingletonCustom<NiftyNetwork>.Instance.popNaiveAd && !AdManager.Instance.IsShowNativeAd((byte)AdManager.CUSTOM_AD_KIND.TWO_LINE))
        {
            // The ad is requested only when the network singleton's popNaiveAd flag is set and the
            // TWO_LINE ad is not already up, so a repeated Show does not request it twice.
            AdManager.Instance.ShowNativeAd((byte)AdManager.CUSTOM_AD_KIND.TWO_LINE, true);       //ネイティブ広告
        }
    }

    public void Hide()
    {
        //ネイティブ広告（ニフティ通信時専用）
        if (AdManager.Instance.IsShowNativeAd((byte)AdManager.CUSTOM_AD_KIND.TWO_LINE))
        {
            // Passing false closes the TWO_LINE ad whenever it is showing, without checking the
            // popNaiveAd flag that Show checks.
            AdManager.Instance.ShowNativeAd((byte)AdManager.CUSTOM_AD_KIND.TWO_LINE, false);      //ネイティブ広告
        }

        dialog.SetActive(false);

        if (findDialog != null)
        {
            findDialog.SetActive(false);
        }

        // Pairs with the StartAnimation call in Show.
        accessAnimation.EndAnimation();
    }
}
