/*
 * Plays sound effects and music by ID through one lazily created object that survives scene loads.
 * Awake reads ID-to-path pairs from the audio CSV. Each effect ID keeps a list of sources playing
 * at the same time, while each music ID has one looping source. All sources are AudioSource
 * components on this object, pooled: stopped or finished ones go to DisabelAudioSourceList, and
 * GetAudioSource reuses them before adding more. Update recycles finished effects and runs their
 * per-ID callback, and nothing plays before GameScript reports that loading is finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("SoundManager").AddComponent<SoundManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    //音效字典 key:音效ID value:音效播放组件（使用集合管理，可以同时播放多个相同的音效，使异步播放成为可能）
    private Dictionary<int, List<AudioSource>> SoundEnableAudioSourceList = new Dictionary<int, List<AudioSource>>();
    //音乐字典 key: 音乐ID value：音乐播放组件（使用字典管理，可以掌控音乐切换）
    private Dictionary<int, AudioSource> MusicEnableAudioSourceList = new Dictionary<int, AudioSource>();

    //不可用播放组件列表,可用可复用
    private List<AudioSource> DisabelAudioSourceList = new List<AudioSource>();

    private bool MusicActive = true;
    private bool SoundActive = true;

    private float SoundVolume = 1f;
    private float MusicVolume = 1f;

    /// <summary>
    /// Holds at most one callback per ID, which runs once when a source of that ID finishes or is
    /// stopped.
    /// </summary>
    private Dictionary<int, Action> SoundEffectCallBackList = new Dictionary<int, Action>();

    void Awake()
    {
        // Row 0 is skipped as a header. Column 0 must parse as an int, and a repeated ID keeps the
        // path from its last row.
        var Sheet = CSVDemo.SaveRead.ReadCSV("audio");
        for (int i = 1; i < Sheet.Count; i++)
        {
            string[] row = Sheet[i];
            int id = int.Parse(row[0]);
            string path = row[1];
            soundPathDic[id] = path;
        }
    }

    private Dictionary<int, string> soundPathDic = new Dictionary<int, string>();

    /// <summary>
    /// 音效或音乐如果暂停或停止，则必须解除AudioClip绑定，必须清空，
    /// 否则音乐会一直显示暂停播放状态，图标会一直显示暂停状态
    /// 当停止后，AudioClip被移出池后，自动销毁不需要移除
    /// </summary>
    /// <param name="audiosource"></param>
    void StopAudioClip(AudioSource audiosource)
    {
        audiosource.Stop();
        audiosource.clip = null;
    }

    AudioSource GetAudioSource()
    {
        AudioSource audioSource = null;
        // The oldest pooled source is reused and reset. Components are only ever added, so the
        // pool grows to the most sources alive at once.
        if (DisabelAudioSourceList.Count > 0)
        {
            audioSource = DisabelAudioSourceList[0];
            audioSource.loop = false;
            audioSource.clip = null;
            audioSource.volume = 1f;
            audioSource.pitch = 1f;
            StopAudioClip(audioSource);
            DisabelAudioSourceList.RemoveAt(0);
        }
        else
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        return audioSource;
    }

    /// <summary>更新音乐状态</summary>
    /// <param name="flag">状态值</param>
    public void SetMusicActive(bool flag)
    {
        if (MusicActive == flag)
            return;

        // Music sources are stopped, not paused, so turning music back on restarts each one from
        // its beginning. Music requested while music is off is not recorded and stays silent.
        if (flag)
        {
            foreach (var music in MusicEnableAudioSourceList.Values)
            {
                music.Play();
            }
        }
        else
        {
            foreach (var music in MusicEnableAudioSourceList.Values)
            {
                music.Stop();
            }
        }
        MusicActive = flag;
    }

    /// <summary>更新音效状态</summary>
    /// <param name="flag">状态值</param>
    public void SetSoundActive(bool flag)
    {
        if (SoundActive == flag)
            return;

        if (flag)
        {
            foreach (var item in SoundEnableAudioSourceList.Values)
            {
                for (int i = 0; i < item.Count; i++)
                {
                    item[i].Play();
                }
            }
        }
        else
        {
            // Stopped effects lose their clips; the next Update finds them not playing, returns
            // them to the pool and runs their callbacks.
            foreach (var item in SoundEnableAudioSourceList.Values)
            {
                for (int i = 0; i < item.Count; i++)
                {
                    StopAudioClip(item[i]);
                }
            }
        }
        SoundActive = flag;
    }

    /// <summary>
    /// 在游戏load界面，调节load界面音乐为渐变关闭到本节需求
    /// </summary>
    /// <param name="volume"></param>
    void SetMusicVolume(float volume)
    {
        foreach (var music in MusicEnableAudioSourceList.Values)
        {
            music.volume = volume;
        }
        // The stored volume also applies to music started later.
        MusicVolume = volume;
    }

    void SetSoundVolume(float volume)
    {
        if (SoundEnableAudioSourceList != null)
        {
            foreach (var sounds in SoundEnableAudioSourceList.Values)
            {
                for (int i = 0; i < sounds.Count; i++)
                {
                    sounds[i].volume = volume;
                }
            }
        }
        // New effects take this volume when they start.
        SoundVolume = volume;
    }

    /// <summary>播放音效音频,使用音效组件列表管理，可以同时播放多个相同音效，使异步播放成为可能</summary>
    /// <param name="ID">音效ID</param>
    /// <returns> 返回播放组件 </returns>
    public AudioSource PlayAudioOnce(int ID, Action callback = null, float pitch = 1f, bool isReplace = false)
    {
        if (!SoundActive) return null;//音效播放并非后一个可覆盖前一个，而是多个音效可以各自独立叠加播放
        string path = string.Empty;
        if (!soundPathDic.TryGetValue(ID, out path))
        {
            return null;
        }

        // Sounds requested before loading ends are dropped, not queued.
        if (!GameScript.Instance.IsLoadingFinish)
            return null;//只有当loading完毕后才能播放声音
        AudioClip ac = FactoryManager.assetFactory.GetAudio(path);
        List<AudioSource> list = null;
        if (!SoundEnableAudioSourceList.TryGetValue(ID, out list))//若此ID的音效不存在,则新建
        {
            // A new list is stored under ID only at the end, after its source is added.
            list = new List<AudioSource>();
        }
        // isReplace stops earlier copies of this ID and returns their sources to the pool at once,
        // so Update does not take a stopped copy for the end of the new one.
        if (isReplace)
        {
            for (int i = 0; i < list.Count; i++)
            {
                StopAudioClip(list[i]);
                RemoveAudioSource(list[i]);
            }
            list.Clear();
        }
        AudioSource audioSource = GetAudioSource();

        audioSource.clip = ac;
        audioSource.loop = false;
        audioSource.pitch = pitch;
        audioSource.volume = SoundVolume;
        audioSource.Play();

        list.Add(audioSource);

        SoundEnableAudioSourceList[ID] = list;

        // A later call with a callback replaces this ID's earlier one; calls without one leave it
        // in place.
        if (callback != null)
            SoundEffectCallBackList[ID] = callback;

        return audioSource;
    }

    /// <summary>启动音效的循环播放</summary>
    /// <param name="ID"></param>
    public void PlayAudioLoop(int ID)
    {
        AudioSource audio = null;
        // An ID's list empties only when its sources stop, finish or are replaced, so a loop
        // request for an ID still playing is ignored. Nothing loops when PlayAudioOnce returns
        // null.
        if (SoundEnableAudioSourceList.TryGetValue(ID, out List<AudioSource> audios) && audios != null && audios.Count > 0)//若此ID的音效已经正在播放，则忽略循环播放调节
            return;

        audio = PlayAudioOnce(ID);
        if (audio != null)
            audio.loop = true;
    }

    int currentMusic;//当前音乐

    /// <summary>播放音乐</summary>
    /// <param name="ID"></param>
    public void PlayMusic(int ID)
    {
        if (!MusicActive) return;
        if (MusicEnableAudioSourceList.ContainsKey(ID))
            return;
        string path = string.Empty;
        if (!soundPathDic.TryGetValue(ID, out path))
        {
            return;
        }

        // currentMusic is set before the loading check, so it can name music that never started.
        currentMusic = ID;
        if (!GameScript.Instance.IsLoadingFinish)
            return;//只有loading完毕后才能播放

        AudioClip ac = FactoryManager.assetFactory.GetAudio(path);

        AudioSource audioSource = GetAudioSource();
        audioSource.clip = ac;
        audioSource.volume = MusicVolume;
        audioSource.loop = true;
        MusicEnableAudioSourceList[ID] = audioSource;
        audioSource.Play();
    }

    /// <summary>切换音乐</summary>
    /// <param name="ID"></param>
    public void SwitchMusic(int ID)
    {
        // ID 0 means no music. Switching from 3 to 5 stops 3 and plays 5; switching to the music
        // already playing does nothing.
        if (currentMusic != 0 && currentMusic != ID)
        {
            StopMusic(currentMusic);
        }
        PlayMusic(ID);
    }

    /// <summary>停止一个音效的播放</summary>
    /// <param name="ID"></param>
    public void StopAudio(int ID)
    {
        List<AudioSource> items = null;
        SoundEnableAudioSourceList.TryGetValue(ID, out items);
        if (items != null && items.Count > 0)
        {
            for (int i = 0; i < items.Count; i++)
            {
                StopAudioClip(items[i]);
                RemoveAudioSource(items[i]);
                // The callback runs on the first source and is then removed, so it fires once even
                // when several copies stop.
                if (SoundEffectCallBackList.ContainsKey(ID))
                {
                    SoundEffectCallBackList[ID].Invoke();
                    SoundEffectCallBackList.Remove(ID);
                }
            }
            items.Clear();
        }
    }

    /// <summary>停止一个背景音乐的播放</summary>
    /// <param name="ID"></param>
    public void StopMusic(int ID)
    {
        if (MusicEnableAudioSourceList.TryGetValue(ID, out AudioSource item))
        {
            StopAudioClip(item);
            MusicEnableAudioSourceList.Remove(ID);
            // Because the source was stopped first, it is no longer playing, so RemoveAudioSource
            // returns it to the pool.
            RemoveAudioSource(item);
            currentMusic = 0;
        }
    }
    /// <summary>
    /// 播放或者暂停背景音乐
    /// </summary>
    /// <param name="play"></param>
    public void PlayOrPauseMusic(bool play)
    {
        // Only music sources are touched; effects keep playing.
        foreach (AudioSource audioSource in MusicEnableAudioSourceList.Values)
        {
            if (audioSource != null)
                if (play)
                    audioSource.Play();
                else
                    audioSource.Pause();
        }
    }

    /// <summary>
    /// Every frame, finished sources go back to the pool and the callback for their ID runs once.
    /// It walks a copy of the table, as a callback may play another sound.
    /// </summary>
    void Update()
    {
        foreach (var item in new Dictionary<int, List<AudioSource>>(SoundEnableAudioSourceList))
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                AudioSource audio = item.Value[i];
                if (!audio.isPlaying)
                {
                    RemoveAudioSource(audio);
                    // The table copy shares these lists, so this removes from the live list. The
                    // source that shifts into slot i is checked on the next frame.
                    item.Value.RemoveAt(i);
                    if (SoundEffectCallBackList.ContainsKey(item.Key))
                    {
                        // Taken out first, so a callback that plays this ID again keeps its own.
                        Action callBack = SoundEffectCallBackList[item.Key];
                        SoundEffectCallBackList.Remove(item.Key);
                        callBack();
                    }
                }
            }
        }
    }

    void RemoveAudioSource(AudioSource audioSource)
    {
        // Playing sources are left alone, so only stopped or finished ones enter the pool.
        if (audioSource != null && !audioSource.isPlaying)
        {
            StopAudioClip(audioSource);
            DisabelAudioSourceList.Add(audioSource);
        }
    }
}
