/*
 * Waits for the billboard video XML from the LegoAPI singleton, picks the URLs listed for this
 * billboard's type, then polls MovieManager until the chosen URL has a downloaded MovieTexture.
 * LoadMovie waits for that texture to be ready, puts it on the renderer's material and starts
 * looping playback. Intro billboards stay hidden until then. Other components should check IsReady
 * before calling PlayMovie, because PlayMovie needs m_movie to be set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

[RequireComponent (typeof(AudioSource))]
public class MovieBillboard : MonoBehaviour
{
	public enum VideoType
	{
		Minigame,
		Trailer,
		Intro
	}
	public VideoType type	   = VideoType.Trailer;
	public bool		  randomVideo = false;
	public float 	  timeOut = 120.0f; // max time during which we look for videos
	public Transform  cameraPosition;
	public GameObject badge;
	
	private float 					m_time 		= 0.0f;
	private List<string>			m_videos	= new List<string>();
	private MovieTexture  			m_movie 	= null;
	
	public bool SetData(string xml)
	{
		m_videos.Clear();
		XmlDocument doc = new XmlDocument();
		// With no resolver, LoadXml does not fetch external DTDs or entities.
		doc.XmlResolver = null;
		doc.LoadXml(xml);
		XmlNodeList nodes = doc.SelectNodes("//videos/"+type.ToString().ToLower()+"/*");
		foreach(XmlNode n in nodes)
		{
			m_videos.Add(n.InnerText);
		}

		// Non-intro billboards fall back to the minigame list when their own list is empty; intro
		// billboards get no fallback and fail.
		if(m_videos.Count <= 0)
		{
			if(type != VideoType.Intro)
			{
				nodes = doc.SelectNodes("//videos/"+VideoType.Minigame.ToString().ToLower()+"/*");
				foreach(XmlNode n in nodes)
				{
					m_videos.Add(n.InnerText);
				}
			}
			
			if(m_videos.Count <= 0)
				return false;
		}
		return true; 
	}
	
	void Awake () 
	{
		if(type == VideoType.Intro)
		{
			this.renderer.enabled = false;
			UISprite sprite = GetComponentInChildren<UISprite>();
			if(sprite != null)
				sprite.enabled = false;
		}

		StartCoroutine("LoadingVideo");
	}

	void Start()
	{
		// The badge stays hidden while the tutorial stage, read as an int, is below 11.
		if(((int)SingletonBehaviour<TutorialController>.Instance.stage) < 11)
		{
			if(badge != null)
				badge.SetActive(false);
		}
	}
	
	IEnumerator LoadingVideo()
	{
		m_time = 0.0f;
		while(string.IsNullOrEmpty(SingletonBehaviour<LegoAPI>.Instance.BillboardVideos) && m_time < timeOut)
		{
			m_time += Time.deltaTime;
			yield return 0;
		}
		
		if(m_time < timeOut)
		{
			if(SetData(SingletonBehaviour<LegoAPI>.Instance.BillboardVideos))
			{
				m_time = 0.0f;

				if(randomVideo == false)
				{
					// Without randomVideo the last listed URL is used. Intro billboards never
					// advance m_time here, so they keep polling until the movie appears.
					while(m_time < timeOut && SingletonBehaviour<MovieManager>.Instance.GetMovie(m_videos[m_videos.Count-1])==null)
					{
						if(type != VideoType.Intro)
							m_time += Time.deltaTime;
						yield return 0;
					}
					if(m_time < timeOut)
						StartCoroutine("LoadMovie",SingletonBehaviour<MovieManager>.Instance.GetMovie(m_videos[m_videos.Count-1]));
				}
				else
				{
					// The integer overload excludes the upper bound, so the index runs from 0 to
					// Count-1.
					int index = Random.Range(0,m_videos.Count);
					while(m_time < timeOut && SingletonBehaviour<MovieManager>.Instance.GetMovie(m_videos[index])==null)
					{
						if(type != VideoType.Intro)
							m_time += Time.deltaTime;
						yield return 0;
					}
					if(m_time < timeOut)
						StartCoroutine("LoadMovie",SingletonBehaviour<MovieManager>.Instance.GetMovie(m_videos[index]));
				}
			}
		}
		yield return 0;
	}
	
	IEnumerator LoadMovie(MovieTexture movie)
	{
		if(movie != null)
		{
			m_movie = movie;
			while(!movie.isReadyToPlay)
				yield return 0;

			m_movie.loop = true;
			audio.clip = m_movie.audioClip;

			// If Unlit/Texture is not found, the whole material is replaced with a new Diffuse one
			// before the movie is assigned.
			Shader shader = Shader.Find("Unlit/Texture");
			if(shader != null)
				this.renderer.material.shader = shader;
			else
				this.renderer.material = new Material(Shader.Find("Diffuse"));
			this.renderer.material.mainTexture = m_movie;
			if(type == VideoType.Intro)
			{
				UISprite sprite = GetComponentInChildren<UISprite>();
				if(sprite != null)
					sprite.enabled = true;
			}
			this.renderer.enabled = true;
			PlayMovie();
		}
	}

	private void Update()
	{
		if(audio != null)
		{
			audio.mute = SingletonBehaviour<AudioManager>.Instance.IsMute();
		}
	}
	
	public bool IsReady()
	{
		return null != m_movie  && m_movie.isReadyToPlay;
	}
	
	public void PlayMovie()
	{
		// Stopping a playing movie first makes Play start it again from the beginning.
		if(m_movie.isPlaying)
		{
			m_movie.Stop();
		}
		
		m_movie.Play();
		// Only intro billboards start their sound here; for other billboards the focusing camera
		// starts it.
		if(type == VideoType.Intro)
		{
			audio.Play();
		}
	}
}
