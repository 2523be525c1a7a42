/*
 * Handles the Facebook plugin events and runs the share-for-reward flow. Handlers are attached in
 * OnEnable and detached in OnDisable, so they fire only while the component is enabled. When
 * Logining is true, an opened session calls RequestPublishPermision. That method posts at once if
 * publish_actions is already granted. Otherwise it asks for that permission and posts from
 * reauthorizationSucceededEvent. ShareWithLevel builds the message from StageManager's current
 * stage, and completionHandler shows the outcome and adds 100 coins on success. Most other
 * handlers only log.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class FacebookConnection : MonoBehaviour
{

	/// <summary>
	/// Set in Awake, so GetInstance returns null until some object holding this component has
	/// awoken.
	/// </summary>
	private static FacebookConnection _instance;
	/// <summary>
	/// Marks a login started for sharing. sessionOpenedEvent and loginFailedEvent act only while it
	/// is true and then clear it, so a later session event does not start another share.
	/// </summary>
	private bool _logining;

	void Awake(){
		_instance = this;
	}

	public static FacebookConnection GetInstance(){
		return _instance;
	}

	/// <summary>
	/// Each += here needs a matching -= in OnDisable; otherwise the static events keep calling a
	/// disabled or destroyed object.
	/// </summary>
	void OnEnable()
	{
		// Listen to all Facebook events
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedEvent;
		FacebookManager.dialogFailedEvent += dialogFailedEvent;
		FacebookManager.graphRequestCompletedEvent += graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent += facebookCustomRequestFailed;
		FacebookManager.restRequestCompletedEvent += restRequestCompletedEvent;
		FacebookManager.restRequestFailedEvent += restRequestFailedEvent;
		FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;
		
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
		FacebookManager.shareDialogFailedEvent += shareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent;
	}

	void OnDisable()
	{
		// Remove all event handlers
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedEvent;
		FacebookManager.dialogFailedEvent -= dialogFailedEvent;
		FacebookManager.graphRequestCompletedEvent -= graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent -= facebookCustomRequestFailed;

		FacebookManager.restRequestCompletedEvent -= restRequestCompletedEvent;
		FacebookManager.restRequestFailedEvent -= restRequestFailedEvent;
		FacebookManager.facebookComposerCompletedEvent -= facebookComposerCompletedEvent;

		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
		FacebookManager.shareDialogFailedEvent -= shareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
	}

	private void facebookLogin()
	{
		Debug.Log( "Successfully logged in to Facebook" );
		if(_logining){
			RequestPublishPermision();
			_logining = false;
		}
	}

	/// <summary>
	/// The warning appears only for a login this class started; other failures are just logged.
	/// </summary>
	private void loginFailedEvent( string error )
	{
		Debug.Log( "Facebook login failed: " + error );
		if(_logining){
			MessageWindow.GetInstance().ShowWarning("Facebook login failed!");
			_logining = false;

		}

	}

	private void sessionOpenedEvent()
	{
		Debug.Log( "Successfully logged in to Facebook" );
		if(_logining){
			// The flag is cleared even when reauthorization is requested, so the share then
			// depends only on reauthorizationSucceededEvent.
			RequestPublishPermision();
			_logining = false;
		}
	}
	
	public bool Logining
	{
		get { return _logining; }
		set { _logining = value; }
	}


	
	#region Dialog


	private void dialogCompletedEvent( string url )
	{
		Debug.Log( "dialogCompletedEvent: " + url );
	}


	private void dialogFailedEvent( string error )
	{
		Debug.Log( "dialogFailedEvent: " + error );
	}

	private void facebokDialogCompleted()
	{
		Debug.Log( "facebokDialogCompleted" );
	}
	
	#endregion
	
	
	#region Graph API

	private void graphRequestCompletedEvent( object obj )
	{
		Debug.Log( "graphRequestCompletedEvent" );
		Prime31.Utils.logObject( obj );
	}
	

	private void facebookCustomRequestFailed( string error )
	{
		Debug.Log( "facebookCustomRequestFailed failed: " + error );
	}
	
	#endregion
	
	
	#region Rest API

	private void restRequestCompletedEvent( object obj )
	{
		Debug.Log( "restRequestCompletedEvent" );
		Prime31.Utils.logObject( obj );
	}
	
	
	private void restRequestFailedEvent( string error )
	{
		Debug.Log( "restRequestFailedEvent failed: " + error );
	}

	#endregion

	private void facebookComposerCompletedEvent( bool didSucceed )
	{
		Debug.Log( "facebookComposerCompletedEvent did succeed: " + didSucceed );
	}

	#region Reauthorization

	/// <summary>
	/// Logs every current session permission. With publish_actions it shares directly. Without it,
	/// it requests only that permission with the OnlyMe audience, and the result arrives through
	/// the reauthorization events.
	/// </summary>
	public void RequestPublishPermision(){
		Debug.Log("RequestPublishPermision  enter");

		List<object> permission = FacebookBinding.getSessionPermissions(); 

		for (int i = 0; i < permission.Count; i++ ){
			Debug.Log("RequestPublishPermision  permission: +"+permission[i].ToString());
		}
		if(permission.Contains("publish_actions")){
			Debug.Log("RequestPublishPermision  have publish_actions");
			ShareWithLevel(StageManager.GetInstance().CurrentStage);
		}else{
			Debug.Log("RequestPublishPermision  do not have publish_actions");

			var permissions = new string[] { "publish_actions" };
			FacebookBinding.reauthorizeWithPublishPermissions( permissions, FacebookSessionDefaultAudience.OnlyMe );
		}

	}

	
	private void reauthorizationSucceededEvent()
	{
		Debug.Log( "reauthorizationSucceededEvent" );
		ShareWithLevel(StageManager.GetInstance().CurrentStage);
	}
	
	
	private void reauthorizationFailedEvent( string error )
	{
		Debug.Log( "reauthorizationFailedEvent: " + error );
		MessageWindow.GetInstance().ShowWarning("Facebook request publish permissions failed!");
	}

	#endregion


	#region Share Dialog

	/// <summary>
	/// Maps a 1-based level to chapter-stage with five stages per chapter. Level 7 gives (6/5)+1 =
	/// 2 and 7%5 = 2, so "2-2". Level 10 gives 2 and 0, and the 0 becomes 5, so "2-5".
	/// </summary>
	public void ShareWithLevel(int level){
		Debug.Log("ShareWithLevel  enter");
		int clevel = (level - 1)/5 + 1;
		int slevel = level%5;
		if(slevel == 0)
			slevel = 5;
		string message ="I have just defeated Level " + clevel+"-"+ slevel +" in game \"Treasure Quest - Jewels Quest in Egypt - Jewels Digging into the deep\". It is really funny and challenge.";
		
		// The result of this post comes back to completionHandler, not to the share dialog events.
		Facebook.instance.postMessageWithLinkAndLinkToImage( message, 
		                                                  "https://itunes.apple.com/app/idYOUR_APP_ID", 
		                                                  "<<==Click to download on your iPhone, iPad or iPod touch." , 
		                                                  "https://images.example/share-icon.png",
		                                                  "Treasure Quest - Jewels Quest in Egypt - Jewels Digging into the deep",
		                                                  completionHandler );
	}
	
	/// <summary>
	/// Any non-null error, cancellation included, shows a failure warning. Otherwise 100 coins are
	/// added each time a post succeeds.
	/// </summary>
	private void completionHandler( string error, object result )
	{
		// error will be non-null if there was an error or post was cancelled
		if( error != null )
		{
			MessageWindow.GetInstance().ShowWarning("Facebook share failed!");
			Debug.LogError( error );
		}
		else
		{
			ResultLogger.logObject( result );
			MessageWindow.GetInstance().ShowWarning("Thank you! Facebook share succeed! Reward 100 coins!");
			UserManager.GetInstance().AddCorns(100);
		}
	}
				
	private void shareDialogFailedEvent( string error )
	{
		Debug.Log( "shareDialogFailedEvent: " + error );
	}
	
	
	private void shareDialogSucceededEvent( Dictionary<string,object> dict )
	{
		Debug.Log( "shareDialogSucceededEvent" );
		Prime31.Utils.logObject( dict );
	}
	
	#endregion
}
