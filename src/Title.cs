/*
 * Builds the title screen. Awake spawns background, bat and thunder prefabs under the MainPanel
 * object. Start resets and plays the title music, shows the gallery button if the saved flag is 1,
 * and sets up ads. OnDestroy removes the spawned objects and all audio.
 */
using UnityEngine;


public class Title : MonoBehaviour
{
	
	private int iGalleryFlg;
	public GameObject goGalleryButton;
	
	private GameObject goUIPanel;
	private GameObject goBat;
	private GameObject goThunder;
	private GameObject goBtn;
	private GameObject goBg;
	private GameObject goLogo;
	
	
	void Awake()
	{
		goUIPanel = GameObject.FindGameObjectWithTag("MainPanel");
		goBg = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/Title/Bg",goUIPanel.transform);
		goBat = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/Title/Bat",goUIPanel.transform);
		goThunder = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/Title/Thunder",goUIPanel.transform);
	}
	
	void Start()
	{
		AudioManager.instance._BGM_StopALL();
		AudioManager.instance._BGM_DestroyALL();
		
		AudioManager.instance._BGM_SetData("bgm01",false,1f,true);
		AudioManager.instance._BGM_Play("bgm01");
		// A missing key reads as 0, which leaves the gallery button in its scene state.
		iGalleryFlg = PlayerPrefs.GetInt("iGalleryFlg", 0);
		if(iGalleryFlg == 1){
			goGalleryButton.SetActive(true);
		}
		
		AdsManager.instance.ctrlShowBanner(1,true);
		AdsManager.instance.ctrlShowIcon(1,true);
		AdsManager.instance.ctrlShowInters(true, 9999f);
	}
	
	void Update()
	{
	}
	
	void OnDestroy()
	{
		Destroy(goBg);
		goBg = null;
		
		Destroy(goBat);
		goBat = null;
		
		Destroy(goThunder);
		goThunder = null;
		
		Destroy(goBtn);
		goBtn = null;
		
		Destroy(goLogo);
		goLogo = null;
		
		AudioManager.instance._Audio_StopALL();
		AudioManager.instance._Audio_DestroyALL();
	}
	
	
};
