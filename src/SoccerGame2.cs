/*
 * Runs a penalty-kick game loop. Update turns presses and drags into world points through camera
 * raycasts, moving the tap object (modes 1 and 2) or the first doll (mode 3), then checks the
 * ball's position for a goal or a miss. FixedUpdate steers the goalkeeper toward the ball and
 * counts down StateTimer and ShotTimer; when StateTimer reaches zero, PlayNextSound sets up the
 * next shot. OnGUI draws the score and the game-over buttons and caches the screen size that
 * Update reads, while PlayerPrefs keeps best scores and a play counter.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class SoccerGame2 : MonoBehaviour
{
	public Transform ball;
	public Transform Goalkeeper;
	public Transform tap;
	public Transform doll;
	public float BallX;
	public float BallZ;
	public float KeeperOffsetX;
	public float KeeperMaxSpeed;
	public float DragStartX;
	public float DragStartZ;
	public float PressWorldX;
	public float PressWorldZ;
	[NonSerialized]
	public static float LastMouseX;
	[NonSerialized]
	public static float LastMouseY;
	[NonSerialized]
	public static float TouchWorldX;
	[NonSerialized]
	public static float TouchHeight;
	[NonSerialized]
	public static float TouchWorldZ;
	public float GroundY;
	public float DragDistance;
	/// <summary>
	/// 0 while a shot is live, 1 after a goal, 2 after a miss, -1 at game over; Update only checks
	/// for a goal or a miss at 0.
	/// </summary>
	public int GameState;
	public int ScreenWidth;
	public int ScreenHeight;
	public int TouchDown;
	public int BallsLeft;
	public int Score;
	public int HighScore;
	public int ClassicScore;
	public int PracticeScore;
	/// <summary>
	/// 0 shows the title, 1 and 2 steer the tap object (2 also arms ShotTimer on release), and 3
	/// drags the first doll; Start sets 3.
	/// </summary>
	public int GameMode;
	/// <summary>
	/// While positive, it drops by one each fixed step and PlayNextSound runs when it hits 0; at -1
	/// it stays stopped, and at -2 the next press sets it to 150 instead of starting a drag.
	/// </summary>
	public int StateTimer;
	/// <summary>
	/// Counts down to 0 and stays there; Update counts 0 as a miss, and -1 leaves it idle.
	/// </summary>
	public int ShotTimer;
	public int AdCounter;
	public int Index;
	public Texture TitleTexture;
	public Texture BallIcon;
	public Texture goal;
	public Texture miss;
	public Texture over;
	public Texture ClassicTexture;
	public Texture PracticeTexture;
	public RaycastHit hit;
	public Vector3 PreviousDollPosition;
	public GameObject[] Dolls;
	public GUISkin skin;
	public AudioSource MissSound;
	public AudioSource GoalSound;
	public AudioSource GameOverSound;
	public AudioSource NextSound;
	public UnityScript.Lang.Array DollXPositions;
	public UnityScript.Lang.Array DollZPositions;

	public SoccerGame2()
	{
	    // Twelve layout entries paired by index; Start turns entry i into the position of the i-th
	    // doll found.
	    this.DollXPositions = new UnityScript.Lang.Array(new object[]{0, 60, 30, 60, 90, 40, 80, 20, 100, 60, 40, 80});
	    this.DollZPositions = new UnityScript.Lang.Array(new object[]{0, 170, 110, 110, 110, 80, 80, 60, 60, 45, 30, 30});
	}

	public virtual void Start()
	{
	    MonoBehaviour.print(RuntimeServices.op_Addition(string.Empty, this.name));
	    Dolls = new GameObject[20];
	    AdCounter = PlayerPrefs.GetInt("cb", 0);
	    MissSound.volume = GoalSound.volume = GameOverSound.volume = NextSound.volume = 0;
	    KeeperMaxSpeed = 0.1f;
	    TouchHeight = 2;
	    BallsLeft = 3;
	    ShotTimer = -1;
	    GameMode = 3;
	    GameObject[] dolls = GameObject.FindGameObjectsWithTag("doll");
	    // Entry 0 (0, 0) gives x = (0 - 60) / 1.6 = -37.5 and z = (100 - 0) / 1.6 = 62.5, and
	    // entry 1 (60, 170) gives x = 0 and z = -43.75; each doll keeps its height.
	    for (int dollIndex = 0; dollIndex < dolls.Length; dollIndex++)
	    {
	        Index = RuntimeServices.UnboxInt32(DollXPositions[dollIndex]);
	        float x = (Index - 60f) / 1.6f;
	        Vector3 position = dolls[dollIndex].transform.position;
	        position.x = x;
	        dolls[dollIndex].transform.position = position;
	        Index = RuntimeServices.UnboxInt32(DollZPositions[dollIndex]);
	        float z = (100f - Index) / 1.6f;
	        Vector3 position2 = dolls[dollIndex].transform.position;
	        position2.z = z;
	        dolls[dollIndex].transform.position = position2;
	    }
	    dolls = GameObject.FindGameObjectsWithTag("doll");
	    for (int dollIndex = 0; dollIndex < dolls.Length; dollIndex++) Dolls[dollIndex] = dolls[dollIndex];
	    ball.position = new Vector3(10, 2, 32);
	    ball.GetComponent<Rigidbody>().AddForce(new Vector3(-1, 0, 0), ForceMode.Impulse);
	    tap.position = new Vector3(0, 0, 0);
	    if (Application.platform == RuntimePlatform.IPhonePlayer) Social.localUser.Authenticate(OnAuthenticated);
	    CountPlay();
	}

	/// <summary>
	/// Every third call resets the count to 0 and sets the "ad" key to 1 (a stored 2 becomes 3,
	/// then 0); the count is saved each time, so it carries across sessions.
	/// </summary>
	public virtual void CountPlay()
	{
	    AdCounter++;
	    if (AdCounter >= 3)
	    {
	        AdCounter = 0;
	        PlayerPrefs.SetInt("ad", 1);
	    }
	    PlayerPrefs.SetInt("cb", AdCounter);
	}

	public virtual void FixedUpdate()
	{
	    // Steps the keeper toward the ball's x by at most KeeperMaxSpeed, then adds up to ±0.2 of
	    // noise, so at speed 0.1 a step ranges from -0.3 to 0.3.
	    KeeperOffsetX = ball.transform.position.x - Goalkeeper.transform.position.x;
	    if (!(KeeperOffsetX <= KeeperMaxSpeed)) KeeperOffsetX = KeeperMaxSpeed;
	    if (!(KeeperOffsetX >= -KeeperMaxSpeed)) KeeperOffsetX = -KeeperMaxSpeed;
	    KeeperOffsetX += UnityEngine.Random.Range(-0.2f, 0.2f);
	    // The keeper moves only while a shot is live and only if its new x stays strictly between
	    // -5 and 5.
	    if (GameState == 0) if (!(Mathf.Abs(Goalkeeper.transform.position.x + KeeperOffsetX) >= 5))
	        {
	            float x = Goalkeeper.transform.position.x + KeeperOffsetX;
	            Vector3 position = Goalkeeper.transform.position;
	            position.x = x;
	            Goalkeeper.transform.position = position;
	        }
	    // At Unity's default 0.02 s fixed step, 100 ticks are 2 seconds before the ball is reset.
	    if (StateTimer > 0)
	    {
	        StateTimer--;
	        if (StateTimer == 0) this.PlayNextSound();
	    }
	    if (ShotTimer > 0) ShotTimer--;
	}

	public virtual void ResetRound()
	{
	    Score = 0;
	    KeeperMaxSpeed = 0.1f;
	    GameState = 0;
	    BallsLeft = 3;
	    if (GameMode == 1) HighScore = PlayerPrefs.GetInt("scoc", 0);
	    if (GameMode == 2) HighScore = PlayerPrefs.GetInt("scop", 0);
	}

	/// <summary>
	/// Starts the next shot: GameState 0 re-enables the goal and miss checks, and the ball is put
	/// at rest at (0, 1, 0).
	/// </summary>
	public virtual void PlayNextSound()
	{
	    NextSound.Play();
	    GameState = 0;
	    ball.position = new Vector3(0, 1, 0);
	    ball.GetComponent<Rigidbody>().velocity = ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	}

	public virtual void Kick()
	{
	}

	public virtual void Update()
	{
	    Ray ray;
	    // Presses in the top tenth of the screen are ignored; ScreenHeight comes from OnGUI and is
	    // 0 until OnGUI first runs, so presses are skipped until then.
	    if (Input.GetMouseButtonDown(0)) if (!(Input.mousePosition.y >= ScreenHeight * 0.9f))
	        {
	            // A press here only starts the 150-tick countdown and returns, so it never begins
	            // a drag.
	            if (StateTimer == -2)
	            {
	                StateTimer = 150;
	                return;
	            }
	            TouchDown = 1;
	            TouchHeight = 2f;
	            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	            if (Physics.Raycast(ray, out hit, 100))
	            {
	                TouchWorldX = hit.point.x;
	                TouchWorldZ = hit.point.z;
	                PressWorldX = TouchWorldX;
	                PressWorldZ = TouchWorldZ;
	                LastMouseX = Input.mousePosition.x;
	                LastMouseY = Input.mousePosition.y;
	                if (GameMode == 1 || GameMode == 2)
	                {
	                    DragStartX = TouchWorldX;
	                    DragStartZ = TouchWorldZ;
	                }
	            }
	        }
	    if (Input.GetMouseButtonUp(0)) if (!(Input.mousePosition.y >= ScreenHeight * 0.9f))
	        {
	            TouchHeight = 2;
	            TouchDown = 0;
	            // In mode 2, a release gives the shot 250 fixed ticks before ShotTimer reaching 0
	            // counts as a miss.
	            if (GameMode == 1 || GameMode == 2) if (GameMode == 2) ShotTimer = 250;
	        }
	    if (TouchDown > 0)
	    {
	        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	        // The else belongs to the mode test, so the mode 3 drag also runs only when the ray
	        // hits within 100 units.
	        if (Physics.Raycast(ray, out hit, 100)) if (GameMode == 1 || GameMode == 2)
	            {
	                TouchWorldX = hit.point.x;
	                TouchWorldZ = hit.point.z;
	                tap.position = new Vector3(TouchWorldX, TouchHeight, TouchWorldZ);
	                LastMouseX = Input.mousePosition.x;
	                LastMouseY = Input.mousePosition.y;
	            }
	            else if (GameMode == 3)
	            {
	                for (int dollIndex = 0; dollIndex < 1; dollIndex++)
	                {
	                    // Moves the doll by the change in hit point since the last frame, so it
	                    // follows the finger by deltas rather than jumping to it.
	                    float x = Dolls[dollIndex].transform.position.x + (hit.point.x - TouchWorldX) / 1;
	                    Vector3 position = Dolls[dollIndex].transform.position;
	                    position.x = x;
	                    Dolls[dollIndex].transform.position = position;
	                    float z = Dolls[dollIndex].transform.position.z + (hit.point.z - TouchWorldZ) / 1;
	                    Vector3 position2 = Dolls[dollIndex].transform.position;
	                    position2.z = z;
	                    Dolls[dollIndex].transform.position = position2;
	                    Vector3 movement = Dolls[0].transform.position - PreviousDollPosition;
	                    DragDistance = movement.magnitude;
	                    PlayerPrefs.SetFloat("mag", DragDistance);
	                    // Turns the doll to face its movement only when it moved more than 0.01,
	                    // since a near-zero vector gives LookRotation no direction.
	                    if (!(DragDistance <= 0.01f)) Dolls[dollIndex].transform.rotation = Quaternion.LookRotation(movement);
	                }
	                PreviousDollPosition = Dolls[0].transform.position;
	                TouchWorldX = hit.point.x;
	                TouchWorldZ = hit.point.z;
	            }
	    }
	    // A goal means |x| < 5.2, y < 4 and z from 50 to 55.5; GameState becomes 1 at once, so a
	    // ball resting in that box scores only once.
	    if (!(Mathf.Abs(ball.position.x) >= 5.2f)) if (!(ball.position.y >= 4)) if (!(ball.position.z < 50)) if (!(ball.position.z > 55.5f)) if (GameState == 0)
	    {
	        GameState = 1;
	        StateTimer = 100;
	        Score++;
	        KeeperMaxSpeed += 0.1f;
	        GoalSound.Play();
	    }
	    // A miss is the ball passing behind z = 0, or ShotTimer running out, again only while
	    // GameState is 0.
	    if (ball.position.z < 0 || ShotTimer == 0) if (GameState == 0)
	        {
	            GameState = 2;
	            StateTimer = 100;
	            BallsLeft--;
	            // BallsLeft starts at 3, so the fourth miss ends the game at -1; StateTimer -1
	            // stops FixedUpdate from resetting the ball.
	            if (BallsLeft < 0)
	            {
	                StateTimer = -1;
	                ShotTimer = -1;
	                GameState = -1;
	                GameOverSound.Play();
	                if (HighScore < Score)
	                {
	                    HighScore = Score;
	                    if (GameMode == 1) PlayerPrefs.SetInt("scoc", Score);
	                    if (GameMode == 2) PlayerPrefs.SetInt("scop", Score);
	                    if (Application.platform == RuntimePlatform.IPhonePlayer)
	                    {
	                        if (GameMode == 1) Social.ReportScore(Score, "socc", null);
	                        if (GameMode == 2) Social.ReportScore(Score, "socp", null);
	                    }
	                }
	                CountPlay();
	            }
	            else MissSound.Play();
	        }
	}

	public virtual void OnGUI()
	{
	    GUI.skin = skin;
	    ScreenWidth = Screen.width;
	    ScreenHeight = Screen.height;
	    if (GameMode == 0)
	    {
	        if (Application.platform == RuntimePlatform.IPhonePlayer) if (GUI.Button(new Rect(ScreenWidth * 0.3f, ScreenHeight * 0.7f, ScreenWidth * 0.4f, ScreenHeight * 0.08f), "Game Center")) Social.ShowLeaderboardUI();
	    }
	    else if (StateTimer == -2)
	    {
	        if (GameMode == 1) GUI.DrawTexture(new Rect(0, ScreenHeight * 0.1f, ScreenWidth, ScreenHeight * 0.8f), this.ClassicTexture);
	        if (GameMode == 2) GUI.DrawTexture(new Rect(0, ScreenHeight * 0.1f, ScreenWidth, ScreenHeight * 0.8f), this.PracticeTexture);
	    }
	    else
	    {
	        // Runs from 0 to just under 0.5 every half second, so the banner's top slides from 10%
	        // to 15% of the screen height.
	        float bounce = Time.time % 0.5f;
	        if (GameState == -1)
	        {
	            GUI.DrawTexture(new Rect(ScreenWidth * 0.2f, ScreenHeight * (0.1f + bounce / 10), ScreenWidth * 0.6f, ScreenHeight * 0.1f), this.over);
	            GUI.Box(new Rect(ScreenWidth * 0.2f, ScreenHeight * 0.4f, ScreenWidth * 0.6f, ScreenWidth * 0.2f), RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Score ", this.Score), "\nBest "), this.HighScore));
	            // PlayNextSound places the ball at once, and StateTimer 150 makes FixedUpdate call
	            // it again 150 ticks later unless a goal or miss resets the timer first.
	            if (GUI.Button(new Rect(ScreenWidth * 0.2f, ScreenHeight * 0.6f, ScreenWidth * 0.6f, ScreenWidth * 0.08f), "Retry"))
	            {
	                ShotTimer = -1;
	                ResetRound();
	                PlayNextSound();
	                StateTimer = 150;
	            }
	            // The share buttons only store the score in PlayerPrefs, except off iPhone, where
	            // the second one opens a web page with the score in its text.
	            if (GUI.Button(new Rect(ScreenWidth * 0.2f, ScreenHeight * 0.7f, ScreenWidth * 0.6f, ScreenWidth * 0.08f), "Share on facebook")) PlayerPrefs.SetInt("fb", UnityScript.Lang.UnityBuiltins.parseInt(Score));
	            if (GUI.Button(new Rect(ScreenWidth * 0.2f, ScreenHeight * 0.8f, ScreenWidth * 0.6f, ScreenWidth * 0.08f), "Share on twitter")) if (Application.platform == RuntimePlatform.IPhonePlayer) PlayerPrefs.SetInt("tw", UnityScript.Lang.UnityBuiltins.parseInt(Score));
	                else Application.OpenURL(RuntimeServices.op_Addition(RuntimeServices.op_Addition("https://mobile.twitter.com/compose/tweet?status=I scored ", this.Score), "pts in SmartPhone game Tiny Soccer 3D.Try it -> http://game-site.example/sc.php"));
	            if (GUI.Button(new Rect(ScreenWidth * 0.2f, ScreenHeight * 0.9f, ScreenWidth * 0.6f, ScreenWidth * 0.08f), "TITLE"))
	            {
	                ResetRound();
	                CountPlay();
	                GameState = 0;
	                GameMode = 0;
	            }
	        }
	        GUI.Label(new Rect(ScreenWidth * 0.7f, ScreenHeight * 0.15f, ScreenWidth * 0.3f, ScreenHeight * 0.1f), RuntimeServices.op_Addition("Score ", this.Score));
	        // One icon per remaining ball, each a tenth of the screen wide; at -1 none are drawn.
	        for (int icon = 0; icon < BallsLeft; icon++) GUI.Label(new Rect(icon * ScreenWidth * 0.1f, ScreenHeight * 0.15f, ScreenWidth * 0.1f, ScreenHeight * 0.1f), BallIcon);
	        if (GUI.Button(new Rect(0, ScreenHeight - 100, 100, 100), "T"))
	        {
	            ball.position = new Vector3(0, 1, 0);
	            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
	            ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	        }
	        GUI.Button(new Rect(100, ScreenHeight - 100, 300, 100), RuntimeServices.op_Addition(string.Empty, this.DragDistance));
	    }
	}

	public virtual void Main()
	{}

	/// <summary>
	/// Callback for the Authenticate call in Start; on success it logs the local user's name, id
	/// and underage flag.
	/// </summary>
	internal void OnAuthenticated(bool success)
	{
	    if (success)
	    {
	        Debug.Log("Authentication successful");
	        string userInfo = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Username: ", Social.localUser.userName), "\nUser ID: "), Social.localUser.id), "\nIsUnderage: "), Social.localUser.underage);
	        Debug.Log(userInfo);
	    }
	    else Debug.Log("Authentication failed");
	}
}
