/*
 * Drives the end-of-run score panel. It slides the panel in with the score and best score, lets
 * the player enter a name and post the score through HSController, and offers Facebook and Twitter
 * posts, where a "like" post grants a one-time score reward. The shared field m_eSocialAction
 * records whether the pending social flow is a score post or a like post, so the login and
 * reauthorization callbacks can restart the right coroutine. Button handlers block UI input, bump
 * the button, wait MenuScript.ButtonWaitTime, then act, and their completion and failure paths
 * clear the block. Leaving the panel goes through the death screen and sometimes an in-game ad,
 * both of which report back through OnEvent.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Prime31;


[Serializable]
public class HSConfirmationDiaplay: DTMonoBehaviour
{
	
		/// <summary>
		/// Key for the trimmed player name in the obscured prefs. OnEnable reads it and DoPostScore
		/// writes it.
		/// </summary>
		[NonSerialized]
		public static string PlayerNameKey = "PlayerName";	
	
		/// <summary>
		/// Dispatched by ReturnToGame to tell listeners the dialog has finished.
		/// </summary>
		[NonSerialized, HideInInspector]
		public static string DialogOverEvent="DialogOverEvent";
	
		/// <summary>
		/// Event names this component listens for on the death screen. DoCancel sets CancelEvent as
		/// the event the death screen will dispatch when it finishes.
		/// </summary>
		[NonSerialized, HideInInspector]
		public static string ConfirmEvent="Confirm";
		[NonSerialized, HideInInspector]
		public static string CancelEvent="Cancel";
		[NonSerialized, HideInInspector]
		public static string DeathScreenOverEvent="DeathScreenOver";
		[NonSerialized, HideInInspector]
		public static string AddsOverEvent="AddsOverEvent";
		/// <summary>
		/// Minimum seconds of Time.time between two ads, checked in OnEvent. At 600, an ad appears
		/// at most once every ten minutes.
		/// </summary>
		[NonSerialized]
		public static float AddSpacing=600.0f;
		
		public HSController m_HSController;
		public SpriteText m_ScoreText;
		public SpriteText m_BestScoreText;
		
		public UITextField m_NameText;
		public GameObject m_PostButton;
		public GameObject m_PostMessage;
		public GameObject m_ContinueButton;
		public GameObject m_NewBestScore;
	
		public GameObject m_TopScroll;
	
		public DeathScreen m_DeathScreen;
		public ChartBoostInGameAdd m_ChartBoostInGameAdd;
		public Transform VisibleObjects;
		
		/// <summary>
		/// Time.time of the last ad. Awake also sets it, so the first ad can only appear AddSpacing
		/// seconds after this object wakes.
		/// </summary>
		private float LastAddTime;
		public UIManager m_UIManager;
		
		public GameObject m_PostFacebookButton;
		public GameObject m_PostTwitterButton;
		public SpriteText m_LikeLabel;
		public UIButton m_LikeFacebookButton;
		public UIButton m_LikeTwitterButton;
		public SpriteText m_LikeFacebookReward;
		public SpriteText m_LikeTwitterReward;
		public GameObject m_LogoutFacebookButton;
		public GameObject m_LogoutTwitterButton;

		/// <summary>
		/// Says which social flow is in progress, so the shared login and post callbacks know which
		/// message and reward to use.
		/// </summary>
		public enum SocialAction
		{
			PostScore,
			Like,
			
		}
		/// <summary>
		/// Set at the start of each Facebook or Twitter post or like coroutine. The Facebook post
		/// handler, the Twitter finish handler and both relogin paths read it; being a single
		/// field, it holds only the most recently started flow.
		/// </summary>
		SocialAction m_eSocialAction;

		public GameObject m_MessageBox;
		public SpriteText m_MessageBoxText;
		public GameObject m_MessageBoxButton;
		public GameObject m_MessageBoxLoadIcon;

		public void Awake()
		{
			LastAddTime=Time.time;
		}

		public void Start()
		{
			
			// These subscriptions route the death screen's confirm, cancel and finish events into
			// OnEvent.
			m_DeathScreen.AddEventListener(ConfirmEvent,this);
			m_DeathScreen.AddEventListener(CancelEvent,this);
			m_DeathScreen.AddEventListener(DeathScreenOverEvent,this);
			
			
			m_ChartBoostInGameAdd.AddEventListener(AddsOverEvent,this);
			
			// If the top scroll is wider than 90% of the screen, the whole panel is scaled down
			// uniformly. Example: screen width 10 and scroll width 12 give fScale = 9/12 = 0.75,
			// so a local scale of 1 becomes 0.75 on x and y, and the scroll ends up 9 wide.
			if(m_TopScroll.renderer.bounds.size.x > Game.Instance.m_fScreenWorldWidth * 0.9f)
			{
					float fScale = ( Game.Instance.m_fScreenWorldWidth * 0.9f ) / m_TopScroll.renderer.bounds.size.x;
					
					float fTempScale = transform.localScale.x * fScale;
					Vector3 Scale = transform.localScale;
					Scale.x=fTempScale;
					transform.localScale=Scale;
					
					fTempScale = transform.localScale.y * fScale;
					Scale = transform.localScale;
					Scale.y=fTempScale;
					transform.localScale=Scale;
						
			}
		
				
				
					
		}
		
		/// <summary>
		/// Each time the panel is enabled, the name field is refilled with the stored name, or
		/// cleared if none was ever saved.
		/// </summary>
		public void OnEnable()
		{
			
				if(CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(PlayerNameKey))
					m_NameText.Text=CodeStage.AntiCheat.PlayerPrefsObscured.GetString(PlayerNameKey, "");
				else
					m_NameText.Text="";
		}
		
		/// <summary>
		/// Coroutine that presents the panel. iStartBestScore is only compared against iScore to
		/// decide on the new-best badge; iActualBestScore is the value displayed. Example: score
		/// 120 with a starting best of 100 shows the badge and plays the gong.
		/// </summary>
		public IEnumerator ShowPostScore(int iScore,int iStartBestScore,int iActualBestScore)
		{
				m_UIManager.blockInput=true;
					
				HideMessageBox();
				
				UpdateLikeSection();
				m_ScoreText.Text = ""+iScore;
				m_BestScoreText.Text = ""+iActualBestScore;
					
				// Centers the panel horizontally before it slides in vertically.
				int iSwipeInX=0;	
				Vector3 dest= transform.position;
				dest.x=iSwipeInX;
				transform.position=dest;
					
				//Show me
				gameObject.SetActive(true);
				m_PostButton.SetActive(true);
				m_PostMessage.SetActive(false);
				m_ContinueButton.SetActive(true);
				m_NewBestScore.SetActive(false);

				Game.Instance.PlayPaperSound();
					
				// Animates from one screen height below up to the current position over 0.25 s.
				// The 0.3 s wait below outlasts the animation, so input is unblocked only after it
				// ends.
				iTween.MoveFrom(gameObject, iTween.Hash("y", transform.position.y - Game.Instance.m_fScreenWorldHeight,"time",0.25f,"easetype",iTween.EaseType.easeOutQuad));
				
				yield return new WaitForSeconds(0.3f);
				
				m_UIManager.blockInput=false;
				
				if(iScore>iStartBestScore)
				{	
					m_NewBestScore.SetActive(true);
					
					Game.Instance.PlayGongSound();
					
					// Resets the badge scale to 1 so that ScaleFrom always shrinks it from 1.5
					// back to exactly 1, whatever scale an earlier run left.
					int iEndScale=1;
					Vector3 EndScale = m_NewBestScore.transform.localScale;
					EndScale.x = iEndScale;
					m_NewBestScore.transform.localScale = EndScale;
					EndScale = m_NewBestScore.transform.localScale;
					EndScale.y = iEndScale;
					m_NewBestScore.transform.localScale = EndScale;
				
					iTween.ScaleFrom(m_NewBestScore, iTween.Hash("x", iEndScale*1.5f,"y", iEndScale*1.5f,"time",0.4f,"easetype",iTween.EaseType.easeOutQuad));
				}
		}
		
		public void ConfirmClick()
		{	
			StartCoroutine(DoConfirmClick());
		}
		
	

		/// <summary>
		/// The name is checked twice. The first check picks the button or error sound, and the
		/// check after the delay decides whether to post. An empty or whitespace-only name just
		/// unblocks input.
		/// </summary>
		public IEnumerator DoConfirmClick()
		{
				m_UIManager.blockInput=true;
				if(IsValidPlayerName(m_NameText.Text))
					Game.Instance.PlayButtonSound();
				else
					Game.Instance.PlayErrorSound();

				Game.Instance.DoButtonScaleBump(m_PostButton, 1.0f);
				
				yield return new WaitForSeconds(MenuScript.ButtonWaitTime);
				
				if(IsValidPlayerName(m_NameText.Text))
					StartCoroutine(DoPostScore());
				else
					m_UIManager.blockInput=false;


		}

		/// <summary>
		/// Stores the trimmed name, then shows a message box with the loading icon and no OK button
		/// while the request runs. On error the post button stays visible so the player can retry.
		/// On success the post button is swapped for the posted message, so this panel cannot post
		/// again.
		/// </summary>
		public IEnumerator DoPostScore()
		{
			
			CodeStage.AntiCheat.PlayerPrefsObscured.SetString(PlayerNameKey, GetWhiteStrippedName(m_NameText.Text));
			ShowMessageBox("Posting score to leaderboard...", false);
					
			// The score is read back from the text that ShowPostScore set, parsed as a float and
			// cast to int.
			m_HSController.postScore(m_NameText.Text,(int)(float.Parse(m_ScoreText.Text)),Game.Instance.m_CurrentMode);
			// Yielding the request suspends the coroutine until the request completes, so its
			// error can be inspected afterwards.
			yield return m_HSController.m_www;
			
			Game.Instance.PlayPaperSound();
			
			HideMessageBox();
			
			if(!String.IsNullOrEmpty(m_HSController.m_www.error))
			{
				Game.Instance.PlayErrorSound();
				yield return new WaitForSeconds(0.25f);
				ShowMessageBox("An error has occured. You may try again.", true);
				m_UIManager.blockInput=false;
				yield break;
			}
			
			Game.Instance.PlayGongSound();
			
			m_PostButton.SetActive(false);
			m_PostMessage.SetActive(true);
			
			m_UIManager.blockInput=false;
		}
		
		
		public void CancelClick()
		{	
			StartCoroutine(DoCancelClick());
		}
		
		public IEnumerator DoCancelClick()
		{
			Game.Instance.PlayButtonSound();
			
			Game.Instance.DoButtonScaleBump(m_ContinueButton, 1.0f);
		
			yield return new WaitForSeconds(MenuScript.ButtonWaitTime);
				
			DoCancel();
		}
		
		/// <summary>
		/// Makes the death screen dispatch CancelEvent when its reverse play ends, which leads to
		/// OnEvent. Music and rain volume fade to 0 over 0.8 s, and rain is switched off.
		/// </summary>
		public void DoCancel()
		{
			m_DeathScreen.EventToDispatch=CancelEvent;
			m_DeathScreen.gameObject.SetActive(true);
			m_DeathScreen.StartReverseSlow();
			
			iTween.AudioTo(Game.Instance.MainAudioSource.gameObject,iTween.Hash("volume",0,"time",0.8f,"easetype",iTween.EaseType.linear));
				
			iTween.AudioTo(Game.Instance.m_WeatherManager.m_RainManager.m_RainAudioSource.gameObject,iTween.Hash("volume",0,"time",0.8f,"easetype",iTween.EaseType.linear));
	
			Game.Instance.m_WeatherManager.m_RainManager.SetActive(false);
		}
		
		/// <summary>
		/// Removes leading and trailing whitespace only; for example, "  Bob " becomes "Bob".
		/// </summary>
		public string GetWhiteStrippedName(string PlayerName)
		{
			return PlayerName.Trim();
				
		}
		/// <summary>
		/// A name counts as valid once trimming leaves at least one character, so "   " is
		/// rejected.
		/// </summary>
		public bool IsValidPlayerName(string PlayerName)
		{
			string Result=GetWhiteStrippedName(PlayerName);
			
			
			if(Result.Length==0)
				return false;
	
			return true;
				
		}
		
		/// <summary>
		/// First resets the death screen's next dispatch to DeathScreenOverEvent. On confirm or
		/// cancel, an ad is shown only if AddSpacing has passed. Example: last ad at 100 s and
		/// event at 500 s gives 400 &lt; 600, so the player returns straight to the game. At 750 s
		/// the gap is 650, so the ad shows and LastAddTime becomes 750. When the ad ends,
		/// AddsOverEvent hides it and returns to the game.
		/// </summary>
		public override void OnEvent(DTEvent _event)
		{
			m_DeathScreen.EventToDispatch=DeathScreenOverEvent;
			
			
			if(_event.GetName()==ConfirmEvent || _event.GetName()==CancelEvent)
			{
					if( (Time.time - LastAddTime) < AddSpacing)
					{
							ReturnToGame();
							return;
					}
					
					LastAddTime=Time.time;
					
					m_ChartBoostInGameAdd.gameObject.SetActive(true);
					m_ChartBoostInGameAdd.Activate();
					
					
			}
			else if(_event.GetName()==AddsOverEvent)
			{
					m_ChartBoostInGameAdd.gameObject.SetActive(false);
					ReturnToGame();
			}
			else if(_event.GetName()==DeathScreenOverEvent)
			{
					// When the death screen finishes, this hides it and relays the event to this
					// component's own listeners.
					m_DeathScreen.gameObject.SetActive(false);
					DispatchEvent(DeathScreenOverEvent);
			}
			
		}
		
		/// <summary>
		/// Notifies listeners, restarts the death screen forward, and fades the music back to the
		/// saved volume over 0.25 s. If no volume was saved, the fade goes to 0.
		/// </summary>
		public void ReturnToGame()
		{
			DispatchEvent(DialogOverEvent);
			
			m_DeathScreen.StartRegular();
			
			iTween.AudioTo(Game.Instance.MainAudioSource.gameObject,iTween.Hash("volume",CodeStage.AntiCheat.PlayerPrefsObscured.GetFloat(Game.Instance.MusicVolumeKey, 0.0f),"time",0.25f,"easetype",iTween.EaseType.linear));
		}
		
		public void DisableVisibleObjects()
		{
			VisibleObjects.gameObject.SetActive(false);
		}
		public void EnableVisibleObjects()
		{
			VisibleObjects.gameObject.SetActive(true);
		}

		public void OnPostFacebook()
		{
			StartCoroutine(DoOnPostFacebook());
		}
		
		/// <summary>
		/// Blocks input and bumps the button before starting the Facebook score post.
		/// </summary>
		public IEnumerator DoOnPostFacebook()
		{	
			Game.Instance.PlayButtonSound();
			
			m_UIManager.blockInput=true;
			Game.Instance.DoButtonScaleBump(m_PostFacebookButton, 0.6f);
			yield return new WaitForSeconds(MenuScript.ButtonWaitTime);
			StartCoroutine(DoPostScoreOnFacebook());
		}
		
		/// <summary>
		/// With a valid session, posts the score message with a link and image, and the result
		/// arrives in OnFacebookPostHandler. Otherwise it subscribes to the login events and logs
		/// in with read permission. facebookLogin then requests publish permission, and a
		/// successful reauthorization reruns this coroutine.
		/// </summary>
		public IEnumerator DoPostScoreOnFacebook()
		{	
			m_eSocialAction=SocialAction.PostScore;
			ShowMessageBox("Posting score to facebook...", false);
			
			yield return new WaitForSeconds(0.5f);
			
			
			if(FacebookCombo.isSessionValid()){
				int iScore=(int)(float.Parse(m_ScoreText.Text));
				string szMessage="I've killed "+iScore+" ninjas in Ninja Yubi! Try it out! It's awesome!";
				Facebook.instance.postMessageWithLinkAndLinkToImage( szMessage, "https://www.facebook.com/NinjaYubi", "Ninja Yubi", "http://media.studio.example/ninjayubi/SocialPost.jpg", "", OnFacebookPostHandler );
				
			}
			else 
			{
				FacebookManager.sessionOpenedEvent += facebookLogin;
				FacebookManager.loginFailedEvent += facebookLoginFailed;
				FacebookCombo.loginWithReadPermissions(new string[] { "email"});
			}
		}
		
		public void OnFacebookPostHandler(string error, object result)
		{	
			StartCoroutine(DoFacebookPostHandler(error,result));
		}
		
		/// <summary>
		/// Shared result handler for Facebook score and like posts. On error it shows a message and
		/// unblocks input. On success it branches on m_eSocialAction.
		/// </summary>
		public IEnumerator DoFacebookPostHandler(string error, object result)
		{
			Game.Instance.PlayPaperSound();
			
			HideMessageBox();
			
			if(!string.IsNullOrEmpty(error) && error != string.Empty)
			{
				Game.Instance.PlayErrorSound();
				yield return new WaitForSeconds(0.25f);
				ShowMessageBox("An error has occured while posting on facebook.",true);
				m_UIManager.blockInput=false;
				yield break;
			}
			
			yield return new WaitForSeconds(0.25f);
			
			
			if(m_eSocialAction==SocialAction.Like)
			{
				// The reward is granted only while GotFacebookLikeReward is absent. Setting the
				// key and saving makes the 2500-point reward a one-time grant; the thank-you
				// message still shows on every like.
				if(!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey("GotFacebookLikeReward"))
				{
				Game.Instance.PlayBuySound();

				CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("GotFacebookLikeReward",1);
				
				Game.Instance.m_ScoreManager.AddToScore(2500.0f,1);
				Game.Instance.m_ScoreManager.SaveScore();
				CodeStage.AntiCheat.PlayerPrefsObscured.Save();
				}
				
				ShowMessageBox("Your facebook wall has been successfully updated with a Ninja Yubi message. Thank you for spreading the word!",true);
			}
			else
			{
				ShowMessageBox("Your score was successfully posted on your facebook wall.",true);	
			}

			m_UIManager.blockInput=false;
		}
		
		public void OnPostTwitter()
		{
			StartCoroutine(DoOnPostTwitter());
		}
		
		public IEnumerator DoOnPostTwitter()
		{	
			Game.Instance.PlayButtonSound();
			m_UIManager.blockInput=true;
			Game.Instance.DoButtonScaleBump(m_PostTwitterButton, 0.6f);
			yield return new WaitForSeconds(MenuScript.ButtonWaitTime);
				StartCoroutine(DoPostScoreOnTwitter());
				
		}
		
		/// <summary>
		/// Subscribes to the request finish and fail events before posting, so the result reaches
		/// DoRequestDidFinishEvent or DoRequestDidFailEvent. If not logged in, it shows the login
		/// dialog instead, and loginSucceeded reruns this coroutine.
		/// </summary>
		public IEnumerator DoPostScoreOnTwitter()
		{
			m_eSocialAction=SocialAction.PostScore;
			ShowMessageBox("Posting score on twitter...", false);
			
			yield return new WaitForSeconds(0.5f);
		
			if(TwitterCombo.isLoggedIn()){
				TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
				TwitterManager.requestDidFailEvent += requestDidFailEvent;
				int iScore=(int)(float.Parse(m_ScoreText.Text));
				string szMessage="I've killed "+iScore+" ninjas in Ninja Yubi! Try it out! It's awesome! http://www.studio.example/ninja-yubi.html";
				TwitterCombo.postStatusUpdate(szMessage);
			} else {
				TwitterManager.loginSucceededEvent += loginSucceeded;
				TwitterManager.loginFailedEvent += loginFailed;
				TwitterCombo.showLoginDialog();
			}
			
		}
		
		public void OnLikeFacebook()
		{
			StartCoroutine(DoOnLikeFacebook());
		}
		
		public IEnumerator DoOnLikeFacebook()
		{	
			Game.Instance.PlayButtonSound();
			
			m_UIManager.blockInput=true;
			Game.Instance.DoButtonScaleBump(m_LikeFacebookButton.gameObject, 0.6f);
			yield return new WaitForSeconds(MenuScript.ButtonWaitTime);
			StartCoroutine(DoLikeOnFacebook());

		}
		
		/// <summary>
		/// Same flow as DoPostScoreOnFacebook, but it marks the action as Like so the post handler
		/// grants the reward.
		/// </summary>
		public IEnumerator DoLikeOnFacebook()
		{	
			m_eSocialAction=SocialAction.Like;
			ShowMessageBox("Posting a Ninja Yubi message on your facebook wall...", false);
			
			yield return new WaitForSeconds(0.5f);
			
			
			if(FacebookCombo.isSessionValid()){
				
				string szMessage="I freaking love Ninja Yubi! Try it out! It's an awesome game!";
				Facebook.instance.postMessageWithLinkAndLinkToImage( szMessage, "https://www.facebook.com/NinjaYubi", "Ninja Yubi", "http://media.studio.example/ninjayubi/SocialPost.jpg", "", OnFacebookPostHandler );
				
			}
			else 
			{
				FacebookManager.sessionOpenedEvent += facebookLogin;
				FacebookManager.loginFailedEvent += facebookLoginFailed;
				FacebookCombo.loginWithReadPermissions(new string[] { "email"});
			}
		}
		
		
		public void OnLikeTwitter()
		{
			StartCoroutine(DoOnLikeTwitter());
		}
		
		public IEnumerator DoOnLikeTwitter()
		{	
			Game.Instance.PlayButtonSound();
			m_UIManager.blockInput=true;
			Game.Instance.DoButtonScaleBump(m_LikeTwitterButton.gameObject, 0.6f);
			yield return new WaitForSeconds(MenuScript.ButtonWaitTime);
				StartCoroutine(DoLikeOnTwitter());
				
		}
		
		/// <summary>
		/// Twitter counterpart of DoLikeOnFacebook. It marks Like so DoRequestDidFinishEvent grants
		/// the one-time reward.
		/// </summary>
		public IEnumerator DoLikeOnTwitter()
		{
			
			m_eSocialAction=SocialAction.Like;
			ShowMessageBox("Posting a Ninja Yubi message on your twitter...", false);
			
			yield return new WaitForSeconds(0.5f);
		
			if(TwitterCombo.isLoggedIn()){
				TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
				TwitterManager.requestDidFailEvent += requestDidFailEvent;
				string szMessage="I freaking love Ninja Yubi! Try it out! It's an awesome game! http://www.studio.example/ninja-yubi.html";
				TwitterCombo.postStatusUpdate(szMessage);
			} else {
				TwitterManager.loginSucceededEvent += loginSucceeded;
				TwitterManager.loginFailedEvent += loginFailed;
				TwitterCombo.showLoginDialog();
			}
			
		}
		
		public void OnLogoutFacebook()
		{
			StartCoroutine(DoOnLogoutFacebook());
		}
		
		
		/// <summary>
		/// Logs out after the button delay and unblocks input. No message box is involved.
		/// </summary>
		public IEnumerator DoOnLogoutFacebook()
		{	
			Game.Instance.PlayButtonSound();
			m_UIManager.blockInput=true;
			Game.Instance.DoButtonScaleBump(m_LogoutFacebookButton, 1.0f);
			
			yield return new WaitForSeconds(MenuScript.ButtonWaitTime);
			
			FacebookCombo.logout();
			
			m_UIManager.blockInput=false;
		}
		
		public void OnLogoutTwitter()
		{
			StartCoroutine(DoOnLogoutTwitter());
		}
		
		/// <summary>
		/// Twitter counterpart of DoOnLogoutFacebook.
		/// </summary>
		public IEnumerator DoOnLogoutTwitter()
		{	
			Game.Instance.PlayButtonSound();
			m_UIManager.blockInput=true;
			Game.Instance.DoButtonScaleBump(m_LogoutTwitterButton, 1.0f);
			
			yield return new WaitForSeconds(MenuScript.ButtonWaitTime);
			TwitterCombo.logout();
			m_UIManager.blockInput=false;
		}

		/// <summary>
		/// Unsubscribes both login handlers so they run once per login attempt, then asks for
		/// publish permission with the audience limited to the player only.
		/// </summary>
		public void facebookLogin() 
		{
			FacebookManager.sessionOpenedEvent -= facebookLogin;
			FacebookManager.loginFailedEvent -= facebookLoginFailed;
			// session is now valid, lets request extra permissions
			FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
			FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
			FacebookCombo.reauthorizeWithPublishPermissions( new string[] { "publish_actions", "publish_stream" }, FacebookSessionDefaultAudience.OnlyMe );
		}
		
		public void facebookLoginFailed(P31Error error) 
		{
			StartCoroutine(DoFacebookLoginFailed(error));
		}

		/// <summary>
		/// Unsubscribes the login handlers, replaces the progress box with an error box that has an
		/// OK button, and unblocks input.
		/// </summary>
		public IEnumerator DoFacebookLoginFailed(P31Error error) 
		{
			FacebookManager.sessionOpenedEvent -= facebookLogin;
			FacebookManager.loginFailedEvent -= facebookLoginFailed;

			Game.Instance.PlayPaperSound();
			
			HideMessageBox();

			Game.Instance.PlayErrorSound();
			yield return new WaitForSeconds(0.25f);
			ShowMessageBox("An error has occured during the login process.",true);
			m_UIManager.blockInput=false;
		}
		
		/// <summary>
		/// Unsubscribes both reauthorization handlers and restarts the pending flow, which now
		/// finds a valid session and posts.
		/// </summary>
		public void reauthorizationSucceededEvent() 
		{
			FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
			FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
			if(m_eSocialAction==SocialAction.PostScore)StartCoroutine(DoPostScoreOnFacebook());
			else StartCoroutine(DoLikeOnFacebook());
		}
		
		public void reauthorizationFailedEvent(P31Error error) 
		{
			StartCoroutine(DoReauthorizationFailedEvent(error));
		}
		
		/// <summary>
		/// Unsubscribes both reauthorization handlers, then shows the authorization error and
		/// unblocks input.
		/// </summary>
		public IEnumerator DoReauthorizationFailedEvent(P31Error error) 
		{
			FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
			FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;

			Game.Instance.PlayPaperSound();
			
			HideMessageBox();

			Game.Instance.PlayErrorSound();
			yield return new WaitForSeconds(0.25f);
			ShowMessageBox("An error has occured during the authorization process.",true);
			m_UIManager.blockInput=false;
			
		}
		
		public void requestDidFailEvent(string error) 
		{
			StartCoroutine(DoRequestDidFailEvent(error));
		}
		
		/// <summary>
		/// Both request handlers are removed before reporting, so a later post subscribes them
		/// afresh without stacking.
		/// </summary>
		public IEnumerator DoRequestDidFailEvent(string error) 
		{
			
			TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
			TwitterManager.requestDidFailEvent -= requestDidFailEvent;
			
			Game.Instance.PlayPaperSound();
			
			HideMessageBox();

			Game.Instance.PlayErrorSound();
			yield return new WaitForSeconds(0.25f);
			ShowMessageBox("An error has occured while posting on twitter.",true);
			m_UIManager.blockInput=false;
		}
		
		public void requestDidFinishEvent(object result) 
		{
			StartCoroutine(DoRequestDidFinishEvent(result));
		}
		
		/// <summary>
		/// Removes both request handlers, then mirrors DoFacebookPostHandler's success branch, with
		/// the one-time reward guarded by GotTwitterLikeReward.
		/// </summary>
		public IEnumerator DoRequestDidFinishEvent(object result) 
		{
			TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
			TwitterManager.requestDidFailEvent -= requestDidFailEvent;
			
			Game.Instance.PlayPaperSound();
			
			HideMessageBox();

			yield return new WaitForSeconds(0.25f);
			
			if(m_eSocialAction==SocialAction.Like)
			{
				// As with Facebook, the key is set and saved so the 2500 points are granted only
				// once.
				if(!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey("GotTwitterLikeReward"))
				{
				Game.Instance.PlayBuySound();
				
				CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("GotTwitterLikeReward",1);
				
				
				Game.Instance.m_ScoreManager.AddToScore(2500.0f,1);
				Game.Instance.m_ScoreManager.SaveScore();
				CodeStage.AntiCheat.PlayerPrefsObscured.Save();
				}
				
				
				ShowMessageBox("Your twitter has been successfully updated with a Ninja Yubi message. Thank you for spreading the word!",true);
			}
			else
			{
				ShowMessageBox("Your score was successfully posted on your twitter.",true);
			}
				
			
			m_UIManager.blockInput=false;
			

			
		}
		
		/// <summary>
		/// Removes the login handlers and restarts the pending Twitter flow, which now passes the
		/// isLoggedIn check.
		/// </summary>
		public void loginSucceeded(string username) 
		{
			TwitterManager.loginSucceededEvent -= loginSucceeded;
			TwitterManager.loginFailedEvent -= loginFailed;
			if(m_eSocialAction==SocialAction.PostScore)StartCoroutine(DoPostScoreOnTwitter());
			else StartCoroutine(DoLikeOnTwitter());
		}

		public void loginFailed(string error) 
		{
			StartCoroutine(DoLoginFailed(error));
		}
		
		/// <summary>
		/// Removes the login handlers, shows the login error and unblocks input.
		/// </summary>
		public IEnumerator DoLoginFailed(string error) 
		{
			TwitterManager.loginSucceededEvent -= loginSucceeded;
			TwitterManager.loginFailedEvent -= loginFailed;

			Game.Instance.PlayPaperSound();
			
			HideMessageBox();

			Game.Instance.PlayErrorSound();
			yield return new WaitForSeconds(0.25f);
			ShowMessageBox("An error has occured during the login process.",true);
			m_UIManager.blockInput=false;

		}
		
		/// <summary>
		/// With bOKButton true, the box shows an OK button for the player to dismiss it. With
		/// false, it shows the loading icon and waits for code to call HideMessageBox.
		/// </summary>
		public void ShowMessageBox(string szText,bool bOKButton)
		{	
			Game.Instance.PlayPaperSound();
			
			m_MessageBox.SetActive(true);
			m_MessageBoxText.Text=szText;
			m_MessageBoxButton.SetActive(bOKButton);
			m_MessageBoxLoadIcon.SetActive(!bOKButton);
		}
		public void HideMessageBox()
		{
			m_MessageBox.SetActive(false);
		}
		
		/// <summary>
		/// Dismisses the message box through its OK button, with the usual input block and button
		/// delay.
		/// </summary>
		public IEnumerator OnCloseMessage()
		{	
			m_UIManager.blockInput=true;
			Game.Instance.PlayButtonSound();
			Game.Instance.DoButtonScaleBump(m_MessageBoxButton, 1.0f);
			yield return new WaitForSeconds(MenuScript.ButtonWaitTime);
			
			Game.Instance.PlayPaperSound();
			HideMessageBox();

			m_UIManager.blockInput=false;
			
		}
		
		/// <summary>
		/// Dims the like buttons and reward labels to alpha 0.25 once their reward key exists,
		/// leaving them at 1 otherwise. The shared label stays at 1 only while both rewards are
		/// unclaimed. Example: with Facebook claimed and Twitter not, the Facebook items and the
		/// label drop to 0.25 and the Twitter items stay at 1. ShowPostScore calls this, so a claim
		/// shows up the next time the panel opens.
		/// </summary>
		public void UpdateLikeSection()
		{
			bool bCanGetFacebookReward=!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey("GotFacebookLikeReward");
			bool bCanGetTwitterReward=!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey("GotTwitterLikeReward");
			
			
			float Alpha=bCanGetFacebookReward?1.0f:0.25f;
			Color TempColor=m_LikeFacebookButton.Color;
			TempColor.a=Alpha;
			m_LikeFacebookButton.Color=TempColor;
			Alpha=bCanGetFacebookReward?1.0f:0.25f;
			TempColor=m_LikeFacebookReward.Color;
			TempColor.a=Alpha;
			m_LikeFacebookReward.Color=TempColor;
			
			Alpha=bCanGetTwitterReward?1.0f:0.25f;
			TempColor=m_LikeTwitterButton.Color;
			TempColor.a=Alpha;
			m_LikeTwitterButton.Color=TempColor;
			Alpha=bCanGetTwitterReward?1.0f:0.25f;
			TempColor=m_LikeTwitterReward.Color;
			TempColor.a=Alpha;
			m_LikeTwitterReward.Color=TempColor;

			
			Alpha= bCanGetFacebookReward && bCanGetTwitterReward ?1.0f:0.25f;
			TempColor=m_LikeLabel.Color;
			TempColor.a=Alpha;
			m_LikeLabel.Color=TempColor;
	
		}
}
