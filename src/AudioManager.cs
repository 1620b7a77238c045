/*
 * Loads the BGM and sound-effect clips named in the Inspector, keeps on/off flags for each in
 * PlayerPrefs, and plays them through one child GameObject with an AudioSource per enum index,
 * created the first time that index is played. Awake reads the flags, sizes the arrays by the enum
 * counts and loads clips synchronously; the _Load coroutine then loads any null entries
 * asynchronously before setting IsLoadResource. BGM fades run as iTween tweens on the manager's
 * own GameObject, and selectBgmNo tells the SetBgmFade and CompleteFadeBgm callbacks which track,
 * or at MAX_NUM every track, to act on. Update drains a fixed buffer of delayed play or stop
 * requests.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

///<summary>
///	オーディオの調整を行うクラス
///</summary>
public class AudioManager : SingletonCustom<AudioManager>
{
	/// <summary>
	/// Both keys hold 1 for on and 0 for off; Awake falls back to 1 when a key has never been
	/// saved.
	/// </summary>
	public const string PREF_BGM_FLG	= "PREF_BGM_FLG";
	public const string PREF_SE_FLG		= "PREF_SE_FLG";

	/// <summary>
	/// NONE marks an empty slot in the request buffer; Update skips such slots and sets each slot
	/// back to NONE once its request has fired.
	/// </summary>
	public enum AUDIO_TYPE
	{
		SE,
		BGM,

		NONE,

		MAX,
	};

	/// <summary>
	/// Each value's position indexes both arrayBgmName and the BGM object array, so the Inspector
	/// list has to follow this order; MAX_NUM sizes the object array and also means "every track"
	/// for BgmStop and selectBgmNo.
	/// </summary>
	public enum BGM_INDEX
	{
		MAIN_GAME,		// 本編

		MENU,

		BOSS,

		CHALLENGE,

		GACHA,			// ガチャ

		ONLINE,

		MAX_NUM
	};

	/// <summary>
	/// As with BGM_INDEX, the numeric value picks the clip from arraySeName by position; inserting
	/// an entry shifts every later value, so the Inspector list must shift with it, and new entries
	/// go before MAX_NUM.
	/// </summary>
	public enum SE_INDEX
	{
		// 共通関係
		BUTTON_COMMON,
		CANCEL,
		CHEER,
		DISCOURAGEMENT,

		// ゲーム進行
		SE_BALL_SHOT_NORMAL,	// 標準
		SE_BALL_SHOT_LIGHT,		// 軽い
		SE_BALL_SHOT_HEAVY,		// 重い
		SE_BALL_SHOT_WOOD,		// 木
		SE_BALL_SHOT_METAL,		// 金属
		SE_BALL_BOUND,			// ボール跳ね返り
		CHALLENGE_CLEAR,					// 課題挑戦リザルト：クリア時
		CHALLENGE_FAILED,					// 課題挑戦リザルト：クリア失敗時
		SE_MAIN_GAME_RESULT,	// マップ終了時
		SE_MAIN_BOSS_ALERT,		// キング復活時
		SE_TRANSITION,			// 画面遷移
		SE_TURN_OVER,			// ターンオーバー

		// 通信対戦
		ONLINE_WIN,             // オンライン対戦 : 勝利
		ONLINE_LOSE,            // オンライン対戦 : 敗北
        
		GACHA_CAPSULE,			// ガチャ開封演出
		GACHA_RESULT,			// ガチャUR確定時
		LOCK_RELEASE,			// ユニット解放
		SCORE_IN,
        POINT_GET,              // 味方が持つポイント取得時のSE

		// 通信対戦

		ONLINE_VS,              //オンラインマッチ開始時VS演出
		ONLINE_EFFECT1,			//オンライン爆発エフェクト１
		ONLINE_EFFECT2,			//オンライン爆発エフェクト２
		ONLINE_TARGET1,			//オンライン対戦時勝敗ターゲットSE
		ONLINE_TARGET2,			//オンライン対戦時勝敗ターゲットSE
		ONLINE_ACCESSS,			//オンライン対戦時開始時のアクセスSE
        DECISION,               //ガチャ選択タップSE
        SMASH,                  //Hard攻撃時のボールの当たるSE
        SHOT_BAD,               //最終スコア15以下　ターン開始時

		// 新配置物SE
		SE_OBJ_CONTACT_PENCIL,		// 鉛筆
		SE_OBJ_CONTACT_ERASER,		// 消しゴム
		SE_OBJ_CONTACT_PLASTIC,		// プラスチック
		SE_OBJ_CONTACT_LIGHT,		// 軽い物
		SE_OBJ_CONTACT_NORMAL,		// 本
		SE_OBJ_CONTACT_HEAVY,		// 電卓
		SE_OBJ_CONTACT_GLASS,		// 給食瓶

		CHALLENGE_START,

		SWITCH,

		SHUTTER,

		WATER,

		SE_PIANO_DO,
		SE_PIANO_RE,
		SE_PIANO_MI,
		SE_PIANO_FA,
		SE_PIANO_SO,
		SE_PIANO_RA,
		SE_PIANO_SHI,
		SE_PIANO_DO_UP,

		SE_EXPLOSION,

		MAX_NUM
	};

	///<summary>音源の読み込みが完了したか</summary>
	public bool IsLoadResource{get; set;}

	///<summary>BGM音鳴らすかどうかのフラグ</summary>
	private int mBgmFlg;
	///<summary>SE音鳴らすかどうかのフラグ</summary>
	private int mSeFlg;

	///<summary>BGMのオブジェクト</summary>
	private GameObject[] mBgmObjs;
	///<summary>SEのオブジェクト</summary>
	private GameObject[] mSeObjs;

	[HeaderAttribute("BGMファイル")]
	[SerializeField] private string[]	arrayBgmName;
	[HeaderAttribute("SEファイル")]
	[SerializeField] private string[]	arraySeName;

	///<summary>BGM音源</summary>
	private AudioClip[] mBgmResources;

	///<summary>SE音源</summary>
	private AudioClip[] mSeResources;

	///<summary>オーディオ制御に必要な構造体</summary>
	struct tagPlayList
	{
		public AUDIO_TYPE	mType;		// オーディオタイプ
		public SE_INDEX		mSeIndex;
		public BGM_INDEX	mBgmIndex;
		public bool			mActive;	// 初期値：falseなら対象を停止させる
		public float		mWaitTime;	// タグ入力から実行まで掛かる時間
		public bool			mLoopFlg;	// ループフラグ
		/// <summary>
		/// Start position in seconds, handed to SePlay or BgmPlay as _setTime.
		/// </summary>
		public float		mSetTime;
		public float		mVolume;	// ボリューム

		/// <summary>
		/// Ignores its argument and always yields an empty slot: type NONE, both indices at
		/// MAX_NUM, active, zero wait and zero volume; tagSePlayList or tagBgmPlayList fill it in
		/// afterwards, with volume defaulting to 1.
		/// </summary>
		public tagPlayList( AUDIO_TYPE _type )
		{
			mType		= AUDIO_TYPE.NONE;
			mSeIndex	= SE_INDEX.MAX_NUM;
			mBgmIndex	= BGM_INDEX.MAX_NUM;
			mActive		= true;
			mWaitTime	= 0;
			mLoopFlg	= false;
			mSetTime	= 0;
			mVolume		= 0;
		}

		/// <summary>
		/// Turns the slot into an SE request that Update plays once mWaitTime counts down, or stops
		/// that effect when _active is false; the BGM index is left as it was.
		/// </summary>
		public void tagSePlayList( SE_INDEX _index, bool _active = true, float _waitTime = 0f, bool _loop = false, float _setTime = 0f, float _volume = 1f )
		{
			mType		= AUDIO_TYPE.SE;
			mSeIndex	= _index;
			mActive		= _active;
			mWaitTime	= _waitTime;
			mLoopFlg	= _loop;
			mSetTime	= _setTime;
			mVolume		= _volume;
		}

		/// <summary>
		/// BGM counterpart of tagSePlayList; Update routes it to BgmPlay or BgmStop.
		/// </summary>
		public void tagBgmPlayList( BGM_INDEX _index, bool _active = true, float _waitTime = 0f, bool _loop = false, float _setTime = 0f, float _volume = 1f )
		{
			mType		= AUDIO_TYPE.BGM;
			mBgmIndex	= _index;
			mActive		= _active;
			mWaitTime	= _waitTime;
			mLoopFlg	= _loop;
			mSetTime	= _setTime;
			mVolume		= _volume;
		}
	};

	///<summary>オーディオ用バッファ</summary>
	private tagPlayList[] mTagPlayLists;
	/// <summary>
	/// Number of request slots; Awake allocates the buffer at this size and Update scans every slot
	/// each frame.
	/// </summary>
	private int AUDIO_LIST_NUM = 100;



	/********************************
	*	初期化
	********************************/
	public void Awake()
	{
		// Keeps the manager, its child audio objects and its running coroutines alive across scene
		// loads.
		DontDestroyOnLoad( gameObject );

		// 音量フラグを保存されているやつから読み込んでセット
		mSeFlg  = PlayerPrefs.GetInt( PREF_SE_FLG	, 1 );
		mBgmFlg = PlayerPrefs.GetInt( PREF_BGM_FLG	, 1 );

		// 読み込み完了フラグ
		IsLoadResource = false;

		// 格納リスト初期化
		mTagPlayLists = new tagPlayList[AUDIO_LIST_NUM];
		// Every slot starts empty, so Update ignores it until a request is written into it.
		for( var i = 0; i < AUDIO_LIST_NUM; ++i )
		{
			mTagPlayLists[i] = new tagPlayList( AUDIO_TYPE.NONE );
		}

		// 音源格納初期化
		mBgmObjs = new GameObject[(int)BGM_INDEX.MAX_NUM];
		// BgmPlay and SePlay create these objects lazily; until then an entry is null, which the
		// play-state checks report as not playing.
		mSeObjs  = new GameObject[(int)SE_INDEX.MAX_NUM];

		// なんか関数使ったらバグったから・・・・・
		mBgmResources = new AudioClip[arrayBgmName.Length];
		for( var i = 0; i < mBgmResources.Length; ++i )
		{
			// Resources.Load gives null for a missing path and the as-cast gives null for a
			// non-AudioClip asset; _Load tries each null entry again with LoadAsync.
			mBgmResources[i] = Resources.Load( arrayBgmName[i] ) as AudioClip;
		}

		mSeResources = new AudioClip[arraySeName.Length];
		for( var i = 0; i < mSeResources.Length; ++i )
		{
			mSeResources[i] = Resources.Load( arraySeName[i] ) as AudioClip;
		}

		// ファイル読み込み開始
		StartCoroutine( _Load() );
	}

	/********************************
	*	ファイル読み込み開始
	********************************/
	private IEnumerator _Load()
	{
		// BGM.ファイルロード
		for( var i = 0; i < mBgmResources.Length; ++i )
		{
			if( mBgmResources[i] == null )
			{
				// Polls the request once per frame until it finishes; the clip stays null if the
				// asset still cannot be loaded as an AudioClip.
				ResourceRequest resReq = Resources.LoadAsync<AudioClip>( arrayBgmName[i] );
				while( resReq.isDone == false )
				{
					yield return new WaitForEndOfFrame();
				}
				mBgmResources[i] = ( resReq.asset as AudioClip );
			}
		}

		// SE.ファイルロード
		for( var i = 0; i < mSeResources.Length; ++i )
		{
			if( mSeResources[i] == null )
			{
				ResourceRequest resReq = Resources.LoadAsync<AudioClip>( arraySeName[i] );
				while( resReq.isDone == false )
				{
					yield return new WaitForEndOfFrame();
				}
				mSeResources[i] = ( resReq.asset as AudioClip );
			}
		}

		// If every clip loaded synchronously, the coroutine never yields, so this runs inside
		// StartCoroutine and the flag is already true when Awake returns.
		IsLoadResource = true;
	}

	/********************************
	*	更新
	********************************/
	public void Update()
	{
		for( var i = 0; i < AUDIO_LIST_NUM; i++ )
        {
			if( mTagPlayLists[i].mType != AUDIO_TYPE.NONE )
            {
                // Uses scaled Time.deltaTime: a 0.5 s wait at 60 fps fires after about 30 frames,
                // and never fires while Time.timeScale is 0.
                mTagPlayLists[i].mWaitTime -= Time.deltaTime;

                // 時間が来たら音を出す
                if( mTagPlayLists[i].mWaitTime <= 0 )
                {
                    // Any type other than SE or BGM matches no case, but the slot is still cleared
                    // below.
                    switch( mTagPlayLists[i].mType )
                    {
                        case AUDIO_TYPE.SE:
                            {
                                if( mTagPlayLists[i].mActive )
                                {
                                    SePlay(mTagPlayLists[i].mSeIndex, mTagPlayLists[i].mLoopFlg, mTagPlayLists[i].mSetTime, mTagPlayLists[i].mVolume);
                                }
                                else
                                {
                                    SeStop(mTagPlayLists[i].mSeIndex);
                                }
                                break;
                            }
                        case AUDIO_TYPE.BGM:
                            {
                                if( mTagPlayLists[i].mActive )
                                {
                                    BgmPlay(mTagPlayLists[i].mBgmIndex, mTagPlayLists[i].mLoopFlg, mTagPlayLists[i].mSetTime, mTagPlayLists[i].mVolume);
                                }
                                else
                                {
                                    BgmStop(mTagPlayLists[i].mBgmIndex);
                                }
                                break;
                            }
                    }

                    // リストをリセット
                    mTagPlayLists[i].mWaitTime	= 0;
                    // Clearing the type frees the slot, so each request fires once; looping is
                    // left to the AudioSource.
                    mTagPlayLists[i].mType		= AUDIO_TYPE.NONE;
                }
            }
		}
	}

    /********************************
    *   BGMを鳴らす
    ********************************/
    private int lastBgmNo;
    //ゲームを再開した際に曲を復元
    public void RestartPlay()
    {
        // lastBgmNo is 0 (MAIN_GAME) until a track has been played; the track restarts from the
        // beginning at full volume without looping, whatever settings it had before.
        BgmPlay((BGM_INDEX)lastBgmNo);
    }

    /// <summary>
    /// Index the fade callbacks act on; _BgmPlay sets it to the new track, BgmStop to the track
    /// being faded or to MAX_NUM for all tracks.
    /// </summary>
    private int selectBgmNo;
	/// <summary>
	/// Returns at once; the track starts later in _BgmPlay, only after every BGM source has
	/// stopped, so switching tracks needs a BgmStop first or a non-looping track to end.
	/// </summary>
	public void BgmPlay( BGM_INDEX _bgmIndex, bool _loop = false, float _setTime = 0f, float _volume = 1.0f, float _pitch = 1.0f )
	{
		StartCoroutine(_BgmPlay(_bgmIndex, _loop, _setTime, _volume, _pitch));
	}

	private IEnumerator _BgmPlay( BGM_INDEX _bgmIndex, bool _loop = false, float _setTime = 0f, float _volume = 1.0f, float _pitch = 1.0f )
	{
		// 他のBGMが鳴っていたら鳴らし終わるまで待機
		bool is_play_check = false;
		// Polls every frame; after a faded BgmStop the old source keeps isPlaying true until
		// CompleteFadeBgm stops it 0.5 s later, so the new track starts after the fade-out. A
		// looping track never ends by itself, so without a stop this keeps waiting, and the BGM
		// flag is checked only after the wait.
		while( is_play_check == false )
		{
			is_play_check = true;

			for( var i = 0; i < mBgmObjs.Length; ++i )
			{
				if ( mBgmObjs[i] && mBgmObjs[i].GetComponent<AudioSource>().isPlaying )
				{
					is_play_check = false;
					break;
				}
			}

			if ( !is_play_check )
			{
				yield return new WaitForEndOfFrame();
			}
		}


		// 音量OFFなら鳴らない
		if( mBgmFlg == 0 ){ yield break; }

		// 無いオーディオオブジェクトは生成
		if( !mBgmObjs[(int)_bgmIndex] )
		{
			// Named after the enum value and parented to the manager, so it persists with it; its
			// clip is taken by the same index from the loaded BGM clips.
			mBgmObjs[(int)_bgmIndex] = new GameObject(((BGM_INDEX)_bgmIndex).ToString());
			mBgmObjs[(int)_bgmIndex].transform.parent = this.transform;
			mBgmObjs[(int)_bgmIndex].AddComponent<AudioSource>();
			mBgmObjs[(int)_bgmIndex].GetComponent<AudioSource>().clip = mBgmResources[(int)_bgmIndex];
		}

		// BGMを鳴らす
		if( (int)_bgmIndex < (int)BGM_INDEX.MAX_NUM )
		{
			// Cancels any tween running on the manager, then starts a 0.25 s fade-in from 0 to
			// _volume that SetBgmFade applies to selectBgmNo; the time-scale flag keeps the fade
			// running while Time.timeScale is 0.
			iTween.Stop(gameObject);
			iTween.ValueTo( gameObject, iTween.Hash(
				"from", 0.0f, "to", _volume,
				"time", 0.25f, "easetype", iTween.EaseType.linear,
				"onupdate", "SetBgmFade",
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
			));

			mBgmObjs[(int)_bgmIndex].GetComponent<AudioSource>().time			= _setTime;
			// Starts silent to match the tween's start value of 0.
			mBgmObjs[(int)_bgmIndex].GetComponent<AudioSource>().volume			= 0;
			mBgmObjs[(int)_bgmIndex].GetComponent<AudioSource>().pitch			= _pitch;
			mBgmObjs[(int)_bgmIndex].GetComponent<AudioSource>().Play();
			mBgmObjs[(int)_bgmIndex].GetComponent<AudioSource>().loop			= _loop;

			// Records the track for RestartPlay and points the fade callbacks at it.
			lastBgmNo = (int)_bgmIndex;
			selectBgmNo = (int)_bgmIndex;
		}
		else
		{
			Debug.Log( "Over Index" );
		}
	}

    /********************************
    *   SEを鳴らす
    ********************************/
    public void SePlay( SE_INDEX _seIndex, bool _loop = false, float _setTime = 0f, float _volume = 1.0f, float _pitch = 1.0f )
    {
        // 音量OFFなら鳴らない
        if( mSeFlg == 0 ){ return; }

        // 無いオーディオオブジェクトは生成
        if( ! mSeObjs[(int)_seIndex] )
        {
            // One object per effect index, created on first use; later calls reuse its
            // AudioSource, so Play on a looping or offset effect restarts that single source,
            // while one-shots from it can overlap.
            mSeObjs[(int)_seIndex] = new GameObject(((SE_INDEX)_seIndex).ToString());
            mSeObjs[(int)_seIndex].transform.parent = this.transform;
            mSeObjs[(int)_seIndex].AddComponent<AudioSource>();
            mSeObjs[(int)_seIndex].GetComponent<AudioSource>().clip = mSeResources[(int)_seIndex];
        }

        // SEを鳴らす
        if( (int)_seIndex < (int)SE_INDEX.MAX_NUM )
        {
            // A looping effect or one from a start time plays on the source itself, so SeStop can
            // stop it; any other effect is a one-shot, which the time and loop settings do not affect.
            mSeObjs[(int)_seIndex].GetComponent<AudioSource>().time      = _setTime;
            mSeObjs[(int)_seIndex].GetComponent<AudioSource>().volume    = _volume;
            mSeObjs[(int)_seIndex].GetComponent<AudioSource>().pitch     = _pitch;
            mSeObjs[(int)_seIndex].GetComponent<AudioSource>().loop      = _loop;
            if( _loop || _setTime > 0f ){ mSeObjs[(int)_seIndex].GetComponent<AudioSource>().Play(); }
            else{ mSeObjs[(int)_seIndex].GetComponent<AudioSource>().PlayOneShot(mSeObjs[(int)_seIndex].GetComponent<AudioSource>().clip); }
        }
        else
        {
            Debug.Log( "Over Index" );
        }
    }

	/********************************
	*	BGMを停止する
	********************************/
	public void BgmStop( BGM_INDEX _bgmIndex = BGM_INDEX.MAX_NUM, bool _fade = true )
	{
		// 全て指定で再生中全てを停止
		if( _bgmIndex == BGM_INDEX.MAX_NUM )
		{
			// Stops every existing source at once, which lets a waiting _BgmPlay proceed at its
			// next check.
			if ( !_fade )
			{
				for( var i = 0; i < mBgmObjs.Length; ++i )
				{
					if ( mBgmObjs[i] ){ mBgmObjs[i].GetComponent<AudioSource>().Stop(); }
				}
			}
			else
			{
				// MAX_NUM makes SetBgmFade and CompleteFadeBgm act on every track.
				selectBgmNo = (int)_bgmIndex;

				// 全てフェードアウト
				for( var i = 0; i < mBgmObjs.Length; ++i )
				{
					if ( mBgmObjs[i] )
					{
						// Each pass cancels the tween started by the previous one, so a single 0.5
						// s fade from 1 to 0 drives all tracks; none starts when no BGM object
						// exists yet.
						iTween.Stop(gameObject);
						iTween.ValueTo( gameObject, iTween.Hash(
							"from", 1.0f, "to", 0.0f,
							"time", 0.5f, "easetype", iTween.EaseType.linear,
							"onupdate", "SetBgmFade",
							"oncomplete", "CompleteFadeBgm",
							iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
						));
					}
				}
			}
		}
		else
		{
			// 停止
			if( (int)_bgmIndex < (int)BGM_INDEX.MAX_NUM )
			{
				if ( mBgmObjs[(int)_bgmIndex] )
				{
					if ( !_fade )
					{
						mBgmObjs[(int)_bgmIndex].GetComponent<AudioSource>().Stop();
					}
					else
					{
						selectBgmNo = (int)_bgmIndex;

						if ( mBgmObjs[selectBgmNo] )
						{
							// Fades from the track's current volume, so a track still fading in at
							// 0.4 ramps from 0.4 to 0 over 0.5 s.
							iTween.Stop(gameObject);
							iTween.ValueTo( gameObject, iTween.Hash(
								"from", mBgmObjs[selectBgmNo].GetComponent<AudioSource>().volume, "to", 0.0f,
								"time", 0.5f, "easetype", iTween.EaseType.linear,
								"onupdate", "SetBgmFade",
								"oncomplete", "CompleteFadeBgm",
								iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
							));
						}
					}
				}
			}
			else
			{
				// 対象の音源が存在しなければエラー
				Debug.Log( "Over Index" );
			}
		}
	}

	/********************************
	*	BGM フェードアウト
	********************************/
	private void SetBgmFade( float _value )
	{
		// iTween finds this callback by its method name on every tween step, so renaming it breaks
		// the fades. With every track selected a source is only lowered: at volume 0.3, a tween
		// value of 0.8 leaves it alone while 0.2 sets it to 0.2.
		if ( selectBgmNo == (int)AudioManager.BGM_INDEX.MAX_NUM )
		{
			for( var i = 0; i < mBgmObjs.Length; ++i )
			{
				if( mBgmObjs[i] && _value < mBgmObjs[i].GetComponent<AudioSource>().volume )
				{
					mBgmObjs[i].GetComponent<AudioSource>().volume = _value;
				}
			}
		}
		else
		{
			// A single track follows the tween value directly, rising in a fade-in and falling in
			// a fade-out.
			mBgmObjs[selectBgmNo].GetComponent<AudioSource>().volume = _value;
		}
	}

	/********************************
	*	BGM停止
	********************************/
	private void CompleteFadeBgm()
	{
		// Named only as oncomplete by the fade-out tweens and found by name; stopping the sources
		// here is what ends the wait in _BgmPlay.
		if ( selectBgmNo == (int)AudioManager.BGM_INDEX.MAX_NUM )
		{
			for( var i = 0; i < mBgmObjs.Length; ++i )
			{
				if( mBgmObjs[i] )
				{
					mBgmObjs[i].GetComponent<AudioSource>().Stop();
				}
			}
		}
		else
		{
			mBgmObjs[selectBgmNo].GetComponent<AudioSource>().Stop();
		}
	}

	/********************************
	*	SEを停止する
	********************************/
	public void SeStop( SE_INDEX _seIndex )
	{
		// 停止
		if( (int)_seIndex < (int)SE_INDEX.MAX_NUM )
		{
			// An effect never played has no object and is skipped.
			if ( mSeObjs[(int)_seIndex] ){ mSeObjs[(int)_seIndex].GetComponent<AudioSource>().Stop(); }
		}
		else
		{
			Debug.Log( "Over Index" );
		}
	}

	/********************************
	*	BGMが再生中かをチェック
	********************************/
	public bool IsBgmPlaying( BGM_INDEX _bgmIndex )
	{
		if( (int)_bgmIndex < (int)BGM_INDEX.MAX_NUM )
		{
			// A track never played has no object yet and reports false.
			if ( ! mBgmObjs[(int)_bgmIndex] ){ return false; }
			return mBgmObjs[(int)_bgmIndex].GetComponent<AudioSource>().isPlaying;
		}
		else
		{
			Debug.Log( "Over Index" );
		}
		return false;
	}

	/********************************
	*	SEが再生中かをチェック
	********************************/
	public bool IsSePlaying( SE_INDEX _seIndex )
	{
		if( (int)_seIndex < (int)SE_INDEX.MAX_NUM )
		{
			// Same rule as IsBgmPlaying: no object yet means false.
			if ( ! mSeObjs[(int)_seIndex] ){ return false; }
			return mSeObjs[(int)_seIndex].GetComponent<AudioSource>().isPlaying;
		}
		else
		{
			Debug.Log( "Over Index" );
		}
		return false;
	}

	/********************************
	*	フラグの設定
	********************************/
	public void SetSoundFlg( bool _flg )	{ SetBgmFlg(_flg) ; SetSeFlg(_flg); }
	/// <summary>
	/// Reports only the BGM flag, so it can read true while effects are off. The setters and
	/// toggles that follow write PlayerPrefs and save at once; the flags only gate later BgmPlay
	/// and SePlay calls and do not stop audio already playing. The getters return true only for a
	/// stored 1, and the toggles turn 0 into 1 and any other value into 0.
	/// </summary>
	public bool IsSound()					{ return IsBgmFlg(); }


	/********************************
	*	BGM音量フラグの設定
	********************************/
	public void SetBgmFlg( bool _flg )		{ mBgmFlg = _flg == false ? 0 : 1 ;	PlayerPrefs.SetInt( PREF_BGM_FLG , mBgmFlg ); PlayerPrefs.Save(); }

	/********************************
	*	SE音量フラグの設定
	********************************/
	public void SetSeFlg( bool _flg )		{ mSeFlg = _flg == false ? 0 : 1 ; PlayerPrefs.SetInt( PREF_SE_FLG , mSeFlg ); PlayerPrefs.Save(); }

	/********************************
	*	BGM音量フラグの取得
	********************************/
	public bool IsBgmFlg()					{ return mBgmFlg == 1 ? true : false ; }


	/********************************
	*	SE音量フラグの取得
	********************************/
	public bool IsSeFlg()					{ return mSeFlg == 1 ? true : false ; }


	/********************************
	*	BGM音量フラグの反転
	********************************/
	public void ReverseBgmFlg()				{ mBgmFlg = mBgmFlg == 0 ? 1 : 0 ; PlayerPrefs.SetInt( PREF_BGM_FLG , mBgmFlg ); PlayerPrefs.Save(); }

	/********************************
	*	SE音量フラグの反転
	********************************/
	public void ReverseSeFlg()				{ mSeFlg = mSeFlg == 0 ? 1 : 0 ; PlayerPrefs.SetInt( PREF_SE_FLG , mSeFlg ); PlayerPrefs.Save();}

	/********************************
	*	BGM音のピッチを変更する
	********************************/
	public void ChangeBgmPitch( BGM_INDEX _bgmIndex, float _pitch )
	{
		// 変更
		if( (int)_bgmIndex < (int)BGM_INDEX.MAX_NUM )
		{
			// Only an already created track changes; the pitch holds until the next BgmPlay, which
			// sets its own _pitch.
			if( mBgmObjs[(int)_bgmIndex] )
			{
				mBgmObjs[(int)_bgmIndex].GetComponent<AudioSource>().pitch = _pitch;
			}
		}
		else
		{
			Debug.Log( "Over Index" );
		}
	}

	/********************************
	*	SE音のピッチを変更する
	********************************/
	public void ChangeSePitch( SE_INDEX _seIndex, float _pitch )
	{
		// 変更
		if( (int)_seIndex < (int)SE_INDEX.MAX_NUM )
		{
			// The pitch holds only until the next SePlay for this effect, which always writes its
			// _pitch argument (default 1).
			if ( mSeObjs[(int)_seIndex] )
			{
				mSeObjs[(int)_seIndex].GetComponent<AudioSource>().pitch = _pitch;
			}
		}
		else
		{
			Debug.Log( "Over Index" );
		}
	}

	///<summary>指定番号の曲のボリュームを変更</summary>
	public void ChangeAreaBgmVolume(int _areaNo, float _volume)
	{
		// Takes a raw int as a BGM_INDEX position and has no effect before that track's object
		// exists; a running BGM fade overwrites this volume on its next update.
		if( mBgmObjs[_areaNo] )
		{
			mBgmObjs[_areaNo].GetComponent<AudioSource>().volume = _volume;
		}
	}
}
