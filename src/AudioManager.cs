/*
 * Plays BGM, SE and voice clips through three sets of parallel slot arrays of 5, 20 and 15
 * entries. Each slot holds a clip name, an AudioSource added to this GameObject, and a flag that
 * shields it from non-forced stop-all and destroy-all. The public _BGM_, _SE_ and _VOICE_ methods
 * pass their own arrays to shared helpers that find slots by name. SE and voice plays load their
 * clip on first use, while BGM must be loaded by _BGM_SetData before _BGM_Play. Every play is
 * skipped while GameDataMng.bSoundFlg is false.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first AudioManager to run AwakeAudioManager; later instances leave it unchanged.
	/// </summary>
	public static AudioManager instance = null;

	//--------------- BGM
	//使用するサウンドの最大数
	const int MAX_BGM_SOURCE = 5;
	//サウンド名格納
	string[] BGMname		= new string[MAX_BGM_SOURCE];
	//読み込んだファイルの数だけ、オーディオソースの格納
	AudioSource[] BGMsource	= new AudioSource[MAX_BGM_SOURCE];
	//停止を許可するか
	bool[] bl_BGM_NotStop	= new bool[MAX_BGM_SOURCE];
	
	//------------- SE
	//使用するサウンドの最大数
	const int MAX_SE_SOURCE = 20;
	//サウンド名格納
	string[] SEname			= new string[MAX_SE_SOURCE];
	//読み込んだファイルの数だけ、オーディオソースの格納
	AudioSource[] SEsource	= new AudioSource[MAX_SE_SOURCE];
	//停止を許可するか
	bool[] bl_SE_NotStop	= new bool[MAX_SE_SOURCE];
	
	
	//-------------- VOICE
	//使用するサウンドの最大数
	const int MAX_VOICE_SOURCE = 15;
	//サウンド名格納
	string[] VOICEname				= new string[MAX_VOICE_SOURCE];
	//読み込んだファイルの数だけ、オーディオソースの格納
	AudioSource[] VOICEsource		= new AudioSource[MAX_VOICE_SOURCE];
	//停止を許可するか
	bool[] bl_VOICE_NotStop			= new bool[MAX_VOICE_SOURCE];
	

	GameDataMng gDM;

	/// <summary>
	/// Holds only the most recent fade started by EffectStopAudio, so _Audio_DestroyALL stops that
	/// one fade.
	/// </summary>
	System.Collections.IEnumerator IE_coroutine;

	//-------------- Wake up Start -------------
	void Awake()
	{
		AwakeAudioManager();
		
		// Needs an object tagged GameManager that carries GameDataMng, because every play method
		// reads its bSoundFlg.
		gDM	=	GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameDataMng>();

	}

	public void AwakeAudioManager()
	{
		if(instance == null)
		{
			instance = this;
		}
	}
	//-------------- Wake up End -------------

	
	//--------------- QuitGame and TitleSceneLoad Stop and DestroyAudio Start ----------
	//--------- Scene Quit and Change
	void OnApplicationQuit()
	{

	}

	/// <summary>
	/// Both calls are forced, so slots flagged to be kept are stopped and removed too.
	/// </summary>
	void OnDestroy()
	{
		//-- ALL Stop
		_Audio_StopALL();

		//-- ALL Destroy
		_Audio_DestroyALL();
	}

	public void _Audio_StopALL()
	{
		_BGM_StopALL(true);
		_SE_StopALL(true);
		_VOICE_StopALL(true);
	}
	public void _Audio_DestroyALL()
	{
		if(null != IE_coroutine)
		{
			StopCoroutine(IE_coroutine);
			IE_coroutine	=	null;
		}
		_BGM_DestroyALL(true);
		_SE_DestroyALL(true);
		_VOICE_DestroyALL(true);
	}

	//--------------- QuitGame and TitleSceneLoad Stop and DestroyAudio Start ----------
	
	
	
	//---------------BGM Method Start ---------------------------
	//--------------- Set StaticAudio Method
	public void _BGM_SetData(string AudioClipLoadName, bool DoNotPlayFlg = false, float Volume = 1.0f, bool LoopFlg = true)
    {
        // BGM loops by default. DoNotPlayFlg becomes the slot's keep flag, which exempts it from
        // non-forced stop-all and destroy-all.
        SetAudio(MAX_BGM_SOURCE, AudioClipLoadName, ref BGMname, ref BGMsource, ref bl_BGM_NotStop, DoNotPlayFlg, Volume, LoopFlg);
    }

	//--------------- Play StaticAudio Method
	public void _BGM_Play(string AudioLoadName)
	{
		if(false == gDM.bSoundFlg)
		{
			return;
		}

		// Nothing plays if the name was never set, because PlayAudio does not load clips.
		PlayAudio(MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource);
    }
    
	//--------------- Stop StaticAudio Method
	public void _BGM_Stop(params string[] AudioLoadName)
	{
		// Called with no names, params passes an empty array, which StopAudio treats as stopping
		// every slot not flagged to be kept.
		StopAudio(MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource, ref bl_BGM_NotStop);
    }

    public void _BGM_EffectStop(string AudioLoadName, float StopTime)
    {
    	EffectStopAudio(MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource, StopTime);
    }
    
	//--------------- Stop All StaticAudio Method
	public void _BGM_StopALL(bool Forced_Stop = false)
	{
        string[] nameList = new string[0];
        StopAudio(MAX_BGM_SOURCE, nameList, ref BGMname, ref BGMsource, ref bl_BGM_NotStop, Forced_Stop);
	}
	
	//--------------- Destroy StaticAudio Method
	public void _BGM_Destroy(params string[] AudioLoadName)
	{
		DestroyAudio(MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource, ref bl_BGM_NotStop);
	}
	
	//--------------- Destroy All StaticAudio Method
	public void _BGM_DestroyALL(bool Forced_Destroy = false)
	{
		string[] nameList = new string[0];	
		DestroyAudio(MAX_BGM_SOURCE, nameList, ref BGMname, ref BGMsource, ref bl_BGM_NotStop, Forced_Destroy);
	}
	
	//--------------- Return StaticAudio AudioLength
	public float _BGM_ReturnAudioLength(string AudioLoadName)
	{
		return ReturnAudioLength(MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource);
	}
	//---------------BGM Method End ---------------------------


	
	//---------------SE Method Start ---------------------------
	//--------------- Set SE Method
	public void _SE_SetData(string AudioClipLoadName, bool DoNotPlayFlg = false, float Volume = 1.0f, bool LoopFlg = false)
	{
		SetAudio(MAX_SE_SOURCE, AudioClipLoadName, ref SEname, ref SEsource, ref bl_SE_NotStop, DoNotPlayFlg, Volume, LoopFlg);
    }

	//--------------- Play SE Method
	public void _SE_Play(string AudioLoadName, bool LoopFlg = false)
	{
		if(false == gDM.bSoundFlg)
		{
			return;
		}

		// Loads the clip at volume 1 on first use. For a name already held, SetAudio returns
		// without changes, so the earlier volume and loop remain.
		_SE_SetData(AudioLoadName, false, 1, LoopFlg);
		
		PlayAudio(MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource);
    }
	//--------------- Play SE Method used Volume
	public void _SE_PlayVolume(string AudioLoadName, float Volume = 1.0f, bool LoopFlg = false)
	{
		if(false == gDM.bSoundFlg)
		{
			return;
		}

		_SE_SetData(AudioLoadName, false, Volume, LoopFlg);
		// A name already loaded keeps its slot; the volume and loop asked for here still apply.
		for(int i = 0; i < MAX_SE_SOURCE; i++)
		{
			if(AudioLoadName == SEname[i] && null != SEsource[i])
			{
				SEsource[i].volume	=	Volume;
				SEsource[i].loop	=	LoopFlg;
			}
		}
		
		PlayAudio(MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource);
    }
	
	//--------------- Stop SE Method
	public void _SE_Stop(params string[] AudioLoadName)
	{
		StopAudio(MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource, ref bl_SE_NotStop);
    }

    public void _SE_EffectStop(string AudioLoadName, float StopTime)
    {
    	EffectStopAudio(MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource, StopTime);
    }
	//--------------- Stop All SE Method
	public void _SE_StopALL(bool Forced_Stop = false)
	{
		string[] nameList = new string[0];
    	StopAudio(MAX_SE_SOURCE, nameList, ref SEname, ref SEsource, ref bl_SE_NotStop, Forced_Stop);
	}
	
	//--------------- Destroy SE Method
	public void _SE_Destroy(params string[] AudioLoadName)
	{
		DestroyAudio(MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource, ref bl_SE_NotStop);
	}
	//--------------- Destroy All SE Method
	public void _SE_DestroyALL(bool Forced_Destroy = false)
	{
		string[] nameList = new string[0];	
		DestroyAudio(MAX_SE_SOURCE, nameList, ref SEname, ref SEsource,ref bl_SE_NotStop, Forced_Destroy);
	}
	
	//--------------- Return SE AudioLength
	public float _SE_ReturnAudioLength(string AudioLoadName)
	{
		return ReturnAudioLength(MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource);
	}
	//---------------SE Method End ---------------------------

	
	
	//---------------VOICE Method Start ---------------------------
	//--------------- Set VOICE Method
	public void _VOICE_SetData(string AudioClipLoadName, bool DoNotPlayFlg = false, float Volume = 1, bool LoopFlg = false, bool VoiceFlg = false)
	{
		SetAudio(MAX_VOICE_SOURCE, AudioClipLoadName, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop, DoNotPlayFlg, Volume, LoopFlg, VoiceFlg);
    }

	//--------------- Play VOICE Method
    public void _VOICE_Play(string AudioLoadName, bool LoopFlg = false, bool VoiceFlg = true)
	{
		if(false == gDM.bSoundFlg)
		{
			return;
		}

		// VoiceFlg is passed on to the clip loader, so voice clips can be loaded from a different
		// source than SE.
		_VOICE_SetData(AudioLoadName, false, 1, LoopFlg, VoiceFlg);
		
		PlayAudio(MAX_VOICE_SOURCE, AudioLoadName, ref VOICEname, ref VOICEsource);
    }
	
	//--------------- Stop VOICE Method
	public void _VOICE_Stop(params string[] AudioLoadName)
	{
		StopAudio(MAX_VOICE_SOURCE, AudioLoadName, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop);
    }

	//--------------- Stop All VOICE Method
	public void _VOICE_StopALL(bool Forced_Stop = false)
	{
    	string[] nameList = new string[0];
        StopAudio(MAX_VOICE_SOURCE, nameList, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop, Forced_Stop);
	}
	
	//--------------- Destroy VOICE Method
	public void _VOICE_Destroy(params string[] AudioLoadName)
	{
		DestroyAudio(MAX_VOICE_SOURCE, AudioLoadName, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop);
	}
	//--------------- Destroy All VOICE Method
	public void _VOICE_DestroyALL(bool Forced_Destroy = false)
	{
		string[] nameList = new string[0];	
		DestroyAudio(MAX_VOICE_SOURCE, nameList, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop, Forced_Destroy);
	}
	
	//--------------- Return VOICE AudioLength
	public float _VOICE_ReturnAudioLength(string AudioLoadName)
	{
		return ReturnAudioLength(MAX_VOICE_SOURCE, AudioLoadName, ref VOICEname, ref VOICEsource);
	}
	//---------------VOICE Method End ---------------------------

	
	//----- ------------------------- function Start --------------
	//----- Playing Audio function
	//-------  Setting Area Start ----------
	void SetAudio(int IndexCount, string LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType, ref bool[] bl_NotStopType, 
        bool DoNotPlayFlg = false, float AuVolume = 1, bool LoopFlg = true, bool VoiceFlg = false)
	{
		//load file is Multiplicity
		for(int i = 0; i < IndexCount; i++)
		{
			// A name already held returns at once, so a repeated call changes neither volume, loop
			// nor the keep flag, and names stay unique across slots.
			if(LoadName == AudioName[i])
            {
                return;
            }
		}

		//get load File method 
		AudioClip localLoad = MyLibrary.MyMethod._AudioClipLoadRetrun(LoadName, VoiceFlg);
		
		//Witout load Multiplicity
		for(int i = 0; i < IndexCount; i++)
		{
			// Takes the first empty slot. The clip is loaded before this search, so with all slots
			// full the clip is dropped and nothing plays; for example, a 21st distinct SE name is
			// not played.
			if(null == AudioName[i] || 0 == AudioName[i].Length)
			{
                AudioName[i]			=	LoadName;
				bl_NotStopType[i]		=	DoNotPlayFlg;
				//AudioObject to Add AudioSource Component
				AudioSourceType[i]		=	gameObject.AddComponent<AudioSource>();
				//Audio set Stop
				AudioSourceType[i].Stop();
				//AudioSource set data
				AudioSourceType[i].clip	=	localLoad;
				AudioSourceType[i].volume	=	AuVolume;
				AudioSourceType[i].loop	=	LoopFlg;
				localLoad			=	null;
				return;
			}
		}
		localLoad	=	null;
	}
	//-------  Setting Area End ----------

	//-------  Playing Area Start ----------
	void PlayAudio(int IndexCount, string LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType)
	{
		for(int i = 0; i < IndexCount; i++)
		{
			if(LoadName == AudioName[i] && null != AudioSourceType[i])
			{
				// Stopping before playing restarts a clip that is already playing from its start.
				AudioSourceType[i].Stop();
				AudioSourceType[i].Play();
				return;
			}
		}
	}
	//-------  Playing Area End ----------


	//-------  Stop Audio Area Start ----------
	void StopAudio(int IndexCount, string[] LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType, ref bool[] bl_NotStopType
        , bool Forced_Stop = false)
	{
		// With no names, every slot is stopped unless it is flagged to be kept and the call is not
		// forced. Stopping by name ignores the keep flag.
		if(0 == LoadName.Length)
		{
			for(int i = 0; i < IndexCount; i++)
			{
				if(null != AudioSourceType[i])
				{
					if(true == Forced_Stop || false == bl_NotStopType[i])
					{
						AudioSourceType[i].Stop();
					}
				}
			}
		}
		else
		{	
			//used argument return
			for(int NameCount = 0; NameCount < LoadName.Length; NameCount++)
			{
				//compere to audio name
				for(int i = 0; i < IndexCount; i++)
				{
					if(LoadName[NameCount] == AudioName[i] && null != AudioSourceType[i])
					{
						AudioSourceType[i].Stop();
						// Only the first slot with the name is stopped; because names are unique,
						// that is enough.
						break;
					}
				}
			}
		}
	}
    void EffectStopAudio(int IndexCount, string LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType, float StopTime)
    {
    	for(int i = 0; i < IndexCount; i++)
		{
			if(LoadName == AudioName[i] && null != AudioSourceType[i])
			{
				//コルーチンのisPlayingを見たいので、IE以外のメソッドを通して始める
				IE_coroutine = IE_EffectStopAudio(i, AudioSourceType, StopTime);
				StartCoroutine(IE_coroutine);
				break;
			}
		}
    }

    IEnumerator IE_EffectStopAudio(int SourceIndex, AudioSource[] AudioSourceType, float StopTime)
    {
    	float fStopTime = StopTime;

        // The starting volume is kept, both for the linear fade and for restoring the volume
        // afterward.
        float fVol = AudioSourceType[SourceIndex].volume;

    	while (true)
    	{
    		fStopTime -= Time.deltaTime;
	        if (fStopTime <= 0)
	        	fStopTime = 0;

			// AudioSourceType is the same array that holds the slots, so a slot cleared by
			// DestroyAudio reads null here and the fade ends.
			if (null == AudioSourceType[SourceIndex] || false == AudioSourceType[SourceIndex].isPlaying)
				break;

	        // Example: with StopTime 2 and a volume of 0.8, after 0.5 s fStopTime is 1.5 and the
	        // volume becomes 0.6.
	        AudioSourceType[SourceIndex].volume = fStopTime * fVol / StopTime; // 音量漸減.
	        yield return 0;

	        // Checked after the yield, so the frame at volume 0 is applied before the stop.
	        if (fStopTime == 0)
	        	break;
        }

		if(null != AudioSourceType[SourceIndex])
		{
			AudioSourceType[SourceIndex].Stop();
			// The volume goes back, so the next play of this name is heard.
			AudioSourceType[SourceIndex].volume = fVol;
		}

		//コルーチンを抜けられていたかどうか判定
		IE_coroutine = null;
    }
	//-------  Stop Audio Area End -----------

	
	//-------  Destroy Audio Area Start ----------
	public void DestroyAudio(int IndexCount, string[] LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType, ref bool[] bl_NotStopType, bool Forced_Destroy = false)
	{
		// Freed slots get a null name, so SetAudio can reuse them. UnloadUnusedAssets afterward
		// releases clips that are no longer referenced.
		if(0 == LoadName.Length)
		{
			for(int i = 0; i < IndexCount; i++)
			{
				if(null != AudioSourceType[i])
				{
					if(true == Forced_Destroy || false == bl_NotStopType[i])
					{
						AudioSourceType[i].Stop();
						AudioSourceType[i].clip	=	null;
						AudioName[i]		=	null;
						bl_NotStopType[i]	=	false;
						Destroy(AudioSourceType[i]);
						AudioSourceType[i]	=	null;
					}
				}
			}

		}
		else
		{		
			//used argument return
			for(int NameCount = 0; NameCount < LoadName.Length; NameCount++)
			{
				//compere to audio name
				for(int i = 0; i < IndexCount; i++)
				{
					if(LoadName[NameCount] == AudioName[i] && null != AudioSourceType[i])
					{
						AudioSourceType[i].Stop();
						AudioSourceType[i].clip	=	null;
						AudioName[i]		=	null;
						bl_NotStopType[i]	=	false;
						Destroy(AudioSourceType[i]);
						AudioSourceType[i]	=	null;
						break;
					}
				}
			}
		}
		
		Resources.UnloadUnusedAssets();
	}
	//-------  Destroy Audio Area End ----------

	
	//-------- Audio length measuring -----------
	float ReturnAudioLength(int IndexCount, string LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType)
	{
		// An empty name, or a name that is not loaded, returns 0.
		if(0 == LoadName.Length)
		{
			return 0;
		}

		for(int i = 0; i < IndexCount; i++)
		{
			if(null != AudioSourceType[i])
			{
				if(LoadName == AudioName[i])
				{
					return AudioSourceType[i].clip.length;
				}
			}
		}
		return 0;
	}
	//-------- Audio length measuring end -----------
	
	//-----------------------  function End -----------------

}
