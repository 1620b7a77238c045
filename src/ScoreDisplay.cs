/*
 * Shows the score popup for the selected game mode. Init hides every mode layout, resets
 * MainGameManager's score and redraws the digits. Show records which racket scored and starts a
 * clip for that mode and side, with a cheer or discouragement sound; a coroutine then turns on the
 * mode's layout for 1.8 s and reports back through OnEndScoreDisplay. SetEffect uses the racket
 * stored by Show, and in single mode on boss areas it also brings out a character with a win or
 * loss face.
 */
using UnityEngine;
using System.Collections;

public class ScoreDisplay : MonoBehaviourExtension
{
	// 関数
	#region

    public void Init()
    {
        // 必要なレイアウトを無効にしておく
        for ( int i = 0; i < arrayRoot.Length; ++i )
        {
            // arrayRoot is indexed by MainGameMode later, so every layout starts hidden until
            // _ShowExec enables the current one.
            this.arrayRoot[ i ].SetActive( false );
        }

        // The score is reset before UpdateSprite so the digits show the cleared values and not
        // stale ones.
        SingletonCustom<MainGameManager>.Instance.ResetScore();
        UpdateSprite();
    }

    /// <summary>
    /// 表示
    /// </summary>
    /// <param name="_racket_no"></param>
    public void Show( int _racket_no )
    {
        // This is kept for SetEffect, which places its particle effect on the sprite at this
        // index, so Show has to run before SetEffect.
        this.racketNo = _racket_no;

        for ( int i = 0; i < arrayMatchText.Length; ++i )
        {
            // There is no space in the result: a point setting of 11 gives "11POINT MATCH".
            this.arrayMatchText[ i ].text = GameSaveData.GetMainGamePointSetting() + "POINT MATCH";
        }

        // アニメーション再生
		GameSaveData.MainGameMode mode = GameSaveData.GetSelectMainGameMode();
        // Single and network modes pick cheer or discouragement by which side scored, while multi
        // plays a cheer for either side.
        switch ( mode )
		{
		case GameSaveData.MainGameMode.SINGLE:
            if ( racketNo == MainGameManager.MAIN_PLAYER_RACKET_NO )
            {
				// 効果音再生
            	SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CHEER );
			    animPoint.Play( "animScoreDisplaySinglePlayerPoint" );
            }
            else
            {
				// 効果音再生
            	SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.DISCOURAGEMENT );
		    	animPoint.Play( "animScoreDisplaySingleCpuPoint" );
            }
            break;
        case GameSaveData.MainGameMode.MULTI:
            if ( racketNo == MainGameManager.MAIN_PLAYER_RACKET_NO )
            {
                animPoint.Play( "animScoreDisplayMultiFrontPoint" );
            }
            else
            {
                animPoint.Play( "animScoreDisplayMultiBackPoint" );
            }

			// 効果音再生
        	SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CHEER );
            break;
        case GameSaveData.MainGameMode.NETWORK:
            if ( racketNo == MainGameManager.MAIN_PLAYER_RACKET_NO )
            {
				// 効果音再生
            	SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CHEER );
                animPoint.Play( "animScoreDisplayNetworkPlayertPoint" );
            }
            else
            {
				// 効果音再生
            	SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.DISCOURAGEMENT );
                animPoint.Play( "animScoreDisplayNetworkOpponentPoint" );
            }
            break;
        }

        // The layout is switched on by the coroutine rather than here, which defers it to the end
        // of this frame.
        StartCoroutine( _ShowExec() );
    }

    /// <summary>
    /// 表示の実行部分
    /// </summary>
    /// <returns></returns>
    private IEnumerator _ShowExec()
    {
        yield return new WaitForEndOfFrame();

        // 必要なレイアウトを有効にしておく
		GameSaveData.MainGameMode mode = GameSaveData.GetSelectMainGameMode();
        // arrayRoot must be ordered to match MainGameMode's values, because the enum is cast
        // straight to an index.
        this.arrayRoot[ (int)mode ].SetActive( true );

        // 指定時間経過で終了
        WaitAfterExec( 1.8f, () =>
        {
            // mode is a local captured by the lambda, so the same layout is hidden 1.8 s later
            // even if the saved mode changes in the meantime.
            this.arrayRoot[ (int)mode ].SetActive( false );
            SingletonCustom<MainGameManager>.Instance.OnEndScoreDisplay();
        } );
    }

    /// <summary>
    /// セットエフェクト
    /// </summary>
    public void SetEffect()
    {
        GameSaveData.MainGameMode mode = GameSaveData.GetSelectMainGameMode();
        // One effect is always created; only multi adds a second one on the back-side sprite, and
        // each is destroyed after 1.3 s.
        GameObject ef_obj = Instantiate( Resources.Load( "PointEffect" ) ) as GameObject;
        ef_obj.GetComponent<ParticleSystem>().Play();

        switch ( mode )
        {
        case GameSaveData.MainGameMode.SINGLE:
            // The effect sits on the scoring racket's sprite, at that sprite's PosDefault local
            // position.
            ef_obj.transform.parent = this.arraySinglePoint[ this.racketNo ].transform;
            ef_obj.transform.localPosition = this.arraySinglePoint[ this.racketNo ].PosDefault;
            break;
        case GameSaveData.MainGameMode.MULTI:
            ef_obj.transform.parent = this.arrayMultiFrontPoint[ this.racketNo ].transform;
            ef_obj.transform.localPosition = this.arrayMultiFrontPoint[ this.racketNo ].PosDefault;

            GameObject ef_obj_opponent = Instantiate( Resources.Load( "PointEffect" ) ) as GameObject;
            ef_obj_opponent.GetComponent<ParticleSystem>().Play();
            ef_obj_opponent.transform.parent = this.arrayMultiBackPoint[ this.racketNo ].transform;
            ef_obj_opponent.transform.localPosition = this.arrayMultiBackPoint[ this.racketNo ].PosDefault;

            // 指定時間経過で削除
            WaitAfterExec( 1.3f, () =>
            {
                Destroy( ef_obj_opponent );
            } );
            break;
        case GameSaveData.MainGameMode.NETWORK:
            ef_obj.transform.parent = this.arrayNetworkPoint[ this.racketNo ].transform;
            ef_obj.transform.localPosition = this.arrayNetworkPoint[ this.racketNo ].PosDefault;
            break;
        }

        // 指定時間経過で削除
        WaitAfterExec( 1.3f, () =>
        {
            Destroy( ef_obj );
        } );

        // The character reaction happens only in single mode on areas where SingleAreaNum is a
        // multiple of AREA_BOSS_SEPARATION, and only once some player's point has reached the
        // point setting.
        if ( GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE &&
             SingletonCustom<MainGameManager>.Instance.SingleAreaNum % MainGameManager.AREA_BOSS_SEPARATION == 0 )
        {
            // ポイント条件確認
            bool point_flag = false;
            // Any player who reaches the setting sets the flag; the loop keeps going but never
            // clears it.
            for ( int i = 0; i < SingletonCustom<MainGameManager>.Instance.ArrayPoint.Length; ++i )
            {
                if ( SingletonCustom<MainGameManager>.Instance.ArrayPoint[ i ] >= GameSaveData.GetMainGamePointSetting() )
                {
                    point_flag = true;
                }
            }

            if ( point_flag )
            {
                // プレイヤー勝利確認
                bool win_flag = false;
                // The main player wins when its own point reached the setting; otherwise the flag
                // means another player reached it.
                if ( SingletonCustom<MainGameManager>.Instance.ArrayPoint[ MainGameManager.MAIN_PLAYER_RACKET_NO ] >= GameSaveData.GetMainGamePointSetting() )
                {
                    win_flag = true;
                }

                // 表情タイプ取得
                CharacterManager.FaceType face_type = CharacterManager.FaceType.NORMAL;
                if ( win_flag )
                {
                    // A win shows NORMAL or SP_1, chosen by CalcManager.GetHalfProbability; a loss
                    // always shows SP_2.
                    face_type = CalcManager.GetHalfProbability() ? CharacterManager.FaceType.NORMAL : CharacterManager.FaceType.SP_1;
                }
                else
                {
                    face_type = CharacterManager.FaceType.SP_2;
                }

                 // アニメーションタイプ取得
                GameSaveData.CharacterType char_type = GameSaveData.GetSelectCharacter();
                if ( char_type == GameSaveData.CharacterType.RANDOM )
                {
                    // Random.Range with int arguments excludes the upper bound, so RANDOM resolves
                    // to character value 0 or 1.
                    char_type = ( GameSaveData.CharacterType )Random.Range( 0, 2 );
                }

				// 条件が整ったら表情をつける
				SingletonCustom<CharacterManager>.Instance.Show( (int)char_type, charAnchor.position, face_type );				
				// キャラクターを退場
				bool isBossArea = false;
				 // This repeats the outer condition, so isBossArea is always true here and the hide
				 // delay is 1.8 seconds.
				 if ( GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE &&
	                 SingletonCustom<MainGameManager>.Instance.SingleAreaNum % MainGameManager.AREA_BOSS_SEPARATION == 0 )
		        {
					isBossArea = true;
		        }
				SingletonCustom<CharacterManager>.Instance.Hide( isBossArea ? 1.8f : 1.25f );  
            }
        }
    }

    /// <summary>
    /// スプライトの更新
    /// </summary>
    public void UpdateSprite()
    {
        // Each mode writes only its own sprites; multi feeds the same ArrayPoint values to both
        // the front and back sets so that both views agree.
        GameSaveData.MainGameMode mode = GameSaveData.GetSelectMainGameMode();

        switch ( mode )
        {
        case GameSaveData.MainGameMode.SINGLE:
            for ( int i = 0; i < arraySinglePoint.Length; ++i )
            {
                // Sprite i shows ArrayPoint[i], so no sprite array may be longer than ArrayPoint.
                this.arraySinglePoint[ i ].Set( SingletonCustom<MainGameManager>.Instance.ArrayPoint[ i ] );
            }
            break;
        case GameSaveData.MainGameMode.MULTI:
            for ( int i = 0; i < arrayMultiFrontPoint.Length; ++i )
            {
                this.arrayMultiFrontPoint[ i ].Set( SingletonCustom<MainGameManager>.Instance.ArrayPoint[ i ] );
            }

            for ( int i = 0; i < arrayMultiBackPoint.Length; ++i )
            {
                this.arrayMultiBackPoint[ i ].Set( SingletonCustom<MainGameManager>.Instance.ArrayPoint[ i ] );
            }
            break;
        case GameSaveData.MainGameMode.NETWORK:
            for ( int i = 0; i < arrayNetworkPoint.Length; ++i )
            {
                this.arrayNetworkPoint[ i ].Set( SingletonCustom<MainGameManager>.Instance.ArrayPoint[ i ] );
            }
            break;
        }
    }

    /// <summary>
    /// アニメーションから呼ばれる、スプライト更新
    /// </summary>
    public void CallAnimUpdateSprite()
    {
        // The redraw and the point sound happen in the same call, so the digit change and the
        // sound coincide.
        UpdateSprite();

		// 効果音再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.POINT_GET );
    }

    #endregion

	// ルート
	[SerializeField, Header("モード別レイアウトルート")]
	private GameObject[] arrayRoot;

	// ポイント
	[SerializeField, Header("一人用ポイント")]
	private ScoreSprite[] arraySinglePoint;
	// 対戦用手前側
	[SerializeField, Header("対戦用、手前側プレイヤー表示ポイント")]
	private ScoreSprite[] arrayMultiFrontPoint;
    // 対戦用奥側
	[SerializeField, Header("対戦用、奥側プレイヤー表示ポイント")]
	private ScoreSprite[] arrayMultiBackPoint;
	// 通信対戦用
	[SerializeField, Header("通信対戦用ポイント")]
	private ScoreSprite[] arrayNetworkPoint;

    // ポイントアニメーション
    [SerializeField, Header("ポイントアニメーション")]
    private Animation animPoint;

	// セットテキスト
	[SerializeField, Header("マッチ数テキスト")]
	private TextMesh[] arrayMatchText;

    // キャラクター表示位置
    [SerializeField, Header("スコア時のキャラ表示位置")]
    private Transform charAnchor;

    // ラケットの持ち主
    int racketNo = 0;
}
