/*
 * Plays clips by name through two AudioSources: the one on this object for background music and
 * one found among its children for button sounds. GetInstance lazily locates the scene instance
 * and caches it.
 */
using DG.Tweening;
using UnityEngine;

public class MusicMang : MonoBehaviour
{
    protected static MusicMang M_Instance;
    private AudioSource MusicBg;
    private AudioSource ButMusic;
    public static MusicMang GetInstance
    {
        get
        {
            if (M_Instance == null)
            {
                M_Instance = FindObjectOfType(typeof(MusicMang)) as MusicMang;            //供外部调用
                M_Instance.Init();
            }
            return M_Instance;
        }
    }	//供外部调用
    // Use this for initialization
    void Start()
    {
        MusicBg = transform.GetComponent<AudioSource>();
        ButMusic = transform.GetComponentInChildren<AudioSource>();
    }
    void Init()
    {

    }
    void PlayBgMusic(string IndexOfList)
    {
        // PlayOneShot lets clips overlap instead of replacing the one currently playing.
        MusicBg.PlayOneShot(FactoryManager.assetFactory.GetAudio(IndexOfList));
    }
    void PlayButMusic(string IndexOfList)
    {
        ButMusic.PlayOneShot(FactoryManager.assetFactory.GetAudio(IndexOfList));
    }
}
