/*
 * Animates a UI menu in and out with DOTween by tweening RectTransform anchored positions and
 * SpriteRenderer colors, and tracks the menu's state. Init records each element's rest position
 * and color, and picks, for opening and for closing, the tween with the longest duration plus
 * delay. Only that tween's completion marks the menu open or runs CloseEnd. Open and Close also
 * forward to linked menus and notify eventReciever through SendMessage. Subclasses hook in through
 * the virtual OnOpen, OnClose and OnStateChange.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MenuAnchorAnim : MonoBehaviour, IMenu
{
		#region implemented abstract members of IMenu

		/// <summary>
		/// Rest anchored positions, indexed like animData and recorded once by Init.
		/// </summary>
		List<Vector3> pos;
		/// <summary>
		/// Rest colors, indexed like animColorData; open tweens return sprites to these.
		/// </summary>
		List<Color32> color;

		/// <summary>
		/// Passed to SetUpdate, so when true the tweens ignore Time.timeScale.
		/// </summary>
		public bool isRealTime;

		/// <summary>
		/// Each enable of the object calls Open.
		/// </summary>
		public bool enableWithOpen;
		/// <summary>
		/// When true, CloseEnd destroys the object instead of deactivating it.
		/// </summary>
		public bool disableAndDestroy;

		public GameObject eventReciever;

		public AnimData[] animData;

		public AnimColorData[] animColorData;

		public GameObject[] linkedMenu;

		/// <summary>
		/// Values at or beyond animData.Length refer to animColorData entry (index -
		/// animData.Length).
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

		
				// Only a closed or closing menu opens; a call while open or opening does nothing.
				if (_menuStateNum < 2) {	
						int prevState = _menuStateNum;

						_menuStateNum = 3;

						OnOpen();

						if (eventReciever != null) {
								eventReciever.SendMessage("OnOpenAction", SendMessageOptions.DontRequireReceiver);
						}

						for (int i = 0; i < linkedMenu.Length; i ++) {
								linkedMenu[i].GetComponent<IMenu>().Open();
						}

						// With nothing to tween, the menu counts as open at once.
						if (animData.Length == 0 && animColorData.Length == 0)
								_menuStateNum = 2;
						
						for (int i = 0; i < animData.Length; i ++) {
								// Killing first also drops any pending close completion on this
								// target, so an interrupted close does not reach CloseEnd.
								animData[i].anchorTrans.DOKill();
								// Opening from closed jumps each element to its offset start;
								// reopening mid-close tweens from wherever it is now. Example:
								// rest (0,0,0) with openOffset (0,-200,0) starts at (0,-200,0).
								if (prevState < 1) {
										animData[i].anchorTrans.anchoredPosition3D = pos[i] + animData[i].openOffset;
								}

								// Only the tween that ends last sets state 2, so the menu reads
								// open once every tween is done.
								if (i == openCompleteAnimIndex) {
										animData[i].anchorTrans.DOAnchorPos3D(pos[i], animData[i].openAnimTime).SetEase(animData[i].openEase).SetDelay(animData[i].openDelayTime).OnComplete(() => {
												_menuStateNum = 2;
										}).SetUpdate(isRealTime);
								} else {
										animData[i].anchorTrans.DOAnchorPos3D(pos[i], animData[i].openAnimTime).SetEase(animData[i].openEase).SetDelay(animData[i].openDelayTime).SetUpdate(isRealTime);
								}
						}


						for (int i = 0; i < animColorData.Length; i ++) {
								// Only the sprite's own tweens are killed; a position tween on the
								// same object keeps running.
								animColorData[i].sprite.DOKill();

								if (prevState < 1) {
										animColorData[i].sprite.color = animColorData[i].openColor;
								}

								// Color tweens are numbered after the position tweens, as in Init.
								if (i + animData.Length == openCompleteAnimIndex) {
										animColorData[i].sprite.DOColor(color[i], animColorData[i].openAnimTime).SetEase(animColorData[i].openEase).SetDelay(animColorData[i].openDelayTime).OnComplete(() => {
												_menuStateNum = 2;
										}).SetUpdate(isRealTime);
								} else {
										animColorData[i].sprite.DOColor(color[i], animColorData[i].openAnimTime).SetEase(animColorData[i].openEase).SetDelay(animColorData[i].openDelayTime).SetUpdate(isRealTime);
								}
						}
						
						if (!gameObject.activeSelf)
								gameObject.SetActive(true);
				}
		}

		public void Close()
		{
				if (!inited)
						Init();
	
				// Only an open or opening menu closes.
				if (_menuStateNum > 1) {
						_menuStateNum = 1;

						OnClose();

						if (eventReciever != null) {
								eventReciever.SendMessage("OnCloseAction", SendMessageOptions.DontRequireReceiver);
						}

						for (int i = 0; i < linkedMenu.Length; i ++) {
								linkedMenu[i].GetComponent<IMenu>().Close();
						}

						// Without tweens, the close finishes immediately, deactivating or
						// destroying the object.
						if (animData.Length == 0 && animColorData.Length == 0) {
								_menuStateNum = 0;
								CloseEnd();
						}

						for (int i = 0; i < animData.Length; i ++) {
								animData[i].anchorTrans.DOKill();
								// The latest-ending close tween sets state 0 and runs CloseEnd; a
								// later Open that kills it prevents both.
								if (i == closeCompleteAnimIndex) {
										animData[i].anchorTrans.DOAnchorPos3D(pos[i] + animData[i].closeOffset, animData[i].closeAnimTime).SetDelay(animData[i].closeDelayTime).SetEase(animData[i].closeEase).OnComplete(() => {
												_menuStateNum = 0;
												CloseEnd();
										}).SetUpdate(isRealTime);
								} else {
										animData[i].anchorTrans.DOAnchorPos3D(pos[i] + animData[i].closeOffset, animData[i].closeAnimTime).SetDelay(animData[i].closeDelayTime).SetEase(animData[i].closeEase).SetUpdate(isRealTime);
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

				if (eventReciever != null) {
						// stateName is passed as the message argument.
						eventReciever.SendMessage("OnSwitchStateAction", stateName, SendMessageOptions.DontRequireReceiver);
				}
		}
		#endregion
		#region MonoBehaviour implementation

		void Init()
		{
				pos = new List<Vector3>();
				color = new List<Color32>();

				// Starting at -1 lets the first entry win even with zero time. Strict > keeps the
				// earliest entry on ties. Example: totals 0.4, 0.5 and 0.5 pick index 1.
				float comparetime = -1;
				float comparetime2 = -1;

				for (int i = 0; i < animData.Length; i ++) {
						pos.Add(animData[i].anchorTrans.anchoredPosition3D);
						
						if (animData[i].openAnimTime + animData[i].openDelayTime > comparetime) {
								openCompleteAnimIndex = i;
								comparetime = animData[i].openAnimTime + animData[i].openDelayTime;
						}
						
						if (animData[i].closeAnimTime + animData[i].closeDelayTime > comparetime2) {
								closeCompleteAnimIndex = i;
								comparetime2 = animData[i].closeAnimTime + animData[i].closeDelayTime;
						}
				}
				
				// Color entries compete against the same running maxima as the position entries.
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

		void OnEnable()
		{
				if (enableWithOpen)
						Open();
		}

		void OnDisable()
		{
				// Resetting to 0 makes the next Open start again from the offset positions and
				// open colors.
				_menuStateNum = 0;
		}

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
		/// Open jumps to openColor when starting from closed, then tweens to the recorded color;
		/// close tweens to closeColor.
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
		/// Open starts at rest + openOffset and tweens to rest; close tweens to rest + closeOffset.
		/// </summary>
		[System.Serializable]
		public struct AnimData
		{
				public RectTransform anchorTrans;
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
