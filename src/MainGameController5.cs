/*
 * Runs one timed level of a serving game: it counts down from gameTimer, places a random customer
 * prefab at a free seat, and when time is up compares totalMoneyMade with mission to show Win or
 * Lose and make all customers leave. Awake calls Init first so the static counters, which persist
 * across scene loads, start at zero. Update ticks the clock and texts until the game ends and
 * spawns whenever canCreateNewCustomer is set; spawning clears that flag until
 * reactiveCustomerCreation sets it after delay seconds.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class MainGameController5 : MonoBehaviour
{
	public GameObject[] customers;
	/// <summary>
	/// Indexed like seatPositions: true marks a free seat; Init frees all of them and
	/// createCustomer takes one.
	/// </summary>
	public bool[]		availableSeatForCustomers;
	public Vector3[]	seatPositions;
	[System.NonSerialized]
	public static bool	deliveryQueueIsFull;
	[System.NonSerialized]
	public static int	deliveryQueueItems;

	[System.NonSerialized]
	public static Array deliveryQueueItemsContent = new Array();

	/// <summary>
	/// Start of the countdown; manageClock subtracts Time.timeSinceLevelLoad from it, so time
	/// counts from scene load.
	/// </summary>
	public float gameTimer = 300; // game duration in seconds

	private string remainingTime;//string to display remaining time
	private int seconds;
	private int minutes;

	private float badDeliveryPenalty = 5;

	private int customersAppeared = 0;
	private int satisfiedCutomer = 0;
	private int angryCustomer = 0;

	private int delay = 12;//in seconds
	private bool canCreateNewCustomer = false;

	[System.NonSerialized]
	public static int totalMoneyMade = 0;

	private int totalMoneyLost = 0;

	public int mission = 1200;

	[System.NonSerialized]
	public static bool gameIsFinished = false;
	[System.NonSerialized]
	public static int slotState = 0;
	[System.NonSerialized]
	public static int maxSlotState = 6;

	public GameObject moneyText;
	public GameObject missionText;
	public GameObject timeText;

	public AudioClip timeEndSfx;
	public AudioClip winSfx;
	public AudioClip loseSfx;

	public AudioSource backgroundMusic;

	public GameObject Win;
	public GameObject Lose;

	private PAGE currentPage = PAGE.GAME;


	/// <summary>
	/// Refilled by monitorAvailableSeats just before Update picks a random entry from it, so it
	/// holds only seats that are free right then.
	/// </summary>
	private Array freeSeatIndex = new Array();

	public virtual void Awake () 
	{
		//reset game coins each independent scene play
		Init ();
		//hide Win and Lose message on start
		Win.SetActive(false);
		Lose.SetActive(false); 

		//save Level data
		PlayerPrefs.SetInt("SavedLevel5", 0);
	}

	public virtual void Init()
	{
		remainingTime = gameTimer.ToString();
		Application.targetFrameRate = 50;
		slotState = 0;
		maxSlotState = 6;
		deliveryQueueIsFull = false;
		deliveryQueueItems = 0;
		deliveryQueueItemsContent.clear();
		customersAppeared = 0;
		satisfiedCutomer = 0;
		angryCustomer = 0;
		totalMoneyMade = 0;
		totalMoneyLost = 0;
		gameIsFinished = false;
		delay = 12;
		canCreateNewCustomer = false;
		for(var  i = 0; i < availableSeatForCustomers.Length; i++)
			availableSeatForCustomers[i] = true;
	}

	/// <summary>
	/// Delays the first spawn by two seconds after the scene starts.
	/// </summary>
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(2);
		canCreateNewCustomer = true;
	}

	public virtual void Update () 
	{
		//monitor deilvery full
		if(deliveryQueueItems >= 6)
			deliveryQueueIsFull = true;

		else
			deliveryQueueIsFull = false;


		//update game clock
		if(!gameIsFinished)
		{
			manageClock();
			manageGuiTexts();
		}


		//generate new customer at random seat index from void free seats
		if(canCreateNewCustomer && !gameIsFinished)
		{
			if(!monitorAvailableSeats().Equals(0))
			   { 
				//create customer 
				createCustomer((int)freeSeatIndex[UnityEngine.Random.Range(0, freeSeatIndex.length)]);
			   }

			else
			{
				print("No free seat is available!");
			}
		}
	}

	/// <summary>
	/// The flag is cleared and the re-enable timer started before the customer is made, so no
	/// second spawn happens within delay; the seat becomes taken and the new customer's
	/// CustomerController gets its index.
	/// </summary>
	public virtual void createCustomer(int _seatIndex)
	{
		canCreateNewCustomer = false;
		StartCoroutine(reactiveCustomerCreation());
		GameObject tmpCustomer = customers[Random.Range(0, customers.Length)];//pick a random customer
		Vector3 tmpPosition = seatPositions[_seatIndex];
		availableSeatForCustomers[_seatIndex] = false;//mark seat to be reserved 

		GameObject go = Instantiate(tmpCustomer, tmpPosition, Quaternion.Euler(0,180,0)) as GameObject;
      	(go.GetComponent(typeof(CustomerController)) as CustomerController).mySeat = _seatIndex;
	}

	public virtual IEnumerator reactiveCustomerCreation()
	{
		yield return new WaitForSeconds(delay);
		canCreateNewCustomer = true;
	}	

	/// <summary>
	/// Returns 0 when no seat is free, otherwise the filled freeSeatIndex; Update only checks the
	/// result against 0.
	/// </summary>
	public virtual object monitorAvailableSeats()
	{
		freeSeatIndex = new Array();
		for(var i = 0; i < availableSeatForCustomers.Length; i++)
		{
			if(availableSeatForCustomers[i])
				freeSeatIndex.Add(i);

		}

		if(freeSeatIndex.length > 0)
	    	return freeSeatIndex;
		else
			return 0;
			 	
	}

	public virtual void manageGuiTexts()
	{
		(moneyText.GetComponent(typeof(TextMesh)) as TextMesh).text =  "$" + totalMoneyMade;
		(missionText.GetComponent(typeof(TextMesh)) as TextMesh).text =  "$" + mission;
		(timeText.GetComponent(typeof(TextMesh)) as TextMesh).text =  remainingTime;
	}

	/// <summary>
	/// Example: gameTimer 300 and 100.2 s elapsed give 199.8, rounded up to 200, so minutes is 3,
	/// seconds 20 and the text is 03 : 20. The finish branch fires on the first frame the rounded
	/// time reaches 0, and gameIsFinished then keeps Update from calling this again.
	/// </summary>
	public virtual void manageClock()
	{
		// calculates minutes and seconds from the game duration in seconds, then displays the result in a format of mm : ss like 05 : 30 
		seconds = Mathf.CeilToInt(gameTimer - Time.timeSinceLevelLoad) % 60;
		minutes = Mathf.CeilToInt(gameTimer - Time.timeSinceLevelLoad) / 60;

		if(seconds == 0 && minutes == 0)
		{
			gameIsFinished = true;
			StartCoroutine(processGameFinish());
		}

		remainingTime = string.Format("{0:00} : {1:00}", minutes, seconds);
	}

	public virtual void playSfx(AudioClip _sfx)
	{
		audio.PlayOneShot(_sfx);
	}

	/// <summary>
	/// A total equal to mission wins. The customers are sent away only after a 1.5 s pause, each
	/// through its own leave coroutine run on this controller.
	/// </summary>
	public virtual IEnumerator processGameFinish()
	{
		backgroundMusic.Stop();
		playSfx(timeEndSfx);
		if(totalMoneyMade >= mission)//win level
		{
			playSfx (winSfx);
			Win.SetActive(true);  
			currentPage = PAGE.WIN;

			//save Level data
			PlayerPrefs.SetInt("SavedLevel5", 6);

			print("We beat the mission :))))");
		}
		else//lose level
		{
			print("better luck next time :((((");
			playSfx (loseSfx);
			Lose.SetActive(true);  
			currentPage = PAGE.LOSE;
		}

		yield return new WaitForSeconds(1.5f);
		print ("game is finished");
		var customersInScene = GameObject.FindGameObjectsWithTag("customer");
		if(customersInScene.Length > 0)
		{
			foreach (GameObject tmpCustomer in customersInScene) 
			{		
				StartCoroutine((tmpCustomer.GetComponent(typeof(CustomerController)) as CustomerController).leave());
			}
		}
	}

	/// <summary>
	/// Repeats the win save on quit only when the win page was reached.
	/// </summary>
	public virtual void OnApplicationQuit()
	{
		//save Level data
		if(currentPage == PAGE.WIN)
			PlayerPrefs.SetInt("SavedLevel5", 6);
	}
}
