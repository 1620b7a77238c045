/*
 * Drives the two-player scoreboard: Refresh redraws the point digits and the set markers from
 * MainGameManager and the saved set setting, and ShowSetEffect animates the marker for the newest
 * set won. The main player's racket maps to the front marker row and ArraySet[0]; any other racket
 * number maps to the back row and ArraySet[1].
 */
using UnityEngine;

public class ScoreBoardMulti : MonoBehaviourExtension
{
	// 関数
	#region

    public void ShowSetEffect( int _racket_no )
    {
        // The winner's set count must be at least 1, because the marker index is the count minus
        // one: a count of 2 bounces marker 1, and a count of 0 would index -1.
        if ( _racket_no == MainGameManager.MAIN_PLAYER_RACKET_NO )
        {
            // The marker is scaled up to 3, then iTween eases it back to 1 over 0.35 s with a
            // bounce.
            this.arrayFrontPlaterSetSprite[  SingletonCustom<MainGameManager>.Instance.ArraySet[ 0 ] - 1 ].transform.SetLocalScale( 3, 3 );
			iTween.ScaleTo( this.arrayFrontPlaterSetSprite[ SingletonCustom<MainGameManager>.Instance.ArraySet[ 0 ] - 1 ].gameObject,
                       iTween.Hash( iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f,
                                iTween.PARAM_LIST.TIME, 0.35f,
                                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce
                          ) );
            GameObject ef_obj = Instantiate( Resources.Load( "PointEffect" ) ) as GameObject;
            ef_obj.GetComponent<ParticleSystem>().Play();
            // The particle effect is parented to the marker and centred on it, then destroyed
            // after 1.3 s so that instances do not pile up.
            ef_obj.transform.parent = this.arrayFrontPlaterSetSprite[  SingletonCustom<MainGameManager>.Instance.ArraySet[ 0 ] - 1 ].transform;
            ef_obj.transform.localPosition = Vector3.zero;
            ef_obj.transform.SetLocalScale( 0.3f, 0.3f, 0.3f );

            WaitAfterExec( 1.3f, () =>
            {
                Destroy( ef_obj );
            } );
        }
        else
        {
            this.arrayBackPlayerSetSprite[ SingletonCustom<MainGameManager>.Instance.ArraySet[ 1 ] - 1 ].transform.SetLocalScale( 3, 3 );
            iTween.ScaleTo( this.arrayBackPlayerSetSprite[ SingletonCustom<MainGameManager>.Instance.ArraySet[ 1 ] - 1 ].gameObject,
                           iTween.Hash( iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f,
                                    iTween.PARAM_LIST.TIME, 0.35f,
                                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce
                              ) );
            GameObject ef_obj = Instantiate( Resources.Load( "PointEffect" ) ) as GameObject;
            ef_obj.GetComponent<ParticleSystem>().Play();
            ef_obj.transform.parent = this.arrayBackPlayerSetSprite[ SingletonCustom<MainGameManager>.Instance.ArraySet[ 1 ] - 1 ].transform;
            ef_obj.transform.localPosition = Vector3.zero;
            ef_obj.transform.SetLocalScale( 0.3f, 0.3f, 0.3f );

            WaitAfterExec( 1.3f, () =>
            {
                Destroy( ef_obj );
            } );
        }

		// 効果音再生	
      	SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.POINT_GET );
    }

    public void Refresh()
    {
        for ( int i = 0; i < arrayPointSprite.Length; ++i )
        {
            // Each ScoreSprite shows the point of the player with the same index.
            this.arrayPointSprite[ i ].Set( SingletonCustom<MainGameManager>.Instance.ArrayPoint[ i ] );
        }

        for ( int i = 0; i < arrayFrontPlaterSetSprite.Length; ++i )
        {
            // Markers past the saved set setting become fully transparent. For example, with a
            // setting of 3 and ArraySet[0] = 1, marker 0 is white, markers 1 and 2 are white at
            // 40% alpha, and marker 3 onward is hidden.
            if ( i >= GameSaveData.GetMainGameSetSetting() )
            {
                this.arrayFrontPlaterSetSprite[ i ].color = new Color( 0f, 0f, 0f, 0f );
                continue;
            }
            this.arrayFrontPlaterSetSprite[ i ].color = ( i >= SingletonCustom<MainGameManager>.Instance.ArraySet[ 0 ] ) ? new Color( 1f, 1f, 1f, 0.4f ) : Color.white;
        }

		for ( int i = 0; i < arrayBackPlayerSetSprite.Length; ++i )
        {
            if ( i >= GameSaveData.GetMainGameSetSetting() )
            {
                this.arrayBackPlayerSetSprite[ i ].color = new Color( 0f, 0f, 0f, 0f );
                continue;
            }
            this.arrayBackPlayerSetSprite[ i ].color = ( i >= SingletonCustom<MainGameManager>.Instance.ArraySet[ 1 ] ) ? new Color( 1f, 1f, 1f, 0.4f ) : Color.white;
        }
    }
    #endregion

	// ポイント
	[SerializeField, Header("ポイント")]
	private ScoreSprite[] arrayPointSprite;
	// セット
	[SerializeField, Header("手前プレイヤーセット画像")]
	private tk2dSprite[] arrayFrontPlaterSetSprite;
	// セット
	[SerializeField, Header("奥プレイヤーセット画像")]
	private tk2dSprite[] arrayBackPlayerSetSprite;
}
