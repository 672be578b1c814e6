/*
 * Runs a ball-kicking game with a title screen and modes 1, 2 and 3, chosen by GameMode. Unity's
 * Start, FixedUpdate, Update and OnGUI callbacks share state through public fields. Update turns
 * presses into drags raycast into the scene, launches the ball on release, and judges goals and
 * misses from the ball's position by setting GoalState and Timer. FixedUpdate moves gk toward the
 * ball, counts Timer down to a ResetBall call, and counts ShotTimer down to a zero that Update
 * treats as a miss. OnGUI draws menus, banners and the pause dialog, and changes GameMode, Timer
 * and IsPaused from buttons; Timer -2 marks a screen that waits for a tap.
 */
using UnityEngine;

[System.Serializable]
public class SoccerGame : MonoBehaviour
{
	public Transform ball;
	public Transform gk;
	public Transform tap;
	public Transform doll;
	public float BallX,BallZ,KeeperVelocityX,KeeperMaxSpeed,DragStartX,DragStartZ;
	public float MoveX,MoveZ;
	/// <summary>
	/// These are static so BallKicker can read LastScreenX and LastScreenY; TouchX and TouchZ hold
	/// the latest raycast hit.
	/// </summary>
	public static float LastScreenX,LastScreenY,TouchX,TouchY,TouchZ;
	public float GoalY,DollMoveMagnitude;
	/// <summary>
	/// GoalState is 0 while a shot is live, 1 after a goal, 2 after a miss and -1 at game over.
	/// Timer and ShotTimer count physics steps, and negative values leave them idle.
	/// </summary>
	public int GoalState,ScreenWidth,ScreenHeight,IsDragging,BallsLeft,Score,HighScore,scoc,scop,GameMode,Timer,ShotTimer,AdCounter,Index,IsPaused,IsWindowsPhone;
	public Texture tit,bt,goal,miss,over,ck,pk,arr;
	public RaycastHit hit;
	public Vector3 PreviousDollPosition;
	public GUISkin skin;
	public AudioSource se1;
	public AudioSource se2;
	public AudioSource se3;
	public AudioSource se4;

	/// <summary>
	/// Read in pairs with DollZPositions by index. Start turns each pair into the world x and z of
	/// the matching object tagged doll.
	/// </summary>
	public UnityScript.Lang.Array DollXPositions = new UnityScript.Lang.Array(new object[]{0 , 60 , 30 , 60 , 90 , 40 , 80 , 20 , 100 , 60 , 40 , 80});
	public UnityScript.Lang.Array DollZPositions = new UnityScript.Lang.Array(new object[]{0 , 170 , 110 , 110 , 110 , 80 , 80 , 60 , 60 , 45 , 30 , 30});
	
	public void Start () {
		print(""+name);
		AdCounter =  PlayerPrefs.GetInt("cb",0);
		se1.volume=se2.volume=se3.volume=se4.volume=1;
		KeeperMaxSpeed=0.1f;
		TouchY=2;
		BallsLeft=3;
		ShotTimer=-1;
		// Because i indexes the twelve-entry tables, at most twelve objects may carry the doll
		// tag.
		GameObject[] dolls = GameObject.FindGameObjectsWithTag("doll");
		for (int i=0;i<dolls.Length;i++){
			Index=(int)DollXPositions[i];
			// Centres the table value on 60 and divides by 1.6: 30 becomes (30-60)/1.6 = -18.75.
			float dx=(Index-60)/1.6f;
			Vector3 position=dolls[i].transform.position; position.x=dx; dolls[i].transform.position=position;
			Index=(int)DollZPositions[i];
			// Depth is flipped around 100: 170 becomes (100-170)/1.6 = -43.75, and 30 becomes
			// 43.75.
			float dy=(100-Index)/1.6f;
			position=dolls[i].transform.position; position.z=dy; dolls[i].transform.position=position;	}

		ball.position = new Vector3(10, 0.7f, 32);
		// The ball rolls toward -x behind the title screen, where Update points the camera at it.
		ball.rigidbody.AddForce(new Vector3(-1,0,0),ForceMode.Impulse);
		tap.position = new Vector3(0,0,0);

		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			// Sign-in to the social service happens only on iPhone, and LogAuthentication receives
			// the result.
			Social.localUser.Authenticate (LogAuthentication);	}
		
		
		TapForTap.initialize("YOUR_TAPFORTAP_APP_ID");
		TapForTap.CreateAdView(TapForTapVerticalAlignment.Bottom, 
			TapForTapHorizontalAlignment.Center);
		CountPlay();
	}
	
	/// <summary>
	/// Counts plays in the "cb" pref. On reaching 3 it wraps to 0 and sets "ad" to 1: a stored 2
	/// becomes 3, which is saved as 0 with the flag set.
	/// </summary>
	public void CountPlay() {
		AdCounter++;
		if(AdCounter >= 3){ AdCounter=0; PlayerPrefs.SetInt("ad",1);}
		PlayerPrefs.SetInt("cb",AdCounter);
	}
	
	public void FixedUpdate () {
		// gk's x step is its gap to the ball, clamped to ±KeeperMaxSpeed, plus jitter in [-0.2,
		// 0.2]; with a max of 0.1 a step reaches at most 0.3.
		KeeperVelocityX = ball.transform.position.x - gk.transform.position.x;
		if(KeeperVelocityX>=KeeperMaxSpeed){ KeeperVelocityX=KeeperMaxSpeed;}
		if(KeeperVelocityX<=-KeeperMaxSpeed){ KeeperVelocityX=-KeeperMaxSpeed;}
		KeeperVelocityX += Random.Range(-0.2f,0.2f);
		
		if(GoalState==0)	{
			// Moves only while a shot is live, and skips any step that would take x to 5 or beyond
			// either side.
			if(Mathf.Abs(gk.transform.position.x+KeeperVelocityX)<5){
			Vector3 keeperPosition = gk.transform.position; keeperPosition.x=gk.transform.position.x + KeeperVelocityX; gk.transform.position = keeperPosition;	}	}
		
		// Counts down only positive values, so -1 (game over) and -2 (waiting screen) never
		// trigger ResetBall.
		if(Timer>0){
			Timer--;
			if(Timer==0){
				ResetBall();	}
		}
		// ShotTimer stops at 0, which Update counts as a miss.
		if(ShotTimer>0){ ShotTimer--;	}
	}
	
	public void ResetGame() {
		Score=0;
		KeeperMaxSpeed=0.1f;
		GoalState=0;
		BallsLeft=3;
		// Each mode loads its best score from its own pref key.
		if(GameMode==1){ HighScore = PlayerPrefs.GetInt("scoc",0);	}
		if(GameMode==2){ HighScore = PlayerPrefs.GetInt("scop",0);	}
	}
	
	/// <summary>
	/// Mode 1 rolls the ball in from x=32 with a random negative x and z velocity and allows 250
	/// steps to score. Mode 2 sets the ball at rest 2 units nearer the goal per point, at z 30 for
	/// score 0 and z 20 for score 5.
	/// </summary>
	public void ResetBall() {
		se4.Play();
		if(GameMode==1){
			GoalState=0;
			ShotTimer=250;
			gk.transform.position = new Vector3(0, 1.2f, 48);
			ball.transform.position = new Vector3(32, 0.7f, 50);
			ball.rigidbody.velocity =  new Vector3((Random.Range(-20,-30)), 0, (Random.Range(-5,-15)));
			ball.rigidbody.angularVelocity = Vector3.zero;}	
		else if(GameMode==2){
			GoalState=0;
			ShotTimer=-1;
			gk.transform.position = new Vector3(0, 1.2f, 48);
			ball.transform.position = new Vector3(Random.Range(-5,5), 0.7f, 30-Score*2);
			ball.rigidbody.velocity = Vector3.zero;
			ball.rigidbody.angularVelocity = Vector3.zero;}
		else if(GameMode==3){ GoalState=0; ball.transform.position = new Vector3(0, 1, 0); ball.rigidbody.velocity = Vector3.zero;}
	}
	
	public void OnKick() {
	
	}
	
	public void Update () {
		// On Windows Phone, Escape or Menu quits from the title and otherwise toggles pause. A
		// timeScale of 0 halts FixedUpdate and physics.
		if(Application.platform==RuntimePlatform.WP8Player) {
			IsWindowsPhone = 1;

			if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu)){
				if(GameMode==0){ Application.Quit();	}
				if(IsPaused==1){ Time.timeScale = 1;  IsPaused=0; return;		}
				IsPaused=1;
				Time.timeScale = 0;
			}
		}
		
		// While paused, all input and scoring are skipped, and only OnGUI's dialog reacts.
		if(IsPaused>0){	return;	}
		
		if(Input.GetMouseButtonDown(0)){
			// Mouse y counts from the bottom, so presses in the top tenth of the screen are
			// ignored.
			if(Input.mousePosition.y<ScreenHeight*0.9f){
				// A tap dismisses the waiting screen; Timer then runs from 150 down to ResetBall
				// while Update sweeps the camera.
				if(Timer==-2){
					if(GameMode==1){
						ball.rigidbody.velocity = Vector3.zero;
						ball.rigidbody.angularVelocity = Vector3.zero;
						ball.transform.position = new Vector3(32, 0.7f, 50);}
					Timer=150;
					return;
				}else{
					IsDragging=1;		TouchY=2;
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					// The hit point starts the drag: DragStart anchors the kick, and LastScreen
					// feeds BallKicker.
					if (Physics.Raycast(ray, out hit, 100)) {
						TouchX=hit.point.x;
						TouchZ=hit.point.z;
						MoveX=TouchX;
						MoveZ=TouchZ;
						LastScreenX=Input.mousePosition.x;
						LastScreenY=Input.mousePosition.y;
						if(GameMode==1 || GameMode==2){	        DragStartX=TouchX;	DragStartZ=TouchZ;	}
					}
				}
			}
		}
		
		if(Input.GetMouseButtonUp(0)){
			if(Input.mousePosition.y<ScreenHeight*0.9f){
				// A kick happens only when Timer is 0, that is, when no countdown is running.
				if(Timer==0){
					print("up");
					TouchY=2;
					IsDragging=0;
					if(GameMode==1 || GameMode==2){
						if(GameMode==2){ShotTimer=250;}
						// Velocity is three times the world drag plus a fixed upward 6; a drag of
						// 2 units toward +z gives (0, 6, 6).
						ball.rigidbody.velocity = new Vector3((TouchX-DragStartX)*3, 6, (TouchZ-DragStartZ)*3);
					} }
			}
		}
		
		if(IsDragging>0){
		        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 100)) {
				// In modes 1 and 2 the hit point and tap marker follow the pointer, and the hit
				// point is the kick's end point.
				if(GameMode==1 || GameMode==2){
					TouchX=hit.point.x;
					TouchZ=hit.point.z;
					tap.position = new Vector3(TouchX,TouchY,TouchZ);
					LastScreenX=Input.mousePosition.x;	LastScreenY=Input.mousePosition.y;
				}else if(GameMode==3){
					
				GameObject[] dolls = GameObject.FindGameObjectsWithTag("doll");
				for (int i=0;i<dolls.Length;i++){
					// In mode 3 every doll shifts by the hit point's change since the last frame.
					Vector3 position=dolls[i].transform.position; position.x=dolls[i].transform.position.x+(hit.point.x-TouchX)/1; dolls[i].transform.position=position;
					position=dolls[i].transform.position; position.z=dolls[i].transform.position.z+(hit.point.z-TouchZ)/1; dolls[i].transform.position=position;
				
		// dolls[0]'s movement sets DollMoveMagnitude, saved as "mag". Dolls turn to face the
		// movement only above 0.01, so LookRotation is never given a near-zero vector.
		Vector3 movement = dolls[0].transform.position - PreviousDollPosition;DollMoveMagnitude=movement.magnitude;PlayerPrefs.SetFloat("mag",DollMoveMagnitude);
		if(DollMoveMagnitude>0.01f){dolls[i].transform.rotation = Quaternion.LookRotation(movement); }
					}
				// Stored so the next frame measures its change from here.
				PreviousDollPosition=dolls[0].transform.position;
				TouchX=hit.point.x;
				TouchZ=hit.point.z;
				}
			}
		}

		// The goal box is |x| < 5.2, y < 4 and 50 ≤ z ≤ 55.5. GoalState 0 ensures each shot scores
		// once, and each goal speeds gk's limit by 0.1.
		if(Mathf.Abs(ball.position.x)<5.2f){
		if(ball.position.y<4){
		if(ball.position.z>=50){
		if(ball.position.z<=55.5f){
		if(GoalState==0)	{	
			GoalState=1;
			Timer=100;
			++Score;
			KeeperMaxSpeed+=0.1f;
			se1.Play();
		}	}	}	}	}
		
		// A miss is the ball leaving z 0–60 or |x| 40, or ShotTimer reaching 0. With three balls,
		// the fourth miss takes BallsLeft to -1 and ends the game.
		if(ball.position.z<0 || ball.position.z>60 || ball.position.x>40 || ball.position.x<-40 || ShotTimer==0){
			if(GoalState==0)	{
				GoalState=2;
				Timer=100;
				--BallsLeft;
				if(BallsLeft<0){
					// Timer -1 halts the FixedUpdate countdown so no ResetBall follows, and
					// GoalState -1 brings up the game-over panel.
					Timer=-1;
					ShotTimer=-1;
					GoalState=-1;
					se3.Play();
					// A new best is saved under the mode's key and, on iPhone, reported to that
					// mode's leaderboard.
					if(HighScore<Score){
						HighScore=Score;
						if(GameMode==1){PlayerPrefs.SetInt("scoc",Score);}
						if(GameMode==2){PlayerPrefs.SetInt("scop",Score);}
						if(Application.platform==RuntimePlatform.IPhonePlayer) {
							if(GameMode==1){Social.ReportScore(Score, "socc", null);}
							if(GameMode==2){Social.ReportScore(Score, "socp", null);}
						}
					}
					CountPlay();
				}else{
					se2.Play();	}	}	}
		
		if(Timer>100){
			// Over Timer 150 to 101 the camera glides from z -10 to z 14.5.
			Camera.main.transform.position = new Vector3(0, 14, 65 - Timer/2.0f);	}
		else if(GameMode==2){ Camera.main.transform.position = new Vector3(0, 14, 20-Score*2);	}
		else if(GameMode==0)	{ Camera.main.transform.position = new Vector3(0, 50, -50);	Camera.main.transform.LookAt(ball.position);}
		else if(GameMode==3){	}
		else {  Camera.main.transform.position = new Vector3(0, 14, 15);	}
		
	}
	
	
	public void OnGUI() {
		GUI.skin = skin;
		
		// Update's top-strip filter uses this cached screen size.
		ScreenWidth=Screen.width;
		ScreenHeight=Screen.height;
		
		if(IsPaused==1){
			GUI.Box (new Rect (ScreenWidth*0.2f,ScreenHeight*0.3f,ScreenWidth*0.6f,ScreenHeight*0.15f),"Quit game ?");
			// Yes returns to the title and No resumes; both restore timeScale.
			if(GUI.Button(new Rect(ScreenWidth*0.2f,ScreenHeight*0.5f,ScreenWidth*0.3f,ScreenHeight*0.1f),"Yes")){IsPaused=0;GameMode=0;	Time.timeScale = 1;}
			if(GUI.Button(new Rect(ScreenWidth*0.5f,ScreenHeight*0.5f,ScreenWidth*0.3f,ScreenHeight*0.1f),"No")){	IsPaused=0;	Time.timeScale = 1;}
}else{		
		if(GameMode==0){
			GUI.DrawTexture (new Rect (ScreenWidth*0.25f,ScreenHeight*0.18f,ScreenWidth*0.5f,ScreenHeight*0.3f), tit);
		
		// Each mode button sets Timer -2 so its instruction texture shows until a tap.
		if(GUI.Button(new Rect(ScreenWidth*0.3f,ScreenHeight*0.5f,ScreenWidth*0.4f,ScreenHeight*0.14f),"Corner Kick")){	GameMode=1;
			Timer=-2;ShotTimer=-1;	ResetGame();
			ball.transform.position = new Vector3(0, 0.7f, 0);
			Camera.main.transform.position = new Vector3(0, 14, 15);
			Camera.main.transform.rotation = Quaternion.Euler(30,0,0);	
			}
		
		if(GUI.Button(new Rect(ScreenWidth*0.3f,ScreenHeight*0.65f,ScreenWidth*0.4f,ScreenHeight*0.14f),"Penalty Kick")){ GameMode=2;
			Timer=-2;ShotTimer=-1;	ResetGame();	ball.rigidbody.velocity = ball.rigidbody.angularVelocity = Vector3.zero;
			ball.transform.position = new Vector3(0, 0.7f, 10);
			Camera.main.transform.position = new Vector3(0, 14, 10);
			Camera.main.transform.rotation = Quaternion.Euler(30,0,0);}
		
		
			if(Application.platform==RuntimePlatform.IPhonePlayer) {
				if(GUI.Button(new Rect(ScreenWidth*0.3f,ScreenHeight*0.8f,ScreenWidth*0.4f,ScreenHeight*0.08f),"Game Center")){
		        	Social.ShowLeaderboardUI();
       			}
            }
		
		
		}else if(Timer==-2){
			if(GameMode==1){	GUI.DrawTexture (new Rect (ScreenWidth*0.2f,ScreenHeight*0.15f,ScreenWidth*0.6f,ScreenHeight*0.8f), ck);	}
			if(GameMode==2){	GUI.DrawTexture (new Rect (ScreenWidth*0.2f,ScreenHeight*0.15f,ScreenWidth*0.6f,ScreenHeight*0.8f), pk);	}
			
		}else{
		
			float t = Time.time %0.2f;
			if(GoalState==1){
				// t cycles from 0 to 0.2, so the banner pulses. Shifting left by t/2 while
				// widening by t keeps it centred: at t=0.1 it spans 0.15 to 0.85 of the width.
				GUI.DrawTexture (new Rect (ScreenWidth*(0.2f-t/2),ScreenHeight*0.4f,ScreenWidth*(0.6f+t),ScreenHeight*0.1f+t), goal);	}
			t = Time.time %0.5f;
			if(GoalState==2){
				GUI.DrawTexture (new Rect (ScreenWidth*0.2f,ScreenHeight*(0.4f+t/5),ScreenWidth*0.6f,ScreenHeight*0.1f), miss);	}
			
			if(GoalState==-1){
				GUI.DrawTexture (new Rect (ScreenWidth*0.2f,ScreenHeight*(0.2f+t/10),ScreenWidth*0.6f,ScreenHeight*0.1f), over);
				GUI.Box (new Rect (ScreenWidth*0.2f,ScreenHeight*0.4f,ScreenWidth*0.6f,ScreenHeight*0.1f),"Score "+Score+"     Best "+HighScore);
				
				// ResetBall lays out the shot, and Timer -2 shows the instructions again before
				// play.
				if(GUI.Button(new Rect(ScreenWidth*0.2f,ScreenHeight*0.6f,ScreenWidth*0.6f,ScreenHeight*0.08f),"Retry")){	Timer=-2;	ResetGame();		ResetBall();	ShotTimer=-1;	ball.rigidbody.velocity = Vector3.zero;}
				if(GUI.Button(new Rect(ScreenWidth*0.2f,ScreenHeight*0.8f,ScreenWidth*0.6f,ScreenHeight*0.08f),"Share on twitter")){
							if(Application.platform==RuntimePlatform.IPhonePlayer) {
							   // On iPhone the score is stored under "tw"; other platforms open a
							   // web compose page.
							   PlayerPrefs.SetInt("tw",Score); 
							}else{Application.OpenURL("https://mobile.twitter.com/compose/tweet?status=I scored "+Score+"pts in SmartPhone game Tiny Soccer 3D.Try it -> http://tiny-soccer.example/sc.php"); }	}
				// Returning to the title counts as a play.
				if(GUI.Button(new Rect(ScreenWidth*0.2f,ScreenHeight*0.9f,ScreenWidth*0.6f,ScreenHeight*0.08f),"TITLE")){	ResetGame();	CountPlay();	GoalState=0;	GameMode=0;		}
			}
		
			GUI.Label (new Rect (ScreenWidth*0.7f,ScreenHeight*0.15f,ScreenWidth*0.3f,ScreenHeight*0.1f),"Score "+Score);
			
			// One icon is drawn per remaining ball, so none show once BallsLeft is negative.
			for(int i=0;i<BallsLeft;i++){
				GUI.Label (new Rect (i*ScreenWidth*0.1f,ScreenHeight*0.15f,ScreenWidth*0.1f,ScreenHeight*0.1f), bt);	}
				
			
			// This on-screen button pauses the game the same way the Escape key does.
			if(GUI.Button(new Rect(0,ScreenHeight-100,100,100), arr)){
				IsPaused=1;
				Time.timeScale = 0;
			}
			
		}	}	}
	
	internal void LogAuthentication(bool success) {
		if (success) {
			Debug.Log ("Authentication successful");
			string yazi = "Username: " + Social.localUser.userName + "\nUser ID: " + Social.localUser.id + 
			"\nIsUnderage: " + Social.localUser.underage;
			Debug.Log (yazi);
		}
		else
			Debug.Log ("Authentication failed");
	}
}
