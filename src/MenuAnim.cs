/*
 * Animates a menu in and out with DOTween by tweening Transform local positions and SpriteRenderer
 * colors, tracking the same four states as its comment lists. Init records each element's rest
 * local position and color, and finds, for opening and for closing, the tween with the largest
 * duration plus delay. Only that tween's completion sets the menu open, or closed followed by
 * CloseEnd. Open and Close also drive linked menus; SwitchState only forwards to the virtual
 * OnStateChange.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MenuAnim : MonoBehaviour, IMenu
{
		#region implemented abstract members of IMenu
		/// <summary>
		/// Rest local positions, indexed like animData and recorded once by Init.
		/// </summary>
		List<Vector3> pos;
		/// <summary>
		/// Rest colors, indexed like animColorData and used as open targets.
		/// </summary>
		List<Color32> color;

		/// <summary>
		/// When true, SetUpdate makes the tweens ignore Time.timeScale.
		/// </summary>
		public bool isRealTime;

		public bool enableWithOpen;
		public bool disableAndDestroy;

		public bool isDebug;

		public AnimData[] animData;
		public AnimColorData[] animColorData;

		public GameObject[] linkedMenu;

		/// <summary>
		/// Indices at or beyond animData.Length refer to animColorData entries.
		/// </summary>
		private int openCompleteAnimIndex = 0;
		private int closeCompleteAnimIndex = 0;

		private bool inited;

		private int _menuStateNum;

		public int GetMenuState()
		{
				return _menuStateNum;
		}

		//0 : close
		//1 : closing
		//2 : open
		//3 : opening
	

		public virtual void OnOpen()
		{
		}

		public virtual void OnClose()
		{
		}

		public virtual void OnStateChange(string stateName)
		{
		}

		public void Open()
		{
				if (!inited)
						Init();

		
				// Opening proceeds only from closed or closing; open or opening ignores the call.
				if (_menuStateNum < 2) {	
						int prevState = _menuStateNum;

						_menuStateNum = 3;

						OnOpen();
						for (int i = 0; i < linkedMenu.Length; i ++) {
								linkedMenu[i].GetComponent<IMenu>().Open();
						}

						// With no tweens configured, the menu is open immediately.
						if (animData.Length == 0 && animColorData.Length == 0)
								_menuStateNum = 2;
						
						for (int i = 0; i < animData.Length; i ++) {
								// Killing first cancels a running close tween and its completion,
								// so an interrupted close never deactivates the object.
								animData[i].anchorTrans.DOKill();
								// From closed, each element first jumps to rest + openOffset;
								// mid-close it tweens from its current spot. Example: rest (0,1,0)
								// with openOffset (0,-5,0) starts at (0,-4,0).
								if (prevState < 1) {
										animData[i].anchorTrans.SetLocalPosition( pos[i] + animData[i].openOffset);
								}

								// Only the latest-ending tween sets state 2.
								if (i == openCompleteAnimIndex) {
										animData[i].anchorTrans.DOLocalMove(pos[i], animData[i].openAnimTime).SetEase(animData[i].openEase).SetDelay(animData[i].openDelayTime).OnComplete(() => {
												_menuStateNum = 2;
										}).SetUpdate(isRealTime);
								} else {
										animData[i].anchorTrans.DOLocalMove(pos[i], animData[i].openAnimTime).SetEase(animData[i].openEase).SetDelay(animData[i].openDelayTime).SetUpdate(isRealTime);
								}
						}


						for (int i = 0; i < animColorData.Length; i ++) {
								// Only the sprite's own tweens are killed; a position tween on
								// the same object keeps running.
								animColorData[i].sprite.DOKill();

								if (prevState < 1) {
										animColorData[i].sprite.color = animColorData[i].openColor;
								}

								// Color tween i competes as index i + animData.Length, matching
								// Init.
								if (i + animData.Length == openCompleteAnimIndex) {
										animColorData[i].sprite.DOColor(color[i], animColorData[i].openAnimTime).SetEase(animColorData[i].openEase).SetDelay(animColorData[i].openDelayTime).OnComplete(() => {
												_menuStateNum = 2;
										}).SetUpdate(isRealTime);
								} else {
										animColorData[i].sprite.DOColor(color[i], animColorData[i].openAnimTime).SetEase(animColorData[i].openEase).SetDelay(animColorData[i].openDelayTime).SetUpdate(isRealTime);
								}
						}
						
						// An inactive object is activated here, after the tweens are set up.
						if (!gameObject.activeSelf)
								gameObject.SetActive(true);
				}
		}

		public void Close()
		{
				if (!inited)
						Init();
				// Closing proceeds only from open or opening.
				if (_menuStateNum > 1) {
						_menuStateNum = 1;

						OnClose();

						for (int i = 0; i < linkedMenu.Length; i ++) {
								linkedMenu[i].GetComponent<IMenu>().Close();
						}
						// No tweens means the close ends immediately in CloseEnd.
						if (animData.Length == 0 && animColorData.Length == 0) {
								_menuStateNum = 0;
								CloseEnd();
						}

						for (int i = 0; i < animData.Length; i ++) {
								animData[i].anchorTrans.DOKill();
								// The latest-ending close tween sets state 0 and then deactivates
								// or destroys the object.
								if (i == closeCompleteAnimIndex) {
										animData[i].anchorTrans.DOLocalMove(pos[i] + animData[i].closeOffset, animData[i].closeAnimTime).SetDelay(animData[i].closeDelayTime).SetEase(animData[i].closeEase).OnComplete(() => {
												_menuStateNum = 0;
												CloseEnd();
										}).SetUpdate(isRealTime);
								} else {
										animData[i].anchorTrans.DOLocalMove(pos[i] + animData[i].closeOffset, animData[i].closeAnimTime).SetDelay(animData[i].closeDelayTime).SetEase(animData[i].closeEase).SetUpdate(isRealTime);
								}
						}
						
						for (int i = 0; i < animColorData.Length; i ++) {
								animColorData[i].sprite.DOKill();

								if (i + animData.Length == closeCompleteAnimIndex) {
										animColorData[i].sprite.DOColor(animColorData[i].closeColor, animColorData[i].closeAnimTime).SetDelay(animColorData[i].closeDelayTime).SetEase(animColorData[i].closeEase).OnComplete(() => {
												_menuStateNum = 0;
												CloseEnd();
										}).SetUpdate(isRealTime);
								} else {
										animColorData[i].sprite.DOColor(animColorData[i].closeColor, animColorData[i].closeAnimTime).SetDelay(animColorData[i].closeDelayTime).SetEase(animColorData[i].closeEase).SetUpdate(isRealTime);
								}
						}
				}
	
		}
	
		public void SwitchState(string stateName)
		{
				OnStateChange(stateName);
		}
		#endregion
		#region MonoBehaviour implementation
		void Init()
		{
				pos = new List<Vector3>();
				color = new List<Color32>();
				
				// Running maxima start at -1 so the first entry is chosen even with zero
				// durations; strict > keeps the first of equal totals. Example: totals 0.3 and 0.8
				// pick index 1.
				float comparetime = -1;
				float comparetime2 = -1;
				for (int i = 0; i < animData.Length; i ++) {
						pos.Add(animData[i].anchorTrans.localPosition);
						
						if (animData[i].openAnimTime + animData[i].openDelayTime > comparetime) {
								openCompleteAnimIndex = i;
								comparetime = animData[i].openAnimTime + animData[i].openDelayTime;
						}
						
						if (animData[i].closeAnimTime + animData[i].closeDelayTime > comparetime2) {
								closeCompleteAnimIndex = i;
								comparetime2 = animData[i].closeAnimTime + animData[i].closeDelayTime;
						}
				}
				inited = true;	

				// Color entries compare against the maxima left by the position entries, so the
				// chosen index may fall in the color range.
				for (int i = 0; i < animColorData.Length; i ++) {
						color.Add(animColorData[i].sprite.color);

						if (animColorData[i].openAnimTime + animColorData[i].openDelayTime > comparetime) {
								openCompleteAnimIndex = i + animData.Length;
								comparetime = animColorData[i].openAnimTime + animColorData[i].openDelayTime;
						}
						
						if (animColorData[i].closeAnimTime + animColorData[i].closeDelayTime > comparetime2) {
								closeCompleteAnimIndex = i + animData.Length;
								comparetime2 = animColorData[i].closeAnimTime + animColorData[i].closeDelayTime;
						}
				}

				inited = true;
		}

		void Awake()
		{
				if (!inited)
						Init();		
		}

		/// <summary>
		/// With enableWithOpen, every activation triggers Open.
		/// </summary>
		void OnEnable()
		{
				if (enableWithOpen)
						Open();
		}

		void OnDisable()
		{
				// Disabling resets to closed, so the next Open restarts from the offsets and open
				// colors.
				_menuStateNum = 0;
		}

		/// <summary>
		/// Runs once the close has finished; disableAndDestroy chooses between destroying and
		/// deactivating.
		/// </summary>
		void CloseEnd()
		{
				if (disableAndDestroy)
						Destroy(gameObject);
				else
						gameObject.SetActive(false);
		}
		#endregion
		#region Inner Class
		/// <summary>
		/// On open, the sprite jumps to openColor (from closed) and tweens to its recorded color;
		/// on close, it tweens to closeColor.
		/// </summary>
		[System.Serializable]
		public struct AnimColorData
		{
				public SpriteRenderer sprite;
				public Color32 openColor;
				public Color32 closeColor;
				public float openAnimTime;
				public float openDelayTime;
				public float closeAnimTime;
				public float closeDelayTime;
				public Ease openEase;
				public Ease closeEase;
		}

		/// <summary>
		/// Offsets are added to the recorded local position: open starts from rest + openOffset,
		/// and close ends at rest + closeOffset.
		/// </summary>
		[System.Serializable]
		public struct AnimData
		{
				public Transform anchorTrans;
				public Vector3 openOffset;
				public Vector3 closeOffset;
				public float openAnimTime;
				public float openDelayTime;
				public float closeAnimTime;
				public float closeDelayTime;
				public Ease openEase;
				public Ease closeEase;
		}
		#endregion
}
