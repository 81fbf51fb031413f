/*
 * Acts as a singleton that owns AudioSource components, keyed by GameObject and then by a channel
 * name, and plays named clips on them. On awake, clips from the inspector array go into a
 * case-insensitive lookup. Callers must create a channel with AddAudioSource before Play,
 * PlayWithDelay or PlayOneShot will do anything; otherwise those methods return false. Every play
 * call records the requested volume in m_volumeData, so Mute(false) can restore it after muting
 * has zeroed the sources. IsPause is a global flag: while it is set, play calls configure their
 * sources but do not start them, and Resume restarts whatever was interrupted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SingletonBehaviour<AudioManager>
{
    public AudioClip[] clip;

    /// <summary>
    /// 不要修改成public，避免出问题，如果这GameObject计算ListenerPauset，也会一直被暂停
    /// </summary>
    AudioListener listener;
    Dictionary<string, AudioClip> m_audioClip = new Dictionary<string, AudioClip>();
    Dictionary<GameObject, Dictionary<string, AudioSource>> m_audio = new Dictionary<GameObject, Dictionary<string, AudioSource>>();
    public bool IsPause { get; set; }


    /// <summary>
    /// 音量数据，AudioClip的 volume属性给0的话会有问题，所以需要额外保存一下
    /// </summary>
    Dictionary<GameObject, Dictionary<string, float>> m_volumeData = new Dictionary<GameObject, Dictionary<string, float>>();


    /// <summary>
    /// Lowercases the names, so lookup ignores case. Null entries are skipped, and among duplicate
    /// names the first clip wins. The array is then cleared, leaving the dictionary as the only
    /// clip store. Mute is called with save false so that the stored user setting is applied
    /// without being written back.
    /// </summary>
    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();
        if (clip != null)
        {
            for (int i = 0; i < clip.Length; i++)
            {
                if (clip[i] != null && !m_audioClip.ContainsKey(clip[i].name.ToLower()))
                    m_audioClip.Add(clip[i].name.ToLower(), clip[i]);
            }
        }
        clip = null;
        Mute(User.Instance.mute, false);
    }

    /// <summary>
    /// Lowercases the input as well, so "Sfx_A" and "sfx_a" find the same clip. An unknown name
    /// returns null, which the play methods treat as failure.
    /// </summary>
    public AudioClip GetAudioClip(string clipName)
    {
        clipName = clipName.ToLower();
        if (m_audioClip.ContainsKey(clipName))
        {
            return m_audioClip[clipName];
        }
        return null;
    }

    /// <summary>
    /// A null target falls back to the manager's own GameObject; every other method here does the
    /// same. This is idempotent for each target and name pair: an existing source is returned
    /// unchanged, even if the playOnAwake argument differs.
    /// </summary>
    public AudioSource AddAudioSource(GameObject target, string name, bool playOnAwake = false)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target))
        {
            if (m_audio[target].ContainsKey(name))
            {
                return m_audio[target][name];
            }
        }
        else
            m_audio.Add(target, new Dictionary<string, AudioSource>());
        AudioSource audio = target.AddComponent<AudioSource>();
        audio.playOnAwake = playOnAwake;
        m_audio[target].Add(name, audio);
        return audio;
    }

    /// <summary>
    /// Fully reconfigures the channel, replacing its clip and its loop setting. Volume is clamped
    /// to 0..1 and recorded before the mute check, so a call made while muted still remembers, say,
    /// 0.4, and later restores it. Pitch is clamped to -3..3 and priority to 0..256. While IsPause
    /// is set, this still returns true but does not start playback.
    /// </summary>
    public bool Play(GameObject target, string name, string clipName, float volume = 1f, bool loop = false, float pitch = 1f, bool playOnAwake = false, float minDistance = 1f, float maxDistance = 500, int priority = 128, AudioRolloffMode rolloffMode = AudioRolloffMode.Linear, bool ignoreListenerPause = false)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            AudioClip clip = GetAudioClip(clipName);
            if (clip == null)
                return false;
            AudioSource audio = m_audio[target][name];
            audio.clip = clip;
            audio.playOnAwake = playOnAwake;
            audio.rolloffMode = rolloffMode;
            SetVolume(target, name, Mathf.Clamp01(volume));
            if (User.Instance.mute == false)
                audio.volume = Mathf.Clamp01(volume);
            else
                audio.volume = 0f;

            audio.loop = loop;
            audio.pitch = Mathf.Clamp(pitch, -3f, 3f);
            audio.minDistance = minDistance;
            audio.maxDistance = maxDistance;
            audio.priority = Mathf.Clamp(priority, 0, 256);
            audio.ignoreListenerPause = ignoreListenerPause;
            if (!IsPause)
                audio.Play();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Configured the same way as Play, but playOnAwake is always false. Playback is left to a
    /// coroutine on this manager.
    /// </summary>
    public bool PlayWithDelay(GameObject target, string name, string clipName, float delay, float volume = 1f, bool loop = false, float pitch = 1f, float minDistance = 1f, float maxDistance = 500, int priority = 128, AudioRolloffMode rolloffMode = AudioRolloffMode.Linear, bool ignoreListenerPause = false)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            AudioClip clip = GetAudioClip(clipName);
            if (clip == null)
                return false;
            AudioSource audio = m_audio[target][name];
            audio.clip = clip;
            audio.playOnAwake = false;
            audio.rolloffMode = rolloffMode;
            SetVolume(target, name, Mathf.Clamp01(volume));
            if (User.Instance.mute == false)
                audio.volume = Mathf.Clamp01(volume);
            else
                audio.volume = 0f;

            audio.loop = loop;
            audio.pitch = Mathf.Clamp(pitch, -3f, 3f);
            audio.minDistance = minDistance;
            audio.maxDistance = maxDistance;
            audio.priority = Mathf.Clamp(priority, 0, 256);
            audio.ignoreListenerPause = ignoreListenerPause;

            // The source stored here is the same component configured above.
            AudioData data = new AudioData();
            data.source = m_audio[target][name];
            data.delay = delay;

            StartCoroutine(PlayDelay(data));

            return true;
        }
        return false;
    }

    /// <summary>
    /// 延时播放
    /// </summary>
    private IEnumerator PlayDelay(AudioData data)
    {
        // IsPause is checked when the delay ends, not when the call is made, so pausing during the
        // delay stops the sound from starting.
        yield return new WaitForSeconds(data.delay);
        if (!IsPause)
            data.source.Play();
    }

    public struct AudioData
    {
        public AudioSource source;
        public float delay;
    }

    /// <summary>
    /// Leaves the source's clip and loop untouched, so a loop already on this channel keeps playing
    /// under the one-shot. The effective level is the source volume times volumeScale; for example,
    /// 0.8 × 1 gives 0.8. While unmuted and paused, the source volume is not changed, but the
    /// clamped value is still recorded.
    /// </summary>
    public bool PlayOneShot(GameObject target, string name, string clipName, float volume = 1f, float volumeScale = 1f, float pitch = 1f, float minDistance = 1f, float maxDistance = 500, int priority = 128, AudioRolloffMode rolloffMode = AudioRolloffMode.Linear, bool ignoreListenerPause = false)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            AudioClip clip = GetAudioClip(clipName);
            if (clip == null)
                return false;
            AudioSource audio = m_audio[target][name];
            audio.rolloffMode = rolloffMode;
            SetVolume(target, name, Mathf.Clamp01(volume));
            if (User.Instance.mute == false)
            {
                if (!IsPause)
                    audio.volume = Mathf.Clamp01(volume);
            }
            else
                audio.volume = 0f;

            audio.pitch = Mathf.Clamp(pitch, -3f, 3f);
            audio.minDistance = minDistance;
            audio.maxDistance = maxDistance;
            audio.priority = Mathf.Clamp(priority, 0, 256);
            audio.ignoreListenerPause = ignoreListenerPause;
            if (!IsPause)
                audio.PlayOneShot(clip, volumeScale);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Inserts or overwrites the remembered volume for the target and name pair. Mute(false) reads
    /// this value back.
    /// </summary>
    void SetVolume(GameObject target, string name, float volume)
    {
        if (m_volumeData.ContainsKey(target))
        {
            if (m_volumeData[target].ContainsKey(name))
            {
                m_volumeData[target][name] = volume;
            }
            else
                m_volumeData[target].Add(name, volume);
        }
        else
        {
            m_volumeData.Add(target, new Dictionary<string, float>());
            m_volumeData[target].Add(name, volume);
        }
    }

    /// <summary>
    /// Returns false for an unknown target or channel, the same result as an idle source.
    /// </summary>
    public bool isPlaying(GameObject target, string name)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {

            return m_audio[target][name].isPlaying;
        }
        return false;
    }

    /// <summary>
    /// Compares clip names case-insensitively. The result is false when the channel is playing a
    /// different clip, which lets callers swap loops on a shared channel.
    /// </summary>
    public bool isPlaying(GameObject target, string name, string clipName)
    {
        clipName = clipName.ToLower();
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            AudioSource audio = m_audio[target][name];
            if (audio.clip != null && audio.clip.name.ToLower() == clipName)
            {
                return audio.isPlaying;
            }
        }
        return false;
    }

    /// <summary>
    /// The return value is the source's isPlaying state read right after Stop, not whether a source
    /// was found. An unknown channel also returns false.
    /// </summary>
    public bool Stop(GameObject target, string name)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            m_audio[target][name].Stop();
            return m_audio[target][name].isPlaying;
        }
        return false;
    }

    /// <summary>
    /// Returns true whenever the target is registered, even if it has no channels.
    /// </summary>
    public bool Stop(GameObject target)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target))
        {
            foreach (KeyValuePair<string, AudioSource> item in m_audio[target])
            {
                if (null != item.Value)
                    item.Value.Stop();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Leaves IsPause and every registration unchanged, so sources can be played again later.
    /// </summary>
    public void StopAll()
    {
        foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> item in m_audio)
        {
            if (item.Value != null)
            {
                foreach (KeyValuePair<string, AudioSource> item2 in item.Value)
                {
                    if (null != item2.Value)
                        item2.Value.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Setting IsPause first makes later play calls hold off until Resume.
    /// </summary>
    public void Pause()
    {
        IsPause = true;
        foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> item in m_audio)
        {
            if (item.Value != null)
            {
                foreach (KeyValuePair<string, AudioSource> item2 in item.Value)
                {
                    if (null != item2.Value)
                        item2.Value.Pause();
                }
            }
        }
    }

    /// <summary>
    /// Affects a single channel and leaves IsPause unchanged, so other play calls still start
    /// normally.
    /// </summary>
    public void Pause(GameObject target, string name)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            m_audio[target][name].Pause();
        }
    }

    public void Resume()
    {
        IsPause = false;

        foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> item in m_audio)
        {
            if (item.Value != null)
            {
                foreach (KeyValuePair<string, AudioSource> item2 in item.Value)
                {
                    if (null != item2.Value)
                    {
                        // A stopped source has time 0 and stays silent. One that was paused
                        // partway through has a nonzero time and gets Play called on it.
                        if (item2.Value.isPlaying || item2.Value.time != 0)
                            item2.Value.Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the source directly without updating m_volumeData, so Mute(false) restores the last
    /// volume recorded by a play call instead. The call is ignored while muted.
    /// </summary>
    public void Volume(GameObject target, string name, float volume)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target))
        {
            if (m_audio[target].ContainsKey(name) && !User.Instance.mute)
            {
                m_audio[target][name].volume = volume;
            }
        }
    }

    /// <summary>
    /// Uses the same playing-or-nonzero-time test as Resume, but leaves IsPause unchanged.
    /// </summary>
    public void Resume(GameObject target, string name)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target))
        {
            if (m_audio[target].ContainsKey(name))
            {
                if (m_audio[target][name].isPlaying || m_audio[target][name].time != 0)
                    m_audio[target][name].Play();
            }
        }
    }

    /// <summary>
    /// Destroys the component and drops its entry. The remembered volume and the target's outer
    /// dictionary entry are kept.
    /// </summary>
    public void Remove(GameObject target, string name)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target))
        {
            if (m_audio[target].ContainsKey(name))
            {
                Destroy(m_audio[target][name]);
                m_audio[target].Remove(name);
            }
        }
    }

    public AudioSource GetAudioSource(GameObject target, string name)
    {
        if (target == null)
            target = gameObject;
        if (m_audio.ContainsKey(target))
        {
            if (m_audio[target].ContainsKey(name))
            {

                return m_audio[target][name];
            }
        }
        return null;
    }

    /// <summary>
    /// With save true, the choice is persisted to User.Instance.mute. Unmuting restores each
    /// source's remembered volume; for example, Play at 0.4, then Mute(true) gives 0, and
    /// Mute(false) gives 0.4 again. A source with no recorded volume keeps whatever volume it
    /// currently has.
    /// </summary>
    public void Mute(bool e, bool save = true)
    {
        if (save)
            User.Instance.mute = e;
        if (e)
        {
            foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> item in m_audio)
            {
                if (item.Value != null)
                {
                    foreach (KeyValuePair<string, AudioSource> item2 in item.Value)
                    {
                        if (null != item2.Value)
                            item2.Value.volume = 0;
                    }
                }
            }
        }
        else
        {
            foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> item in m_audio)
            {
                if (item.Value != null)
                {
                    foreach (KeyValuePair<string, AudioSource> item2 in item.Value)
                    {
                        if (null != item2.Value)
                        {
                            if (m_volumeData.ContainsKey(item.Key))
                            {
                                if (m_volumeData[item.Key].ContainsKey(item2.Key))
                                {
                                    m_audio[item.Key][item2.Key].volume = m_volumeData[item.Key][item2.Key];
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Reports the stored user setting, not the actual volume of any source.
    /// </summary>
    public bool IsMute()
    {
        return User.Instance.mute;
    }
}
