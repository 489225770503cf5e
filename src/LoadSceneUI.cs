/*
 * Runs a loading screen. The start button is enabled after waitTime, and pressing it starts a fake
 * progress bar while sign-in is resolved, then loads sceneName asynchronously. A stored guest
 * (isGuest 1) loads straight away; any other user goes through GameServiceManager sign-in, where a
 * ban shows a quit dialog, isGuest 2 loads directly, an empty UID offers guest play, and an
 * existing UID restores user data from the server before loading. The fake and real bars write to
 * the same gaugeImage and percentText, and isFakeLoad decides which one writes. Escape closes the
 * open dialog or shows the exit dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class LoadSceneUI : MonoBehaviour
{
		public string sceneName;
		public float waitTime = 1f;
		public Image gaugeImage;
		public Text percentText;

		public DCTab interect;

		private float startTime;
		private bool isStart;
		private bool isFakeLoad;
		private float fakeLoadStartTime;
		private float fakeProgress;

		public GameObject dialogue;

		public GameObject exitDlg;

		public GameObject bannDig;

		private bool isQuit;

		void Awake()
		{
				Localization.language = SettingData.GetLanCodeAtAppStart();

				gaugeImage.fillAmount = 0f;
				// Tab -1 is selected here; tab 0 is selected by TurnOnBtn once waitTime passes or
				// a guest prompt is declined, and tab 1 when start is pressed.
				interect.TabSelect(-1);
		}

		void Start()
		{
				startTime = Time.time;
				isStart = true;
		}

		void TurnOnBtn()
		{
				interect.TabSelect(0);
		}

		public IEnumerator StartLoad(string strSceneName)
		{
				yield return new WaitForSeconds(0.1f);
				AsyncOperation async = SceneManager.LoadSceneAsync(strSceneName);
				// While the fake bar runs, real progress is not shown. Control passes back only
				// once real progress is above 0.3 and has overtaken the fake value, so the gauge
				// does not jump back at the handover. Example: with fake at 0.5, a real value of
				// 0.4 keeps the fake bar and 0.6 switches to the real one.
				while (!async.isDone) {
						if (isFakeLoad) {
								
								if (async.progress > 0.3f && fakeProgress < async.progress) {
										isFakeLoad = false;
								}
						} else {
								Debug.Log("async.progress : " + async.progress);
								percentText.text = string.Format("{0:0}%", async.progress * 100);
								gaugeImage.fillAmount = async.progress;
						}
						
						// Yielding a plain value waits one frame before progress is polled again.
						yield return true;
				}
		}

		public IEnumerator StartFakeLoad()
		{
				while (isFakeLoad) {
						Debug.Log("index : " + fakeProgress);
						// Fake progress grows linearly over 10 seconds and is capped at 0.7. For
						// example, 4 s after start gives 0.4 (40%), and 12 s gives 0.7.
						fakeProgress = Mathf.Min((Time.time - fakeLoadStartTime) / 10f, 0.7f);
						percentText.text = string.Format("{0:0}%", fakeProgress * 100);
						gaugeImage.fillAmount = fakeProgress;
						
						yield return new WaitForSeconds(0.1f);
				}
		}

		public void ButtonAct_Start()
		{
				interect.TabSelect(1);
				ExecuteStart();
		}

		void ExecuteStart()
		{
				SignToSocialInLoading();
		}

		public void SignToSocialInLoading()
		{
				// The fake bar starts before any sign-in branch, so the gauge moves while the
				// callbacks below are pending.
				NextFakeScene();

				// A stored isGuest of 1 skips social sign-in entirely.
				if (DataClass.Instance.userData.isGuest == 1) {
						IgaworksHandler.Instance.Initialize(DataClass.Instance.userData.igaworksUserId);
						IgaworksHandler.Instance.RequestPopupResource();
						NextScene();
						return;
				}

				GameServiceManager.Instance.SignIn(LoginReceiveInLoading);
		}

		void LoginReceiveInLoading(bool isLogin, bool isBann)
		{
				Debug.Log("LoginReceiveInLoading : " + isLogin + ", " + isBann);
				// A banned user stops the fake bar and gets a one-button dialog whose choice 0
				// quits the app; the scene is not loaded.
				if (isBann) {
						StopFakeScene();

						bannDig.SetActive(true);
						bannDig.GetComponent<UIDialogueOneBtn>().Init(
								Localization.Get("bannedUser"),
								Localization.Get("bannedUserDesc"),
								Localization.Get("ok"),
								delegate(int select) {
										if (select == 0)
												Application.Quit();
								});
						return;
				}

				// isGuest 2 is what the restore branch below saves, so users who were restored
				// before load directly after sign-in.
				if (DataClass.Instance.userData.isGuest == 2) {
						IgaworksHandler.Instance.Initialize(DataClass.Instance.userData.igaworksUserId);
						IgaworksHandler.Instance.RequestPopupResource();
						NextScene();
						return;
				}

				// With no UID, the user is asked about guest play. Yes creates a 20-character
				// Igaworks id if none exists, saves isGuest 1 and loads. No stops the fake bar and
				// re-enables the start button.
				if (string.IsNullOrEmpty(DataClass.Instance.userData.GetUID())) {
						dialogue.SetActive(true);
						dialogue.GetComponent<UIDialogue>().Init(
								Localization.Get("guest"),
								Localization.Get("guestDesc"),
								Localization.Get("yes"),
								Localization.Get("no"),
								delegate(int num) {
										if (num == 0) {
												if (string.IsNullOrEmpty(DataClass.Instance.userData.igaworksUserId)) {
														DataClass.Instance.userData.igaworksUserId = IgaworksHandler.GenerateRandomString(20);
												}
												DataClass.Instance.userData.isGuest = 1;
												DataClass.Instance.SaveUserData();

												IgaworksHandler.Instance.Initialize(DataClass.Instance.userData.igaworksUserId);
												IgaworksHandler.Instance.RequestPopupResource();

												NextScene();
										} else {
												StopFakeScene();

												TurnOnBtn();
										}
								});
				} else {
						// Local data is replaced only when the restore succeeded with a non-empty
						// body and the local record has isGuest 0. Either way, the user is then
						// marked isGuest 2, saved, and the scene loads.
						RalvarenRestManager.Instance.RequestUserDataRestore(DataClass.Instance.userData.GetUID(), delegate(string detail, bool success) {
								if (success && !string.IsNullOrEmpty(detail)) {
										UserData userdata = DCFileManager.StringToObject<UserData>(detail);

										if (DataClass.Instance.userData.isGuest == 0) {

												// The restored object becomes the body of the
												// userData file record and is read back as the live
												// user data, with its Igaworks id set to its UID.
												DCFileData dcdata = DCFileManager.getFileData("userData", false);
												dcdata.FileBody = userdata;
												DataClass.Instance.userData = dcdata.FileBody as UserData;
												DataClass.Instance.userData.igaworksUserId = DataClass.Instance.userData.GetUID();
										}
								}

								IgaworksHandler.Instance.Initialize(DataClass.Instance.userData.GetUID());
								IgaworksHandler.Instance.RequestPopupResource();

								DataClass.Instance.userData.isGuest = 2;
								DataClass.Instance.SaveUserData();

								NextScene();
						});
				}
		}

		void NextScene()
		{
				// Real loading runs alongside the fake coroutine until StartLoad clears
				// isFakeLoad.
				StartCoroutine(StartLoad(sceneName));
		}

		void NextFakeScene()
		{
				fakeLoadStartTime = Time.time;
				fakeProgress = 0;
				isFakeLoad = true;
				StartCoroutine(StartFakeLoad());
		}

		void StopFakeScene()
		{
				isFakeLoad = false;
		}

		void Update()
		{
				// Clearing isStart makes this fire only once, waitTime seconds after Start.
				if (isStart && Time.time > startTime + waitTime) {
						isStart = false;
						TurnOnBtn();
				}

				// Escape closes the guest dialog (also stopping the fake bar and re-enabling the
				// button) or the exit dialog; if neither is open, it opens the exit dialog, whose
				// choice 0 quits.
				if (Input.GetKeyDown(KeyCode.Escape) && !isQuit) {
						isQuit = true;
						if (dialogue.activeSelf) {
								dialogue.SetActive(false);
								StopFakeScene();
								TurnOnBtn();
								isQuit = false;
						} else if (exitDlg.activeSelf) {
								exitDlg.SetActive(false);
								isQuit = false;
						} else {
								isQuit = false;

								exitDlg.SetActive(true);
								exitDlg.GetComponent<UISimpleDialogue>().Init(delegate(int select) {
										if (select == 0)
												Application.Quit();
								});
						}
				}
		}
}
