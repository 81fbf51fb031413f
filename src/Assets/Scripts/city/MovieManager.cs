/*
 * Persistent singleton that, outside stand-alone mode, waits up to timeOut seconds for the
 * billboard video XML. It registers every listed URL with a null movie and starts one download
 * coroutine per URL. As each download finishes, its MovieTexture replaces the null; MovieBillboard
 * polls for that through GetMovie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Lorrorio.Core;

public class MovieManager : IndestructibleSingletonBehaviour<MovieManager>
{
	public enum VideoType
	{
		Minigame,
		Trailer,
		Intro
	}

	private float m_dlProgress 		  = 0.0f;
	private float m_time 			  = 0.0f;
	private float timeOut			  = 300.0f; // max time during which we look for videos (due to XML)
	private Dictionary<string, MovieTexture> m_movies	= new Dictionary<string, MovieTexture>(); 
	
	protected override void OnSingletonAwake ()
	{
		base.OnSingletonAwake();
		if(!GameController.IsStandAlone())
		{
			StartCoroutine("LoadingVideo");
		}
	}
	public float DownloadProgress { 
		get { return Mathf.Clamp01(m_dlProgress); }
	}
	
	public bool SetData(string xml)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml);
		
		// Each index is cast back to VideoType, so the enum values must run 0 to 2. A URL listed
		// under several types is kept once.
		for(int i = (System.Enum.GetValues(typeof(VideoType)).Length - 1); i >= 0; --i)
		{
			XmlNodeList nodes = doc.SelectNodes("//videos/"+((VideoType)i).ToString().ToLower()+"/*");
			foreach(XmlNode n in nodes)
			{
				if(!m_movies.ContainsKey(n.InnerText))
				{
					m_movies.Add(n.InnerText, null);
				}
			}
		}
		
		if(m_movies.Count <= 0)
			return false;
		return true; 
	}
	
	public MovieTexture GetMovie (string url)
	{
		if(m_movies.ContainsKey(url))
		{
			// Returns null both for unknown URLs and for URLs still downloading.
			return m_movies[url];
		}
		return null;
	}
	
	IEnumerator LoadingVideo()
	{
		m_time = 0f;
		while(string.IsNullOrEmpty(SingletonBehaviour<LegoAPI>.Instance.BillboardVideos) && m_time < timeOut)
		{
			m_time += Time.deltaTime;
			yield return 0;
		}

		if(m_time < timeOut)
		{
			if(SetData(SingletonBehaviour<LegoAPI>.Instance.BillboardVideos))
			{
				foreach(KeyValuePair<string, MovieTexture> pair in m_movies)
				{
					// All downloads run at once and share m_dlProgress, so DownloadProgress shows
					// whichever download updated last.
					StartCoroutine("DownloadMovie",pair.Key);
				}
			}
		}
		else
		{
			Application.ExternalCall("DebugLog","MovieManager MovieBillboard: no xml billboard videos data found !");
		}
		yield return 0;
	}
	
	IEnumerator DownloadMovie(string url)
	{
		m_dlProgress = 0.0F;
		using (WWW www = new WWW(url))
		{
			while(!www.isDone)
			{
				m_dlProgress = www.progress;
				Application.ExternalCall("DebugLog","MovieManager DownloadMovieProgress: "+(www.progress * 100.0f));
				yield return 0;
			}
			// The movie is stored even when an error was reported.
			if(!string.IsNullOrEmpty(www.error))
				Application.ExternalCall("DebugLog",www.error);
			
			if(m_movies.ContainsKey(url))
				m_movies[url] = www.movie;
			else
				m_movies.Add(url,www.movie);
		}
	}
}
