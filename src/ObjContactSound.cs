/*
 * Plays a contact sound effect, picked by this object's inspector-set material type, whenever it
 * starts a collision. Two countdowns throttle it: Update lowers a 0.5 s start-up quiet period and
 * a per-sound cooldown by frame time, and OnCollisionEnter plays only when both have run out, then
 * re-arms the 0.1 s cooldown.
 */
using UnityEngine;

/// <summary>
/// オブジェクト接触時のSE再生
/// </summary>
public class ObjContactSound : MonoBehaviour {
    /// <summary>
    /// オブジェクトの種類
    /// </summary>
    public enum ObjType {
        ERASER,
        PLASTIC,
        PENCIL,
        GLASS,
        LIGHT,
        HEAVY,
        NORMAL,
    }

    [SerializeField]
    [Header("オブジェクトタイプ")]
    private ObjType objType;

    /// <summary>
    /// Starts at zero, so once the start-up period ends the first collision plays at once.
    /// </summary>
    private float soundPlayInterval;
    private float SOUND_PLAY_INTERVAL =0.1f;
    private float startSoundPlayInterval = 0.5f;

    void Update() {
        if(soundPlayInterval > 0) {
            soundPlayInterval-= Time.deltaTime;
        }
        if (startSoundPlayInterval > 0) {
            startSoundPlayInterval -= Time.deltaTime;
        }
    }

    void OnCollisionEnter(Collision _col) {
        // Hits during either countdown are dropped, not queued; two hits 0.05 s apart after
        // start-up give a single sound.
        if (startSoundPlayInterval <= 0 && soundPlayInterval <= 0) {
            PlaySound(_col.gameObject);
            soundPlayInterval = SOUND_PLAY_INTERVAL;
        }
    }


    /// <summary>
    /// 音の再生
    /// </summary>
    /// <param name="_cal"></param>
    private void PlaySound(GameObject _cal) {
        // The sound depends only on this object's own type; each of the seven types maps to its
        // own SE index.
        switch (objType) {
            case ObjType.PENCIL:
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_PENCIL);
                break;
            case ObjType.ERASER:
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_ERASER);
                break;
            case ObjType.GLASS:
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_GLASS);
                break;
            case ObjType.PLASTIC:
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_PLASTIC);
                break;
            case ObjType.LIGHT:
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_LIGHT);
                break;
            case ObjType.NORMAL:
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_NORMAL);
                break;
            case ObjType.HEAVY:
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_HEAVY);
                break;
        }
    }

}
