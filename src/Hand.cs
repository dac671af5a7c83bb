using UnityEngine;

/// <summary>
/// A hand swung by a hinge motor. A tap counts as a squash only while the hand's trigger overlaps
/// the spider.
/// </summary>
public class Hand : MonoBehaviour {

    public HingeJoint2D myHinge;                    //holds reference to the hinge joint connected to the hand
    JointMotor2D _myMotor;                          //controls the rotation of the joint
    public float motorSpeed;                        //holds the  degree at which the joint will rotate
    public Rigidbody2D myRigidbody;                 //holds reference Rigidbody2D of the hand

    bool _canMove;                                  //if true, allows the hand to rotate
    
    public GameObject spider;                 //reference to spider holding gameObject
    public SpriteRenderer spiderRenderer;           //reference to spriteRenderer of spider
    public GameObject bloodSpatter;                 //reference to blood Gameobject
    public Animator anim;                           //reference to animator of teh hand

	void Start () {
        // JointMotor2D is a struct, so this is a copy, and changes to it take effect only when
        // FixedUpdate writes it back to the hinge.
        _myMotor = myHinge.motor;                   //get reference to joint's motor
	}
	
	void Update () {
    }

    //using tap, does the following: - starts the game
    //                              -restart game when it is over
    //                              -crush spider or lose the game
    public void OnTouch()
    {
        // The state checks come before spiderHit, so a tap at start or after game over never
        // counts as a hit.
        if(GameManager.currentGameState == GameManager.game_States.gameStarted)        //checks if the game has already started
        {
            GameManager.currentGameState = GameManager.game_States.gamePlaying;
            _canMove = true;
            SetHandDirection();
        }
        else if(GameManager.currentGameState == GameManager.game_States.gameOver)         //checks if the game is currently over
        {
            GameManager.currentGameState = GameManager.game_States.gameStarted;
            LevelManager.instance.ReloadLevel();
        }
        else if(GameManager.spiderHit == true)                                      //if the hand is crushing the spider
        { 
            _myMotor.motorSpeed = 0;                    //stop the hand

            VibrationManager.Vibrate(30);               //vibrate the device
            anim.SetTrigger("SpiderSmacked");           //play hand animation
            AudioManager.instance.PlaySpiderCrush(0);   //play sound of crush
            // This must be set before the hand leaves the trigger, because OnTriggerExit2D reads
            // it to tell a squash from a miss.
            GameManager.spiderSquashed = true;          //set this for later check
            spiderRenderer.enabled = false;             //hide spider
            bloodSpatter.SetActive(true);               //show blood splatter
            bloodSpatter.transform.position = spider.transform.position;       //position the blood splatter to where the spider is
            ReduceUpdateSpiderCount();                  //reduce spider count by one
            // Cleared so that a second tap before the next overlap falls through to the losing
            // branch.
            GameManager.spiderHit = false;

            CheckGameOver();                                //check if all the spiders are squashed
        }
        else                                           //otherwise the player lost the game 
        {
            _myMotor.motorSpeed = 0;                    //stop hand
            anim.SetTrigger("SpiderSmacked");           //play animation
            AudioManager.instance.PlaySpiderCrush(1);   //play sound effect
            _canMove = false;                               //dissallow hand for movement
            LevelManager.instance.ShowGameOverAnimation();  // play gameover animation

            GameManager.currentGameState = GameManager.game_States.gameOver;           //set game state to gameOver
            
            // The int overload excludes the maximum, so this is a 1 in 10 chance of a video ad on
            // a loss.
            if(Random.Range(0, 10) == 0)
            {
                AdManager.instance.ShowAd();
            }
        }
    }

    void FixedUpdate()
    {
        if(_canMove)                                        //if the hand is allowed to move
        {
            // The body stays kinematic while movement is disallowed, so physics cannot swing the
            // hand before the start or after a loss.
            myRigidbody.isKinematic = false;              //let Rigidbody component obey physics rules
        }
        else                                                //otherwise
        {
            myRigidbody.isKinematic = true;                //ignore any physics applied to the rigidbody
        }

        myHinge.motor = _myMotor;                       //pass our jointMotor to the hingeJoint component
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Spider")                //if the collider is spider
        {
            GameManager.spiderHit = true;                       //holds the value for the state of collission currently
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Spider")               //if the collider is spider
        {
            GameManager.spiderHit = false;                  //spider is not hit anymore

            // Leaving the spider without a squash ends the game, the same as tapping at the wrong
            // moment.
            if (GameManager.spiderSquashed == false)         //if the hand was not able to squash the spider
            {
                _canMove = false;                               //hand is not allowed to move again
                AudioManager.instance.PlaySpiderCrush(1);       //play sound to indicate the spider was not squashed
                LevelManager.instance.ShowGameOverAnimation();
                GameManager.currentGameState = GameManager.game_States.gameOver;       //set game state to gameOver
                
                if (Random.Range(0, 10) == 0)
                {
                    AdManager.instance.ShowAd();
                }
            }
            else
            {
                // Reset so that the next pass over the spider needs a fresh squash.
                GameManager.spiderSquashed = false;
            }
        }
    }

    //determines the hand direction of movement based on the position of the spider
    void SetHandDirection()
    {
        // The direction follows the spider's side: at the left angle the speed is negated.
        if (Spider.instance.selectedAngle == Spider.instance.leftRandAngle)
        {
            _myMotor.motorSpeed = -motorSpeed;
        }
        else
        {
            _myMotor.motorSpeed = motorSpeed;
        }
    }

    //reverse the direction of the hand's movement
    void ReverseMotor()
    {
        _myMotor.motorSpeed = -_myMotor.motorSpeed;
    }

    //reduce the number of spider during every successful squash
    void ReduceUpdateSpiderCount()
    {
        GameManager.ReduceSpiderCount();
        LevelManager.instance.SetSpiderNumber();
    }

    //checks if the player has finished all the spiders in the level, if it has, restart the game
    private void CheckGameOver()
    {
        // ResetSpiderNumber sets spiderNumber to levelNumber, so level 3 needs three squashes
        // before the level advances to 4.
        if (GameManager.spiderNumber == 0)                  //when the spider count is down to zero
        {
			// Returning to gameStarted makes the next tap start the new level instead of being
			// judged as a hit or a miss.
			GameManager.currentGameState = GameManager.game_States.gameStarted;
            GameManager.IncreaseLevelCount();               //add level number
            LevelManager.instance.ReloadLevel();            //reload level
        }
        else                                                //otherwise
        {
            spiderRenderer.enabled = true;                  //show spider
            // The spider moves to its other side, and the stopped hand gets a new speed aimed at
            // it.
            Spider.instance.ReverseRandomPosition();        //reverse postion of the spider
            SetHandDirection();                             //redirect the hand based on its new position
        }
    }
}
