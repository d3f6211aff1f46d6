/*
 * Extends NGUI's sprite animation with a play switch. Frames advance only while mAnimationPlay is
 * set; that field starts from its serialized value, is exposed through AwakePlay, and is changed
 * at run time by the start, pause and end methods.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class NGUISpriteAnimation : UISpriteAnimation {
	/*
	 * アニメーションの再生状態を制御するスクリプト
	*/
	public bool AwakePlay{
		get{ return mAnimationPlay;	}
		set{ mAnimationPlay = value;	}
	}
	
	[UnityEngine.HideInInspector][SerializeField] private bool mAnimationPlay = false;
	private bool mAnimationEndFlg;
	
	protected override void Start() {
		
		mSnap = false;
		mAnimationEndFlg = false;
		
		RebuildSpriteList();
	}
	
	/**
	 * アニメーションのフレーム更新処理
	*/
	protected override void Update()
	{
		if (mAnimationPlay && mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
		{
			// At mFPS 10 a frame lasts 0.1 s; subtracting it instead of zeroing mDelta keeps the
			// leftover time for the next frame.
			mDelta += RealTime.deltaTime;
			float fps = 1f / mFPS;
			
			if( fps < mDelta ){
				
				mDelta = (0f < fps) ? mDelta - fps : 0f;
				
				if( ++mIndex >= mSpriteNames.Count ) {
					
					mIndex = 0;
					mActive = loop; 
					
					// A requested end takes effect only here, when the index wraps, so the current
					// cycle finishes first.
					if( mAnimationEndFlg ){
						mAnimationPlay   = false;
						mAnimationEndFlg = false;
					}
				}
				
				if (mActive) {
					
					mSprite.spriteName = mSpriteNames[mIndex];
					
					if (mSnap) mSprite.MakePixelPerfect();
				}
			}
		}
	}
	
	/*
	 * アニメーション再生関数
	 * NamePrefix       :プレフィックス
	 * InitAnimationFlg :アニメーションを初期化するかどうか
	*/
	public void _AnimationStart(string NamePrefix = "",bool InitAnimationFlg = true){
		
		// A non-empty argument becomes the prefix and the sprite list is rebuilt from it.
		if( 0 != NamePrefix.Length ){
			mPrefix = NamePrefix;
			RebuildSpriteList();
		}
		
		if( InitAnimationFlg ){
			ResetToBeginning();
		}
		
		mAnimationPlay = true;
	}
	
	/*
	 * アニメーション一時停止関数
	*/
	public void _AnimationPause(){
		mAnimationPlay = false;
	}
	
	/*
	 * アニメーション終了関数
	*/
	public void _AnimationEnd( bool StopType = false ){
		
		// true stops at once and rewinds; false lets the cycle run to its end.
		if( StopType ){
			mAnimationPlay = false;
			ResetToBeginning();
		}else{
			mAnimationEndFlg = true;
		}
	}
}
